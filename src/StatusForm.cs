/*
 * Shows the progress of an export job in a single label. On load the form builds the job from the
 * stored credentials and settings and starts it in the foreground or the background. A timer then
 * polls the job's status. When the form closes, the job is disposed.
 */
namespace StudentRecords
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Functions;

    public sealed class StatusForm : Form
    {
        /// <summary>
        /// Null before Load runs and after a successful close, which is why the tick and closing
        /// handlers check it first.
        /// </summary>
        private ExportJob exportJob;
        private System.ComponentModel.IContainer components;
        private Label statusLabel;
        private Timer refreshTimer;

        public StatusForm()
        {
            InitializeComponent();
        }

        private void StatusForm_Load(object sender, EventArgs e)
        {
            exportJob = new ExportJob
            (
                AppDatabase.ConnectionConfig.UserName,
                AppDatabase.ConnectionConfig.Password,
                AppDatabase.AppSettings.Value,
                null
            );

            // The startup screen mode alone decides whether the job runs in the foreground or the
            // background.
            if (AppDatabase.Startup.ScreenMode == Numbers.GetConstant(29613))
            {
                exportJob.RunInForeground();
            }
            else
            {
                exportJob.RunInBackground();
            }

            refreshTimer.Enabled =
                Numbers.GetConstant(29617) != 0;
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            if (exportJob == null)
            {
                return;
            }

            // The label copies the live status on every tick, even before the job finishes.
            statusLabel.Text = exportJob.Status;

            if (!exportJob.IsFinished)
            {
                return;
            }

            // On success the last status text stays in dark blue. Any error replaces it with a
            // resolved message in red.
            if (exportJob.ErrorTypes == MainFunctions.ErrorsTypes.None)
            {
                statusLabel.ForeColor = Color.DarkBlue;
                return;
            }

            statusLabel.Text = StringTable.Resolve(69817);
            statusLabel.ForeColor = Color.Red;
        }

        private void StatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (exportJob == null)
            {
                return;
            }

            // Exceptions from Dispose are swallowed so that closing goes on. Nulling the field
            // stops later ticks from reading a disposed job.
            try
            {
                exportJob.Dispose();
                exportJob = null;
            }
            catch { }
        }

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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            statusLabel = new Label();
            refreshTimer = new Timer(components);
            this.SuspendLayout();

            statusLabel.Location = new Point(Numbers.GetConstant(29621), Numbers.GetConstant(29625));
            statusLabel.Name = StringTable.Resolve(14574);
            statusLabel.Size = new Size(Numbers.GetConstant(29629), Numbers.GetConstant(29633));
            statusLabel.TabIndex = Numbers.GetConstant(29637);
            statusLabel.TextAlign = (ContentAlignment)Numbers.GetConstant(29641);

            refreshTimer.Interval = Numbers.GetConstant(29645);
            refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);

            this.AutoScaleMode = (AutoScaleMode)Numbers.GetConstant(29649);
            ClientSize = new Size(Numbers.GetConstant(29653), Numbers.GetConstant(29657));
            this.Controls.Add(statusLabel);
            this.Font = new Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(29661), (FontStyle)Numbers.GetConstant(29665), (GraphicsUnit)Numbers.GetConstant(29669), (byte)Numbers.GetConstant(29673));
            FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(29677);
            MaximizeBox = Numbers.GetConstant(29681) != 0;
            MinimizeBox = Numbers.GetConstant(29685) != 0;
            this.Name = StringTable.Resolve(69864);
            this.RightToLeft = (RightToLeft)Numbers.GetConstant(29689);
            StartPosition = (FormStartPosition)Numbers.GetConstant(29693);

            FormClosing += new FormClosingEventHandler(StatusForm_FormClosing);
            Load += new EventHandler(StatusForm_Load);
            this.ResumeLayout(Numbers.GetConstant(29697) != 0);
        }
    }
}
