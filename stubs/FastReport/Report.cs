// Stand-in for FastReport's Report (not served by NuGet), a renderer: it loads the parameters that
// a .frx template declares, takes their values and previews them in a modal window, one line
// "Name: value" a parameter. No layout is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FastReport
{
    public class Report : IDisposable
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private string title = "";

        public void Load(string fileName)
        {
            var report = XDocument.Load(fileName).Root;
            title = Path.GetFileName(fileName);
            names.Clear();
            values.Clear();
            foreach (var parameter in report.Elements("Dictionary").Elements("Parameter"))
                SetParameterValue((string)parameter.Attribute("Name"), (string)parameter.Attribute("Value") ?? "");
        }

        public void SetParameterValue(string name, object value)
        {
            if (!values.ContainsKey(name)) names.Add(name);
            values[name] = value;
        }

        public void Show()
        {
            using (var preview = new Form { Text = title, Width = 640, Height = 720 })
            {
                preview.Controls.Add(new TextBox
                {
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Vertical,
                    Dock = DockStyle.Fill,
                    Text = string.Join(Environment.NewLine, names.Select(name => name + ": " + values[name]))
                });
                preview.ShowDialog();
            }
        }

        public void Dispose()
        {
        }
    }
}
