/*
 * COM-visible contract that exposes only SendMail. DirDll, DirRep and SaveFile on CSendingMail are
 * not part of it, so COM clients cannot reach them.
 */
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    public interface ISendingMail
    {

        string SendMail(string smtpServ, string smtpPort, string passw, string frMail, string frName, string mailto,
                        string head, string body, string files, bool delFiles);

    }
}
