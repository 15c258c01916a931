/*
 * Looks up a party by INN through the Dadata suggestions client and flattens the first match into
 * one string of fields, each ending in ';', for COM callers. Configuration comes from Config.ini
 * the same way as in the bank lookup, with a built-in service URL as fallback. An empty result
 * gives "errinn". Director name and post are read only for 10-digit INNs, and a missing management
 * or address object becomes an empty field rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dadata;
using Dadata.Model;
using System.Linq;
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CGetClient : IGetClient
    {
        /// <summary>
        /// Field order: full and short names with legal form, registration date, liquidation note,
        /// KPP, OGRN, OGRN date, OKVED, OKPO, party type, director, director post, address. Dates
        /// are reformatted to the current culture's short date pattern.
        /// </summary>
        public string GetDataClient(string inn)
        {
            IniFile iniFile = new IniFile(new CSendingMail().DirDll() + Constants.iniFileName);
            var token = iniFile.IniReadValue("Dadata", "Token");
            var url = iniFile.IniReadValue("Dadata", "Url");
            if (url == "") url = "https://suggestions.dadata.ru/suggestions/api/4_1/rs";
            var api = new Dadata.SuggestClient(token, url);
            var response = api.FindParty(inn);

            Party party;
            try
            {
                party = response.suggestions[0].data;
            }
            catch (Exception)
            {
                return "errinn";
            }

            StringBuilder dataC = new StringBuilder();
            var str = party.name.full_with_opf;
            dataC.Append(str + ";");
            str = party.name.short_with_opf;
            dataC.Append(str + ";");
            str = party.state.registration_date.ToString();
            str = $"{Convert.ToDateTime(str):d}";
            dataC.Append(str + ";");
            // A null date gives an empty string and an empty field. Otherwise the field holds a
            // fixed Russian prefix followed by the short date.
            str = party.state.liquidation_date.ToString();
            if (str != "")
            {
                str = $"{Convert.ToDateTime(str):d}";
                dataC.Append("Деятельность прекращена " + str + ";");
            }
            else
            {
                dataC.Append(";");
            }
            str = party.kpp;
            dataC.Append(str + ";");
            str = party.ogrn;
            dataC.Append(str + ";");
            str = party.ogrn_date.ToString();
            str = $"{Convert.ToDateTime(str):d}";
            dataC.Append(str + ";");
            str = party.okved;
            dataC.Append(str + ";");
            str = party.okpo;
            dataC.Append(str + ";");
            str = party.type.ToString();
            dataC.Append(str + ";");

            var dir = ""; var dol = "";
            // Only a 10-digit INN (Constants.lengthInnOrg) reads management. For any other length
            // both fields stay empty but are still appended, so the field count never changes.
            if (inn.Length == Constants.lengthInnOrg)
            {
                try
                {
                    dir = party.management.name;
                }
                catch (Exception)
                {
                    dir = "";
                }

                try
                {
                    dol = party.management.post;
                }
                catch (Exception)
                {
                    dol = "";
                }
            }
            dataC.Append(dir + ";");
            dataC.Append(dol + ";");
            try
            {
                str = party.address.unrestricted_value;
            }
            catch (Exception)
            {
                str = "";
            }
            dataC.Append(str + ";");
            return dataC.ToString();
        }

        /// <summary>
        /// Drops the first space-separated word and rejoins the rest with single spaces, so "A B C"
        /// becomes "B C". An empty string splits into one empty element, which is removed, giving
        /// "".
        /// </summary>
        public string DelIP(string FIO)
        {
            List<string> list = FIO.Split(' ').ToList();
            list.RemoveRange(0, 1);
            FIO = string.Join(" ", list);
            return FIO;
        }
    }
}
