/*
 * Drives the program's WinForms screens from xUnit and checks what they write into SQLite files.
 * Each test makes a ProgramFolder, seeds the school through Start, and registers handlers with
 * Dialogs.WhenShown, WhenMessage and the helpers here before it clicks the menu item that opens a
 * form. The handlers fill fields, press buttons and finally close the form. The asserts follow
 * that click and read the written tables back through Rows. When polls on the message loop, so a
 * handler can wait for background work without blocking the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>The jobs that write the school into the ministry's Access files (SQLite files here).</summary>
    public class AccessFileTests
    {
        // The ministry file of a school, as the ministry hands it out: MainForm3 and MainForm6 write into it.
        private const string MinistryFile = @"
CREATE TABLE School (SchoolNo INTEGER, SchoolName TEXT, SchoolYear TEXT, Level INTEGER, Stage INTEGER);
CREATE TABLE Classes (ClassNo INTEGER, ClassName TEXT, SectionsCount INTEGER);
CREATE TABLE Sections (ClassNo INTEGER, SectionNo INTEGER, SectionName TEXT, SchoolYear TEXT, TeacherNo TEXT);
CREATE TABLE Nationalities (ID INTEGER, Name TEXT, Nationality TEXT);
CREATE TABLE Cases (Code INTEGER, Name TEXT);
CREATE TABLE Students (NationalNo TEXT, ResidenceNo TEXT, StudentNo TEXT, FirstName TEXT, FatherName TEXT,
  GrandfatherName TEXT, FamilyName TEXT, FirstNameEn TEXT, FatherNameEn TEXT, GrandfatherNameEn TEXT, FamilyNameEn TEXT,
  NationalityID INTEGER, ClassNo INTEGER, Status INTEGER, SectionNo INTEGER, Shift INTEGER, BirthDayH INTEGER,
  BirthMonthH INTEGER, BirthYearH INTEGER, BirthDay INTEGER, BirthMonth INTEGER, BirthYear INTEGER,
  OriginNationalityID INTEGER, IDDay INTEGER, IDMonth INTEGER, IDYear INTEGER, CaseCode INTEGER, JoinDay INTEGER,
  JoinMonth INTEGER, JoinYear INTEGER, GuardianName TEXT, Street TEXT, HouseNo INTEGER, SubStreet TEXT, NearTo TEXT,
  Phone TEXT, WorkPhone TEXT, SeatNo INTEGER, Mobile TEXT, PassportNo TEXT, BirthPlace TEXT, BirthPlaceEn TEXT,
  PrincipalNo TEXT, SchoolNo INTEGER);
CREATE TABLE ClassSubjects (ClassNo INTEGER, SubjectNo INTEGER, SubjectName TEXT);
CREATE TABLE Subjects (SubjectNo INTEGER PRIMARY KEY, SubjectName TEXT);
CREATE TABLE Scopes (Code INTEGER, Name TEXT);
CREATE TABLE Skills (ClassNo INTEGER, SubjectNo INTEGER, SkillNo INTEGER, SkillName TEXT, SkillType INTEGER,
  Period1 INTEGER, Period2 INTEGER, Period3 INTEGER, Period4 INTEGER, Scope INTEGER);
CREATE TABLE Results (StudentNo TEXT, SubjectNo INTEGER, SkillNo INTEGER, Level INTEGER, Stage INTEGER, Result INTEGER, Note TEXT);
CREATE TABLE Employees (JobCode INTEGER, SchoolNo INTEGER, NationalNo TEXT, FirstName TEXT, FatherName TEXT,
  GrandfatherName TEXT, FamilyName TEXT, NationalityID INTEGER, EmployeeNo TEXT, BirthDayH INTEGER, BirthMonthH INTEGER,
  BirthYearH INTEGER, BirthDay INTEGER, BirthMonth INTEGER, BirthYear INTEGER, OriginNationalityID INTEGER,
  BirthPlace TEXT, Street TEXT, SubStreet TEXT, HouseNo TEXT, NearTo TEXT, Phone TEXT, Mobile TEXT, Email TEXT, Mailbox TEXT);
CREATE TABLE Teachers (PrincipalNo TEXT, SchoolNo INTEGER, TeacherNo TEXT, TeacherName TEXT);
CREATE TABLE TeacherSubjects (PrincipalNo TEXT, SchoolNo INTEGER, ClassNo INTEGER, SectionNo INTEGER, SubjectNo INTEGER,
  TeacherNo TEXT, TeacherName TEXT);
INSERT INTO School VALUES (31245, 'مدرسة النور الابتدائية', '1446', 0, 0);
INSERT INTO Nationalities VALUES (1, 'السعودية', 'سعودي'), (2, 'مصر', 'مصري'), (99, 'أخرى', NULL);
INSERT INTO Cases VALUES (1, 'مستجد'), (2, 'منقول');
INSERT INTO Subjects VALUES (301, 'رياضيات'), (302, 'العلوم');
";

        // A school with two classes, three students (the third Egyptian, in the second class), two subjects
        // of the first class whose skills are taught in periods 1 and 2, results of period 1, a teacher who
        // leads section 1 of the first class and teaches it mathematics, a principal, and an employee of a
        // nationality the ministry file lacks.
        private const string SchoolData = @"
INSERT INTO SchoolInfo VALUES ('مدرسة النور', 'الرياض', 'السعودية', '1012345678', '', '', 1, 0);
INSERT INTO T004 (ClassID, ClassName, ClassValue, SectionName) VALUES (1, 'الصف الأول', '11', 'أ'), (2, 'الصف الثاني', '12', 'أ');
INSERT INTO T001 VALUES (1, 'سالم', 'S1', 1, 1), (2, 'خالد', 'S2', 1, 2), (3, 'ريان', 'S3', 2, 1);
INSERT INTO T064 VALUES (1, 1, 1, 'أحمد محمد علي الزهراني'), (2, 1, 2, NULL), (3, 2, 1, NULL);
INSERT INTO T081 (ID, IdentificationNumber, Nationality, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr,
  FirstNameEn, LastNameEn, BirthDateAr, BirthDateEn, JoiningDateAr, CaseOfConstraint, HouseNumber, NoSitting, Mobile) VALUES
  (1, '1100000001', 'سعودي', 'سالم', 'عبدالله', 'سعد', 'القحطاني', 'Salem', 'Alqahtani', '12/5/1432', '16/4/2011', '1/1/1439', 'مستجد', '12', '', '0500000001'),
  (2, '1100000002', 'سعودي', 'خالد', 'فهد', 'ناصر', 'العتيبي', 'Khaled', 'Alotaibi', '3/2/1433', '28/12/2011', '1/1/1439', 'منقول', '', '', NULL),
  (3, '2100000003', 'مصري', 'ريان', 'محمود', 'حسن', 'سالم', 'Rayan', 'Salem', '7/9/1431', '18/8/2010', '1/1/1438', 'مستجد', '', '', NULL);
INSERT INTO T008 VALUES (1, 'الرياضيات', '301', 1, 1), (2, 'العلوم', '302', 1, 2);
INSERT INTO T010 VALUES (1, 1, 'جمع الأعداد', '1', 1, 0, 0, 1, NULL), (2, 1, 'جمع الأعداد', '1', 1, 0, 0, 2, NULL),
  (3, 2, 'تصنيف الكائنات', '1', 1, 2, 2, 1, 'بالصور');
INSERT INTO T204 VALUES (1, 'عام', '1'), (2, 'الفهم', '2');
INSERT INTO T070 VALUES (1, 1, 1, 1, 1), (2, 2, 1, 0, 1), (3, 1, 3, 1, 1), (4, 1, 2, 1, 2);
INSERT INTO T096 (ID, IdentificationNumber, EmployeeType, Nationality, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr, BirthDateEn) VALUES
  (1, '1000000011', 0, 'سعودي', 'أحمد', 'محمد', 'علي', 'الزهراني', '2/3/1985'),
  (2, '1000000012', 1, 'سعودي', 'فيصل', 'سعد', 'حمد', 'الدوسري', '9/10/1975'),
  (3, '1000000013', 4, 'كندي', 'جون', 'بيتر', 'مارك', 'سميث', NULL);
INSERT INTO T101 VALUES (1, '1000000011', 'الصف الأول', 'الرياضيات', 1), (2, '1000000011', 'الصف الأول', 'الفيزياء', 1);
";

        // The two files of School Details (DatabaseSyncForm), in a folder: the data file and the education file.
        private const string DataFile = @"
CREATE TABLE Students (NationalNo TEXT, FirstName TEXT, FatherName TEXT, GrandfatherName TEXT, FamilyName TEXT,
  NationalityID INTEGER, BirthDay INTEGER, BirthMonth INTEGER, BirthYear INTEGER, Mobile TEXT, SchoolNo INTEGER);
CREATE TABLE Teachers (NationalNo TEXT, FullName TEXT, NationalityID INTEGER, BirthDay INTEGER, BirthMonth INTEGER,
  BirthYear INTEGER, Mobile TEXT, SchoolNo INTEGER);
CREATE TABLE Nationalities (ID INTEGER, Name TEXT);
CREATE TABLE School (SchoolNo INTEGER, SchoolName TEXT, PrincipalNo TEXT);
INSERT INTO Nationalities VALUES (1, 'سعودي'), (2, 'مصري');
INSERT INTO School VALUES (31245, 'مدرسة النور الابتدائية', NULL);
";

        /// <summary>
        /// Holds only the schema; tests append their own INSERT statements by concatenation, which
        /// works because the text ends with a newline after the last statement.
        /// </summary>
        private const string EducationFile = @"
CREATE TABLE Grades (GradeNo INTEGER, GradeName TEXT);
CREATE TABLE Sections (GradeNo INTEGER, SectionNo INTEGER);
CREATE TABLE Enrolments (NationalNo TEXT, GradeNo INTEGER, SectionNo INTEGER);
CREATE TABLE Teaching (NationalNo TEXT, GradeNo INTEGER, SectionNo INTEGER, Subject TEXT);
";

        /// <summary>Runs SQL statements on a database file, making it when it is missing.</summary>
        private static void Script(string database, string sql)
        {
            // The whole text, with any number of statements, goes into one command, so each table
            // and row of a constant above is made by a single call.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Starts the program on the school above and shows its main window.</summary>
        private static MainForm Start(ProgramFolder folder)
        {
            // The school file is registered first, so the script below has a database to fill.
            folder.AddSchool("مدرسة النور", "School1.sdb");
            // Turning the SchoolInfo INSERT into a SQL line comment removes that one-line
            // statement, so every other row of SchoolData goes into the school file.
            Script("School1.sdb", SchoolData.Replace("INSERT INTO SchoolInfo", "--"));
            // SchoolData starts with a newline, so element 0 of the split is empty and element 1
            // is exactly the SchoolInfo INSERT, which goes into Settings.db instead; the principal
            // number 1012345678 and school name later seen in the exports come from this row.
            Script("Settings.db", SchoolData.Split('\n')[1]);
            // Both files are seeded before startup runs and before the main window is made.
            AppDatabase.Startup.Start();
            MainForm main = new MainForm();
            main.Show();
            return main;
        }

        /// <summary>Picks the file in the form's file dialog when it shows, opening it in the file's folder.</summary>
        private static void ChooseFile(Form owner, string path)
        {
            // The dialog opens in the file's folder; typing the full path into the editable combo
            // box and pressing Open then picks the file. Call this before the click that shows the
            // dialog, as the tests do.
            Dialogs.Field<OpenFileDialog>(owner, "openFileDialog").InitialDirectory = Path.GetDirectoryName(path);
            Dialogs.WhenShown<Form>(dialog =>
            {
                // Of the dialog's combo boxes, only the one that is not DropDownList takes typed
                // text, which is why it is chosen.
                dialog.Controls.OfType<ComboBox>().First(box => box.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                dialog.Controls.OfType<Button>().First(button => button.Text == "Open").PerformClick();
            }, dialog => dialog.GetType().Name == "DialogForm" && dialog.Text == "Open");
        }

        /// <summary>Answers the next message box with the button of that text (Yes, No) and gives its text.</summary>
        private static void Answer(string button, Action<string> read)
        {
            // The text is read through the box's private field before the click, since pressing a
            // button closes the box.
            Dialogs.WhenShown<Form>(box =>
            {
                read(Dialogs.Field<string>(box, "msgbox_text"));
                box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            }, box => box.GetType().Name == "MessageBoxForm");
        }

        /// <summary>Picks the folder of the ministry files in School Details' folder dialog.</summary>
        private static void ChooseFolder(DatabaseSyncForm form, string folder)
        {
            // Unlike ChooseFile, this helper also clicks browse itself, after setting the path and
            // registering the OK press.
            Dialogs.Field<FolderBrowserDialog>(form, "_folderDialog").SelectedPath = folder;
            Dialogs.WhenShown<Form>(dialog => dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick(), dialog => dialog.Text == "Browse For Folder");
            Dialogs.Field<Button>(form, "buttonBrowse").PerformClick();
        }

        /// <summary>Copies the students and teachers, keeping those already in the files, after the question; the message that it is done closes the form.</summary>
        private static void CopyStudentsAndTeachers(DatabaseSyncForm form, Action<string> question)
        {
            // All three boxes are ticked, so students and teachers are both copied and rows
            // already in the files are kept.
            Dialogs.Field<CheckBox>(form, "checkBoxStudents").Checked = true;
            Dialogs.Field<CheckBox>(form, "checkBoxTeachers").Checked = true;
            Dialogs.Field<CheckBox>(form, "checkBoxRepeated").Checked = true;
            // The done handler is registered only inside the answer to the question, so it cannot
            // catch the question box itself; it then closes the form on the next message.
            Answer("Yes", text =>
            {
                question(text);
                Dialogs.WhenMessage(done => form.Close());
            });
            // The question shows when repair is clicked, so both handlers above must be in place
            // first.
            Dialogs.Field<Button>(form, "buttonRepair").PerformClick();
        }

        /// <summary>Runs then once done holds, checking from the message loop.</summary>
        private static void When(Func<bool> done, Action then)
        {
            // A Forms timer ticks on the UI thread, so done and then may read and change controls;
            // it checks every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (!done()) return;
                // Stopping and disposing before then runs means then runs once, even if it pumps
                // messages, as Application.DoEvents and form.Close do.
                timer.Stop();
                timer.Dispose();
                then();
            };
            timer.Start();
        }

        /// <summary>
        /// The inner query must name its single column Row; its rows come back joined by " | ".
        /// </summary>
        private static string Rows(string database, string sql)
        {
            // In SQLite a NULL anywhere in a || chain makes Row NULL, and group_concat skips
            // NULLs, so the queries wrap optional columns in ifnull to keep such rows visible.
            return Convert.ToString(ProgramFolder.Sql(database, "select group_concat(Row, ' | ') from (" + sql + ")"));
        }

        /// <summary>
        /// Covers the export form: its two refusals, then students, subjects and skills, results of
        /// one period and employees written into one ministry file.
        /// </summary>
        [Fact]
        public void ExportWritesTheSchoolIntoTheMinistryFile()
        {
            // Disposal runs in reverse order, so the main window is disposed before the folder.
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string file = Path.Combine(folder.Root, "Ministry.mdb");
                Script(file, MinistryFile);
                // A house and a sitting number typed with a letter, and a skill's note with a quote.
                Script("School1.sdb", "UPDATE T081 SET HouseNumber = '5ب', NoSitting = '12أ' WHERE ID = 2; UPDATE T010 SET SkillNote = 'بالصور ''الملونة''' WHERE ID = 3;");
                string noFile = null, noOption = null;
                // Each WhenMessage is registered right before the click whose message it catches:
                // export with no file, then export with no option.
                Dialogs.WhenShown<MainForm3>(form =>
                {
                    Dialogs.WhenMessage(text => noFile = text);
                    Dialogs.Field<Button>(form, "exportButton").PerformClick();
                    ChooseFile(form, file);
                    Dialogs.Field<Button>(form, "browseButton").PerformClick();
                    Assert.Equal(file, Dialogs.Field<Label>(form, "filePathLabel").Text);
                    Dialogs.WhenMessage(text => noOption = text);
                    Dialogs.Field<Button>(form, "exportButton").PerformClick();

                    Assert.Equal("بيانات الطلاب", Dialogs.Field<CheckBox>(form, "studentsCheckBox").Text);
                    // The period list is disabled before any option is ticked.
                    Assert.False(Dialogs.Field<ComboBox>(form, "periodComboBox").Enabled);
                    foreach (string box in new[] { "studentsCheckBox", "subjectsAndSkillsCheckBox", "skillResultsCheckBox", "employeesCheckBox" })
                        Dialogs.Field<CheckBox>(form, box).Checked = true;
                    // Index 1 is picked here; the asserts below expect School Level 1 and Stage 1,
                    // and only period-1 results.
                    Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                    Dialogs.Field<Button>(form, "exportButton").PerformClick();
                    Label message = Dialogs.Field<Label>(form, "messageLabel");
                    // The done text appears some time after the click, so the form is closed only
                    // once the label shows it.
                    When(() => message.Text == "تم التصدير إلى ملف الوزارة.", form.Close);
                });
                // Opens the export form, running the handler above. The asserts below rely on this
                // click returning only after the form has closed.
                Dialogs.Field<ToolStripMenuItem>(main, "exportPaysItem").PerformClick();

                Assert.Equal("يرجى اختيار ملف الوزارة أولاً.", noFile);
                Assert.Equal("يرجى اختيار خيار واحد على الأقل.", noOption);
                // The first class has two sections in the school (students in sections 1 and 2),
                // so SectionsCount is 2; the second has one.
                Assert.Equal("1:الصف الأول:2 | 2:الصف الثاني:1", Rows(file, "select ClassNo || ':' || ClassName || ':' || SectionsCount as Row from Classes order by ClassNo"));
                // Only section 1 of class 1 has a teacher; the others have a NULL TeacherNo, kept
                // by ifnull.
                Assert.Equal("1:1:أ:1446:1000000011 | 1:2:ب:1446: | 2:1:أ:1446:",
                    Rows(file, "select ClassNo || ':' || SectionNo || ':' || SectionName || ':' || SchoolYear || ':' || ifnull(TeacherNo, '') as Row from Sections order by ClassNo, SectionNo"));
                // Saudis by national number, others by residence; nationality and case as the file codes them.
                Assert.Equal("1100000001::سالم القحطاني Salem:1:1:1:عبدالله سعد القحطاني:12:1432:2011:1012345678:31245"
                    + " | 1100000002::خالد العتيبي Khaled:1:2:2:فهد ناصر العتيبي:0:1433:2011:1012345678:31245"
                    + " | :2100000003:ريان سالم Rayan:2:1:1:محمود حسن سالم:0:1431:2010:1012345678:31245",
                    Rows(file, "select ifnull(NationalNo, '') || ':' || ifnull(ResidenceNo, '') || ':' || FirstName || ' ' || FamilyName || ' ' || FirstNameEn || ':' || NationalityID || ':' || SectionNo || ':' || CaseCode || ':' || GuardianName || ':' || HouseNo || ':' || BirthYearH || ':' || BirthYear || ':' || PrincipalNo || ':' || SchoolNo as Row from Students order by StudentNo"));
                // ClassSubjects carry the school's subject names, while the Subjects table keeps
                // its own rows and names; SubjectNo is its primary key.
                Assert.Equal("1:301:الرياضيات | 1:302:العلوم", Rows(file, "select ClassNo || ':' || SubjectNo || ':' || SubjectName as Row from ClassSubjects order by SubjectNo"));
                // The name of subject 301 here is still the ministry file's own.
                Assert.Equal("301:رياضيات | 302:العلوم", Rows(file, "select SubjectNo || ':' || SubjectName as Row from Subjects order by SubjectNo"));
                // One skill taught in periods 1 and 2; the other with its own scope and type.
                Assert.Equal("1:301:1:جمع الأعداد:1:1100:1 | 1:302:1:تصنيف الكائنات:2:1000:2",
                    Rows(file, "select ClassNo || ':' || SubjectNo || ':' || SkillNo || ':' || SkillName || ':' || SkillType || ':' || Period1 || Period2 || Period3 || Period4 || ':' || Scope as Row from Skills order by SubjectNo"));
                // The School row started at 0:0, so these values are written by the export.
                Assert.Equal("1:1", Rows(file, "select Level || ':' || Stage as Row from School"));
                // The rows without a note only appear because Note is an empty string: a NULL
                // would make the whole Row NULL. The note with single quotes arrives as typed.
                Assert.Equal("1100000001:301:1:1: | 1100000001:302:1:1:بالصور 'الملونة' | 1100000002:301:1:2:",
                    Rows(file, "select StudentNo || ':' || SubjectNo || ':' || SkillNo || ':' || Result || ':' || Note as Row from Results where Level = 1 and Stage = 1 order by StudentNo, SubjectNo"));
                // Job codes of teacher, principal and administrative; the unknown nationality falls back to "other".
                Assert.Equal("3:1000000011:1:3:1985 | 1:1000000012:1:10:1975 | 5:1000000013:99:0:0",
                    Rows(file, "select JobCode || ':' || NationalNo || ':' || NationalityID || ':' || BirthMonth || ':' || BirthYear as Row from Employees order by NationalNo"));
            }
        }

        /// <summary>
        /// Two files are picked in turn: one with a single unrelated table, and a ministry file
        /// whose Skills table lacks its Scope column.
        /// </summary>
        [Fact]
        public void AFileWithoutTheMinistryTablesOrTheSkillScopeIsRefused()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string foreign = Path.Combine(folder.Root, "Other.mdb"), old = Path.Combine(folder.Root, "Old.mdb");
                Script(foreign, "CREATE TABLE Students (Name TEXT)");
                // The replaced text occurs only at the end of the Skills table, so just the Scope
                // column is dropped.
                Script(old, MinistryFile.Replace(", Scope INTEGER);", ");"));
                string notMinistry = null, tooOld = null;
                Dialogs.WhenShown<MainForm3>(form =>
                {
                    ChooseFile(form, foreign);
                    Dialogs.WhenMessage(text => notMinistry = text);
                    Dialogs.Field<Button>(form, "browseButton").PerformClick();
                    ChooseFile(form, old);
                    Dialogs.WhenMessage(text => tooOld = text);
                    Dialogs.Field<Button>(form, "browseButton").PerformClick();
                    // Neither file is kept, so the label stays empty.
                    Assert.Equal("", Dialogs.Field<Label>(form, "filePathLabel").Text);
                    form.Close();
                });
                Dialogs.Field<ToolStripMenuItem>(main, "exportPaysItem").PerformClick();
                Assert.Equal("الملف المختار ليس ملف الوزارة: بعض الجداول المطلوبة غير موجودة.", notMinistry);
                Assert.Equal("ملف الوزارة من إصدار قديم لا يحوي مجالات المهارات، يرجى تحديثه.", tooOld);
            }
        }

        /// <summary>Results into a ministry file without skills: the run stops with its message and gives the form back.</summary>
        [Fact]
        public void ResultsIntoAFileWithoutSkillsGiveTheFormBack()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string file = Path.Combine(folder.Root, "Ministry.mdb");
                Script(file, MinistryFile);
                string noSkills = null;
                bool given = false;
                Dialogs.WhenShown<MainForm3>(form =>
                {
                    ChooseFile(form, file);
                    Dialogs.Field<Button>(form, "browseButton").PerformClick();
                    Dialogs.Field<CheckBox>(form, "skillResultsCheckBox").Checked = true;
                    Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                    Dialogs.WhenMessage(text => noSkills = text);
                    Dialogs.Field<Button>(form, "exportButton").PerformClick();
                    // The run happens on this private thread of the form, so its end is awaited
                    // before the controls are read.
                    System.Threading.Thread worker = Dialogs.Field<System.Threading.Thread>(form, "worker");
                    When(() => !worker.IsAlive, () =>
                    {
                        // Processes queued messages first, so control updates posted as the run
                        // ends are applied before Enabled is read.
                        Application.DoEvents();
                        given = Dialogs.Field<Button>(form, "exportButton").Enabled && Dialogs.Field<Button>(form, "closeButton").Enabled && Dialogs.Field<GroupBox>(form, "optionsGroup").Enabled;
                        form.Close();
                    });
                });
                Dialogs.Field<ToolStripMenuItem>(main, "exportPaysItem").PerformClick();
                Assert.Equal("لا توجد مهارات في ملف الوزارة، يرجى تصدير المواد والمهارات أولاً.", noSkills);
                Assert.True(given);
            }
        }

        /// <summary>
        /// Covers the login-info form: no file, an unknown school number, then the first class's
        /// students and the teachers written into one ministry file.
        /// </summary>
        [Fact]
        public void LoginInfoExportsTheChosenClassesTeachersAndTheirSubjects()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string file = Path.Combine(folder.Root, "Ministry.mdb");
                Script(file, MinistryFile);
                // Names with a quote check that the text reaches the file as typed.
                Script("School1.sdb", "UPDATE T081 SET LastNameAr = 'O''Neil' WHERE ID = 2; UPDATE T096 SET LastNameAr = 'O''Neil' WHERE ID = 1;");
                string noFile = null, unknownSchool = null;
                Dialogs.WhenShown<MainForm6>(form =>
                {
                    Dialogs.WhenMessage(text => noFile = text);
                    Dialogs.Field<Button>(form, "importButton").PerformClick();
                    ChooseFile(form, file);
                    Dialogs.Field<Button>(form, "openFileButton").PerformClick();
                    Dialogs.Field<CheckBox>(form, "studentsCheckBox").Checked = true;
                    Dialogs.Field<CheckBox>(form, "teachersCheckBox").Checked = true;
                    // A school number the file lacks: the user stops at the question.
                    Dialogs.Field<TextBox>(form, "classCodeTextBox").Text = "99";
                    Answer("No", text => unknownSchool = text);
                    Dialogs.Field<Button>(form, "importButton").PerformClick();
                    Assert.Equal("غير موجود", Dialogs.Field<Label>(form, "studentCountLabel").Text);

                    Dialogs.Field<TextBox>(form, "classCodeTextBox").Text = "31245";
                    // With 31245, the school's row is found and its name is shown.
                    Dialogs.Field<Button>(form, "checkClassButton").PerformClick();
                    Assert.Equal("مدرسة النور الابتدائية", Dialogs.Field<Label>(form, "studentCountLabel").Text);
                    // Only class 1 is ticked, so the student of class 2 and its section are left
                    // out of the asserts below.
                    Dialogs.WhenShown<ClassSelectionForm>(classes =>
                    {
                        Dialogs.Field<CheckedListBox>(classes, "ClassList").SetItemChecked(0, true);
                        Dialogs.Field<Button>(classes, "btn_Exit").PerformClick();
                    });
                    // The next message ends the run and closes the form.
                    Dialogs.WhenMessage(text => form.Close());
                    Dialogs.Field<Button>(form, "importButton").PerformClick();
                });
                Dialogs.Field<ToolStripMenuItem>(main, "getLoginInfoItem").PerformClick();

                Assert.Equal("يرجى اختيار ملف الوزارة أولاً.", noFile);
                Assert.Equal("رقم المدرسة غير موجود في ملف الوزارة، هل تريد المتابعة؟", unknownSchool);
                // StudentNo is the national number; ClassNo and SectionNo follow the school's
                // class 1 and its sections 1 and 2.
                Assert.Equal("1012345678:1100000001:سالم عبدالله سعد القحطاني:1:1:1:31245 | 1012345678:1100000002:خالد فهد ناصر O'Neil:1:1:2:31245",
                    Rows(file, "select PrincipalNo || ':' || StudentNo || ':' || FirstName || ' ' || FatherName || ' ' || GrandfatherName || ' ' || FamilyName || ':' || NationalityID || ':' || ClassNo || ':' || SectionNo || ':' || SchoolNo as Row from Students order by StudentNo"));
                // Only the employee of type 0 appears, as the teacher of the chosen class.
                Assert.Equal("1012345678:31245:1000000011:أحمد محمد علي O'Neil", Rows(file, "select PrincipalNo || ':' || SchoolNo || ':' || TeacherNo || ':' || TeacherName as Row from Teachers"));
                // Mathematics is "رياضيات" in the file; physics is no subject of it.
                Assert.Equal("31245:1:1:301:1000000011:أحمد محمد علي O'Neil", Rows(file, "select SchoolNo || ':' || ClassNo || ':' || SectionNo || ':' || SubjectNo || ':' || TeacherNo || ':' || TeacherName as Row from TeacherSubjects"));
            }
        }

        /// <summary>Ticks the first class in the class choice when it shows.</summary>
        private static void ChooseFirstClass()
        {
            // Registered before each import, since the class choice shows every time import runs.
            Dialogs.WhenShown<ClassSelectionForm>(classes =>
            {
                Dialogs.Field<CheckedListBox>(classes, "ClassList").SetItemChecked(0, true);
                Dialogs.Field<Button>(classes, "btn_Exit").PerformClick();
            });
        }

        /// <summary>
        /// Login Info into a file without the Students table says that it could not write them;
        /// into a file whose nationalities have no names its query fails, and the form is given back.
        /// </summary>
        [Fact]
        public void LoginInfoTellsWhatFailedAndGivesTheFormBack()
        {
            // One ministry file lacks the Students table (renamed to Pupils); the other names its
            // Nationalities column Title, so a query on Name fails.
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string noStudents = Path.Combine(folder.Root, "Teachers.mdb"), other = Path.Combine(folder.Root, "Other.mdb");
                Script(noStudents, MinistryFile.Replace("CREATE TABLE Students (", "CREATE TABLE Pupils ("));
                // The pattern matches only the ministry Nationalities table, so every other table
                // stays as it was.
                Script(other, MinistryFile.Replace("Nationalities (ID INTEGER, Name TEXT", "Nationalities (ID INTEGER, Title TEXT"));
                string shown = null;
                bool given = false;
                Dialogs.WhenShown<MainForm6>(form =>
                {
                    Button import = Dialogs.Field<Button>(form, "importButton");
                    ChooseFile(form, noStudents);
                    Dialogs.Field<Button>(form, "openFileButton").PerformClick();
                    Dialogs.Field<CheckBox>(form, "studentsCheckBox").Checked = true;
                    Dialogs.Field<TextBox>(form, "classCodeTextBox").Text = "31245";
                    // The school number stays in its box, so the second import reuses 31245.
                    ChooseFirstClass();
                    Dialogs.WhenMessage(text => shown = text);
                    import.PerformClick();
                    ChooseFile(form, other);
                    Dialogs.Field<Button>(form, "openFileButton").PerformClick();
                    ChooseFirstClass();
                    // Here the error comes out of the click itself, on the calling thread.
                    Assert.Throws<SqliteException>(() => import.PerformClick());
                    // After both failures, import, close and the options must all be usable again.
                    given = import.Enabled && Dialogs.Field<Button>(form, "closeButton").Enabled && Dialogs.Field<GroupBox>(form, "optionsGroupBox").Enabled;
                    form.Close();
                });
                Dialogs.Field<ToolStripMenuItem>(main, "getLoginInfoItem").PerformClick();
                Assert.Equal("تعذر كتابة بعض البيانات في ملف الوزارة.", shown);
                Assert.True(given);
            }
        }

        /// <summary>
        /// Covers School Details: no folder, then no option, then students and teachers copied into
        /// Data.mdb and Education.mdb.
        /// </summary>
        [Fact]
        public void SchoolDetailsCopiesStudentsAndTeachersIntoTheTwoDatabases()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string ministry = Path.Combine(folder.Root, "Ministry");
                Directory.CreateDirectory(ministry);
                // One student is already in Data.mdb with only a first name, so the kept-row rule
                // can be seen.
                Script(Path.Combine(ministry, "Data.mdb"), DataFile + "INSERT INTO Students (NationalNo, FirstName) VALUES ('1100000002', 'خالد');");
                Script(Path.Combine(ministry, "Education.mdb"), EducationFile + "INSERT INTO Grades VALUES (1, 'الصف الأول');");
                string noFolder = null, noOption = null, question = null;
                Dialogs.WhenShown<DatabaseSyncForm>(form =>
                {
                    Dialogs.WhenMessage(text => noFolder = text);
                    // No folder is chosen yet, so repair cannot open the two files.
                    Dialogs.Field<Button>(form, "buttonRepair").PerformClick();
                    ChooseFolder(form, ministry);
                    Dialogs.WhenMessage(text => noOption = text);
                    // The folder is set but no box is ticked.
                    Dialogs.Field<Button>(form, "buttonRepair").PerformClick();
                    CopyStudentsAndTeachers(form, text => question = text);
                });
                Dialogs.Field<ToolStripMenuItem>(main, "schoolDetailsItem").PerformClick();

                Assert.Equal("تعذر فتح قاعدتي بيانات الوزارة (Data.mdb و Education.mdb) في المجلد المختار.", noFolder);
                Assert.Equal("يرجى اختيار خيار واحد على الأقل.", noOption);
                Assert.Equal("سيتم نسخ بيانات الطلاب والمعلمين المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟", question);
                string data = Path.Combine(ministry, "Data.mdb"), education = Path.Combine(ministry, "Education.mdb");
                // The student already in the file is kept as it was.
                Assert.Equal("1100000001:سالم القحطاني:1:16:4:2011:31245 | 1100000002:خالد:::::",
                    Rows(data, "select NationalNo || ':' || FirstName || ifnull(' ' || FamilyName, '') || ':' || ifnull(NationalityID, '') || ':' || ifnull(BirthDay, '') || ':' || ifnull(BirthMonth, '') || ':' || ifnull(BirthYear, '') || ':' || ifnull(SchoolNo, '') as Row from Students where NationalNo like '11%' order by NationalNo"));
                // The Egyptian student gets nationality 2 from the file's own Nationalities.
                Assert.Equal("2100000003:2:31245", Rows(data, "select NationalNo || ':' || NationalityID || ':' || SchoolNo as Row from Students where NationalNo like '21%'"));
                // Only the type-0 employee is copied; 2/3/1985 is read day first, giving day 2 and
                // month 3.
                Assert.Equal("1000000011:أحمد محمد علي الزهراني:2:3:1985", Rows(data, "select NationalNo || ':' || FullName || ':' || BirthDay || ':' || BirthMonth || ':' || BirthYear as Row from Teachers"));
                // The School row had a NULL principal, so this value is filled in by the copy.
                Assert.Equal("1012345678", Rows(data, "select PrincipalNo as Row from School"));
                // The student who was already in the file gets no enrolment either.
                Assert.Equal("1100000001:1:1 | 2100000003:2:1", Rows(education, "select NationalNo || ':' || GradeNo || ':' || SectionNo as Row from Enrolments order by NationalNo"));
                // Both subjects of the teacher are copied as names, including one the ministry
                // file lacks.
                Assert.Equal("1:1:الرياضيات | 1:1:الفيزياء", Rows(education, "select GradeNo || ':' || SectionNo || ':' || Subject as Row from Teaching order by Subject"));
                // The grade and sections the file lacked were added.
                Assert.Equal("1:الصف الأول | 2:الصف الثاني", Rows(education, "select GradeNo || ':' || GradeName as Row from Grades order by GradeNo"));
                // Each class's section 1 is written, with one row per section.
                Assert.Equal("1:1 | 2:1", Rows(education, "select GradeNo || ':' || SectionNo as Row from Sections order by GradeNo"));
            }
        }

        /// <summary>
        /// Closing School Details while its copy waits for the data file, which another program is
        /// writing, stops the copy before the files are released.
        /// </summary>
        [Fact]
        public void ClosingSchoolDetailsWhileItCopiesStopsTheCopyFirst()
        {
            // Another connection holds Data.mdb's write lock, so the copy must wait for it.
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder))
            {
                string ministry = Path.Combine(folder.Root, "Ministry"), data = Path.Combine(ministry, "Data.mdb");
                Directory.CreateDirectory(ministry);
                Script(data, DataFile);
                Script(Path.Combine(ministry, "Education.mdb"), EducationFile);
                TaskStatus stopped = TaskStatus.Created;
                using (SqliteConnection other = new SqliteConnection("Data Source=" + data))
                {
                    Dialogs.WhenShown<DatabaseSyncForm>(form =>
                    {
                        ChooseFolder(form, ministry);
                        Dialogs.Field<CheckBox>(form, "checkBoxStudents").Checked = true;
                        other.Open();
                        // BEGIN IMMEDIATE takes SQLite's reserved lock, so any other writer to the
                        // file gets busy until this connection ends its transaction.
                        using (SqliteCommand begin = new SqliteCommand("BEGIN IMMEDIATE", other)) begin.ExecuteNonQuery();
                        // Waits until the copy task exists and is running, so the form is closed
                        // while the copy waits for the lock.
                        Answer("Yes", text => When(() => Dialogs.Field<Task>(form, "_repairTask") != null && Dialogs.Field<Task>(form, "_repairTask").Status == TaskStatus.Running, () =>
                        {
                            // The other program lets the file go half a second later.
                            new System.Threading.Thread(() => { System.Threading.Thread.Sleep(500); other.Close(); }).Start();
                            form.Close();
                            // Read right after Close returns: RanToCompletion means Close waited
                            // for the copy to end.
                            stopped = Dialogs.Field<Task>(form, "_repairTask").Status;
                        }));
                        Dialogs.Field<Button>(form, "buttonRepair").PerformClick();
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "schoolDetailsItem").PerformClick();
                }
                Assert.Equal(TaskStatus.RanToCompletion, stopped);
            }
        }

        /// <summary>
        /// The school as the school system sends it (the stand-in's sample data, imported with all
        /// data and then the students' details, its sections made by a class screen): School
        /// Details copies its students with their grades and birth dates and its teachers; Export
        /// Pays writes its students' Hijri birth dates and its teachers and principal with their
        /// job codes.
        /// </summary>
        [Fact]
        public void TheImportedSampleSchoolGoesIntoTheMinistryFiles()
        {
            // The same school, but loaded through the program's own import from the server instead
            // of being seeded by Start.
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                // The third value is the SchoolCode/Session form that the server's Navigate uses.
                SchoolSystem.AddSchool("مدرسة النور الابتدائية", "School1.sdb", "10234/1446-2");
                SchoolSystem.Remember("principal", "Noor1446");
                // Settings.db again gets the SchoolInfo row, with principal number 1012345678.
                Script("Settings.db", SchoolData.Split('\n')[1]);
                string ministry = Path.Combine(folder.Root, "Ministry"), file = Path.Combine(folder.Root, "Ministry.mdb");
                Directory.CreateDirectory(ministry);
                Script(Path.Combine(ministry, "Data.mdb"), DataFile);
                Script(Path.Combine(ministry, "Education.mdb"), EducationFile);
                Script(file, MinistryFile);
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    Dialogs.WhenShown<DataSyncForm>(form =>
                    {
                        Button start = Dialogs.Field<Button>(form, "startButton");
                        start.PerformClick();
                        // The second run, with dualSystemRadio checked, starts only once the first
                        // run has given the start button back.
                        SchoolSystem.When(() => start.Enabled, () =>
                        {
                            Dialogs.Field<RadioButton>(form, "dualSystemRadio").Checked = true;
                            start.PerformClick();
                            SchoolSystem.When(() => start.Enabled, form.Close);
                        });
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "importCoursesItem").PerformClick();
                    // The classes' sections come from the students once a class screen opens.
                    Dialogs.WhenShown<MainForm7>(form => form.Close());
                    Dialogs.Field<ToolStripMenuItem>(main, "addClassItem").PerformClick();

                    Dialogs.WhenShown<DatabaseSyncForm>(form =>
                    {
                        ChooseFolder(form, ministry);
                        // The question is answered Yes without checking its text.
                        CopyStudentsAndTeachers(form, text => { });
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "schoolDetailsItem").PerformClick();

                    Dialogs.WhenShown<MainForm3>(form =>
                    {
                        ChooseFile(form, file);
                        Dialogs.Field<Button>(form, "browseButton").PerformClick();
                        Dialogs.Field<CheckBox>(form, "studentsCheckBox").Checked = true;
                        Dialogs.Field<CheckBox>(form, "employeesCheckBox").Checked = true;
                        Dialogs.Field<Button>(form, "exportButton").PerformClick();
                        Label message = Dialogs.Field<Label>(form, "messageLabel");
                        When(() => message.Text == "تم التصدير إلى ملف الوزارة.", form.Close);
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "exportPaysItem").PerformClick();
                }
                // The files are read after the main window is disposed.
                string data = Path.Combine(ministry, "Data.mdb"), education = Path.Combine(ministry, "Education.mdb");
                Assert.Equal("1122334455:29/1/2018", Rows(data, "select NationalNo || ':' || BirthDay || '/' || BirthMonth || '/' || BirthYear as Row from Students where NationalNo = '1122334455'"));
                // Six enrolments spread over grades 1 to 3.
                Assert.Equal("1,1,1,2,2,3", Rows(education, "select group_concat(GradeNo) as Row from (select GradeNo from Enrolments order by NationalNo)"));
                Assert.Equal("1:الصف الأول | 2:الصف الثاني | 3:الصف الثالث", Rows(education, "select GradeNo || ':' || GradeName as Row from Grades order by GradeNo"));
                // Two teachers are copied, each with a day/month/year birth date.
                Assert.Equal("1022334455:4/4/1985 | 1033445566:4/8/1989", Rows(data, "select NationalNo || ':' || BirthDay || '/' || BirthMonth || '/' || BirthYear as Row from Teachers order by NationalNo"));
                Assert.Equal("1,2,3", Rows(education, "select group_concat(distinct GradeNo) as Row from (select GradeNo from Teaching order by GradeNo)"));
                // The ministry file gets the Hijri birth date split into day, month and year.
                Assert.Equal("1122334455:12/5/1439", Rows(file, "select NationalNo || ':' || BirthDayH || '/' || BirthMonthH || '/' || BirthYearH as Row from Students where NationalNo = '1122334455'"));
                // Following the job codes seen in the export test, there is one code 1 (principal)
                // and two code 3 (teachers).
                Assert.Equal("1:1011223344 | 3:1022334455 | 3:1033445566", Rows(file, "select JobCode || ':' || NationalNo as Row from Employees order by NationalNo"));
            }
        }
    }
}
