/*
 * These tests drive the File › Import jobs of MainForm against a SchoolSystem server inside a
 * throwaway ProgramFolder. Each test seeds School1.sdb with SQL through Start, sets Dialogs
 * handlers for the windows and messages a job will show, and then clicks the menu item. Afterwards
 * it checks the results in two places: the school database through School, and the server's JSON
 * data file through Stored. The handlers are set before the click that opens their window.
 * Modeless windows are waited on with Pump or SchoolSystem.When, both of which keep the message
 * loop running.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>The server data jobs of File › Import, run from the main window against the school system stand-in.</summary>
    public class ServerDataJobsTests
    {
        /// <summary>
        /// School code used in two places: Start registers the school under it with "/1446-2"
        /// appended, and Stored finds the school whose Code element equals it.
        /// </summary>
        private const string Noor = "10234";

        /// <summary>A school of the stand-in's account principal, signed in with "remember", its database holding the given rows.</summary>
        private static MainForm Start(string schoolSql)
        {
            // Registers the school on the server with School1.sdb as its database file; the third
            // argument is the code built from Noor.
            SchoolSystem.AddSchool("مدرسة النور الابتدائية", "School1.sdb", Noor + "/1446-2");
            // Saves the account so the main form opens already signed in.
            SchoolSystem.Remember("principal", "Noor1446");
            // A null argument skips seeding; the export-courses test relies on this to start with
            // no subjects.
            if (schoolSql != null) ProgramFolder.Sql("School1.sdb", schoolSql);
            return SchoolSystem.StartMainForm();
        }

        /// <summary>
        /// Every check in these tests is a single text value, built in SQL with group_concat and
        /// ||, so one string comparison covers a whole table.
        /// </summary>
        private static string School(string sql)
        {
            return SchoolSystem.Query("School1.sdb", sql);
        }

        /// <summary>One of the school's lists in the stand-in's data file, as "field|field;..." rows.</summary>
        private static string Stored(SchoolSystem server, string list, params string[] fields)
        {
            // The server keeps its data as JSON; JsonReaderWriterFactory presents it as XML
            // elements so LINQ to XML can walk it, and XmlDictionaryReaderQuotas.Max lifts the
            // reader's size limits.
            XElement root;
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(server.DataFile), XmlDictionaryReaderQuotas.Max))
                root = XElement.Load(reader);
            // First throws if no school carries the code, which fails the test.
            XElement school = root.Element("Schools").Elements().First(s => (string)s.Element("Code") == Noor);
            // Rows are joined with ';' and fields with '|', for example "500101|1;500102|0". A
            // missing field casts to null and string.Join writes it as empty, which gives the
            // "10103||2" seen in the export-courses check.
            return string.Join(";", school.Element(list).Elements().Select(row => string.Join("|", fields.Select(field => (string)row.Element(field)))));
        }

        /// <summary>Runs the message loop until the condition holds (modeless windows).</summary>
        private static void Pump(Func<bool> until)
        {
            // A 30-second deadline, so a job that never ends fails with "timed out" instead of
            // hanging the run.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out");
                // DoEvents lets the window's handlers run on this UI thread while the test waits;
                // the short sleep keeps the loop from spinning at full speed.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static void Click(MainForm main, string item)
        {
            // Looks up the menu item by its field name; PerformClick runs the handler
            // synchronously, so any handlers for modal windows run before Click returns.
            Dialogs.Field<ToolStripMenuItem>(main, item).PerformClick();
        }

        /// <summary>
        /// Import › Import Courses From Server: all data replaces the school's students, subjects,
        /// skills, scopes, staff and teaching, adds the classes it lacked, keeps the entered result
        /// and the skill's note on the new rows and moves the student's details to his new row;
        /// then the students' details come, the one matching no student here is listed as a
        /// failure in ItemListForm2, which refuses an empty list.
        /// </summary>
        [Fact]
        public void ImportCoursesReplacesTheSchoolsDataAndKeepsTheResults()
        {
            // The main form is disposed at the end of its own inner using block, so the checks
            // that follow read the database after the window has closed.
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                // Seeds student ID 7 (500101), subject 3, skill 9 (10101) with a note, one result
                // and a details row with ID 7. The import gives the student and skill new IDs; the
                // checks below find the result and the details on those new rows.
                using (MainForm main = Start("insert into T004 values (1, 'الصف الأول', '1', 'أ', '1'); insert into T001 values (7, 'محمد أحمد علي الحربي', '500101', 1, 1);" +
                    "insert into T008 (ID, ItemName, ItemValue, Class) values (3, 'لغتي', '101', 1);" +
                    "insert into T010 (ID, ItemID, SkillName, SkillValue, SkillNumber, NPeriod, SkillNote) values (9, 3, 'قديمة', '10101', 1, 1, 'يحتاج متابعة');" +
                    "insert into T070 (StudentID, SkillID, Result, Period) values (7, 9, 1, 1);" +
                    "insert into T081 (ID, IdentificationNumber, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr, ClassName, Room) values (7, '1122334455', 'محمد', 'أحمد', 'علي', 'الحربي', 'الصف الأول', '1');"))
                {
                    // Values captured inside the handlers and asserted only after Click returns.
                    string imported = null, moved = null, details = null, failures = null, refused = null;
                    object[] listed = null;
                    Dialogs.WhenShown<DataSyncForm>(form =>
                    {
                        Button start = Dialogs.Field<Button>(form, "startButton");
                        Label status = Dialogs.Field<Label>(form, "statusLabel");
                        // The first start runs the full data import; the button is disabled until
                        // the job ends, so start.Enabled marks completion.
                        start.PerformClick();
                        SchoolSystem.When(() => start.Enabled, () =>
                        {
                            imported = status.Text;
                            // Read straight after the first job: the details row now has ID 1, the
                            // student's new ID.
                            moved = School("select group_concat(ID || '|' || FirstNameAr) from T081");
                            // Renames student 500103 locally so the details downloaded for him
                            // match no student here; this produces the single failure checked
                            // below.
                            ProgramFolder.Sql("School1.sdb", "update T001 set StudentName = 'عمر صالح' where StudentValue = '500103'");
                            // Selects the second job, which downloads the students' details.
                            Dialogs.Field<RadioButton>(form, "dualSystemRadio").Checked = true;
                            start.PerformClick();
                            SchoolSystem.When(() => start.Enabled, () =>
                            {
                                details = status.Text;
                                failures = Dialogs.Field<Label>(form, "failuresLabel").Text;
                                // Set before failedStudentsButton is clicked, so it runs when that
                                // click opens the list.
                                Dialogs.WhenShown<ItemListForm2>(list =>
                                {
                                    ListBox items = Dialogs.Field<ListBox>(list, "itemListBox");
                                    // Captured before the removal, so the check sees the listed
                                    // failure.
                                    listed = items.Items.Cast<object>().ToArray();
                                    items.SelectedIndex = 0;
                                    // Removes the only entry; pressing OK on the empty list then
                                    // raises the refusal message caught below.
                                    Dialogs.Field<Button>(list, "removeButton").PerformClick();
                                    Dialogs.WhenMessage(text =>
                                    {
                                        refused = text;
                                        // Closing the list lets the click on failedStudentsButton
                                        // return.
                                        list.Close();
                                    });
                                    Dialogs.Field<Button>(list, "okButton").PerformClick();
                                });
                                Dialogs.Field<Button>(form, "failedStudentsButton").PerformClick();
                                // Closing the import window lets Click on importCoursesItem
                                // return.
                                form.Close();
                            });
                        });
                    });
                    // The whole chain of handlers above runs inside this call.
                    Click(main, "importCoursesItem");
                    Assert.Equal("تم استيراد بيانات المدرسة من نظام الوزارة.", imported);
                    Assert.Equal("1|محمد", moved);
                    Assert.Equal("تم استيراد بيانات الطلاب الإضافية.", details);
                    Assert.Equal("عدد الطلاب غير المطابقين: 1", failures);
                    Assert.Equal(new object[] { "عمر عبدالله صالح القحطاني" }, listed);
                    Assert.Equal("Must have at least 1 item in the list", refused);
                }
                // Class 1 keeps its row; classes 2 and 3 are added from the server's data.
                Assert.Equal("1|الصف الأول|1;2|الصف الثاني|2;3|الصف الثالث|3", School("select group_concat(ClassID || '|' || ClassName || '|' || ClassValue, ';') from T004"));
                // The student rows now hold the server's six students with their class and room.
                Assert.Equal("500101|1|1;500102|1|1;500103|1|2;500201|2|1;500202|2|1;500301|3|2", School("select group_concat(StudentValue || '|' || Class || '|' || Room, ';') from T001"));
                // Five table row counts joined by '|' in a single query.
                Assert.Equal("5|8|4|3|4", School("select (select count(*) from T008) || '|' || (select count(*) from T010) || '|' || (select count(*) from T204) || '|' || (select count(*) from T096) || '|' || (select count(*) from T101)"));
                // The result entered before the download, on the student's and skill's new rows; the
                // other skills of period 1 wait for results.
                Assert.Equal("500101|10101|1|1|يحتاج متابعة", School("select StudentValue || '|' || SkillValue || '|' || Result || '|' || Period || '|' || SkillNote from T070 R join T001 S on S.ID = R.StudentID join T010 K on K.ID = R.SkillID where Result <> 2"));
                // Thirteen result rows with Result 2 in period 1.
                Assert.Equal("13", School("select count(*) from T070 where Result = 2 and Period = 1"));
                // The join on ID keeps only details rows whose ID belongs to a current student.
                Assert.Equal("1;2;4;5;6", School("select group_concat(ID, ';') from (select T081.ID from T081 join T001 on T001.ID = T081.ID order by T081.ID)"));
                // The mobile number on student 1's row comes from the details job.
                Assert.Equal("0501234567", School("select Mobile from T081 where ID = 1"));
                // Neither job leaves these files in the working folder.
                Assert.False(File.Exists("SchoolData.ste") || File.Exists("StudentsInfo.ste"));
            }
        }

        /// <summary>
        /// Import › Export Courses From Server: refused while the school has no subjects; then the
        /// school's subjects with their skills are kept by the school system for their class.
        /// </summary>
        [Fact]
        public void ExportCoursesSendsTheSchoolsSubjectsAndSkills()
        {
            // Start(null) leaves the school without subjects, so the first export is refused.
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            using (MainForm main = Start(null))
            {
                string refused = null, done = null;
                // Catches the refusal from the first click; the second WhenMessage, set after
                // seeding, catches the success message.
                Dialogs.WhenMessage(text => refused = text);
                Click(main, "exportCoursesItem");
                // Seeds class 1, scope 1 and subject 101 with two skills. The second skill has
                // SkillScope 0 and NPeriod 2.
                ProgramFolder.Sql("School1.sdb", "insert into T004 values (1, 'الصف الأول', '1', 'أ', '1'); insert into T204 values (1, 'القراءة', '1');" +
                    "insert into T008 (ID, ItemName, ItemValue, Class) values (1, 'لغتي', '101', 1);" +
                    "insert into T010 (ItemID, SkillName, SkillValue, SkillNumber, SkillScope, SkillType, NPeriod) values (1, 'يقرأ قراءة سليمة', '10101', 1, 1, 1, 1), (1, 'يكتب الحروف', '10103', 2, 0, 1, 2);");
                Dialogs.WhenMessage(text => done = text);
                Click(main, "exportCoursesItem");
                Assert.Equal("لا توجد مواد لتصديرها، استورد المواد من نظام الوزارة أولاً.", refused);
                Assert.Equal("تمت العملية بنجاح", done);
                // The server's three existing items stay first; the exported subject is added last
                // with class value 1.
                Assert.Equal("لغتي|201|2;الرياضيات|202|2;العلوم|301|3;لغتي|101|1", Stored(server, "Items", "ItemName", "ItemValue", "ClassValue"));
                XElement skills;
                using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(server.DataFile), XmlDictionaryReaderQuotas.Max))
                    skills = XElement.Load(reader).Element("Schools").Elements().First().Element("Items").Elements().Last().Element("Skills");
                // The skill with SkillScope 0 is stored with an empty ScopeValue, giving
                // "10103||2".
                Assert.Equal("يقرأ قراءة سليمة|10101|1|1;يكتب الحروف|10103||2", string.Join(";", skills.Elements().Select(k => string.Join("|", new[] { "SkillName", "SkillValue", "ScopeValue", "Period" }.Select(f => (string)k.Element(f))))));
            }
        }

        /// <summary>
        /// Import › Import Transactions opens the transactions window (ResultsForm) beside the main
        /// window: it refuses a start without a period; a result in a skill the school system does
        /// not have this year stops the export with its message; the entered results of the
        /// period (not the ones waiting for assessment) are then kept by the school system, the
        /// report lists their students and the period's failures file is written.
        /// </summary>
        [Fact]
        public void TransactionsWindowExportsThePeriodsResults()
        {
            // Adds skill 3 (99999), which the server does not have, with one result for student 2.
            // This triggers the stop message checked after the first run.
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            using (MainForm main = Start(Results + "insert into T010 (ID, ItemID, SkillName, SkillValue, SkillNumber, NPeriod) values (3, 1, 'مهارة ملغاة', '99999', 3, 1);" +
                "insert into T070 (StudentID, SkillID, Result, Period) values (2, 3, 1, 1);"))
            {
                Click(main, "importTransactionsItem");
                // The window is modeless, so Click has returned while it is still open; Single
                // also asserts that only one is open.
                ResultsForm form = Application.OpenForms.OfType<ResultsForm>().Single();
                Button start = Dialogs.Field<Button>(form, "startButton");
                GroupBox options = Dialogs.Field<GroupBox>(form, "optionsGroupBox");
                Label status = Dialogs.Field<Label>(form, "statusLabel");
                start.PerformClick();
                // Starting without a period sets this error on the combo box instead of running
                // the export.
                Assert.Equal("اختر الفترة.", Dialogs.Field<ErrorProvider>(form, "errorProvider").GetError(Dialogs.Field<ComboBox>(form, "periodComboBox")));
                // Index 1 picks the period whose results are seeded; the stored results and
                // Failures_1.cz both show period 1.
                Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                Dialogs.Field<CheckBox>(form, "allCheckBox").Checked = true;
                Dialogs.Field<CheckBox>(form, "failuresFileCheckBox").Checked = true;
                start.PerformClick();
                // The options group stays disabled while the export runs, so its re-enabling marks
                // the end.
                Pump(() => options.Enabled);
                Assert.Equal("بعض المهارات ليست من مهارات هذا العام في نظام الوزارة، استورد المواد من جديد.", status.Text);
                // Deletes the result in the unknown skill so the second run can finish.
                ProgramFolder.Sql("School1.sdb", "delete from T070 where SkillID = 3");
                start.PerformClick();
                Pump(() => options.Enabled);
                Assert.Equal("تم تصدير النتائج إلى نظام الوزارة.", status.Text);
                // One of the two exported results has Result 0.
                Assert.Equal("منها 1 نتيجة غير متقنة.", Dialogs.Field<Label>(form, "noteLabel").Text);
                Click(main, "importTransactionsItem");
                // A second click on the menu item brings back the same open window rather than
                // opening another.
                Assert.Same(form, Application.OpenForms.OfType<ResultsForm>().Single());
                form.Close();
                // Student 1's result in skill 2 (Result 2, waiting for assessment) is not sent.
                Assert.Equal("500101|10101|1|1;500102|10101|1|0", Stored(server, "Results", "StudentValue", "SkillValue", "Period", "Result"));
                // The report holds one student code per line.
                Assert.Equal(new[] { "500101", "500102" }, File.ReadAllLines("ExamResult.RPT"));
                Assert.False(File.Exists("FollowUp.ste"));
                Assert.True(File.Exists("Data/Result Follow Up Student Skills/Failures_1.cz"));
            }
        }

        /// <summary>Two students of class 1 with their results in period 1 (one waits for assessment) and their absences.</summary>
        private const string Results = "insert into T004 values (1, 'الصف الأول', '1', 'أ', '1');" +
            "insert into T001 values (1, 'محمد أحمد علي الحربي', '500101', 1, 1), (2, 'خالد سعد فهد العتيبي', '500102', 1, 1);" +
            "insert into T008 (ID, ItemName, ItemValue, Class) values (1, 'لغتي', '101', 1);" +
            "insert into T010 (ID, ItemID, SkillName, SkillValue, SkillNumber, NPeriod) values (1, 1, 'يقرأ', '10101', 1, 1), (2, 1, 'يكتب', '10102', 2, 1);" +
            "insert into T070 (StudentID, SkillID, Result, Period) values (1, 1, 1, 1), (2, 1, 0, 1), (1, 2, 2, 1);" +
            "insert into T134 (StudentID, Date) values (1, '1446-03-10'), (1, '1446-03-11'), (2, '1446-03-10');";

        /// <summary>
        /// Import › Export › Existance is refused before a results export; Results Export sends all
        /// the entered results and lists their students in ExamResult.RPT; a second one asks
        /// first and stops on No; Existance then sends those students' days of absence.
        /// </summary>
        [Fact]
        public void ResultsExportThenExistenceExport()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            using (MainForm main = Start(Results))
            {
                string refused = null, asked = null;
                string[] shown = new string[2];
                // Existence export is refused at this point because no results have been exported
                // yet.
                Dialogs.WhenMessage(text => refused = text);
                Click(main, "existenceExportItem");
                // Set before the click so the status window opened by the results export is read
                // and closed.
                WhenFinished(text => shown[0] = text);
                Click(main, "resultsExportItem");
                // Message boxes are matched by the type name MessageBoxForm. Answering No to the
                // repeat question stops the second results export.
                Dialogs.WhenShown<Form>(box =>
                {
                    asked = Dialogs.Field<string>(box, "msgbox_text");
                    box.DialogResult = DialogResult.No;
                }, box => box.GetType().Name == "MessageBoxForm");
                Click(main, "resultsExportItem");
                // Only the existence export opens a status window after the refused repeat, so
                // shown[1] holds its status.
                WhenFinished(text => shown[1] = text);
                Click(main, "existenceExportItem");
                Assert.Equal("صدّر النتائج أولاً: يصدَّر حضور الطلاب الذين صدّرت نتائجهم.", refused);
                Assert.Equal("سبق تصدير النتائج. هل تريد تصديرها مرة أخرى؟", asked);
                // Two results are exported because Result 2 rows are left out, then the attendance
                // of those same two students.
                Assert.Equal(new[] { "تم تصدير 2 نتيجة إلى نظام الوزارة.", "تم تصدير حضور 2 طالب إلى نظام الوزارة." }, shown);
                Assert.Equal("500101|10101|1|1;500102|10101|1|0", Stored(server, "Results", "StudentValue", "SkillValue", "Period", "Result"));
                // Absences are counted from the T134 rows: two dates for student 1 and one for
                // student 2.
                Assert.Equal("500101|2;500102|1", Stored(server, "Attendance", "StudentValue", "Absences"));
                Assert.Equal(0, AppDatabase.Startup.ScreenMode);
            }
        }

        /// <summary>Closes the export's status window once its job has finished, giving the status shown.</summary>
        private static void WhenFinished(Action<string> read)
        {
            // The status window is modeless; SchoolSystem.When waits on it without blocking.
            Dialogs.WhenShown<StatusForm>(form =>
            {
                Label status = Dialogs.Field<Label>(form, "statusLabel");
                // The job is treated as finished once the label turns DarkBlue or Red, whichever
                // comes first.
                SchoolSystem.When(() => status.ForeColor == Color.DarkBlue || status.ForeColor == Color.Red, () =>
                {
                    read(status.Text);
                    form.Close();
                });
            });
        }

        /// <summary>
        /// Import › Set INDEXID In Excel File: the translations editor refuses a name already in
        /// it and saves the added ones on closing; the class's students are then named in English
        /// on the school system from them.
        /// </summary>
        [Fact]
        public void SetIndexIdNamesTheClassInEnglish()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            using (MainForm main = Start("insert into T004 values (2, 'الصف الثاني', '2', 'أ', '1'); insert into T001 values (1, 'يوسف إبراهيم ناصر الدوسري', '500201', 2, 1);"))
            {
                Directory.CreateDirectory("Language");
                // Copies the names dictionary from the test output folder into the working folder,
                // where the editor expects it.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "fol_stu.lng"), "Language/fol_stu.lng");
                string refused = null, asked = null, done = null;
                Dialogs.WhenShown<MainForm5>(form =>
                {
                    // Set before translationsButton is clicked at the outer level, so it handles
                    // the editor that click opens.
                    Dialogs.WhenShown<LoginDialog>(dialog =>
                    {
                        TextBox arabic = Dialogs.Field<TextBox>(dialog, "txtArabicName"), english = Dialogs.Field<TextBox>(dialog, "txtEnglishName");
                        // The fifth pair repeats the first Arabic name, so its add is refused and
                        // the error is read next.
                        foreach (string[] name in new[] { new[] { "يوسف", "Yousef" }, new[] { "إبراهيم", "Ibrahim" }, new[] { "ناصر", "Nasser" }, new[] { "الدوسري", "Aldosari" }, new[] { "يوسف", "Yusuf" } })
                        {
                            arabic.Text = name[0];
                            english.Text = name[1];
                            Dialogs.Field<Button>(dialog, "btnAdd").PerformClick();
                        }
                        refused = Dialogs.Field<ErrorProvider>(dialog, "errorProvider").GetError(arabic);
                        // The save prompt appears when the editor closes; answering OK saves the
                        // added names.
                        Dialogs.WhenShown<Form>(box =>
                        {
                            asked = Dialogs.Field<string>(box, "msgbox_text");
                            box.DialogResult = DialogResult.OK;
                        }, box => box.GetType().Name == "MessageBoxForm");
                        dialog.Close();
                    });
                    Dialogs.Field<Button>(form, "translationsButton").PerformClick();
                    // Selects the class whose students have codes starting with 5002, the ones
                    // checked below.
                    Dialogs.Field<ComboBox>(form, "classBox").SelectedIndex = 1;
                    GroupBox group = Dialogs.Field<GroupBox>(form, "groupBox");
                    Dialogs.Field<Button>(form, "okButton").PerformClick();
                    // The group is disabled while the naming job runs and re-enabled when it ends.
                    SchoolSystem.When(() => group.Enabled, () =>
                    {
                        done = Dialogs.Field<Label>(form, "messageLabel").Text;
                        form.Close();
                    });
                });
                Click(main, "setIndexIdItem");
                Assert.Equal("الاسم موجود في القاموس.", refused);
                Assert.Equal("هل تريد حفظ التغييرات على قاموس الأسماء؟", asked);
                Assert.Equal("تم تعيين أسماء الطلاب بالإنجليزية في نظام الوزارة.", done);
                // Each stored row starts with the six-digit student code and '|'. Substring(7)
                // strips both, so "500201|Yousef|…" becomes "Yousef|…". The second row belongs to
                // a class 2 student already on the server.
                Assert.Equal("Yousef|Ibrahim|Nasser|Aldosari;Saad|Mohammed|Abdulrahman|Alshehri", string.Join(";", Stored(server, "Students", "StudentValue", "FirstNameEn", "FatherNameEn", "GrandfatherNameEn", "LastNameEn")
                    .Split(';').Where(row => row.StartsWith("5002")).Select(row => row.Substring(7))));
                // The job does not leave this file behind.
                Assert.False(File.Exists("lts.ste"));
            }
        }

        /// <summary>Closing Set INDEXID while it names the students stops its session.</summary>
        [Fact]
        public void ClosingSetIndexIdStopsItsSession()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            using (MainForm main = Start("insert into T004 values (2, 'الصف الثاني', '2', 'أ', '1'); insert into T001 values (1, 'يوسف إبراهيم ناصر الدوسري', '500201', 2, 1);"))
            {
                Directory.CreateDirectory("Language");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "fol_stu.lng"), "Language/fol_stu.lng");
                DatabaseSession session = null;
                Dialogs.WhenShown<MainForm5>(form =>
                {
                    // Starts the naming job, takes its session and closes the window at once while
                    // the job is still running.
                    Dialogs.Field<Button>(form, "okButton").PerformClick();
                    session = Dialogs.Field<DatabaseSession>(form, "session");
                    form.Close();
                });
                Click(main, "setIndexIdItem");
                // Waits for the session to end; closing the window is expected to have ended it
                // with the Cancel error type.
                Pump(() => session.IsCompleted);
                Assert.Equal(Functions.MainFunctions.ErrorsTypes.Cancel, session.ErrorTypes);
            }
        }
    }
}
