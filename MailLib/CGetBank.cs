/*
 * Looks up a bank by its BIK through the Dadata suggestions client and returns its details to COM
 * callers as one string of fields, each ending in ';'. The token and service URL come from the
 * Dadata section of Config.ini in the DLL folder, with a built-in URL when that key is empty.
 * Failures are reported in the returned text: an exception from the request gives "errnet", and an
 * empty suggestions list gives "errbik".
 */
using System;
using System.Text;
using Dadata;
using Dadata.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CGetBank : IGetBank
    {
        /// <summary>
        /// Field order: payment name, short name, correspondent account, INN, KPP, state status,
        /// full address, phone. Every field ends in ';', so splitting the result on ';' leaves a
        /// trailing empty element.
        /// </summary>
        public string GetDataBank(string bik)
        {
            IniFile iniFile = new IniFile(new CSendingMail().DirDll() + Constants.iniFileName);
            var token = iniFile.IniReadValue("Dadata", "Token");
            var url = iniFile.IniReadValue("Dadata", "Url");
            if (url == "") url = "https://suggestions.dadata.ru/suggestions/api/4_1/rs";
            var api = new Dadata.SuggestClient(token, url);
            SuggestResponse<Bank> response;
            try
            {
                response = api.FindBank(bik);
            }
            catch (Exception)
            {
                return "errnet";
            }

            Bank bank;
            try
            {
                // An empty suggestions list makes this index throw, and the catch turns that into
                // "errbik".
                bank = response.suggestions[0].data;
            }
            catch (Exception)
            {
                return "errbik";
            }

            StringBuilder dataB = new StringBuilder();
            var str = bank.name.payment;
            dataB.Append(str + ";");

            str = bank.name.@short;
            dataB.Append(str + ";");

            str = bank.correspondent_account;
            dataB.Append(str + ";");

            str = bank.inn;
            dataB.Append(str + ";");

            str = bank.kpp;
            dataB.Append(str + ";");

            str = bank.state.status.ToString();
            dataB.Append(str + ";");

            str = bank.address.unrestricted_value;
            dataB.Append(str + ";");

            str = bank.phone;
            dataB.Append(str + ";");

            return dataB.ToString();
        }
    }
}
