using System;
using System.IO;
using System.Linq;
using MailLib;
using Xunit;

namespace Tests
{
    // Runs against the stand-ins that stubs/start starts, with a Config.ini beside MailLib.dll.
    public class MailLibTests
    {
        /// <summary>
        /// Dir comes from the library itself, so Config.ini and the test folders land where MailLib
        /// looks for them.
        /// </summary>
        private static readonly string Dir = new CSendingMail().DirDll();
        /// <summary>
        /// MailRefusedKeepsFiles appends to this to get a password the server rejects.
        /// </summary>
        private static readonly string Password = Environment.GetEnvironmentVariable("STUB_SMTP_PASSWORD");

        private static void Config(string text)
        {
            File.WriteAllText(Path.Combine(Dir, "Config.ini"), text);
        }

        private static void StandIns(string server = "http://127.0.0.1:18080")
        {
            Config($"[Dadata]\nToken=stand-in\nUrl={server}/suggestions/api/4_1/rs\n[Ifns]\nUrl={server}/api/json/ifns/\n");
        }

        [Fact]
        public void DirRepReadsPathRepOrFallsBackToReports()
        {
            Config("[Base]\nPathRep=/srv/reports/\n");
            Assert.Equal("/srv/reports/", new CSendingMail().DirRep());
            Config("[Base]\nPathRep=\n");
            // An empty PathRep falls back to Dir plus literal backslash separators, trailing one
            // included, matching the trailing slash kept in the first case.
            Assert.Equal(Dir + "\\Reports\\", new CSendingMail().DirRep());
        }

        [Fact]
        public void BankFoundByBik()
        {
            StandIns();
            IGetBank bank = new CGetBank();
            // Every value, the last included, is followed by ';', so the answer ends with a
            // separator.
            Assert.Equal("ПАО \"ТЕСТБАНК\";Тестбанк;30101810400000000901;7700000901;770001001;ACTIVE;" +
                         "101000, г Москва, ул Примерная, д 1;+7 495 000-00-01;", bank.GetDataBank("044525901"));
        }

        [Fact]
        public void BankUnknownOrUnreachable()
        {
            // The instance exists before either config is written, and the second StandIns changes
            // its answer, so CGetBank reads Config.ini on each call, not at construction.
            IGetBank bank = new CGetBank();
            StandIns();
            Assert.Equal("errbik", bank.GetDataBank("000000000"));
            StandIns("http://127.0.0.1:1");
            Assert.Equal("errnet", bank.GetDataBank("044525901"));
        }

        [Fact]
        public void CompanyWithDirector()
        {
            StandIns();
            IGetClient client = new CGetClient();
            // Dates use the current culture's short "d" format, so the expected text follows the
            // machine's culture; the fourth field stays empty for an active company.
            var d = $"{new DateTime(2010, 3, 1):d}";
            Assert.Equal($"ОБЩЕСТВО С ОГРАНИЧЕННОЙ ОТВЕТСТВЕННОСТЬЮ \"РОМАШКА\";ООО \"РОМАШКА\";{d};;770001003;1107700000903;{d};" +
                         "62.01;00000903;LEGAL;Иванов Иван Иванович;ГЕНЕРАЛЬНЫЙ ДИРЕКТОР;101002, г Москва, ул Полевая, д 3;",
                         client.GetDataClient("7700000903"));
            Assert.Equal("errinn", client.GetDataClient("0000000000"));
        }

        [Fact]
        public void EntrepreneurLiquidated()
        {
            StandIns();
            // Thirteen values plus the trailing ';' split into 14 fields, the last one empty.
            var fields = new CGetClient().GetDataClient("770000000904").Split(';');
            Assert.Equal(14, fields.Length);
            Assert.Equal($"Деятельность прекращена {new DateTime(2020, 5, 12):d}", fields[3]);
            Assert.Equal("INDIVIDUAL", fields[9]);
            // Fields 10 and 11 hold the manager's name and post, which are empty for an
            // entrepreneur.
            Assert.Equal(new[] { "", "" }, fields.Skip(10).Take(2));
            Assert.Equal("Петров Пётр Петрович", new CGetClient().DelIP(fields[1]));
        }

