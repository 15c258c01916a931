/*
 * Sends a report e-mail over SMTP with SSL and logs the outcome. The class also supplies the DLL
 * and report folder paths that the lookup classes use to find Config.ini. Attachments are either
 * an explicit newline-separated list or, when files is "0", every PDF in the report folder. Each
 * send attempt appends one entry to a log under the DLL folder. SendMail returns the exception
 * message on failure or an empty string on success.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Reflection;

namespace MailLib
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CSendingMail: ISendingMail
    {
        public string DirDll()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Uses Base/PathRep from Config.ini when it is set; otherwise it returns the Reports
        /// folder under the DLL directory, with the trailing backslash from Constants.folderRep.
        /// </summary>
        public string DirRep()
        {
            IniFile iniFile = new IniFile(DirDll() + Constants.iniFileName);
            var dir = iniFile.IniReadValue("Base", "PathRep");
            if (dir == "") dir = DirDll() + Constants.folderRep;

            return dir;
        }


        /// <summary>
        /// Writes res and a newline as UTF-8. With FileMode.Append the text goes at the end and the
        /// file is created if it is absent.
        /// </summary>
        public void SaveFile(string res, string fName, FileMode fMode)
        {
            FileStream fst = new FileStream(fName, fMode);
            StreamWriter wrtr = new StreamWriter(fst, Encoding.UTF8);
            wrtr.WriteLine(res);
            wrtr.Flush();
            wrtr.Close();
            fst.Close();
        }

        public string SendMail(string smtpServ, string smtpPort, string passw, string frMail, string frName, string mailto,
                               string head, string body, string files, bool delFiles)
        {
            var logMail = DirDll() + Constants.logMail;

            string[] ats;
            if (files!="0")
            {
                ats = files.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            } 
            else
            {
                ats = Directory.GetFiles(DirRep(), "*.pdf");
            }
            

            MailMessage mail = new MailMessage();
            // Recipients are separated by ';' with empty entries skipped, so "a@x;;b@y;" yields
            // two addresses.
            var mailAdr = mailto.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var str in mailAdr)
            {
                mail.To.Add(str);
            }

            mail.From = new MailAddress(frMail, frName);
            mail.Subject = head;
            mail.Body = body;
            foreach (var at in ats)
            {
                if (!string.IsNullOrEmpty(at))
                {
                    mail.Attachments.Add(new Attachment(at));
                }
            }

            SmtpClient smtpClient = new SmtpClient();
            smtpClient.Host = smtpServ;
            smtpClient.Port = Convert.ToInt32(smtpPort);
            smtpClient.EnableSsl = true;
            smtpClient.Credentials = new NetworkCredential(frMail, passw);
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            try
            {
                smtpClient.Send(mail);
                SaveFile($"Сообщение передано на адрес {mailto}", logMail, FileMode.Append);

            }
            catch (Exception ex)
            {
                SaveFile($"Сообщение не передано на адрес {mailto}\r\nПричина: {ex.Message}",
                         logMail, FileMode.Append);
                mail.Dispose();
                smtpClient.Dispose();
                return ex.Message;
            }
            // Attachments built from paths hold their files open until the message is disposed, so
            // disposal has to come before DelFiles removes them.
            mail.Dispose();
            smtpClient.Dispose();
            if (delFiles) DelFiles(files, ats);
            return "";
        }

        /// <summary>
        /// Deletes only in the "0" mode, meaning the PDFs collected from the report folder; files
        /// passed in an explicit list are never deleted.
        /// </summary>
        private static void DelFiles(string files, string[] atFiles)
        {
            if (files == "0")
            {
                foreach (var fl in atFiles)
                {
                    if (!string.IsNullOrEmpty(fl))
                    {
                        File.Delete(fl);
                    }
                }
            }
        }


    }
}
