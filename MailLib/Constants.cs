/*
 * Holds shared relative paths, INN lengths and the default IFNS endpoint. The path constants start
 * with a backslash so they can be appended straight to a folder path that has no trailing
 * separator.
 */
namespace MailLib
{
    static class Constants
    {

        public const string folderRepPDF = "\\Reports\\PDF417\\";
        public const string folderRep = "\\Reports\\";
        public const string folderPDF = "\\PDF417\\";
        public const string iniFileName = "\\Config.ini";
        public const string logMail = "\\Reports\\Res.txt";

        public const int lengthInnPr = 12;
        public const int lengthInnOrg = 10;
        public const string httpIfns = "http://basicdata.ru/api/json/ifns/";

    }
}
