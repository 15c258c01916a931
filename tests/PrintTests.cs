using System;
using System.Linq;
using System.Windows.Forms;
using PrintFrNet;
using Xunit;

namespace Tests
{
    // Runs under Xvfb: each preview is read from its window and closed.
    public class PrintTests
    {
        private static string[] Record(string field35)
        {
            // Values f0 to f62 name their own positions; field 35 acts as a switch and field 62
            // holds the template.
            var fields = Enumerable.Range(0, 63).Select(i => "f" + i).ToArray();
            fields[35] = field35;
            fields[62] = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintFR.frx");
            return fields;
        }

        // The preview window's title, then its lines.
        private static string[] Preview(string[] record)
        {
            string[] shown = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    var preview = Application.OpenForms.Cast<Form>().FirstOrDefault();
                    if (preview == null) return;
                    timer.Stop();
                    // Option 0 is StringSplitOptions.None, so empty lines are kept.
                    shown = new[] { preview.Text }.Concat(preview.Controls[0].Text.Split(new[] { Environment.NewLine }, 0)).ToArray();
                    preview.Close();
                };
                timer.Start();
                PrintFR.IPrintingFRNet print = new PrintFR.CPrintingFRNet();
                Assert.True(print.PrintFRNet(string.Join(";", record)));
            }
            return shown;
        }

        [Fact]
        public void PreviewFillsParametersByPosition()
        {
            var shown = Preview(Record("0"));
            Assert.Equal("PrintFR.frx", shown[0]);
            Assert.Contains("ОГРН: f0", shown);
            Assert.Contains("ФискПрОтчЗакр: f61", shown);
            // With field 35 set to "0" this parameter stays empty; "1" copies field 28 into it.
            Assert.Contains("МестоУстУстр: ", shown);
        }

        [Fact]
        public void Field35OneCopiesInstallationPlace()
        {
            Assert.Contains("МестоУстУстр: f28", Preview(Record("1")));
        }

        [Fact]
        public void ShortRecordThrows()
        {
            // Dropping field 62 makes PrintFRNet throw instead of returning false.
            var record = string.Join(";", Record("1").Take(62));
            Assert.Throws<IndexOutOfRangeException>(() => new PrintFR.CPrintingFRNet().PrintFRNet(record));
        }
    }
}
