/*
 * Shows one of ten local reports in a full-window ReportViewer, picked by the shared
 * AppDatabase.Startup state. On Load it checks that a file named after ScreenMode exists, sets the
 * report path by ScreenMode offset and builds that report's parameter array from school settings,
 * today's date, label lookups and the first row of ReportData table 0. It then binds tables 0 and
 * 1 as data sources, docks the viewer and switches it to print layout. ScreenMode, ReportData and
 * the school fields must be set before the form is shown. On closing it releases and disposes the
 * viewer and empties the rows of table 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Reporting.WinForms;
using Functions;

namespace StudentRecords
{
	public sealed class ReportForm : Form
    {
        #region Variables

        /// <summary>
        /// The two calendars are static, so every instance and the static date helpers share them.
        /// Each helper converts DateTime.Now through one of them.
        /// </summary>
        private static UmAlQuraCalendar umAlQuraCalendar = new UmAlQuraCalendar();
        private static readonly HijriCalendar hijriCalendar = new HijriCalendar();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created with the form but only added to Controls at the end of Load, once its path,
        /// parameters and data sources are set. FormClosing disposes it explicitly.
        /// </summary>
        private readonly ReportViewer reportViewer = new ReportViewer();

        #endregion

		public ReportForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Both branches append SchoolLogo; ShowHeader only chooses which resolved prefix comes
        /// before it.
        /// </summary>
        public static string BuildReportTitle()
        {
            string title;
            if (AppDatabase.Startup.ShowHeader)
            {
                title = StringTable.Resolve(97569) + AppDatabase.Startup.SchoolLogo;
            }
            else
            {
                title = StringTable.Resolve(97731) + AppDatabase.Startup.SchoolLogo;
            }
            return title;
        }

        public static string GetUmAlQuraDateText()
        {
            DateTime now = DateTime.Now;
            // Joins the school name and footer with the Um Al-Qura day, month and year. The same
            // resolved separator goes between the parts and a resolved suffix goes at the end. The
            // numbers are ints concatenated without padding, so day 5 of month 9 in year 1445
            // gives "5", separator, "9", separator, "1445".
            return StringTable.Resolve(41813) + AppDatabase.Startup.SchoolName + StringTable.Resolve(97895) + AppDatabase.Startup.SchoolFooter +
                StringTable.Resolve(97930) + umAlQuraCalendar.GetDayOfMonth(now) + StringTable.Resolve(22274) + umAlQuraCalendar.GetMonth(now) +
                StringTable.Resolve(22274) + umAlQuraCalendar.GetYear(now) + StringTable.Resolve(97955);
        }

        /// <summary>
        /// Uses the same day, month and year pattern as GetUmAlQuraDateText, but with HijriCalendar
        /// and no school prefix. Only modes 6 and 7 use it. HijriCalendar is tabular, so it can be
        /// a day off from Um Al-Qura for the same date.
        /// </summary>
        public static string GetHijriDateText()
        {
            DateTime now = DateTime.Now;
            return hijriCalendar.GetDayOfMonth(now) + StringTable.Resolve(22274) + hijriCalendar.GetMonth(now) +
                StringTable.Resolve(22274) + hijriCalendar.GetYear(now) + StringTable.Resolve(97955);
        }

        private static ReportParameter CreateParameter(int nameKey, string value)
        {
            // The name is resolved from a key, and the third argument makes the parameter visible
            // in the report.
            return new ReportParameter(StringTable.Resolve(nameKey), value, true);
        }

        private static string GetReportValue(int columnKey)
        {
            // Reads a single cell from the first row of table 0, at the column given by the
            // constant. Table 0 must hold at least one row; an empty table throws here.
            return AppDatabase.Startup.ReportData.Tables[0].Rows[0][Numbers.GetConstant(columnKey)].ToString();
        }

        private static string GetFilterText()
        {
            // Builds a label looked up by a resolved key, then a separator, then the school city.
            // Every mode passes this in a parameter.
            return MainFunctions.Labels[StringTable.Resolve(79165)] + StringTable.Resolve(59811) + AppDatabase.Startup.SchoolCity;
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // The file path is two resolved strings around the numeric ScreenMode. If the file is
            // missing, the form shows an error and closes before any viewer setup is done.
            if (!File.Exists(StringTable.Resolve(97962) + AppDatabase.Startup.ScreenMode + StringTable.Resolve(97991)))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(98002));
                Close();
                return;
            }

            ReportParameter[] parameters;
            string text;
            // Subtracting the base constant turns ScreenMode into a case index from 0 to 9. Any
            // other value reaches default and closes the form.
            switch (AppDatabase.Startup.ScreenMode - Numbers.GetConstant(40813))
            {
                // Most cases fill the slots the same way: 0 is the title, 1 the Um Al-Qura date, 2
                // a first-row value and 3 the filter text. Each array size comes from a constant
                // and must exceed the highest slot index used, or the assignment throws.
                case 0:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98097);
                    parameters = new ReportParameter[Numbers.GetConstant(40817)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(40845);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    break;

                // Cases 1, 3, 4 and 9 add the same label in slot 4. Case 2 also adds a second
                // label in slot 5.
                case 1:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98198);
                    parameters = new ReportParameter[Numbers.GetConstant(40865)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(40893);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(41938)]);
                    break;

                case 2:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98244);
                    parameters = new ReportParameter[Numbers.GetConstant(40921)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(40949);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(41938)]);
                    parameters[5] = CreateParameter(98285, MainFunctions.Labels[StringTable.Resolve(33807)]);
                    break;

                case 3:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98290);
                    parameters = new ReportParameter[Numbers.GetConstant(40985)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(41013);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(41938)]);
                    break;

                case 4:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98331);
                    parameters = new ReportParameter[Numbers.GetConstant(41041)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(41069);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(41938)]);
                    break;

                case 5:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98372);
                    parameters = new ReportParameter[Numbers.GetConstant(41097)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    text = GetReportValue(41125);
                    parameters[2] = CreateParameter(98168, text);
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    break;

                // Modes 6 and 7 share a layout. The school name is appended to the title, the
                // Hijri date goes under a different parameter name and the filter sits in slot 2.
                // Slots 4 to 10 take seven first-row columns. The two cases differ only in report
                // path, array size and column keys.
                case 6:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98413);
                    parameters = new ReportParameter[Numbers.GetConstant(41145)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle() + StringTable.Resolve(98454) + AppDatabase.Startup.SchoolName);
                    parameters[1] = CreateParameter(98471, GetHijriDateText());
                    text = GetFilterText();
                    parameters[2] = CreateParameter(98183, text);
                    parameters[3] = CreateParameter(1750, StringTable.Resolve(41813) + AppDatabase.Startup.SchoolName);
                    parameters[4] = CreateParameter(98482, GetReportValue(41193));
                    parameters[5] = CreateParameter(98493, GetReportValue(41213));
                    parameters[6] = CreateParameter(98504, GetReportValue(41233));
                    parameters[7] = CreateParameter(98515, GetReportValue(41253));
                    parameters[8] = CreateParameter(98526, GetReportValue(41273));
                    parameters[9] = CreateParameter(98545, GetReportValue(41293));
                    parameters[10] = CreateParameter(98560, GetReportValue(41313));
                    break;

                case 7:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98583);
                    parameters = new ReportParameter[Numbers.GetConstant(41321)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle() + StringTable.Resolve(98454) + AppDatabase.Startup.SchoolName);
                    parameters[1] = CreateParameter(98471, GetHijriDateText());
                    text = GetFilterText();
                    parameters[2] = CreateParameter(98183, text);
                    parameters[3] = CreateParameter(1750, StringTable.Resolve(41813) + AppDatabase.Startup.SchoolName);
                    parameters[4] = CreateParameter(98482, GetReportValue(41369));
                    parameters[5] = CreateParameter(98493, GetReportValue(41389));
                    parameters[6] = CreateParameter(98504, GetReportValue(41409));
                    parameters[7] = CreateParameter(98515, GetReportValue(41429));
                    parameters[8] = CreateParameter(98526, GetReportValue(41449));
                    parameters[9] = CreateParameter(98545, GetReportValue(41469));
                    parameters[10] = CreateParameter(98560, GetReportValue(41489));
                    break;

                // Slot 2 gets fixed resolved text instead of a row value, and slot 4 uses a
                // different label key than the other modes.
                case 8:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98624);
                    parameters = new ReportParameter[Numbers.GetConstant(41497)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    parameters[2] = CreateParameter(98168, StringTable.Resolve(98665));
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(98714)]);
                    break;

                case 9:
                    reportViewer.LocalReport.ReportPath = StringTable.Resolve(98735);
                    parameters = new ReportParameter[Numbers.GetConstant(41541)];
                    parameters[0] = CreateParameter(98138, BuildReportTitle());
                    parameters[1] = CreateParameter(98153, GetUmAlQuraDateText());
                    parameters[2] = CreateParameter(98168, GetReportValue(41573));
                    text = GetFilterText();
                    parameters[3] = CreateParameter(98183, text);
                    parameters[4] = CreateParameter(98239, MainFunctions.Labels[StringTable.Resolve(41938)]);
                    break;

                // Closing and returning here means SetParameters is never reached for an unknown
                // mode.
                default:
                    Close();
                    return;
            }

            // Runs after ReportPath is set, because the parameters must match that report
            // definition. ReportData must hold at least two tables, bound under two resolved data
            // source names.
            reportViewer.LocalReport.SetParameters(parameters);
            reportViewer.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Resolve(3927), AppDatabase.Startup.ReportData.Tables[0]));
            reportViewer.LocalReport.DataSources.Add(new ReportDataSource(StringTable.Resolve(5522), AppDatabase.Startup.ReportData.Tables[1]));
            // Docking and adding the viewer only now keeps a half-configured viewer off the form.
            reportViewer.Dock = DockStyle.Fill;
            Controls.Add(reportViewer);
            // If switching to print layout or counting the actual pages fails, the form reports
            // the error and closes instead of showing a broken viewer.
            try
            {
                reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
                reportViewer.PageCountMode = PageCountMode.Actual;
            }
            catch
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(98778));
                Close();
            }
        }

        /// <summary>
        /// Releases the report's sandbox AppDomain before disposing the viewer. Then it clears the
        /// rows of table 0, so the shared ReportData does not keep this report's rows. Table 1 is
        /// left as it is.
        /// </summary>
        private void ReportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            reportViewer.LocalReport.ReleaseSandboxAppDomain();
            reportViewer.Dispose();
            AppDatabase.Startup.ReportData.Tables[0].Rows.Clear();
        }
        
        #region Dispose
        
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base Form
        /// release its own handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #endregion Dispose
        #region Code generated by the Windows Forms Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(Numbers.GetConstant(41633), Numbers.GetConstant(41637));
            Name = StringTable.Resolve(98865);
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = StringTable.Resolve(98890);
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(ReportForm_FormClosing);
            Load += new EventHandler(ReportForm_Load);
            ResumeLayout(false);
        }

        #endregion
    }
}
