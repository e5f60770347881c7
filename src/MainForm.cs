/*
 * Main window of the student-records program: a menu bar whose entries each open a dialog after a
 * few shared checks, a logo strip, and a window title that names the signed-in school. Most
 * handlers follow the same chain. When AppSettings.Enabled is on they ask for a password through
 * CheckPassword, then check a data or report-install condition. If no user name is stored they
 * sign in through LoginForm, open the modal dialog, and then drop credentials entered during that
 * click unless RememberCredentials is set. State passes through static objects rather than
 * parameters: AppDatabase.Startup.ScreenMode picks the mode a dialog opens in and carries the
 * password result back, ConnectionConfig holds the sign-in, and LoginDetails indexed by CurSchool
 * feeds the title. Handlers that can change the data call UpdateMenuState, and the two reset paths
 * end in RestartApplication.
 */
namespace StudentRecords
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// The only modeless window here. ImportTransactionsItem_Click creates it on first use and
        /// again once it has been disposed, and MainForm_FormClosing disposes it when the main
        /// window closes.
        /// </summary>
        private ResultsForm transactionsForm;
        /// <summary>
        /// Released by the Dispose override, which checks it for null first.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The menu entries below are created, placed and wired to their Click handlers in
        /// InitializeComponent. ApplyLabels later replaces the English captions of some of them.
        /// </summary>
        internal MenuStrip mainMenu;
        internal ToolStripMenuItem schoolMenu;
        internal ToolStripMenuItem schoolInfoItem;
        internal ToolStripMenuItem backupSettingsItem;
        private ToolStripMenuItem upgradeItem;
        private ToolStripMenuItem exitItem;
        internal ToolStripMenuItem administrationMenu;
        internal ToolStripMenuItem classMenu;
        internal ToolStripMenuItem addClassItem;
        internal ToolStripMenuItem changeStudentClassItem;
        internal ToolStripMenuItem helpMenu;
        private ToolStripMenuItem usernamePasswordItem;
        private ToolStripMenuItem eventLogItem;
        internal ToolStripMenuItem serverMenu;
        private ToolStripMenuItem importMenu;
        private ToolStripMenuItem addAbsenceItem;
        private ToolStripMenuItem databaseCodesItem;
        private ToolStripMenuItem importStudentsItem;
        private ToolStripMenuItem importCoursesItem;
        private ToolStripMenuItem exportCoursesItem;
        private ToolStripMenuItem importTransactionsItem;
        private ToolStripMenuItem exportPaysItem;
        private ToolStripMenuItem aboutCodesItem;
        private ToolStripMenuItem addStudentsToClassItem;
        private ToolStripMenuItem clearConnectionsItem;
        private PictureBox logoPicture;
        private ToolStripMenuItem importAttendanceItem;
        private ToolStripMenuItem propertiesHelpItem;
        private ToolStripMenuItem propertiesItem;
        private ToolStripMenuItem studentsInfoItem;
        private ToolStripMenuItem aboutHelpItem;
        private ToolStripMenuItem employeesInfoItem;
        private ToolStripMenuItem setIndexIdItem;
        private ToolStripMenuItem importExamResultsItem;
        private ToolStripMenuItem sourceCodeItem;
        private ToolStripMenuItem exportHelpMenu;
        private ToolStripMenuItem exportToExcelItem;
        private ToolStripMenuItem exportDocumentsItem;
        private ToolStripMenuItem clearDatabaseItem;
        private ToolStripMenuItem codesMenu;
        private ToolStripMenuItem codesExportItem;
        private ToolStripMenuItem codesImportItem;
        private ToolStripMenuItem employeesReportItem;
        private ToolStripMenuItem examDescriptionItem;
        private ToolStripMenuItem exportMenu;
        private ToolStripMenuItem resultsExportItem;
        private ToolStripMenuItem existenceExportItem;
        private ToolStripMenuItem schoolDetailsItem;
        private ToolStripMenuItem testItem;
        private ToolStripMenuItem developersItem;
        private ToolStripMenuItem getLoginInfoItem;

        public MainForm()
        {
            // ApplyLabels writes into menu items that InitializeComponent creates, so it has to
            // run after it; called first it would meet null fields.
            InitializeComponent();
            ApplyLabels();
        }

        /// <summary>
        /// Replaces the designer captions of a subset of menu items with entries from
        /// Functions.MainFunctions.Labels and builds the window title. It runs at construction and
        /// again after the school info dialog, because that dialog can change Labels.Gender and so
        /// the label set.
        /// </summary>
        private void ApplyLabels()
        {
            // WindowTitle is shared: the title format below and the message box in
            // ClearConnectionsItem_Click both read it, so it is set first. The product version is
            // appended directly after the label text, with nothing added between them.
            AppDatabase.Startup.WindowTitle = Functions.MainFunctions.Labels["043"] + Application.ProductVersion;
            setIndexIdItem.Text = Functions.MainFunctions.Labels["Set INDEXID In Excel File"];
            exportMenu.Text = Functions.MainFunctions.Labels["Export"];
            resultsExportItem.Text = Functions.MainFunctions.Labels["Results Export"];
            existenceExportItem.Text = Functions.MainFunctions.Labels["Existance"];
            changeStudentClassItem.Text = Functions.MainFunctions.Labels["Change Student Class"];
            usernamePasswordItem.Text = Functions.MainFunctions.Labels["Username And Password"];
            eventLogItem.Text = Functions.MainFunctions.Labels["Event Log"];
            aboutHelpItem.Text = Functions.MainFunctions.Labels["About"];
            codesMenu.Text = Functions.MainFunctions.Labels["Codes"];
            employeesReportItem.Text = Functions.MainFunctions.Labels["Employees Info"];
            // A null list and an empty list both leave Text unchanged. Only a list with entries
            // adds the school login to the title.
            if (Functions.MainFunctions.LoginDetails != null)
            {
                if (Functions.MainFunctions.LoginDetails.Count > 0)
                {
                    // The entry is picked by CurSchool, so CurSchool must be a valid index into
                    // LoginDetails whenever the list has items. The format string gets the window
                    // title as argument 0 and the school login as argument 1.
                    Text = string.Format(StringTable.Resolve(7486), AppDatabase.Startup.WindowTitle, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].SchoolLogin);
                }
            }
        }

        /// <summary>
        /// Gate for the report screens. It returns true when ReportInstalled is set; otherwise it
        /// shows an error and returns false, and each caller then returns before building its
        /// dialog.
        /// </summary>
        private bool EnsureReportsInstalled()
        {
            if (AppDatabase.Startup.ReportInstalled)
            {
                return true;
            }
            AppDatabase.Startup.ShowError(StringTable.Resolve(7505));
            return false;
        }

        /// <summary>
        /// Runs when the form first loads. It repeats the title step of ApplyLabels, switches the
        /// input language, sets the menus from the student count, loads the logo, and starts the
        /// startup log entry in the background.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (Functions.MainFunctions.LoginDetails != null)
            {
                if (Functions.MainFunctions.LoginDetails.Count > 0)
                {
                    Text = string.Format(StringTable.Resolve(7486), AppDatabase.Startup.WindowTitle, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].SchoolLogin);
                }
            }
            // The input language is chosen by a constant. ImportStudentsItem_Click switches it
            // around its own dialogs with two other constants.
            Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Numbers.GetConstant(2476));
            // At this point a database with no students in table 001 opens with the Administration
            // and Help menus disabled.
            UpdateMenuState();
            // The logo is optional. Any exception from Image.FromFile, such as for a missing or
            // unreadable file, is swallowed and the picture box stays empty.
            try
            {
                logoPicture.Image = Image.FromFile(StringTable.Resolve(7580));
            }
            catch
            {
            }
            // LogStartup runs on a thread-pool thread and is not awaited, so loading carries on at
            // once. Its own catch keeps a failed insert from reaching the user.
            Task.Factory.StartNew(LogStartup);
        }

        private void SchoolInfoItem_Click(object sender, EventArgs e)
        {
            using (RecordEditorForm form = new RecordEditorForm())
            {
                form.ShowDialog();
            }
            // The dialog may have changed the records, so the menus are checked again against the
            // student count.
            UpdateMenuState();
            // Gender has to be copied from ShowLabels before ApplyLabels runs, because ApplyLabels
            // reads every caption through this same Labels object.
            Functions.MainFunctions.Labels.Gender = AppDatabase.Startup.ShowLabels;
            ApplyLabels();
        }

        private void BackupSettingsItem_Click(object sender, EventArgs e)
        {
            // Opens BackupForm2 without a password or data check in this handler.
            using (BackupForm2 form = new BackupForm2())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Precondition for the class screens. Tables 001, 004, 008 and 010 must all hold rows, or
        /// the user gets one error and the caller stops. An empty 064 does not block: it is filled
        /// from the student rows and the check still returns true.
        /// </summary>
        private static bool CheckClassData()
        {
            // The || operators short-circuit, so the counts are taken left to right and stop at
            // the first empty table. All four conditions share the same error.
            if (AppDatabase.Startup.CountRecords("001") == 0 || AppDatabase.Startup.CountRecords("004") == 0 || AppDatabase.Startup.CountRecords("008") == 0 || AppDatabase.Startup.CountRecords("010") == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(7687));
                return false;
            }
            // Sections are only generated when 064 is completely empty; a table that already has
            // some rows is left as it is.
            if (AppDatabase.Startup.CountRecords("064") == 0)
            {
                HandleMissingSections();
            }
            return true;
        }

        /// <summary>
        /// A school whose sections table is empty gets a section for each class and room its
        /// students are in, so the class screens have sections to offer.
        /// </summary>
        private static void HandleMissingSections()
        {
            // Example: students in (Class 1, Room A), (1, A) and (2, B) give two section rows, (1,
            // A) and (2, B), because of DISTINCT. ORDER BY fixes the insert order as class, then
            // room.
            AppDatabase.Context.ExecuteCommand("insert into T064 (Class, Room) select distinct Class, Room from T001 order by Class, Room");
        }

        /// <summary>
        /// The class administration and the reports work on the school's students, so their menus
        /// are open only while the school has any.
        /// </summary>
        private void UpdateMenuState()
        {
            // Table 001 is also the first table tested by CheckClassData and ExportPaysItem_Click,
            // so all three agree on whether the school has students.
            bool hasStudents = AppDatabase.Startup.CountRecords("001") != 0;
            administrationMenu.Enabled = hasStudents;
            helpMenu.Enabled = hasStudents;
        }

        /// <summary>
        /// The way back of Import Courses From Server: the school's subjects with their skills, a
        /// class at a time, are sent to the school system, which keeps them as the class's
        /// subjects. Behind the same password and sign-in as its neighbours.
        /// </summary>
        private void ExportCoursesItem_Click(object sender, EventArgs e)
        {
            // && short-circuits, so the password dialog appears only when AppSettings.Enabled is
            // on. A rejected password ends the handler before anything is read.
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            // With table 008 empty there is nothing to send. The Arabic message tells the user to
            // import the subjects first, and the handler stops before any sign-in.
            if (AppDatabase.Startup.CountRecords("008") == 0)
            {
                AppDatabase.Startup.ShowError("لا توجد مواد لتصديرها، استورد المواد من نظام الوزارة أولاً.");
                return;
            }
            // signedIn records whether credentials existed before this click. The cleanup at the
            // end uses it, so credentials that were already stored survive.
            bool signedIn = !string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName);
            if (!signedIn)
            {
                using (LoginForm loginForm = new LoginForm())
                {
                    loginForm.ShowDialog();
                }
                // LoginForm reports success only by leaving a user name in ConnectionConfig. A
                // cancelled or failed sign-in leaves it blank and the export stops here.
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
            }
            // The payload mirrors the local tables: one Ditails per ClassInfo row, each with its
            // items in Orders order, each item with its skills in SkillNumber order.
            Functions.MainFunctions.AllData courses = new Functions.MainFunctions.AllData();
            // ToList reads every class first, so the per-class queries below run after that read
            // has finished rather than while it is still being enumerated.
            foreach (MainContext.ClassInfo classInfo in AppDatabase.Context.ClassInfos.ToList())
            {
                Functions.MainFunctions.Ditails schoolClass = new Functions.MainFunctions.Ditails { ClassName = classInfo.ClassName, ClassValue = classInfo.ClassValue };
                // Items are matched to the class by ClassID. A class with no items is still sent,
                // with an empty Items list.
                foreach (MainContext.ItemsInfo item in AppDatabase.Context.ItemsInfos.Where(item => item.Class == classInfo.ClassID).OrderBy(item => item.Orders).ToList())
                {
                    // The LEFT JOIN to T204 keeps skills whose SkillScope has no matching scope
                    // row; for those, ScopeValue comes back null. NPeriod comes back under the
                    // name Period. An item with no skill rows is sent with an empty Skills list.
                    schoolClass.Items.Add(new Functions.MainFunctions.CItem
                    {
                        ItemName = item.ItemName,
                        ItemValue = item.ItemValue,
                        Skills = AppDatabase.Context.ExecuteQuery<Functions.MainFunctions.CSkill>("select K.SkillName, K.SkillValue, S.ScopeValue, K.SkillNote, K.SkillNumber, K.SkillType, K.NPeriod as Period from T010 K left join T204 S on S.ID = K.SkillScope where K.ItemID = {0} order by K.SkillNumber", item.ID).ToList(),
                    });
                }
                // Classes are added in the order ClassInfos returned them; no sort is applied at
                // this level.
                courses.Ditailses.Add(schoolClass);
            }
            // The session takes the stored credentials, AppSettings.Value and the current school's
            // Navigate value. The using block disposes it after the result is read, whichever way
            // the send ended.
            using (DatabaseSession session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate))
            {
                session.SendCourses(courses);
                // The loop waits by polling IsCompleted every 100 ms on the calling UI thread, so
                // the window does not repaint or take input until the session reports completion.
                while (!session.IsCompleted)
                {
                    System.Threading.Thread.Sleep(100);
                }
                // Success is judged only by ErrorTypes being None. Any other value shows the same
                // general export-failure message.
                if (session.ErrorTypes == Functions.MainFunctions.ErrorsTypes.None)
                {
                    AppDatabase.Startup.ShowSuccess();
                }
                else
                {
                    AppDatabase.Startup.ShowError("تعذر تصدير المواد إلى نظام الوزارة.");
                }
            }
            // Credentials typed in during this click are wiped unless RememberCredentials is set.
            if (!signedIn && !AppDatabase.ConnectionConfig.RememberCredentials)
            {
                AppDatabase.ConnectionConfig.UserName = null;
                AppDatabase.ConnectionConfig.Password = null;
            }
        }

        private void AddClassItem_Click(object sender, EventArgs e)
        {
            // Add Class opens only when CheckClassData passes, the same gate used by Change
            // Student Class and Add Absence.
            if (!CheckClassData())
            {
                return;
            }
            using (MainForm7 form = new MainForm7())
            {
                form.ShowDialog();
            }
        }

        private void ChangeStudentClassItem_Click(object sender, EventArgs e)
        {
            if (!CheckClassData())
            {
                return;
            }
            using (SkillsForm form = new SkillsForm())
            {
                form.ShowDialog();
            }
        }

        private void UpgradeItem_Click(object sender, EventArgs e)
        {
            // try/finally with Dispose is the expanded form of a using block. The null check
            // always passes, since the form was just constructed. The upgrade dialog has no
            // password or data condition.
            LoginForm4 form = new LoginForm4();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// The Exit entry does not close the program. After the password and a confirmation it
        /// deletes report and backup files, empties the listed tables, clears ClassSections and
        /// runs maintenance.
        /// </summary>
        private void ExitItem_Click(object sender, EventArgs e)
        {
            if (!CheckPassword())
            {
                return;
            }
            // The dialog result is cast to int and compared with a constant. When they match, the
            // handler returns without deleting anything.
            if ((int)MessageBox.Show(StringTable.Resolve(7779), StringTable.Resolve(7902), (MessageBoxButtons)Numbers.GetConstant(2488), (MessageBoxIcon)Numbers.GetConstant(2492), (MessageBoxDefaultButton)Numbers.GetConstant(2496), (MessageBoxOptions)Numbers.GetConstant(2500)) == Numbers.GetConstant(2504))
            {
                return;
            }
            // File cleanup comes before the try and outside it, so report and backup files are
            // gone even if clearing a table throws later.
            DeleteTempFiles();
            BackupManager.DeleteBackupFiles();
            try
            {
                // Tables are emptied one at a time in this order. An exception on any of them
                // skips the remaining tables, the ClassSections clear, the maintenance and the
                // success message; only the exception text is shown.
                AppDatabase.Startup.ClearTable("001");
                AppDatabase.Startup.ClearTable("004");
                AppDatabase.Startup.ClearTable("008");
                AppDatabase.Startup.ClearTable("010");
                AppDatabase.Startup.ClearTable("064");
                AppDatabase.Startup.ClearTable("204");
                AppDatabase.Startup.ClearTable("070");
                AppDatabase.Startup.ClearTable("081");
                AppDatabase.Startup.ClearTable("096");
                AppDatabase.Startup.ClearTable("101");
                AppDatabase.Startup.ClearTable("108");
                AppDatabase.Startup.ClearTable("115");
                AppDatabase.Startup.ClearTable("134");
                // Cleared after table 064, so both are empty once this block completes.
                AppDatabase.Startup.ClassSections.Clear();
                AppDatabase.Startup.TryRunMaintenance();
                AppDatabase.Startup.ShowSuccess();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Runs whether or not the clear succeeded. With table 001 empty, the Administration
            // and Help menus become disabled.
            UpdateMenuState();
        }

        private void AddAbsenceItem_Click(object sender, EventArgs e)
        {
            if (!CheckClassData())
            {
                return;
            }
            // Reached only after CheckClassData has passed, possibly after it has just generated
            // the sections.
            using (StudentSelectionForm form = new StudentSelectionForm())
            {
                form.ShowDialog();
            }
        }

        private void UsernamePasswordItem_Click(object sender, EventArgs e)
        {
            // Report screens such as this one check only EnsureReportsInstalled; they ask for no
            // password and no sign-in.
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (SkillReportForm2 form = new SkillReportForm2())
            {
                form.ShowDialog();
            }
        }

        private void DatabaseCodesItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (ItemListForm3 form = new ItemListForm3())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the password dialog and reports whether it accepted the entry. Callers that gate
        /// on AppSettings.Enabled only call this when that setting is on. ExitItem_Click
        /// always calls it.
        /// </summary>
        private static bool CheckPassword()
        {
            // ScreenMode is set to a known value before the dialog opens, so a value left over
            // from an earlier screen cannot be read back as a pass.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2516);
            LoginForm5 form = new LoginForm5();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
            // The answer is read from ScreenMode after the dialog is disposed, not from
            // ShowDialog's result. Comparing against a boolean constant fixes whether a match
            // counts as accepted.
            return (AppDatabase.Startup.ScreenMode == Numbers.GetConstant(2520)) == (Numbers.GetConstant(2524) != 0);
        }

        private void ImportCoursesItem_Click(object sender, EventArgs e)
        {
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            // Only this branch signs in, so only this branch clears the credentials afterwards. A
            // stored user name goes straight to DataSyncForm in the else branch.
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                // A cancelled sign-in returns before UpdateMenuState, so the menus are refreshed
                // only after DataSyncForm has actually run.
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                DataSyncForm form = new DataSyncForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (!AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    AppDatabase.ConnectionConfig.UserName = null;
                    AppDatabase.ConnectionConfig.Password = null;
                }
            }
            else
            {
                DataSyncForm form = new DataSyncForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
            // Reached from both branches once DataSyncForm has closed.
            UpdateMenuState();
        }

        private void ImportStudentsItem_Click(object sender, EventArgs e)
        {
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            // One input-language constant is set before the student-import dialogs and another
            // after them. The early return on a cancelled sign-in skips the second switch.
            Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Numbers.GetConstant(2528));
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                // SchoolLoginForm is the dialog for both branches. Which path ran only affects
                // whether the credentials are wiped afterwards.
                SchoolLoginForm form = new SchoolLoginForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (!AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    AppDatabase.ConnectionConfig.UserName = null;
                    AppDatabase.ConnectionConfig.Password = null;
                }
            }
            else
            {
                SchoolLoginForm form = new SchoolLoginForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
            Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Numbers.GetConstant(2532));
            // isEditable is a static flag read after the dialog has closed. When it is false the
            // handler ends; otherwise a notice is shown and RestartApplication starts the helper
            // and closes this form.
            if (!SchoolLoginForm.isEditable)
            {
                return;
            }
            MessageBox.Show(StringTable.Resolve(8113), StringTable.Resolve(188), (MessageBoxButtons)Numbers.GetConstant(2536), (MessageBoxIcon)Numbers.GetConstant(2540), (MessageBoxDefaultButton)Numbers.GetConstant(2544), (MessageBoxOptions)Numbers.GetConstant(2548));
            RestartApplication();
        }

        private void ImportTransactionsItem_Click(object sender, EventArgs e)
        {
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                // The window is reused while it exists and is not disposed, so a second click
                // shows the same window instead of a new one; a closed and disposed one is
                // replaced.
                if (transactionsForm == null || transactionsForm.IsDisposed)
                {
                    transactionsForm = new ResultsForm();
                }
                // Show is modeless and returns at once, so the code below runs while the results
                // window may still be open.
                transactionsForm.Show();
                // With RememberCredentials set, the early return keeps the credentials just
                // entered; otherwise they are cleared straight after Show.
                if (AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    return;
                }
                AppDatabase.ConnectionConfig.UserName = null;
                AppDatabase.ConnectionConfig.Password = null;
            }
            else
            {
                // Same reuse rule as the sign-in branch; stored credentials are never cleared
                // here.
                if (transactionsForm == null || transactionsForm.IsDisposed)
                {
                    transactionsForm = new ResultsForm();
                }
                transactionsForm.Show();
            }
        }

        private void ExportPaysItem_Click(object sender, EventArgs e)
        {
            // The pay export needs rows in 001, 064 and 081. Any empty table shows a single error
            // and the dialog does not open. There is no password or sign-in step.
            if (AppDatabase.Startup.CountRecords("001") == 0 || AppDatabase.Startup.CountRecords("064") == 0 || AppDatabase.Startup.CountRecords("081") == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(8218));
                return;
            }
            using (MainForm3 form = new MainForm3())
            {
                form.ShowDialog();
            }
        }

        private void AboutCodesItem_Click(object sender, EventArgs e)
        {
            // Same report-install gate as the other Help entries, with no record-count check.
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (SkillOrderForm form = new SkillOrderForm())
            {
                form.ShowDialog();
            }
        }

        private void AddStudentsToClassItem_Click(object sender, EventArgs e)
        {
            // Unlike the other entries of the class menu, this one opens without CheckClassData.
            SkillAssignmentForm form = new SkillAssignmentForm();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes report output left in the working directory. For the Del*.rtf pattern, only
        /// files that also match DeletedReportPattern are deleted; others with that prefix are kept.
        /// TryToDeleteFile is used for every file, so a missing or locked file does not stop the
        /// loop.
        /// </summary>
        private static void DeleteTempFiles()
        {
            Functions.MainFunctions.TryToDeleteFile("ExamResult.html");
            Functions.MainFunctions.TryToDeleteFile("ExamResult.rtf");
            Functions.MainFunctions.TryToDeleteFile("Result.rtf");
            Functions.MainFunctions.TryToDeleteFile("Result.RPT");
            Functions.MainFunctions.TryToDeleteFile("ExamResult.RPT");
            // The directory comes from StringTable, and Directory.GetFiles applies the Del*.rtf
            // wildcard. The full list is read before the first file is deleted.
            foreach (string text in Directory.GetFiles(StringTable.Resolve(82), "Del*.rtf").ToList())
            {
                if (!Functions.MainFunctions.DeletedReportPattern.IsMatch(text))
                {
                    continue;
                }
                Functions.MainFunctions.TryToDeleteFile(text);
            }
        }

        /// <summary>
        /// Resets the installation and restarts. After the password and a confirmation, it disposes
        /// the shared context, empties several tables through Startup.Database and clears the
        /// stored school logins. It then resets the signature, deletes matching files in the
        /// working directory plus the report and backup files, and restarts.
        /// </summary>
        private void ClearConnectionsItem_Click(object sender, EventArgs e)
        {
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            // A matching dialog result cancels before anything has been changed.
            if ((int)MessageBox.Show(StringTable.Resolve(8526), StringTable.Resolve(7902), (MessageBoxButtons)Numbers.GetConstant(2560), (MessageBoxIcon)Numbers.GetConstant(2564), (MessageBoxDefaultButton)Numbers.GetConstant(2568), (MessageBoxOptions)Numbers.GetConstant(2572)) == Numbers.GetConstant(2576))
            {
                return;
            }
            // The shared context is disposed first. Every later step uses Startup.Database and
            // Startup.Query rather than AppDatabase.Context.
            AppDatabase.Startup.DisposeMainContext();
            // EmptyTable returns a bool. Only when it returns true does the follow-up command from
            // StringTable run on the shared Query.Cmd. The next table uses the same pattern.
            if (AppDatabase.Startup.Database.EmptyTable(StringTable.Resolve(8724)))
            {
                AppDatabase.Startup.Query.Cmd.CommandText = StringTable.Resolve(8763);
                AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            }
            // MustBackup is set from a constant between the two conditional steps. The three
            // EmptyTable calls that follow ignore the returned bool.
            Functions.MainFunctions.MustBackup = Numbers.GetConstant(2580) != 0;
            if (AppDatabase.Startup.Database.EmptyTable(StringTable.Resolve(8854)))
            {
                AppDatabase.Startup.Query.Cmd.CommandText = StringTable.Resolve(8879);
                AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            }
            AppDatabase.Startup.Database.EmptyTable(StringTable.Resolve(1082));
            AppDatabase.Startup.Database.EmptyTable(StringTable.Resolve(9033));
            AppDatabase.Startup.Database.EmptyTable(StringTable.Resolve(9054));
            // LoginDetails may be null here. Once emptied, the count checks in ApplyLabels and
            // MainForm_Load no longer add a school login to the title.
            if (Functions.MainFunctions.LoginDetails != null)
            {
                Functions.MainFunctions.LoginDetails.Clear();
            }
            AppDatabase.Startup.UpdateSignature(StringTable.Resolve(9069), StringTable.Resolve(9069), Numbers.GetConstant(2584) != 0);
            // Each file in the current directory that matches the StringTable pattern is handed to
            // TryToDeleteFile before the report and backup cleanup runs.
            foreach (string file in Directory.GetFiles(Environment.CurrentDirectory, StringTable.Resolve(1813)))
            {
                Functions.MainFunctions.TryToDeleteFile(file);
            }
            DeleteTempFiles();
            BackupManager.DeleteBackupFiles();
            MessageBox.Show(StringTable.Resolve(9072), AppDatabase.Startup.WindowTitle, (MessageBoxButtons)Numbers.GetConstant(2596), (MessageBoxIcon)Numbers.GetConstant(2600), (MessageBoxDefaultButton)Numbers.GetConstant(2604), (MessageBoxOptions)Numbers.GetConstant(2608));
            // The restart comes last, after the message box is dismissed. RestartApplication also
            // closes this form.
            RestartApplication();
        }

        /// <summary>
        /// Public, unlike the other handlers. The click is wired to the top-level Server menu
        /// itself, whose visibility InitializeComponent sets from a constant.
        /// </summary>
        public void ServerMenu_Click(object sender, EventArgs e)
        {
            SplashForm form = new SplashForm();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        private void ImportAttendanceItem_Click(object sender, EventArgs e)
        {
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            // Same sign-in chain as the other imports; ClassSectionForm opens in both branches.
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                ClassSectionForm form = new ClassSectionForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (!AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    AppDatabase.ConnectionConfig.UserName = null;
                    AppDatabase.ConnectionConfig.Password = null;
                }
            }
            else
            {
                ClassSectionForm form = new ClassSectionForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
            // A cancelled sign-in returns before this line, so the menus are refreshed only after
            // ClassSectionForm has run.
            UpdateMenuState();
        }

        private void PropertiesHelpItem_Click(object sender, EventArgs e)
        {
            // Opens StudentListForm after the report-install gate only.
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (StudentListForm form = new StudentListForm())
            {
                form.ShowDialog();
            }
        }

        private void EventLogItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (PrintForm form = new PrintForm())
            {
                form.ShowDialog();
            }
        }

        private void PropertiesItem_Click(object sender, EventArgs e)
        {
            // Properties is password-gated like the imports but needs no sign-in.
            if (AppDatabase.AppSettings.Enabled && !CheckPassword())
            {
                return;
            }
            using (PageEditorForm form = new PageEditorForm())
            {
                form.ShowDialog();
            }
        }

        private void StudentsInfoItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // Without any StudentsInfoExts rows the report has nothing to show, so an error is
            // shown and no form opens.
            int count = AppDatabase.Context.StudentsInfoExts.Count();
            if (count == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(9204));
                return;
            }
            // StudentReportForm is shared by StudentsInfoItem, AboutHelpItem and
            // ExamDescriptionItem. The ScreenMode constant set before the form is constructed is
            // what sets them apart.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2612);
            using (StudentReportForm form = new StudentReportForm())
            {
                form.ShowDialog();
            }
            // ScreenMode is set back after the dialog closes, so later screens that read it do not
            // see this report's mode.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2616);
        }

        private void AboutHelpItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // Same StudentReportForm as the Student(s) Info entry, opened under its own ScreenMode
            // pair, with no record-count check.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2620);
            using (StudentReportForm form = new StudentReportForm())
            {
                form.ShowDialog();
            }
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2624);
        }

        private void EmployeesInfoItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // Opens SkillReportForm after the report-install gate only.
            using (SkillReportForm form = new SkillReportForm())
            {
                form.ShowDialog();
            }
        }

        private void SetIndexIdItem_Click(object sender, EventArgs e)
        {
            // No password check here, only the sign-in chain around MainForm5. Credentials entered
            // in this branch are cleared unless RememberCredentials is set.
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                MainForm5 form = new MainForm5();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    return;
                }
                AppDatabase.ConnectionConfig.UserName = null;
                AppDatabase.ConnectionConfig.Password = null;
            }
            else
            {
                MainForm5 form = new MainForm5();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
        }

        private void ImportExamResultsItem_Click(object sender, EventArgs e)
        {
            // Same sign-in chain as SetIndexIdItem_Click, but it opens MainForm2.
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    return;
                }
                MainForm2 form = new MainForm2();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    return;
                }
                AppDatabase.ConnectionConfig.UserName = null;
                AppDatabase.ConnectionConfig.Password = null;
            }
            else
            {
                MainForm2 form = new MainForm2();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
        }

        private void SourceCodeItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // Opens RosterForm after the report-install gate only.
            using (RosterForm form = new RosterForm())
            {
                form.ShowDialog();
            }
        }

        private void ExportToExcelItem_Click(object sender, EventArgs e)
        {
            // The Help menu's two export entries open their forms with no password, data or
            // install check in these handlers.
            AttendanceForm form = new AttendanceForm();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        private void ExportDocumentsItem_Click(object sender, EventArgs e)
        {
            MainForm9 form = new MainForm9();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        private void ClearDatabaseItem_Click(object sender, EventArgs e)
        {
            // Clear Database opens MainForm8 with no password or data check in this handler,
            // unlike the Exit entry, which also empties tables.
            MainForm8 form = new MainForm8();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        private void CodesExportItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // The Codes export and import entries share the StudentsInfoExts check and its error
            // with StudentsInfoItem_Click, but open different forms and leave ScreenMode alone.
            int count = AppDatabase.Context.StudentsInfoExts.Count();
            if (count == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(9204));
                return;
            }
            using (StudentSearchForm form = new StudentSearchForm())
            {
                form.ShowDialog();
            }
        }

        private void CodesImportItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            int count = AppDatabase.Context.StudentsInfoExts.Count();
            if (count == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(9204));
                return;
            }
            using (StudentsForm form = new StudentsForm())
            {
                form.ShowDialog();
            }
        }

        private void EmployeesReportItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // The employee report checks the Employees set rather than the students and has its
            // own error message.
            int count = AppDatabase.Context.Employees.Count();
            if (count == 0)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(9283));
                return;
            }
            using (EmployeeReportForm form = new EmployeeReportForm())
            {
                form.ShowDialog();
            }
        }

        private void ExamDescriptionItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            // A third ScreenMode pair for the same StudentReportForm; the reset after the dialog
            // follows the same rule as the other two.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2628);
            using (StudentReportForm form = new StudentReportForm())
            {
                form.ShowDialog();
            }
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2632);
        }

        private void ResultsExportItem_Click(object sender, EventArgs e)
        {
            // An existing ExamResult.RPT brings up the Labels["074"] prompt. One answer, compared
            // as an int with a constant, stops before ScreenMode or the sign-in are touched.
            if (File.Exists("ExamResult.RPT") && (int)MessageBox.Show(Functions.MainFunctions.Labels["074"], StringTable.Resolve(9495), (MessageBoxButtons)Numbers.GetConstant(2636), (MessageBoxIcon)Numbers.GetConstant(2640), (MessageBoxDefaultButton)Numbers.GetConstant(2644), (MessageBoxOptions)Numbers.GetConstant(2648)) == Numbers.GetConstant(2652))
            {
                return;
            }
            // ScreenMode is set for StatusForm here. It is set again on both exits: the cancelled
            // sign-in below and the normal end.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2656);
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    // A cancelled sign-in still resets ScreenMode, so an aborted export does not
                    // leave StatusForm's mode behind for other screens.
                    AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2660);
                    return;
                }
                StatusForm form = new StatusForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (!AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    AppDatabase.ConnectionConfig.UserName = null;
                    AppDatabase.ConnectionConfig.Password = null;
                }
            }
            else
            {
                StatusForm form = new StatusForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2664);
        }

        private void ExistenceExportItem_Click(object sender, EventArgs e)
        {
            // The existence export needs ExamResult.RPT to exist, the opposite of the prompt in
            // ResultsExportItem_Click, which warns when it already exists.
            if (!File.Exists("ExamResult.RPT"))
            {
                AppDatabase.Startup.ShowError(Functions.MainFunctions.Labels["076"]);
                return;
            }
            // Same StatusForm and sign-in steps as the results export, under its own three
            // ScreenMode constants.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2668);
            if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
            {
                LoginForm loginForm = new LoginForm();
                try
                {
                    loginForm.ShowDialog();
                }
                finally
                {
                    if (loginForm != null)
                    {
                        loginForm.Dispose();
                    }
                }
                if (string.IsNullOrWhiteSpace(AppDatabase.ConnectionConfig.UserName))
                {
                    AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2672);
                    return;
                }
                StatusForm form = new StatusForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
                if (!AppDatabase.ConnectionConfig.RememberCredentials)
                {
                    AppDatabase.ConnectionConfig.UserName = null;
                    AppDatabase.ConnectionConfig.Password = null;
                }
            }
            else
            {
                StatusForm form = new StatusForm();
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(2676);
        }

        private void SchoolDetailsItem_Click(object sender, EventArgs e)
        {
            // Opens DatabaseSyncForm with no password, data or sign-in step in this handler.
            DatabaseSyncForm form = new DatabaseSyncForm();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// Starts ShutDown.exe with arguments built around Environment.CurrentDirectory, then
        /// disposes the Process object and closes this form. Disposing a Process releases the
        /// handle only and does not stop the started program. If Start throws, the finally still
        /// disposes, but the exception propagates and Close is not reached.
        /// </summary>
        private void RestartApplication()
        {
            Process process = new Process();
            process.StartInfo.FileName = "ShutDown.exe";
            process.StartInfo.Arguments = string.Concat(StringTable.Resolve(9608), Environment.CurrentDirectory, StringTable.Resolve(9643));
            process.StartInfo.ErrorDialog = Numbers.GetConstant(2680) != 0;
            process.StartInfo.WindowStyle = (ProcessWindowStyle)Numbers.GetConstant(2684);
            try
            {
                process.Start();
            }
            finally
            {
                if (process != null)
                {
                    process.Dispose();
                }
            }
            // Close raises FormClosing, which disposes the transactions window before the main
            // window goes.
            Close();
        }

        /// <summary>
        /// Disposes the modeless transactions window if one was ever created. Any exception from
        /// Dispose is swallowed and e.Cancel is never set, so closing always continues.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (transactionsForm != null)
                {
                    transactionsForm.Dispose();
                }
            }
            catch
            {
            }
        }

        private void TestItem_Click(object sender, EventArgs e)
        {
        }

        private void DevelopersItem_Click(object sender, EventArgs e)
        {
            if (!EnsureReportsInstalled())
            {
                return;
            }
            using (StudentPrintForm form = new StudentPrintForm())
            {
                form.ShowDialog();
            }
        }

        private void GetLoginInfoItem_Click(object sender, EventArgs e)
        {
            MainForm6 form = new MainForm6();
            try
            {
                form.ShowDialog();
            }
            finally
            {
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// Designer disposal pattern: components are released only when disposing is true, then the
        /// base Form cleanup runs in both cases.
        /// </summary>
        [DebuggerNonUserCode]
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

        /// <summary>
        /// Builds the menu tree, the logo box and the form settings, and wires every Click, Load
        /// and FormClosing handler. The Name and Text set here do not follow the field names:
        /// schoolInfoItem shows "Backup" and backupSettingsItem shows "Password". Find an entry by
        /// its field, not its caption. The Test entry and the Server menu get their visibility from
        /// constants, and the layout is suspended while the items are added.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu = new MenuStrip();
            schoolMenu = new ToolStripMenuItem();
            schoolInfoItem = new ToolStripMenuItem();
            propertiesItem = new ToolStripMenuItem();
            importMenu = new ToolStripMenuItem();
            importStudentsItem = new ToolStripMenuItem();
            importExamResultsItem = new ToolStripMenuItem();
            importAttendanceItem = new ToolStripMenuItem();
            importTransactionsItem = new ToolStripMenuItem();
            importCoursesItem = new ToolStripMenuItem();
            exportCoursesItem = new ToolStripMenuItem();
            setIndexIdItem = new ToolStripMenuItem();
            exportMenu = new ToolStripMenuItem();
            resultsExportItem = new ToolStripMenuItem();
            existenceExportItem = new ToolStripMenuItem();
            exportPaysItem = new ToolStripMenuItem();
            schoolDetailsItem = new ToolStripMenuItem();
            getLoginInfoItem = new ToolStripMenuItem();
            backupSettingsItem = new ToolStripMenuItem();
            upgradeItem = new ToolStripMenuItem();
            exitItem = new ToolStripMenuItem();
            clearConnectionsItem = new ToolStripMenuItem();
            administrationMenu = new ToolStripMenuItem();
            classMenu = new ToolStripMenuItem();
            addClassItem = new ToolStripMenuItem();
            changeStudentClassItem = new ToolStripMenuItem();
            addStudentsToClassItem = new ToolStripMenuItem();
            addAbsenceItem = new ToolStripMenuItem();
            clearDatabaseItem = new ToolStripMenuItem();
            helpMenu = new ToolStripMenuItem();
            exportHelpMenu = new ToolStripMenuItem();
            exportToExcelItem = new ToolStripMenuItem();
            exportDocumentsItem = new ToolStripMenuItem();
            usernamePasswordItem = new ToolStripMenuItem();
            eventLogItem = new ToolStripMenuItem();
            databaseCodesItem = new ToolStripMenuItem();
            aboutCodesItem = new ToolStripMenuItem();
            propertiesHelpItem = new ToolStripMenuItem();
            studentsInfoItem = new ToolStripMenuItem();
            aboutHelpItem = new ToolStripMenuItem();
            employeesInfoItem = new ToolStripMenuItem();
            sourceCodeItem = new ToolStripMenuItem();
            codesMenu = new ToolStripMenuItem();
            codesExportItem = new ToolStripMenuItem();
            codesImportItem = new ToolStripMenuItem();
            employeesReportItem = new ToolStripMenuItem();
            examDescriptionItem = new ToolStripMenuItem();
            testItem = new ToolStripMenuItem();
            developersItem = new ToolStripMenuItem();
            serverMenu = new ToolStripMenuItem();
            logoPicture = new PictureBox();
            mainMenu.SuspendLayout();
            ((ISupportInitialize)logoPicture).BeginInit();
            SuspendLayout();
            mainMenu.BackColor = Color.LightGray;
            mainMenu.Font = new Font("Tahoma", Numbers.GetSingle(2688), FontStyle.Bold, GraphicsUnit.Point, 0);
            mainMenu.Items.AddRange(new ToolStripItem[]
            {
                schoolMenu,
                administrationMenu,
                helpMenu,
                serverMenu
            });
            mainMenu.Location = new Point(0, 0);
            mainMenu.Name = "MenuStrip1";
            mainMenu.Size = new Size(908, 24);
            mainMenu.TabIndex = Numbers.GetConstant(2740);
            mainMenu.Text = "MenuStrip1";
            schoolMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                schoolInfoItem,
                propertiesItem,
                importMenu,
                exportPaysItem,
                schoolDetailsItem,
                getLoginInfoItem,
                backupSettingsItem,
                upgradeItem,
                exitItem,
                clearConnectionsItem
            });
            schoolMenu.Name = "FileToolStripMenuItem";
            schoolMenu.Size = new Size(58, 20);
            schoolMenu.Text = "File";
            schoolInfoItem.Name = "BackupToolStripMenuItem";
            schoolInfoItem.Size = new Size(172, 22);
            schoolInfoItem.Text = "Backup";
            schoolInfoItem.Click += new EventHandler(SchoolInfoItem_Click);
            propertiesItem.Name = "PropertiesToolStripMenuItem";
            propertiesItem.Size = new Size(172, 22);
            propertiesItem.Text = "Properties";
            propertiesItem.Click += new EventHandler(PropertiesItem_Click);
            importMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                importStudentsItem,
                importExamResultsItem,
                importAttendanceItem,
                importTransactionsItem,
                importCoursesItem,
                exportCoursesItem,
                setIndexIdItem,
                exportMenu
            });
            importMenu.Name = "ToolStripMenuItem1";
            importMenu.Size = new Size(157, 22);
            importMenu.Text = "Import";
            importStudentsItem.Name = "ImportStudentsToolStripMenuItem";
            importStudentsItem.Size = new Size(178, 22);
            importStudentsItem.Text = "Import Students";
            importStudentsItem.Click += new EventHandler(ImportStudentsItem_Click);
            importExamResultsItem.Name = "ImportExamResultsToolStripMenuItem";
            importExamResultsItem.Size = new Size(178, 22);
            importExamResultsItem.Text = "Import Exam Results";
            importExamResultsItem.Click += new EventHandler(ImportExamResultsItem_Click);
            importAttendanceItem.Name = "ImportAttendaceAbsenceCreditsToolStripMenuItem";
            importAttendanceItem.Size = new Size(178, 22);
            importAttendanceItem.Text = "Import Attendace, Absence, Credits";
            importAttendanceItem.Click += new EventHandler(ImportAttendanceItem_Click);
            importTransactionsItem.Name = "ImportTransactionsToolStripMenuItem";
            importTransactionsItem.Size = new Size(178, 22);
            importTransactionsItem.Text = "Import Transactions";
            importTransactionsItem.Click += new EventHandler(ImportTransactionsItem_Click);
            importCoursesItem.Name = "ImportCoursesFromServerToolStripMenuItem";
            importCoursesItem.Size = new Size(178, 22);
            importCoursesItem.Text = "Import Courses From Server";
            importCoursesItem.Click += new EventHandler(ImportCoursesItem_Click);
            exportCoursesItem.Name = "ExportCoursesFromServerToolStripMenuItem";
            exportCoursesItem.Size = new Size(178, 22);
            exportCoursesItem.Text = "Export Courses From Server";
            exportCoursesItem.Click += new EventHandler(ExportCoursesItem_Click);
            setIndexIdItem.Name = "SetINDEXIDInExcelFileToolStripMenuItem";
            setIndexIdItem.Size = new Size(178, 22);
            setIndexIdItem.Text = "Set INDEXID In Excel File";
            setIndexIdItem.Click += new EventHandler(SetIndexIdItem_Click);
            exportMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                resultsExportItem,
                existenceExportItem
            });
            exportMenu.Name = "ExportToExcelToolStripMenuItem";
            exportMenu.Size = new Size(157, 22);
            exportMenu.Text = "Export";
            resultsExportItem.Name = "ResultsExportToolStripMenuItem";
            resultsExportItem.Size = new Size(156, 22);
            resultsExportItem.Text = "Results Export";
            resultsExportItem.Click += new EventHandler(ResultsExportItem_Click);
            existenceExportItem.Name = "ExistanceResultsExportToolStripMenuItem1";
            existenceExportItem.Size = new Size(156, 22);
            existenceExportItem.Text = "Existance";
            existenceExportItem.Click += new EventHandler(ExistenceExportItem_Click);
            exportPaysItem.Name = "ToolStripMenuItem2";
            exportPaysItem.Size = new Size(178, 22);
            exportPaysItem.Text = "Export Pays To Excel";
            exportPaysItem.Click += new EventHandler(ExportPaysItem_Click);
            schoolDetailsItem.Name = "SchoolDetailsToolStriptem";
            schoolDetailsItem.Size = new Size(175, 22);
            schoolDetailsItem.Text = "School Details";
            schoolDetailsItem.Click += new EventHandler(SchoolDetailsItem_Click);
            getLoginInfoItem.Name = "AboutToolStripMenuItem";
            getLoginInfoItem.Size = new Size(156, 22);
            getLoginInfoItem.Text = "GetLoginInfo";
            getLoginInfoItem.Click += new EventHandler(GetLoginInfoItem_Click);
            backupSettingsItem.Name = "PasswordToolStripMenuItem";
            backupSettingsItem.Size = new Size(172, 22);
            backupSettingsItem.Text = "Password";
            backupSettingsItem.Click += new EventHandler(BackupSettingsItem_Click);
            upgradeItem.Name = "UpgradeToolStripMenuItem";
            upgradeItem.Size = new Size(172, 22);
            upgradeItem.Text = "Upgrade";
            upgradeItem.Click += new EventHandler(UpgradeItem_Click);
            exitItem.Name = "ExitToolStripMenuItem";
            exitItem.Size = new Size(172, 22);
            exitItem.Text = "Exit";
            exitItem.Click += new EventHandler(ExitItem_Click);
            clearConnectionsItem.Name = "ClearAllConnectionIfExceedTime";
            clearConnectionsItem.Size = new Size(277, 26);
            clearConnectionsItem.Text = "Clear All Connection If Exceed Time";
            clearConnectionsItem.Click += new EventHandler(ClearConnectionsItem_Click);
            administrationMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                classMenu,
                clearDatabaseItem
            });
            administrationMenu.Name = "AdministrationToolStripMenuItem";
            administrationMenu.Size = new Size(113, 20);
            administrationMenu.Text = "Administration";
            classMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                addClassItem,
                changeStudentClassItem,
                addStudentsToClassItem,
                addAbsenceItem
            });
            classMenu.Name = "ClassrToolStripMenuItem";
            classMenu.Size = new Size(128, 22);
            classMenu.Text = "Classr";
            addClassItem.Name = "AddClassToolStripMenuItem";
            addClassItem.Size = new Size(162, 22);
            addClassItem.Text = "Add Class";
            addClassItem.Click += new EventHandler(AddClassItem_Click);
            changeStudentClassItem.Name = "ChangeStudentClassToolStripMenuItem";
            changeStudentClassItem.Size = new Size(162, 22);
            changeStudentClassItem.Text = "Change Student Class";
            changeStudentClassItem.Click += new EventHandler(ChangeStudentClassItem_Click);
            addStudentsToClassItem.Name = "AddStudentToAnotherGradeToolStripMenuItem";
            addStudentsToClassItem.Size = new Size(162, 22);
            addStudentsToClassItem.Text = "Add Students to Class";
            addStudentsToClassItem.Click += new EventHandler(AddStudentsToClassItem_Click);
            addAbsenceItem.Name = "AddAbsenceCreditsToolStripMenuItem";
            addAbsenceItem.Size = new Size(162, 22);
            addAbsenceItem.Text = "Add Absence";
            addAbsenceItem.Click += new EventHandler(AddAbsenceItem_Click);
            clearDatabaseItem.Name = "ClearDatabaseToolStripMenuItem1";
            clearDatabaseItem.Size = new Size(128, 22);
            clearDatabaseItem.Text = "Clear Database";
            clearDatabaseItem.Click += new EventHandler(ClearDatabaseItem_Click);
            helpMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                exportHelpMenu,
                usernamePasswordItem,
                eventLogItem,
                databaseCodesItem,
                aboutCodesItem,
                propertiesHelpItem,
                studentsInfoItem,
                aboutHelpItem,
                employeesInfoItem,
                sourceCodeItem,
                codesMenu,
                employeesReportItem,
                examDescriptionItem,
                testItem,
                developersItem
            });
            helpMenu.Name = "HelpToolStripMenuItem";
            helpMenu.Size = new Size(63, 20);
            helpMenu.Text = "Help";
            exportHelpMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                exportToExcelItem,
                exportDocumentsItem
            });
            exportHelpMenu.Name = "Exporttoolstripmenuitem1";
            exportHelpMenu.Size = new Size(178, 22);
            exportHelpMenu.Text = "Export";
            exportToExcelItem.Name = "ExportToExcelToolStripMenuItem1";
            exportToExcelItem.Size = new Size(152, 22);
            exportToExcelItem.Text = "Export To Excel";
            exportToExcelItem.Click += new EventHandler(ExportToExcelItem_Click);
            exportDocumentsItem.Name = "ExportStudentImagesToolStripMenuItem";
            exportDocumentsItem.Size = new Size(152, 22);
            exportDocumentsItem.Text = "Export Documents";
            exportDocumentsItem.Click += new EventHandler(ExportDocumentsItem_Click);
            usernamePasswordItem.Name = "UsernameAndPasswordToolStripMenuItem";
            usernamePasswordItem.Size = new Size(178, 22);
            usernamePasswordItem.Text = "Username And Password";
            usernamePasswordItem.Click += new EventHandler(UsernamePasswordItem_Click);
            eventLogItem.Name = "EventLogToolStripMenuItem";
            eventLogItem.Size = new Size(178, 22);
            eventLogItem.Text = "Event Log";
            eventLogItem.Click += new EventHandler(EventLogItem_Click);
            databaseCodesItem.Name = "DatabaseCodesToolStripMenuItem";
            databaseCodesItem.Size = new Size(178, 22);
            databaseCodesItem.Text = "Database Codes";
            databaseCodesItem.Click += new EventHandler(DatabaseCodesItem_Click);
            aboutCodesItem.Name = "AboutAllCodesAndReportsToolStripMenuItem";
            aboutCodesItem.Size = new Size(178, 22);
            aboutCodesItem.Text = "About All Codes And Reports";
            aboutCodesItem.Click += new EventHandler(AboutCodesItem_Click);
            propertiesHelpItem.Name = "PropertiesToolStripMenuItem1";
            propertiesHelpItem.Size = new Size(178, 22);
            propertiesHelpItem.Text = "Properties";
            propertiesHelpItem.Click += new EventHandler(PropertiesHelpItem_Click);
            studentsInfoItem.Name = "StudentsInfotoolstripmenuitem1";
            studentsInfoItem.Size = new Size(178, 22);
            studentsInfoItem.Text = "Student(s) Info";
            studentsInfoItem.Click += new EventHandler(StudentsInfoItem_Click);
            aboutHelpItem.Name = "AboutToolStripMenuItem1";
            aboutHelpItem.Size = new Size(178, 22);
            aboutHelpItem.Text = "About";
            aboutHelpItem.Click += new EventHandler(AboutHelpItem_Click);
            employeesInfoItem.Name = "EmployeesInfoToolStripMenuItem";
            employeesInfoItem.Size = new Size(178, 22);
            employeesInfoItem.Text = "Employees Info";
            employeesInfoItem.Click += new EventHandler(EmployeesInfoItem_Click);
            sourceCodeItem.Name = "SourceCodeToolStripMenuItem";
            sourceCodeItem.Size = new Size(178, 22);
            sourceCodeItem.Text = "Source Code";
            sourceCodeItem.Click += new EventHandler(SourceCodeItem_Click);
            codesMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                codesExportItem,
                codesImportItem
            });
            codesMenu.Name = "CodesToolStripMenuItem";
            codesMenu.Size = new Size(178, 22);
            codesMenu.Text = "Codes";
            codesExportItem.Name = "ExportToExcelToolStripMenuItem2";
            codesExportItem.Size = new Size(163, 22);
            codesExportItem.Text = "Export To Excel";
            codesExportItem.Click += new EventHandler(CodesExportItem_Click);
            codesImportItem.Name = "ImortFromExcelToolStripMenuItem";
            codesImportItem.Size = new Size(163, 22);
            codesImportItem.Text = "Import From Excel";
            codesImportItem.Click += new EventHandler(CodesImportItem_Click);
            employeesReportItem.Name = "ToolStripMenuItem3";
            employeesReportItem.Size = new Size(178, 22);
            employeesReportItem.Text = "Employees Info";
            employeesReportItem.Click += new EventHandler(EmployeesReportItem_Click);
            examDescriptionItem.Name = "Exam_DescriptionToolStripMenuItem1";
            examDescriptionItem.Size = new Size(178, 22);
            examDescriptionItem.Text = "Exam_Description";
            examDescriptionItem.Click += new EventHandler(ExamDescriptionItem_Click);
            testItem.Name = "TestToolStripMenuItem";
            testItem.Size = new Size(178, 22);
            testItem.Text = "Test";
            testItem.Visible = Numbers.GetConstant(3332) != 0;
            testItem.Click += new EventHandler(TestItem_Click);
            developersItem.Name = "DevelopersToolStripMenuItem";
            developersItem.Size = new Size(178, 22);
            developersItem.Text = "Developers";
            developersItem.Click += new EventHandler(DevelopersItem_Click);
            serverMenu.Name = "ServerToolStripMenuItem";
            serverMenu.Size = new Size(52, 20);
            serverMenu.Text = "Server";
            serverMenu.Visible = Numbers.GetConstant(3352) != 0;
            serverMenu.Click += new EventHandler(ServerMenu_Click);
            logoPicture.Dock = DockStyle.Top;
            logoPicture.Location = new Point(0, 24);
            logoPicture.Name = "PictureBox1";
            logoPicture.Size = new Size(908, 56);
            logoPicture.SizeMode = PictureBoxSizeMode.AutoSize;
            logoPicture.TabIndex = Numbers.GetConstant(3380);
            logoPicture.TabStop = Numbers.GetConstant(3384) != 0;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Control;
            ClientSize = new Size(908, 562);
            Controls.Add(logoPicture);
            Controls.Add(mainMenu);
            Font = new Font("Tahoma", Numbers.GetSingle(3400), FontStyle.Bold, GraphicsUnit.Point, 0);
            Name = "cFormMain";
            RightToLeft = RightToLeft.No;
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            Load += new EventHandler(MainForm_Load);
            mainMenu.ResumeLayout(false);
            mainMenu.PerformLayout();
            ((ISupportInitialize)logoPicture).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Runs on the background task started in MainForm_Load.
        /// </summary>
        private static void LogStartup()
        {
            try
            {
                // Inserts one DBUpdateDetails row through ExecuteCommand, with three quoted
                // placeholders and an argument array sized by a constant. Any exception is
                // swallowed, because no caller observes this task.
                AppDatabase.Context.ExecuteCommand("Insert into DBUpdateDetails(DateTime,Ex,Version) Values('{0}','{1}','{2}')", new object[Numbers.GetConstant(3436)]);
            }
            catch
            {
            }
        }
    }
}
