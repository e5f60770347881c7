/*
 * A right-to-left dialog gathers export choices: four checkboxes, a period list that is enabled
 * only while skill results are ticked, and a chosen database file. On load it captures the UI
 * synchronization context, checks three counts against limits, and closes itself if any count is
 * too high. The parameterless methods at the end match SendOrPostCallback, so the worker thread
 * can post them through uiContext to change controls. Three of them size the progress bar by
 * counting rows on their own connection. Two others read the shared records and skillEntries
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Threading;
using System.Windows.Forms;
using Devart.Data.SQLite;
using Functions;
using Microsoft.Win32;

namespace StudentRecords
{
    public sealed partial class MainForm3 : Form
    {
        private readonly string[] localizedStrings;
        private Record selectedRecord;
        private SkillEntry currentEntry, storedEntry;
        /// <summary>
        /// The list reference never changes, but its contents do; SetMaximumToSkillEntryCount reads
        /// Count at whatever moment that callback runs.
        /// </summary>
        private readonly List<SkillEntry> skillEntries;
        private readonly List<Record> records;
        private AccessDataBase accessDatabase;
        private readonly OpenFileDialog openFileDialog;
        private string startDirectory;
        private bool exportStudents;
        private bool exportSubjectsAndSkills;
        private bool exportSkillResults;
        private bool exportEmployees;
        private byte selectedPeriod;
        private Thread worker;
        /// <summary>
        /// Set in OnFormLoad, so nothing may post through it before the form has loaded.
        /// </summary>
        private SynchronizationContext uiContext;
        private System.ComponentModel.IContainer components;
        private Button exportButton;
        private GroupBox optionsGroup;
        private CheckBox skillResultsCheckBox;
        private CheckBox studentsCheckBox;
        private Button browseButton;
        private Button closeButton;
        private ProgressBar progressBar;
        private ComboBox periodComboBox;
        private Label filePathLabel;
        private Label messageLabel;
        private CheckBox subjectsAndSkillsCheckBox;
        private CheckBox employeesCheckBox;

        public MainForm3()
        {
            localizedStrings = new[]
            {
                StringTable.Resolve(3261),
                StringTable.Resolve(57089),
                StringTable.Resolve(57092),
                StringTable.Resolve(57095),
                StringTable.Resolve(57098),
                StringTable.Resolve(57103),
                StringTable.Resolve(57106),
                StringTable.Resolve(57109),
                StringTable.Resolve(57112),
                StringTable.Resolve(57115),
                StringTable.Resolve(57118),
                StringTable.Resolve(57121),
                StringTable.Resolve(37489),
                StringTable.Resolve(57124),
                StringTable.Resolve(57127),
                StringTable.Resolve(57130),
                StringTable.Resolve(57133),
                StringTable.Resolve(57136),
                StringTable.Resolve(57139),
                StringTable.Resolve(57142),
                StringTable.Resolve(57145),
                StringTable.Resolve(57148)
            };

            skillEntries = new List<SkillEntry>();
            records = new List<Record>();
            openFileDialog = new OpenFileDialog();
            // This must run before the next lines, because the checkboxes they label are created
            // here. Until then those fields are null.
            InitializeComponent();
            // These two checkbox captions come from MainFunctions.Labels at construction instead
            // of being fixed in InitializeComponent.
            employeesCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(57151)];

            studentsCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(31856)];
        }

        private void UpdateComboEnabled(object sender, EventArgs e)
        {
            // This handles skillResultsCheckBox.CheckedChanged and is also called once from
            // OnFormLoad with a null EventArgs, which it never reads.
            periodComboBox.Enabled = skillResultsCheckBox.Checked;
        }

        private void OnFormLoad(object sender,
            EventArgs e)
        {
            // On the UI thread during Load this is normally the WinForms context. The plain
            // fallback posts to the thread pool, so posted callbacks would then run off the UI
            // thread.
            uiContext = SynchronizationContext.Current ?? new SynchronizationContext();

            int major = AppDatabase.Startup.CountRecords(StringTable.Resolve(43631));
            int minor = AppDatabase.Startup.CountRecords(StringTable.Resolve(43716));
            int build = AppDatabase.Startup.CountRecords(StringTable.Resolve(43811));
            // If any one of the three counts is over its limit, the error is shown and the form
            // closes. The return skips the rest of the setup.
            if (major > Numbers.GetConstant(19296)
                || minor > Numbers.GetConstant(19300)
                || build > Numbers.GetConstant(19304)
                )
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(43892));
                Close();
                return;
            }

            // The combo holds five items, so this constant must be 0 to 4. Any other value makes
            // SelectedIndex throw.
            periodComboBox.SelectedIndex = Numbers.GetConstant(19308);

            // This brings the combo's Enabled state in line with the checkbox's initial state,
            // since no CheckedChanged has fired yet.
            UpdateComboEnabled(this, null);

            openFileDialog.Filter = StringTable.Resolve(43997);

            // The working directory is recorded at load, before any browse.
            startDirectory = Environment.CurrentDirectory;
        }

        /// <summary>
        /// Both steps share the database's single Cmd object, so calls must not overlap. Every
        /// exception is caught and dropped, so the caller continues without knowing whether the
        /// command ran.
        /// </summary>
        private static void ExecuteCommand(AccessDataBase database,
            string commandText)
        {
            try
            {
                database.Cmd.CommandText = commandText;
                database.Cmd.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts rows of the school database for the progress bar. The callbacks run on the UI thread
        /// while the worker reads AppDatabase.Context, so they count through a connection of their own.
        /// </summary>
        private static int CountSchoolRows(Func<MainContext.MainData, int> count)
        {
            // The count runs inside the using block, so this extra connection is disposed before
            // the number reaches the progress bar.
            using (MainContext.MainData data = new MainContext.MainData(AppDatabase.Context.Connection.ConnectionString))
            {
                return count(data);
            }
        }

        /// <summary>
        /// Builds and lays out the controls and wires Load, FormClosing and the three button
        /// handlers. The period combo's first of five items is a prompt, not a period.
        /// </summary>
        private void InitializeComponent()
        {
            exportButton = new Button();
            optionsGroup = new GroupBox();
            browseButton = new Button();
            filePathLabel = new Label();
            studentsCheckBox = new CheckBox();
            subjectsAndSkillsCheckBox = new CheckBox();
            skillResultsCheckBox = new CheckBox();
            periodComboBox = new ComboBox();
            employeesCheckBox = new CheckBox();
            closeButton = new Button();
            progressBar = new ProgressBar();
            messageLabel = new Label();
            optionsGroup.SuspendLayout();
            SuspendLayout();

            browseButton.Location = new System.Drawing.Point(12, 24);
            browseButton.Size = new System.Drawing.Size(90, 28);
            browseButton.TabIndex = 0;
            browseButton.Text = "استعراض...";
            browseButton.Click += BrowseDatabase;

            filePathLabel.BackColor = System.Drawing.Color.White;
            filePathLabel.Location = new System.Drawing.Point(108, 24);
            filePathLabel.Size = new System.Drawing.Size(336, 28);
            filePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            studentsCheckBox.Location = new System.Drawing.Point(244, 64);
            studentsCheckBox.Size = new System.Drawing.Size(200, 24);
            studentsCheckBox.TabIndex = 1;

            subjectsAndSkillsCheckBox.Location = new System.Drawing.Point(244, 94);
            subjectsAndSkillsCheckBox.Size = new System.Drawing.Size(200, 24);
            subjectsAndSkillsCheckBox.TabIndex = 2;
            subjectsAndSkillsCheckBox.Text = "المواد والمهارات";

            skillResultsCheckBox.Location = new System.Drawing.Point(244, 124);
            skillResultsCheckBox.Size = new System.Drawing.Size(200, 24);
            skillResultsCheckBox.TabIndex = 3;
            skillResultsCheckBox.Text = "نتائج المهارات في الفترة:";
            skillResultsCheckBox.CheckedChanged += UpdateComboEnabled;

            periodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            periodComboBox.Items.AddRange(new object[] { "اختر الفترة", "الفترة الأولى", "الفترة الثانية", "الفترة الثالثة", "الفترة الرابعة" });
            periodComboBox.Location = new System.Drawing.Point(48, 124);
            periodComboBox.Size = new System.Drawing.Size(190, 24);
            periodComboBox.TabIndex = 4;

            employeesCheckBox.Location = new System.Drawing.Point(244, 154);
            employeesCheckBox.Size = new System.Drawing.Size(200, 24);
            employeesCheckBox.TabIndex = 5;

            optionsGroup.Controls.Add(browseButton);
            optionsGroup.Controls.Add(filePathLabel);
            optionsGroup.Controls.Add(studentsCheckBox);
            optionsGroup.Controls.Add(subjectsAndSkillsCheckBox);
            optionsGroup.Controls.Add(skillResultsCheckBox);
            optionsGroup.Controls.Add(periodComboBox);
            optionsGroup.Controls.Add(employeesCheckBox);
            optionsGroup.Location = new System.Drawing.Point(12, 12);
            optionsGroup.Size = new System.Drawing.Size(456, 192);
            optionsGroup.TabIndex = 0;
            optionsGroup.Text = "ملف الوزارة وما يُصدَّر إليه";

            progressBar.Location = new System.Drawing.Point(12, 214);
            progressBar.Size = new System.Drawing.Size(456, 22);
            progressBar.Step = 1;

            messageLabel.Location = new System.Drawing.Point(12, 242);
            messageLabel.Size = new System.Drawing.Size(456, 24);
            messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            exportButton.Location = new System.Drawing.Point(356, 274);
            exportButton.Size = new System.Drawing.Size(112, 32);
            exportButton.TabIndex = 1;
            exportButton.Text = "تصدير";
            exportButton.Click += StartCheck;

            closeButton.Location = new System.Drawing.Point(12, 274);
            closeButton.Size = new System.Drawing.Size(112, 32);
            closeButton.TabIndex = 2;
            closeButton.Text = "إغلاق";
            closeButton.Click += ExitClick;

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(480, 318);
            Controls.Add(optionsGroup);
            Controls.Add(progressBar);
            Controls.Add(messageLabel);
            Controls.Add(exportButton);
            Controls.Add(closeButton);
            Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainForm3";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "تصدير بيانات المدرسة إلى ملف الوزارة";
            Load += OnFormLoad;
            FormClosing += StopWorkerOnClose;
            optionsGroup.ResumeLayout(false);
            ResumeLayout(false);
        }

        // The callbacks the worker (SyncSchoolData) posts to the UI thread.
        private void DisableOptions(object state) { optionsGroup.Enabled = false; }
        private void DisableExportButton(object state) { exportButton.Enabled = false; }
        private void DisableCloseButton(object state) { closeButton.Enabled = false; }
        /// <summary>
        /// This query runs on the UI thread, so the form stays blocked until the count returns.
        /// </summary>
        private void SetMaximumToStudentCount(object state) { progressBar.Maximum = CountSchoolRows(data => data.StudentsInfoExts.Count()); }
        private void ShowExportingStudents(object state) { messageLabel.Text = "جاري تصدير بيانات الطلاب..."; }
        /// <summary>
        /// Step is 1, so each call adds one. PerformStep stops at Maximum instead of going past it.
        /// </summary>
        private void AdvanceProgress(object state) { progressBar.PerformStep(); }
        private void SetMaximumToSubjectCount(object state) { progressBar.Maximum = CountSchoolRows(data => data.ItemsInfos.Count()); }
        private void ShowExportingSubjects(object state) { messageLabel.Text = "جاري تصدير المواد..."; }
        private void SetMaximumToSkillCount(object state) { progressBar.Maximum = CountSchoolRows(data => data.Skills.Count()); }
        private void ShowPreparingSkills(object state) { messageLabel.Text = "جاري تجهيز المهارات..."; }
        private void SetMaximumToRecordCount(object state) { progressBar.Maximum = records.Count; }
        private void SetMaximumToSkillEntryCount(object state) { progressBar.Maximum = skillEntries.Count; }
        private void ShowExportingSkills(object state) { messageLabel.Text = "جاري تصدير المهارات..."; }
        private void ShowReadingSkills(object state) { messageLabel.Text = "جاري قراءة المهارات من ملف الوزارة..."; }
        private void ShowExportingSkillResults(object state) { messageLabel.Text = "جاري تصدير نتائج المهارات..."; }
        private void ShowExportingEmployees(object state) { messageLabel.Text = "جاري تصدير بيانات الموظفين..."; }
        /// <summary>
        /// This resets the bar between phases, so the next phase's Maximum starts from zero.
        /// </summary>
        private void ResetProgress(object state) { progressBar.Value = 0; }
        private void UncheckStudents(object state) { studentsCheckBox.Checked = false; }
        private void UncheckSubjectsAndSkills(object state) { subjectsAndSkillsCheckBox.Checked = false; }
        /// <summary>
        /// Unchecking raises CheckedChanged, which also disables periodComboBox through
        /// UpdateComboEnabled.
        /// </summary>
        private void UncheckSkillResults(object state) { skillResultsCheckBox.Checked = false; }
        private void UncheckEmployees(object state) { employeesCheckBox.Checked = false; }
        private void EnableOptions(object state) { optionsGroup.Enabled = true; }
        private void EnableExportButton(object state) { exportButton.Enabled = true; }
        private void EnableCloseButton(object state) { closeButton.Enabled = true; }
        private void ShowFinalStatus(object state) { messageLabel.Text = "تم التصدير إلى ملف الوزارة."; }
    }
}
