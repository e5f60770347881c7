/*
 * A Windows form that copies student and teacher records from the application's context into two
 * Access files in a folder the user picks. Browse builds both file paths from the folder, and
 * ConnectDatabases opens the files and checks their tables. Repair checks its preconditions, asks
 * for confirmation, copies the checkbox states into fields and starts RunRepair on a background
 * task. RunRepair uses those fields and the two shared connections, checks for cancellation before
 * each person, and posts the UI updates back through the context captured in Load. Closing cancels
 * and waits for the task before releasing the databases.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Functions;
using System.Threading;
using System.Threading.Tasks;

namespace StudentRecords
{
    public sealed partial class DatabaseSyncForm : Form
    {
        /// <summary>
        /// Opened and released on the UI thread, and used by RunRepair on the worker thread for the
        /// whole run.
        /// </summary>
        private AccessDataBase _dataDatabase;
        private AccessDataBase _educationDatabase;
        private string _startupDirectory;
        private Task _repairTask;
        /// <summary>
        /// A new source is made for each run. The token is kept separately so RunRepair reads the
        /// field and never the source.
        /// </summary>
        private CancellationTokenSource _cancellationSource;
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Captured in Load on the UI thread. RunRepair posts the control updates through it,
        /// because the worker thread must not touch the controls.
        /// </summary>
        private SynchronizationContext _syncContext;

        /// <summary>
        /// Copies of the checkbox states taken in buttonRepair_Click before the task starts, so
        /// RunRepair never reads a control from its worker thread.
        /// </summary>
        private bool _copyStudents;
        private bool _copyTeachers;
        private bool _fixDefaultDept;
        private bool _fixRepeated;
        private bool _fixSchoolCode;

        private string _dataPath;
        private string _educationPath;
        private string _folderPath;

        private System.ComponentModel.IContainer components;
        private Button buttonRepair;
        private Button buttonClose;
        private GroupBox groupBoxOptions;
        private Label labelFolder;
        private Button buttonBrowse;
        private CheckBox checkBoxDefaultDept;
        private CheckBox checkBoxTeachers;
        private CheckBox checkBoxStudents;
        private CheckBox checkBoxRepeated;
        private CheckBox checkBoxInSchoolCode;
        /// <summary>
        /// Reused for every browse and disposed in FormClosing, not in Dispose.
        /// </summary>
        private readonly FolderBrowserDialog _folderDialog = new FolderBrowserDialog();

        public DatabaseSyncForm()
        {
            InitializeComponent();
            // Replaces the texts InitializeComponent gave these two checkboxes with the matching
            // entries looked up in MainFunctions.Labels.
            checkBoxStudents.Text = MainFunctions.Labels[StringTable.Resolve(73486)];
            checkBoxTeachers.Text = MainFunctions.Labels[StringTable.Resolve(73443)];
        }

        /// <summary>
        /// Used on the school number. Convert.ToString turns a null or DBNull result into an empty
        /// string, which fails TryParse and yields the fallback constant.
        /// </summary>
        private static int ParseInt(string text)
        {
            int value;
            if (int.TryParse(text, out value)) return value;
            return Numbers.GetConstant(29701);
        }

        /// <summary>
        /// Splits the text on the separator built below and converts the part at index with
        /// Convert.ToInt32. RunRepair calls it with 0, 1 and 2 to fill the day, month and year
        /// columns from one stored birth date. Null, DBNull or empty input gives a fallback
        /// constant.
        /// </summary>
        private static int GetPart(object value,
            byte index)
        {
            if (value == null || value == DBNull.Value ||
                string.IsNullOrEmpty((string)value))
                return Numbers.GetConstant(29733);

            string text = (string)value;
            var separators = new char[Numbers.GetConstant(29737)];
            separators[Numbers.GetConstant(29741)] = (char)Numbers.GetConstant(29745);
            var parts = text.Split(separators);
            // Only an index that passes this bound is converted; any other index returns the
            // second fallback.
            if (index <= parts.Length - Numbers.GetConstant(29749))
                return Convert.ToInt32(parts[index]);

            return Numbers.GetConstant(29753);
        }

        /// <summary>
        /// Swallows any exception, so a failed DELETE lets the copy go on. Unlike Run, it leaves
        /// any parameters already on Cmd in place.
        /// </summary>
        private static void ExecuteNonQuery(AccessDataBase database, string commandText)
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
        /// Each database is released in its own try block so that a failure on the first still lets
        /// the second be released. The folder dialog stays for another browse; closing the form
        /// disposes it.
        /// </summary>
        private void DisposeDatabases()
        {
            try
            {
                if (_dataDatabase != null)
                {
                    _dataDatabase.Dispose();
                    // Setting the field to null lets the null check in buttonRepair_Click see the
                    // released state and reconnect.
                    _dataDatabase = null;
                }
            }
            catch
            {
            }

            try
            {
                if (_educationDatabase != null)
                {
                    _educationDatabase.Dispose();
                    _educationDatabase = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases any earlier connections before opening both files again. Each branch returns a
        /// flag taken from Numbers, and callers stop when it is false. Both failure branches
        /// release the connections, show an error and clear the paths.
        /// </summary>
        private bool ConnectDatabases()
        {
            DisposeDatabases();
            _dataDatabase =
                new AccessDataBase(_dataPath);
            _educationDatabase =
                new AccessDataBase(_educationPath);
            if (!_dataDatabase.IsConnect || !_educationDatabase.IsConnect)
            {
                DisposeDatabases();
                AppDatabase.Startup.ShowError(
                    StringTable.Resolve(69877));
                // Clearing the paths keeps a later reconnect from buttonRepair_Click from
                // reopening this folder's files.
                _dataPath = string.Empty;
                _educationPath = string.Empty;
                return Numbers.GetConstant(29757) != 0;
            }

            // Each file must contain all four of its expected tables; a folder whose files connect
            // but lack a table is rejected like a failed connection.
            if (!_dataDatabase.TableExist(new[] { StringTable.Resolve(69922), StringTable.Resolve(42015), StringTable.Resolve(69933),
                StringTable.Resolve(69940) }) ||
                !_educationDatabase.TableExist(new[] { StringTable.Resolve(61358), StringTable.Resolve(69951),
                StringTable.Resolve(69958), StringTable.Resolve(69971) }))
            {
                DisposeDatabases();
                AppDatabase.Startup.ShowError(
                    StringTable.Resolve(69980));
                _dataPath = string.Empty;
                _educationPath = string.Empty;
                return Numbers.GetConstant(29801) != 0;
            }
            return Numbers.GetConstant(29805) != 0;
        }

        /// <summary>
        /// A cancelled dialog or an empty SelectedPath leaves the earlier paths and connections
        /// untouched.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            var result = _folderDialog.ShowDialog();
            if (result != DialogResult.OK || string.IsNullOrEmpty(_folderDialog.SelectedPath)) return;
            // Both file names are appended directly to the chosen folder. The label changes only
            // once both files connect, so it keeps naming the last folder that passed.
            _dataPath =
                _folderDialog.SelectedPath + StringTable.Resolve(70067);
            _educationPath =
                _folderDialog.SelectedPath + StringTable.Resolve(70088);
            _folderPath =
                _folderDialog.SelectedPath;
            if (!ConnectDatabases()) return;
            labelFolder.Text = _folderDialog.SelectedPath;
        }
        private void buttonRepair_Click(object sender, EventArgs e)
        {
            // Reconnects with the stored paths when either connection is missing or dropped. If
            // Browse failed earlier, those paths are empty.
            if (_dataDatabase == null || !_dataDatabase.IsConnect||
                _educationDatabase == null || !_educationDatabase.IsConnect)
                if (!ConnectDatabases())
                    return;

            // A principal is required because RunRepair writes it into School before copying
            // anything.
            if (string.IsNullOrEmpty(AppDatabase.Startup.SchoolPrincipal))
            {
                AppDatabase.Startup.ShowError(
                    StringTable.Resolve(55925));
                return;
            }

            // At least one of the student and teacher options must be chosen, otherwise there is
            // nothing to copy.
            if (!checkBoxStudents.Checked)
                if (!checkBoxTeachers.Checked)
                {
                    AppDatabase.Startup.ShowError(
                        StringTable.Resolve(55825));
                    return;
                }

            // The dialog result is compared as an integer with a constant, and that answer cancels
            // the repair.
            if ((int)MessageBox.Show(MainFunctions.Labels[StringTable.Resolve(70111)],
                    StringTable.Resolve(9495), (MessageBoxButtons)Numbers.GetConstant(29809),
                    (MessageBoxIcon)Numbers.GetConstant(29813), (MessageBoxDefaultButton)Numbers.GetConstant(29817),
                    (MessageBoxOptions)Numbers.GetConstant(29821)) == Numbers.GetConstant(29825))
                return;

            try
            {
                // Releases the previous run's source before a new one replaces it.
                if (_cancellationSource != null) _cancellationSource.Dispose();
            }
            catch
            {
            }

            // Both controls stay disabled until RunRepair posts EnableOptionsGroup and
            // EnableRepairButton at the end of a full run.
            groupBoxOptions.Enabled = Numbers.GetConstant(29829) != 0;
            buttonRepair.Enabled = Numbers.GetConstant(29833) != 0;
            _copyStudents = checkBoxStudents.Checked;
            _copyTeachers = checkBoxTeachers.Checked;
            _fixDefaultDept = checkBoxDefaultDept.Checked;
            _fixRepeated = checkBoxRepeated.Checked;
            _fixSchoolCode = checkBoxInSchoolCode.Checked;
            _cancellationSource = new CancellationTokenSource();
            _cancellationToken = _cancellationSource.Token;
            // Passing the token to StartNew keeps RunRepair from starting at all if cancellation
            // comes first. Once it runs, the token is only checked before each person.
            _repairTask =
                Task.Factory.StartNew(new Action(RunRepair), _cancellationToken);
        }

        /// <summary>
        /// Trims the text and replaces one character before comparing it with five fixed strings.
        /// Null or an unmatched class name returns the default value.
        /// </summary>
        private static int GetGradeNumber(string className)
        {
            var grade = Numbers.GetConstant(29837);
            if (className != null)
            {
                className = className.Trim();
                // The class name is trimmed and one character is swapped before the comparisons.
                // The same number becomes the GradeNo in Grades, Enrolments and Teaching, so any
                // class that matches none of the five strings shares the default grade.
                className = className.Replace((char)Numbers.GetConstant(29841), (char)Numbers.GetConstant(29845));
            }

            if (className == StringTable.Resolve(70327))
                grade = Numbers.GetConstant(29849);
            else if (className == StringTable.Resolve(38184))
                grade = Numbers.GetConstant(29853);
            else if (className == StringTable.Resolve(38197))
                grade = Numbers.GetConstant(29857);
            else if (className == StringTable.Resolve(38210))
                grade = Numbers.GetConstant(29861);
            else if (className == StringTable.Resolve(38223))
                grade = Numbers.GetConstant(29865);

            return grade;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void DatabaseSyncForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel is also requested when the task has already finished, which has no effect on
            // it.
            if (_repairTask != null)
                if (!_repairTask.IsCanceled)
                    _cancellationSource.Cancel();

            // The task checks the cancel before each student and teacher, so the databases are
            // released once it has stopped. WaitAny, unlike Wait, does not throw for a task that
            // failed or was cancelled before it started.
            if (_repairTask != null)
                Task.WaitAny(_repairTask);
            DisposeDatabases();
            _folderDialog.Dispose();
            try
            {
                if (_cancellationSource != null) _cancellationSource.Dispose();
            }
            catch
            {
            }

            // Restores the working directory saved in Load.
            Environment.CurrentDirectory = _startupDirectory;
        }
        /// <summary>
        /// Releases only the designer container; the folder dialog and the databases are released
        /// in FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the Click, Load and FormClosing handlers. The student
        /// and teacher texts set here are overwritten in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            buttonRepair = new Button();
            buttonClose = new Button();
            groupBoxOptions = new GroupBox();
            checkBoxRepeated = new CheckBox();
            checkBoxDefaultDept = new CheckBox();
            checkBoxTeachers = new CheckBox();
            checkBoxStudents = new CheckBox();
            labelFolder = new Label();
            buttonBrowse = new Button();
            checkBoxInSchoolCode = new CheckBox();
            groupBoxOptions.SuspendLayout();
            SuspendLayout();
            // 
            // buttonRepair
            // 
            buttonRepair.Location = new System.Drawing.Point(Numbers.GetConstant(30761), Numbers.GetConstant(30765));
            buttonRepair.Name = StringTable.Resolve(14502);
            buttonRepair.Size = new System.Drawing.Size(Numbers.GetConstant(30769), Numbers.GetConstant(30773));
            buttonRepair.TabIndex = Numbers.GetConstant(30777);
            buttonRepair.Text = StringTable.Resolve(56605);
            buttonRepair.UseVisualStyleBackColor = Numbers.GetConstant(30781) != 0;
            buttonRepair.Click += buttonRepair_Click;
            // 
            // buttonClose
            // 
            buttonClose.Location = new System.Drawing.Point(Numbers.GetConstant(30785), Numbers.GetConstant(30789));
            buttonClose.Name = StringTable.Resolve(14534);
            buttonClose.Size = new System.Drawing.Size(Numbers.GetConstant(30793), Numbers.GetConstant(30797));
            buttonClose.TabIndex = Numbers.GetConstant(30801);
            buttonClose.Text = StringTable.Resolve(56590);
            buttonClose.UseVisualStyleBackColor = Numbers.GetConstant(30805) != 0;
            buttonClose.Click += buttonClose_Click;
            // 
            // groupBoxOptions
            // 
            groupBoxOptions.Controls.Add(checkBoxInSchoolCode);
            groupBoxOptions.Controls.Add(checkBoxRepeated);
            groupBoxOptions.Controls.Add(checkBoxDefaultDept);
            groupBoxOptions.Controls.Add(checkBoxTeachers);
            groupBoxOptions.Controls.Add(checkBoxStudents);
            groupBoxOptions.Controls.Add(labelFolder);
            groupBoxOptions.Controls.Add(buttonBrowse);
            groupBoxOptions.Location = new System.Drawing.Point(Numbers.GetConstant(30809), Numbers.GetConstant(30813));
            groupBoxOptions.Name = StringTable.Resolve(14351);
            groupBoxOptions.Size = new System.Drawing.Size(Numbers.GetConstant(30817), Numbers.GetConstant(30821));
            groupBoxOptions.TabIndex = Numbers.GetConstant(30825);
            groupBoxOptions.TabStop = Numbers.GetConstant(30829) != 0;
            groupBoxOptions.Text = StringTable.Resolve(73218);
            // 
            // checkBoxRepeated
            // 
            checkBoxRepeated.Location = new System.Drawing.Point(Numbers.GetConstant(30833), Numbers.GetConstant(30837));
            checkBoxRepeated.Name = StringTable.Resolve(37734);
            checkBoxRepeated.Size = new System.Drawing.Size(Numbers.GetConstant(30841), Numbers.GetConstant(30845));
            checkBoxRepeated.TabIndex = Numbers.GetConstant(30849);
            checkBoxRepeated.Text = StringTable.Resolve(73297);
            checkBoxRepeated.UseVisualStyleBackColor = Numbers.GetConstant(30853) != 0;
            // 
            // checkBoxDefaultDept
            // 
            checkBoxDefaultDept.Checked = Numbers.GetConstant(30857) != 0;
            checkBoxDefaultDept.CheckState = (CheckState)Numbers.GetConstant(30861);
            checkBoxDefaultDept.Location = new System.Drawing.Point(Numbers.GetConstant(30865), Numbers.GetConstant(30869));
            checkBoxDefaultDept.Name = StringTable.Resolve(37796);
            checkBoxDefaultDept.Size = new System.Drawing.Size(Numbers.GetConstant(30873), Numbers.GetConstant(30877));
            checkBoxDefaultDept.TabIndex = Numbers.GetConstant(30881);
            checkBoxDefaultDept.Text = StringTable.Resolve(73356);
            checkBoxDefaultDept.UseVisualStyleBackColor = Numbers.GetConstant(30885) != 0;
            // 
            // checkBoxTeachers
            // 
            checkBoxTeachers.Location = new System.Drawing.Point(Numbers.GetConstant(30889), Numbers.GetConstant(30893));
            checkBoxTeachers.Name = StringTable.Resolve(14813);
            checkBoxTeachers.Size = new System.Drawing.Size(Numbers.GetConstant(30897), Numbers.GetConstant(30901));
            checkBoxTeachers.TabIndex = Numbers.GetConstant(30905);
            checkBoxTeachers.Text = StringTable.Resolve(73443);
            checkBoxTeachers.UseVisualStyleBackColor = Numbers.GetConstant(30909) != 0;
            // 
            // checkBoxStudents
            // 
            checkBoxStudents.Location = new System.Drawing.Point(Numbers.GetConstant(30913), Numbers.GetConstant(30917));
            checkBoxStudents.Name = StringTable.Resolve(14587);
            checkBoxStudents.Size = new System.Drawing.Size(Numbers.GetConstant(30921), Numbers.GetConstant(30925));
            checkBoxStudents.TabIndex = Numbers.GetConstant(30929);
            checkBoxStudents.Text = StringTable.Resolve(73486);
            checkBoxStudents.UseVisualStyleBackColor = Numbers.GetConstant(30933) != 0;
            // 
            // labelFolder
            // 
            labelFolder.BackColor = System.Drawing.Color.White;
            labelFolder.Location = new System.Drawing.Point(Numbers.GetConstant(30937), Numbers.GetConstant(30941));
            labelFolder.Name = StringTable.Resolve(14574);
            labelFolder.Size = new System.Drawing.Size(Numbers.GetConstant(30945), Numbers.GetConstant(30949));
            labelFolder.TabIndex = Numbers.GetConstant(30953);
            labelFolder.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(30957);
            // 
            // buttonBrowse
            // 
            buttonBrowse.Location = new System.Drawing.Point(Numbers.GetConstant(30961), Numbers.GetConstant(30965));
            buttonBrowse.Name = StringTable.Resolve(14781);
            buttonBrowse.Size = new System.Drawing.Size(Numbers.GetConstant(30969), Numbers.GetConstant(30973));
            buttonBrowse.TabIndex = Numbers.GetConstant(30977);
            buttonBrowse.Text = StringTable.Resolve(56380);
            buttonBrowse.UseVisualStyleBackColor = Numbers.GetConstant(30981) != 0;
            buttonBrowse.Click += buttonBrowse_Click;
            // 
            // checkBoxInSchoolCode
            // 
            checkBoxInSchoolCode.Checked = Numbers.GetConstant(30985) != 0;
            checkBoxInSchoolCode.CheckState = (CheckState)Numbers.GetConstant(30989);
            checkBoxInSchoolCode.Location = new System.Drawing.Point(Numbers.GetConstant(30993), Numbers.GetConstant(30997));
            checkBoxInSchoolCode.Name = StringTable.Resolve(37674);
            checkBoxInSchoolCode.Size = new System.Drawing.Size(Numbers.GetConstant(31001), Numbers.GetConstant(31005));
            checkBoxInSchoolCode.TabIndex = Numbers.GetConstant(31009);
            checkBoxInSchoolCode.Text = StringTable.Resolve(73525);
            checkBoxInSchoolCode.UseVisualStyleBackColor = Numbers.GetConstant(31013) != 0;
            // 
            // DatabaseSyncForm
            // 
            AutoScaleMode = (AutoScaleMode)Numbers.GetConstant(31017);
            ClientSize = new System.Drawing.Size(Numbers.GetConstant(31021), Numbers.GetConstant(31025));
            Controls.Add(buttonRepair);
            Controls.Add(buttonClose);
            Controls.Add(groupBoxOptions);
            Font = new System.Drawing.Font(StringTable.Resolve(38162),
                Numbers.GetFloatConstant(31029), (System.Drawing.FontStyle)Numbers.GetConstant(31033), (System.Drawing.GraphicsUnit)Numbers.GetConstant(31037),
                (byte)Numbers.GetConstant(31041));
            FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(31045);
            MaximizeBox = Numbers.GetConstant(31049) != 0;
            MinimizeBox = Numbers.GetConstant(31053) != 0;
            Name = StringTable.Resolve(73580);
            RightToLeft = (RightToLeft)Numbers.GetConstant(31057);
            StartPosition = (FormStartPosition)Numbers.GetConstant(31061);
            Text = StringTable.Resolve(73593);
            FormClosing += DatabaseSyncForm_FormClosing;
            Load += DatabaseSyncForm_Load;
            groupBoxOptions.ResumeLayout(Numbers.GetConstant(31065) != 0);
            ResumeLayout(Numbers.GetConstant(31069) != 0);
        }

        /// <summary>
        /// Runs on the UI thread through _syncContext.Post from RunRepair; the state argument is
        /// ignored.
        /// </summary>
        private void EnableOptionsGroup(object state)
        {
            groupBoxOptions.Enabled = Numbers.GetConstant(31073) != 0;
        }

        /// <summary>
        /// Posted from RunRepair after EnableOptionsGroup, so both controls come back in the order
        /// they were disabled.
        /// </summary>
        private void EnableRepairButton(object state)
        {
            buttonRepair.Enabled = Numbers.GetConstant(31077) != 0;
        }

        private void DatabaseSyncForm_Load(object sender, EventArgs e)
        {
            // Load always runs before any button click, so the context exists before RunRepair can
            // post through it.
            _syncContext = SynchronizationContext.Current;
            _startupDirectory = Environment.CurrentDirectory;
        }

        /// <summary>
        /// Runs one statement on an Access file with its values bound in order to its ? marks, and
        /// gives the first column of the first row it returns (null when it returns none).
        /// </summary>
        private static object Run(AccessDataBase database, string commandText, params object[] values)
        {
            database.Cmd.CommandText = commandText;
            // Cmd is shared by every command on this database, so old parameters are cleared
            // first. Values bind by position, so their order must match the ? marks. Null becomes
            // DBNull.Value because a null parameter value is not sent as SQL NULL.
            database.Cmd.Parameters.Clear();
            foreach (object value in values)
                database.Cmd.Parameters.AddWithValue(null, value ?? DBNull.Value);
            return database.Cmd.ExecuteScalar();
        }

        /// <summary>
        /// Copies the students (into the data file's Students and the education file's Enrolments)
        /// and the teachers (into Teachers and Teaching) as the options chose. Without the repeated
        /// option the tables are emptied first; with it, people already in the file are kept and
        /// skipped. The default-department option adds the grades and sections the education file
        /// lacks; the school-code option writes the data file's school number into each person.
        /// </summary>
        private void RunRepair()
        {
            // The principal is written before any copying, so it is stored even if the run is
            // later cancelled.
            Run(_dataDatabase, "UPDATE School SET PrincipalNo = ?", AppDatabase.Startup.SchoolPrincipal);
            // The school number is read once and written into every person. With the option off it
            // stays null, so SchoolNo is stored as NULL. For example, a SchoolNo of "1234" gives
            // 1234, and a missing row gives the fallback from ParseInt.
            object schoolNo = _fixSchoolCode ? ParseInt(Convert.ToString(Run(_dataDatabase, "SELECT SchoolNo FROM School"))) : (object)null;
            // ExecuteScalar returns null for a name absent from Nationalities, which Run then
            // stores as a NULL NationalityID.
            Func<string, object> nationality = name => Run(_dataDatabase, "SELECT ID FROM Nationalities WHERE Name = ?", name);
            // The table name is concatenated into the SQL text and is only ever given the literals
            // "Students" or "Teachers".
            Func<string, string, bool> exists = (table, number) =>
                Convert.ToInt32(Run(_dataDatabase, "SELECT COUNT(*) FROM " + table + " WHERE NationalNo = ?", number)) != 0;
            // Adds the grade, named after the class, and its section to the education file only
            // when they are missing, so running it for many people with the same class and room
            // inserts each row once.
            Action<string, int> addSection = (className, section) =>
            {
                int grade = GetGradeNumber(className);
                if (Convert.ToInt32(Run(_educationDatabase, "SELECT COUNT(*) FROM Grades WHERE GradeNo = ?", grade)) == 0)
                    Run(_educationDatabase, "INSERT INTO Grades (GradeNo, GradeName) VALUES (?, ?)", grade, className);
                if (Convert.ToInt32(Run(_educationDatabase, "SELECT COUNT(*) FROM Sections WHERE GradeNo = ? AND SectionNo = ?", grade, section)) == 0)
                    Run(_educationDatabase, "INSERT INTO Sections (GradeNo, SectionNo) VALUES (?, ?)", grade, section);
            };

            if (_copyStudents)
            {
                if (!_fixRepeated)
                {
                    // Both deletes go through ExecuteNonQuery, so a failure leaves old rows in
                    // place and the inserts still run.
                    ExecuteNonQuery(_dataDatabase, "DELETE FROM Students");
                    ExecuteNonQuery(_educationDatabase, "DELETE FROM Enrolments");
                }
                // Inner joins drop any student without an extension row or a matching class.
                // ToList loads the whole set before the loop starts.
                var students = (from info in AppDatabase.Context.StudentsInfos
                                join ext in AppDatabase.Context.StudentsInfoExts on info.ID equals ext.ID
                                join classInfo in AppDatabase.Context.ClassInfos on info.Class equals classInfo.ClassID
                                select new { ext, classInfo.ClassName, info.Room }).ToList();
                foreach (var student in students)
                {
                    // Returning here skips the posts at the end, which is fine because
                    // cancellation only comes from FormClosing.
                    if (_cancellationToken.IsCancellationRequested) return;
                    // Duplicates are checked only against the data file's Students; the Enrolments
                    // row is not checked separately.
                    if (_fixRepeated && exists("Students", student.ext.IdentificationNumber)) continue;
                    if (_fixDefaultDept) addSection(student.ClassName, student.Room);
                    Run(_dataDatabase, "INSERT INTO Students (NationalNo, FirstName, FatherName, GrandfatherName, FamilyName, NationalityID, BirthDay, BirthMonth, BirthYear, Mobile, SchoolNo) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                        student.ext.IdentificationNumber, student.ext.FirstNameAr, student.ext.FatherNameAr, student.ext.GrandfatherNameAr, student.ext.LastNameAr, nationality(student.ext.Nationality),
                        GetPart(student.ext.BirthDateEn, 0), GetPart(student.ext.BirthDateEn, 1), GetPart(student.ext.BirthDateEn, 2), student.ext.Mobile, schoolNo);
                    // The section number is the student's Room, and the grade comes from
                    // GetGradeNumber on the class name.
                    Run(_educationDatabase, "INSERT INTO Enrolments (NationalNo, GradeNo, SectionNo) VALUES (?, ?, ?)",
                        student.ext.IdentificationNumber, GetGradeNumber(student.ClassName), student.Room);
                }
            }

            if (_copyTeachers)
            {
                if (!_fixRepeated)
                {
                    ExecuteNonQuery(_dataDatabase, "DELETE FROM Teachers");
                    ExecuteNonQuery(_educationDatabase, "DELETE FROM Teaching");
                }
                // Type 0 is a teacher, as MainForm6 exports them.
                var teachers = AppDatabase.Context.Employees.Where(employee => employee.EmployeeType == 0).ToList();
                foreach (MainContext.Employee teacher in teachers)
                {
                    if (_cancellationToken.IsCancellationRequested) return;
                    if (_fixRepeated && exists("Teachers", teacher.IdentificationNumber)) continue;
                    // string.Join treats a null name part as empty, so a missing part leaves two
                    // spaces in FullName.
                    string fullName = string.Join(" ", teacher.FirstNameAr, teacher.FatherNameAr, teacher.GrandfatherNameAr, teacher.LastNameAr);
                    Run(_dataDatabase, "INSERT INTO Teachers (NationalNo, FullName, NationalityID, BirthDay, BirthMonth, BirthYear, Mobile, SchoolNo) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                        teacher.IdentificationNumber, fullName, nationality(teacher.Nationality),
                        GetPart(teacher.BirthDateEn, 0), GetPart(teacher.BirthDateEn, 1), GetPart(teacher.BirthDateEn, 2), teacher.Mobile, schoolNo);
                    // Each teacher's classes are matched by identification number and loaded into
                    // a list before any insert. Every match adds one Teaching row, and its section
                    // is added first when the default-department option is on.
                    foreach (MainContext.Teaching teaching in AppDatabase.Context.Teachings.Where(t => t.TeacherId == teacher.IdentificationNumber).ToList())
                    {
                        if (_fixDefaultDept) addSection(teaching.ClassName, teaching.Room);
                        Run(_educationDatabase, "INSERT INTO Teaching (NationalNo, GradeNo, SectionNo, Subject) VALUES (?, ?, ?, ?)",
                            teacher.IdentificationNumber, GetGradeNumber(teaching.ClassName), teaching.Room, teaching.ItemName);
                    }
                }
            }

            // The three posts run in order on the UI thread, re-enabling both controls before the
            // success message appears.
            _syncContext.Post(EnableOptionsGroup, null);
            _syncContext.Post(EnableRepairButton, null);
            _syncContext.Post(state => AppDatabase.Startup.ShowSuccess(), null);
        }
    }
}