        [Fact]
        public void IfnsFoundByCode()
        {
            StandIns();
            IGetIfns ifns = new CGetIfns();
            // Unlike the bank and client answers, this one has no trailing separator; the empty
            // field follows the first phone.
            Assert.Equal("7702;Инспекция ФНС № 2 по г. Москве;101004, г. Москва, ул. Сборная, д. 2;+7 495 000-77-11;;" +
                         "7702000002;770201001;УФК по г. Москве (ИФНС № 2);ГУ Банка России по ЦФО;044525000;" +
                         "40102810545370000003;03100643000000017300;7702;ИФНС № 2 по г. Москве;" +
                         "101004, г. Москва, ул. Сборная, д. 2;+7 495 000-77-12;Окно 5;7746;МИФНС № 46 по г. Москве;" +
                         "125373, г. Москва, проезд Тестовый, д. 3;+7 495 000-77-46;Регистрация", ifns.GetDataIfns("7702"));
        }

        [Fact]
        public void IfnsUnknownOrUnreachable()
        {
            IGetIfns ifns = new CGetIfns();
            StandIns();
            Assert.Equal("Ошибка: Недействительный код ИФНС.", ifns.GetDataIfns("9999"));
            StandIns("http://127.0.0.1:1");
            Assert.Equal("Ошибка: Страница не загружена.", ifns.GetDataIfns("7702"));
        }

        // An empty folder beside MailLib.dll, with the files named in it.
        private static string[] Folder(string folder, params string[] names)
        {
            // Deleting first keeps files from earlier tests out of the attachments; each file's
            // content is its own path.
            var folderPath = Path.Combine(Dir, folder);
            if (Directory.Exists(folderPath)) Directory.Delete(folderPath, true);
            Directory.CreateDirectory(folderPath);
            var paths = names.Select(name => Path.Combine(folderPath, name)).ToArray();
            foreach (var path in paths) File.WriteAllText(path, path);
            return paths;
        }

        private static string Send(string password, string files, string subject, string to = "to@example.com")
        {
            ISendingMail sending = new CSendingMail();
            return sending.SendMail("localhost", "2525", password, "from@example.com", "Отправитель", to,
                                    subject, "Текст", files, true);
        }

        private static string Delivered(string subject)
        {
            var maildir = Path.Combine(Environment.GetEnvironmentVariable("STUB_MAILDIR"), "new");
            // Single throws unless exactly one delivered message carries the subject, which is why
            // every send uses a fresh Guid subject.
            return Directory.GetFiles(maildir).Select(File.ReadAllText).Single(mail => mail.Contains("Subject: " + subject));
        }

        private static string Log()
        {
            return File.ReadAllText(Path.Combine(Dir, "Reports", "Res.txt"));
        }

        [Fact]
        public void MailWithListedAttachments()
        {
            var files = Folder("Reports", "a.txt", "b.pdf");
            var subject = Guid.NewGuid().ToString();
            // Full paths are joined by newlines; an empty return means success, and the trailing
            // ';' in the recipient still yields a log line with the bare address.
            Assert.Equal("", Send(Password, string.Join(Environment.NewLine, files), subject, "to@example.com;"));
            var mail = Delivered(subject);
            Assert.Contains("filename=a.txt", mail);
            Assert.Contains("filename=b.pdf", mail);
            Assert.Contains("Сообщение передано на адрес to@example.com", Log());
            // Listed files stay on disk even though the delete flag was true.
            Assert.True(files.All(File.Exists));
        }

        [Fact]
        public void MailWithEveryReportPdfDeletesThem()
        {
            var other = Folder("Reports", "other.pdf");
            var files = Folder("PathRep", "a.pdf", "b.pdf", "c.txt");
            Config($"[Base]\nPathRep={Path.Combine(Dir, "PathRep")}\n");
            var subject = Guid.NewGuid().ToString();
            // "0" as the file list attaches every .pdf in PathRep, skipping c.txt and
            // Reports/other.pdf; afterwards a.pdf and b.pdf are gone, while c.txt and other.pdf
            // remain.
            Assert.Equal("", Send(Password, "0", subject));
            var mail = Delivered(subject);
            Assert.Contains("filename=a.pdf", mail);
            Assert.Contains("filename=b.pdf", mail);
            Assert.DoesNotContain("filename=c.txt", mail);
            Assert.DoesNotContain("filename=other.pdf", mail);
            Assert.Equal(new[] { false, false, true, true }, files.Concat(other).Select(File.Exists));
        }

        [Fact]
        public void MailRefusedKeepsFiles()
        {
            // An empty config makes the library fall back to the Reports folder, where a.pdf sits
            // and Res.txt is written.
            Config("");
            var files = Folder("Reports", "a.pdf");
            // A refused login returns non-empty text, logs a failure line and deletes nothing.
            Assert.NotEqual("", Send(Password + "-wrong", "0", Guid.NewGuid().ToString()));
            Assert.Contains("Сообщение не передано на адрес to@example.com", Log());
            Assert.True(File.Exists(files[0]));
        }
    }
}
