/*
 * Fills a FastReport template from one semicolon-separated string and shows the result, for
 * callers that reach it through COM. A caller passes the string to PrintFRNet, which splits it
 * into positional fields, loads the template whose path is field 62, and copies fields 0 to 61
 * into named report parameters. One parameter is derived from two fields rather than copied. The
 * report object lives only for the one call and is disposed after Show returns.
 */
using System;
using System.Runtime.InteropServices;

namespace PrintFrNet
{
    public class PrintFR
    {
        /// <summary>
        /// The COM-visible contract: the single method takes the whole data string and reports
        /// completion as a bool.
        /// </summary>
        [ComVisible(true)]
        public interface IPrintingFRNet
        {
            bool PrintFRNet(string dann);
        }

        /// <summary>
        /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients call
        /// PrintFRNet through IPrintingFRNet.
        /// </summary>
        [ComVisible(true)]
        [ClassInterface(ClassInterfaceType.None)]
        public class CPrintingFRNet : IPrintingFRNet
        {
            /// <summary>
            /// Returns true once the report has been shown; a failure in splitting, loading or
            /// showing surfaces as an exception instead of false.
            /// </summary>
            public bool PrintFRNet(string dann)
            {
                // Fields are positional, so a value that itself contains ';' shifts every later
                // field by one. The string must yield at least 63 parts, or an index below throws
                // IndexOutOfRangeException; extra parts are ignored.
                string[] dannye = dann.Split(';');
                // The template path is the last field read, index 62, after all the data fields.
                string printForm = dannye[62];
                using (FastReport.Report r = new FastReport.Report())
                {
                    // The template must be loaded before any SetParameterValue call so the values
                    // are set on the loaded report.
                    r.Load(printForm);

                    // Indexes 0 to 40 map one-to-one, in order, onto parameters holding
                    // registration, signer, device, address and flag data.
                    r.SetParameterValue("ОГРН", dannye[0]);
                    r.SetParameterValue("ИНН", dannye[1]);
                    r.SetParameterValue("КПП", dannye[2]);
                    r.SetParameterValue("ВидДок", dannye[3]);
                    r.SetParameterValue("КодПрич", dannye[4]);
                    r.SetParameterValue("Клиент", dannye[5]);
                    r.SetParameterValue("КолЛист", dannye[6]);
                    r.SetParameterValue("Подписант", dannye[7]);
                    r.SetParameterValue("ФамПодп", dannye[8]);
                    r.SetParameterValue("ИмяПодп", dannye[9]);
                    r.SetParameterValue("ОтчПодп", dannye[10]);
                    r.SetParameterValue("ДатаПодп", dannye[11]);
                    r.SetParameterValue("ДокПолномоч", dannye[12]);
                    r.SetParameterValue("РегНом", dannye[13]);
                    r.SetParameterValue("ДатаВвод", dannye[14]);
                    r.SetParameterValue("МодельККТ", dannye[15]);
                    r.SetParameterValue("НомерККТ", dannye[16]);
                    r.SetParameterValue("МодельФН", dannye[17]);
                    r.SetParameterValue("НомерФН", dannye[18]);
                    r.SetParameterValue("Индекс", dannye[19]);
                    r.SetParameterValue("КодРегиона", dannye[20]);
                    r.SetParameterValue("Район", dannye[21]);
                    r.SetParameterValue("Город", dannye[22]);
                    r.SetParameterValue("НасПункт", dannye[23]);
                    r.SetParameterValue("Улица", dannye[24]);
                    r.SetParameterValue("Дом", dannye[25]);
                    r.SetParameterValue("Корпус", dannye[26]);
                    r.SetParameterValue("Квартира", dannye[27]);
                    r.SetParameterValue("МестоУст", dannye[28]);
                    r.SetParameterValue("РежимОФД", dannye[29]);
                    r.SetParameterValue("Лотерея", dannye[30]);
                    r.SetParameterValue("АзИгры", dannye[31]);
                    r.SetParameterValue("Знак", dannye[32]);
                    r.SetParameterValue("БанкАгент", dannye[33]);
                    r.SetParameterValue("ПлатАгент", dannye[34]);
                    r.SetParameterValue("АвтУстр", dannye[35]);
                    r.SetParameterValue("Маркировка", dannye[36]);
                    r.SetParameterValue("Интернет", dannye[37]);
                    r.SetParameterValue("Развоз", dannye[38]);
                    r.SetParameterValue("БСО", dannye[39]);
                    r.SetParameterValue("Подакциз", dannye[40]);

                    // Indexes 41 to 50 fill a second address block whose parameter names end in
                    // Устр.
                    r.SetParameterValue("НомАвтУстр", dannye[41]);
                    r.SetParameterValue("ИндексУстр", dannye[42]);
                    r.SetParameterValue("КодРегионаУстр", dannye[43]);
                    r.SetParameterValue("РайонУстр", dannye[44]);
                    r.SetParameterValue("ГородУстр", dannye[45]);
                    r.SetParameterValue("НасПунктУстр", dannye[46]);
                    r.SetParameterValue("УлицаУстр", dannye[47]);
                    r.SetParameterValue("ДомУстр", dannye[48]);
                    r.SetParameterValue("КорпусУстр", dannye[49]);
                    r.SetParameterValue("КвартираУстр", dannye[50]);
                    // This value is derived, not copied: if field 35 (АвтУстр) is exactly "1", it
                    // takes field 28 (МестоУст); any other text, such as "0", "" or " 1", gives an
                    // empty string.
                    if (dannye[35] == "1")
                        r.SetParameterValue("МестоУстУстр", dannye[28]);
                    else
                        r.SetParameterValue("МестоУстУстр", "");

                    // Indexes 51 to 61 continue the positional mapping with the report number,
                    // date, time and sign groups.
                    r.SetParameterValue("ОФД", dannye[51]);
                    r.SetParameterValue("ИННОФД", dannye[52]);
                    r.SetParameterValue("ПричЗамены", dannye[53]);
                    r.SetParameterValue("НомОтчРег", dannye[54]);
                    r.SetParameterValue("ДатаОтчРег", dannye[55]);
                    r.SetParameterValue("ВремяОтчРег", dannye[56]);
                    r.SetParameterValue("ФискПрОтчРег", dannye[57]);
                    r.SetParameterValue("НомОтчЗакр", dannye[58]);
                    r.SetParameterValue("ДатаОтчЗакр", dannye[59]);
                    r.SetParameterValue("ВремяОтчЗакр", dannye[60]);
                    r.SetParameterValue("ФискПрОтчЗакр", dannye[61]);
                    // Show runs with every parameter set; the using block disposes the report only
                    // after Show returns.
                    r.Show();
                }

                return true;
            }
        }
    }
}
