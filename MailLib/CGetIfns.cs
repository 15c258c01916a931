/*
 * Fetches IFNS details for a code from a JSON web endpoint and returns them as one ';'-separated
 * string for COM callers. The base URL comes from the Ifns section of Config.ini, or
 * Constants.httpIfns when that is empty, and the code plus a trailing slash is appended to it.
 * GetWebDocument downloads the text and strips square brackets, then GetIfnsData parses it as a
 * JSON object and reads fields under "data". A failed download or parse returns a Russian error
 * message in place of data.
 */
using System;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CGetIfns: IGetIfns
    {
        public string GetDataIfns(string ifnsKod)
        {
            return GetIfnsData(ifnsKod);
        }

        /// <summary>
        /// Any exception from the download or the decoding yields null, which GetIfnsData turns
        /// into its page-not-loaded message.
        /// </summary>
        private static string GetWebDocument(string url)
        {
            WebClient wc = new WebClient();
            try
            {
                return JsonDecode(wc.DownloadString(url));
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Removes every '[' and ']' anywhere in the text, not only the outer pair, so an
        /// array-wrapped reply such as [{...}] parses as a single object.
        /// </summary>
        private static string JsonDecode(string json)
        {
            return json.Trim().Replace("[", "").Replace("]", "");

        }

        private static string GetIfnsData(string ifnsKod)
        {
            var url = new IniFile(new CSendingMail().DirDll() + Constants.iniFileName).IniReadValue("Ifns", "Url");
            if (url == "") url = Constants.httpIfns;
            string pageContent = GetWebDocument(url + ifnsKod + "/");
            if (pageContent == null)
            {
                return "Ошибка: Страница не загружена.";
            }

            JObject data;
            try
            {
                data = JObject.Parse(pageContent);
            }
            catch (Exception)
            {
                return "Ошибка: Недействительный код ИФНС.";
            }
            StringBuilder dataI = new StringBuilder();
            // A key missing under "data" gives an empty field, because a null token concatenates
            // as empty text. The result has 22 fields, and only the last has no trailing ';'.
            dataI.Append(data["data"]["ifns"] + ";");
            dataI.Append(data["data"]["name"] + ";");
            dataI.Append(data["data"]["address"] + ";");
            dataI.Append(data["data"]["phone"] + ";");
            dataI.Append(data["data"]["comment"] + ";");
            dataI.Append(data["data"]["pay_inn"] + ";");
            dataI.Append(data["data"]["pay_kpp"] + ";");
            dataI.Append(data["data"]["pay_name"] + ";");
            dataI.Append(data["data"]["pay_bank_name"] + ";");
            dataI.Append(data["data"]["pay_bik"] + ";");
            dataI.Append(data["data"]["pay_corraccount"] + ";");
            dataI.Append(data["data"]["pay_account"] + ";");
            dataI.Append(data["data"]["rou_code"] + ";");
            dataI.Append(data["data"]["rou_name"] + ";");
            dataI.Append(data["data"]["rou_address"] + ";");
            dataI.Append(data["data"]["rou_phone"] + ";");
            dataI.Append(data["data"]["rou_comment"] + ";");
            dataI.Append(data["data"]["rof_code"] + ";");
            dataI.Append(data["data"]["rof_name"] + ";");
            dataI.Append(data["data"]["rof_address"] + ";");
            dataI.Append(data["data"]["rof_phone"] + ";");
            dataI.Append(data["data"]["rof_comment"]);

            return dataI.ToString();

        }
    }
}
