// Stand-in for the ReportViewer control (Microsoft.Reporting.WinForms), a report renderer that
// can't be had here: a plain control with the members ReportForm calls. It reads the report's
// layout (the .rdlc file at ReportPath: its parameters, its text boxes, its image and one table)
// and shows the text boxes with the parameters and the data sources' fields filled in, the image
// (the logo of the Header row) and the table's rows in a grid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum PageCountMode
    {
        Estimate,
        Actual
    }

    public class ReportViewer : Control
    {
        private static readonly Regex Expression = new Regex(@"^=(?:(Parameters|Fields)!(\w+)\.Value|First\(Fields!(\w+)\.Value,\s*""(\w+)""\))$");
        private readonly LocalReport localReport = new LocalReport();

        public ReportViewer()
        {
            // This stub forces right-to-left layout, whereas the real viewer, like any control,
            // inherits RightToLeft from its parent by default.
            RightToLeft = RightToLeft.Yes;
        }

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public PageCountMode PageCountMode { get; set; }

        /// <summary>Renders the report: a missing layout, parameter or data source throws, as the real viewer does.</summary>
        public void SetDisplayMode(DisplayMode mode)
        {
            // The mode argument is never read, so both modes draw the same grid and heading,
            // whereas the real viewer switches between its interactive view and a paged
            // print-layout preview; only the first table in the layout becomes the grid here.
            XElement report = XDocument.Load(localReport.ReportPath).Root;
            HashSet<string> declared = new HashSet<string>(Elements(report, "ReportParameter").Select(p => (string)p.Attribute("Name")));
            foreach (ReportParameter parameter in localReport.Parameters)
            {
                if (!declared.Contains(parameter.Name))
                    throw new InvalidOperationException("The report has no parameter " + parameter.Name);
            }
            foreach (XElement dataSet in Elements(report, "DataSet"))
            {
                if (Source((string)dataSet.Attribute("Name")) == null)
                    throw new InvalidOperationException("No data source for the data set " + (string)dataSet.Attribute("Name"));
            }

            Controls.Clear();
            XElement table = Elements(report, "Table").First();
            DataGridView grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White
            };
            foreach (XElement value in Elements(Child(table, "Header"), "Value"))
                grid.Columns.Add(null, (string)Evaluate(value.Value, null));
            List<string> fields = Elements(Child(table, "Details"), "Value").Select(value => value.Value).ToList();
            foreach (DataRow row in Source(Child(table, "DataSetName").Value).Rows)
                grid.Rows.Add(fields.Select(field => Evaluate(field, row)).ToArray());
            Controls.Add(grid);

            FlowLayoutPanel heading = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, BackColor = Color.White };
            foreach (XElement item in Child(report, "Body").Descendants().Where(e => e.Name.LocalName == "Textbox" || e.Name.LocalName == "Image"))
            {
                if (item.Ancestors().Any(e => e.Name.LocalName == "Table")) continue;
                object value = Evaluate(Child(item, "Value").Value, null);
                if (item.Name.LocalName == "Image")
                {
                    byte[] bytes = value as byte[];
                    if (bytes != null)
                        heading.Controls.Add(new PictureBox { Image = Image.FromStream(new MemoryStream(bytes)), SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(80, 80) });
                }
                else
                {
                    heading.Controls.Add(new Label { Text = Convert.ToString(value), AutoSize = true, Font = new Font("Tahoma", 10f) });
                }
            }
            Controls.Add(heading);
        }

        /// <summary>A constant text, or one of =Parameters!P.Value, =Fields!F.Value, =First(Fields!F.Value, "DataSet").</summary>
        private object Evaluate(string text, DataRow row)
        {
            if (!text.StartsWith("=")) return text;
            Match match = Expression.Match(text);
            // Any expression other than the three forms above throws here, whereas the real viewer
            // evaluates the full Visual Basic expression language that RDLC layouts use.
            if (!match.Success) throw new InvalidOperationException("Unknown expression " + text);
            if (match.Groups[1].Value == "Parameters")
                return localReport.Parameters.First(p => p.Name == match.Groups[2].Value).Values[0];
            if (match.Groups[1].Value == "Fields")
                return row[match.Groups[2].Value] is DBNull ? null : row[match.Groups[2].Value];
            DataTable first = Source(match.Groups[4].Value);
            return first.Rows.Count == 0 || first.Rows[0][match.Groups[3].Value] is DBNull ? null : first.Rows[0][match.Groups[3].Value];
        }

        private DataTable Source(string name)
        {
            return localReport.DataSources.Where(source => source.Name == name).Select(source => source.Value).FirstOrDefault();
        }

        private static IEnumerable<XElement> Elements(XElement parent, string name)
        {
            return parent.Descendants().Where(e => e.Name.LocalName == name);
        }

        private static XElement Child(XElement parent, string name)
        {
            return parent.Elements().First(e => e.Name.LocalName == name);
        }
    }

    public class LocalReport
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return dataSources; }
        }

        internal IList<ReportParameter> Parameters
        {
            get { return parameters; }
        }

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter parameter in values)
            {
                parameters.RemoveAll(p => p.Name == parameter.Name);
                parameters.Add(parameter);
            }
        }

        /// <summary>The report runs in this process here, so there is no sandbox domain to release.</summary>
        public void ReleaseSandboxAppDomain()
        {
        }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportParameter
    {
        /// <summary>
        /// The visible argument is dropped in this stub, whereas the real ReportParameter keeps it
        /// in its Visible property.
        /// </summary>
        public ReportParameter(string name, string value, bool visible)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; private set; }

        public IList<string> Values { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; private set; }

        public DataTable Value { get; private set; }
    }
}
