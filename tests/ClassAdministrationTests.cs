/*
 * Drives the school-administration dialogs as a user would, on a temporary ProgramFolder with one
 * school filled by SQL. Start adds the school, runs the given SQL, starts AppDatabase.Startup and
 * builds a MainForm. Click then calls one of its private menu handlers through reflection. Because
 * each handler opens a modal dialog, the test first registers a Dialogs.WhenShown callback that
 * sets the dialog's private controls by field name, presses buttons and closes the form, while
 * Message captures the text of each message box a button shows. After the handler returns, the
 * test reads the school tables back with SQL and compares the rows, or deserializes the results
 * file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Functions;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>
    /// Administration › Classr, Clear Database (the results file), Help › Export Documents (the
    /// subjects' order) and Help › Database Codes, each run from MainForm's menu handler on a
    /// school filled here.
    /// </summary>
    public class ClassAdministrationTests
    {
        /// <summary>Two classes; class 1 has sections 1 and 2, class 2 section 1; the sections table is left empty.</summary>
        private const string SchoolData =
            "insert into T004 (ClassID, ClassName, ClassValue, SectionName) values (1, 'الصف الأول', 'C1', 'عام'), (2, 'الصف الثاني', 'C2', 'عام');" +
            "insert into T001 values (1, 'أحمد محمد علي حسن', 'S1', 1, 1), (2, 'خالد عمر سعيد', 'S2', 1, 1)," +
            " (3, 'سالم فهد ناصر', 'S3', 1, 2), (4, 'ماجد يوسف صالح', 'S4', 2, 1);" +
            "insert into T008 (ID, ItemName, ItemValue, Class) values (1, 'الرياضيات', 'M1', 1), (2, 'العلوم', 'N1', 1)," +
            " (3, 'لغتي', 'L1', 1), (4, 'الرياضيات', 'M2', 2), (5, 'العلوم', 'N2', 2);" +
            "insert into T010 (ID, ItemID, SkillName, SkillValue, SkillNumber, SkillNote) values" +
            " (1, 1, 'الجمع', 'K1', 1, 'ملاحظة'), (2, 1, 'الطرح', 'K2', 2, NULL), (3, 2, 'التجربة', 'K3', 1, NULL), (4, 4, 'الضرب', 'K4', 1, NULL);" +
            "insert into T070 (StudentID, SkillID, Result, Period) values (1, 1, 1, 1), (2, 1, 1, 1), (1, 3, 1, 1), (2, 2, 0, 1), (4, 4, 1, 1);";

        private static MainForm Start(ProgramFolder folder, string sql)
        {
            // The school is added before its tables are filled and before Start, so the start sees
            // the inserted rows.
            folder.AddSchool("مدرسة النور", "School1.sdb");
            ProgramFolder.Sql("School1.sdb", sql);
            AppDatabase.Startup.Start();
            Assert.True(AppDatabase.Startup.DatabaseReady);
            return new MainForm();
        }

        private static void Click(MainForm form, string handler)
        {
            // Menu handlers take a sender and EventArgs, so null and EventArgs.Empty stand in for
            // them.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static object School(string sql)
        {
            return ProgramFolder.Sql("School1.sdb", sql);
        }

        /// <summary>Clicks the button and returns the text of the message box it shows.</summary>
        private static string Message(Button button)
        {
            string text = null;
            // The handler is registered before the click because the message box blocks until it
            // closes; if the click shows no message the result stays null.
            Dialogs.WhenMessage(message => text = message);
            button.PerformClick();
            return text;
        }

        private static Button Button(Form form, string text)
        {
            // Only the form's direct child controls are searched, and Single throws unless exactly
            // one button carries the text.
            return form.Controls.OfType<Button>().Single(button => button.Text == text);
        }

        [Fact]
        public void AddClassIsRefusedWithoutSkillsAndFillsTheSectionsFromTheStudents()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, "insert into T004 (ClassID, ClassName, ClassValue, SectionName) values (1, 'الصف الأول', 'C1', 'عام'); insert into T001 values (1, 'أحمد', 'S1', 1, 1);"))
            {
                string refused = null;
                Dialogs.WhenMessage(text => refused = text);
                // A school with a class and a student but no subjects or skills is refused before
                // any window opens, and no section row is written.
                Click(main, "AddClassItem_Click");
                Assert.Equal("لا يمكن إدارة الفصول قبل استيراد الطلاب والصفوف والمواد والمهارات.", refused);
                Assert.Equal(0L, School("select count(*) from T064"));
            }
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                string exists = null, added = null;
                Dialogs.WhenShown<MainForm7>(form =>
                {
                    // Index 0 of the class list is not a class, so 1 picks the first class; its
                    // sections 1 and 2 come from the rooms its students sit in.
                    Dialogs.Field<ComboBox>(form, "classComboBox").SelectedIndex = 1;
                    Assert.Equal(new object[] { 1, 2 }, Dialogs.Field<ListBox>(form, "roomsListBox").Items.Cast<object>());
                    Dialogs.Field<NumericUpDown>(form, "roomNumber").Value = 2;
                    exists = Message(Button(form, "إضافة"));
                    Dialogs.Field<NumericUpDown>(form, "roomNumber").Value = 3;
                    added = Message(Button(form, "إضافة"));
                    Assert.Equal(new object[] { 1, 2, 3 }, Dialogs.Field<ListBox>(form, "roomsListBox").Items.Cast<object>());
                    form.Close();
                });
                Click(main, "AddClassItem_Click");
                Assert.Equal("هذا الفصل موجود في الصف.", exists);
                Assert.Equal("تمت العملية بنجاح", added);
                // Sections 1/1, 1/2 and 2/1 are written from the students first, and the newly
                // added 1/3 follows in ID order.
                Assert.Equal("1/1,1/2,2/1,1/3", School("select group_concat(Class || '/' || Room) from (select * from T064 order by ID)"));
            }
        }

        [Fact]
        public void ChangeStudentClassMovesTheChosenStudent()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                string same = null;
                Dialogs.WhenShown<SkillsForm>(form =>
                {
                    Dialogs.Field<ComboBox>(form, "classComboBox").SelectedIndex = 1;
                    Dialogs.Field<ComboBox>(form, "roomComboBox").SelectedIndex = 1;
                    ComboBox students = Dialogs.Field<ComboBox>(form, "studentComboBox");
                    // The student list starts with a heading entry and shows the chosen class and
                    // room's students in order.
                    Assert.Equal(new[] { "الطالب", "أحمد محمد علي حسن", "خالد عمر سعيد" }, students.Items.Cast<string>());
                    students.SelectedIndex = 2;
                    Dialogs.Field<ComboBox>(form, "newClassComboBox").SelectedIndex = 1;
                    Dialogs.Field<ComboBox>(form, "newRoomComboBox").SelectedIndex = 1;
                    // Moving the student to the class and room it is already in is refused with a
                    // message, and nothing changes.
                    same = Message(Button(form, "نقل"));
                    Dialogs.Field<ComboBox>(form, "newClassComboBox").SelectedIndex = 2;
                    Dialogs.Field<ComboBox>(form, "newRoomComboBox").SelectedIndex = 1;
                    Message(Button(form, "نقل"));
                    // After the move to class 2 room 1, the moved student leaves the list of the
                    // old section.
                    Assert.Equal(new[] { "الطالب", "أحمد محمد علي حسن" }, students.Items.Cast<string>());
                    form.Close();
                });
                Click(main, "ChangeStudentClassItem_Click");
                Assert.Equal("الطالب في هذا الفصل.", same);
                Assert.Equal("2/1", School("select Class || '/' || Room from T001 where ID = 2"));
            }
        }

        [Fact]
        public void AddStudentsToClassAddsANameALine()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                string noRoom = null, noNames = null;
                Dialogs.WhenShown<SkillAssignmentForm>(form =>
                {
                    TextBox names = Dialogs.Field<TextBox>(form, "namesTextBox");
                    names.Text = "سعيد علي";
                    // With no class or room chosen, adding is refused even though a name is typed.
                    noRoom = Message(Button(form, "إضافة"));
                    Dialogs.Field<ComboBox>(form, "classComboBox").SelectedIndex = 2;
                    Dialogs.Field<ComboBox>(form, "roomComboBox").SelectedIndex = 1;
                    // Text of only spaces and a line break counts as no names.
                    names.Text = " \r\n";
                    noNames = Message(Button(form, "إضافة"));
                    // The blank line is dropped and the padded name is trimmed, so two students
                    // are added after the existing student of class 2 room 1.
                    names.Text = "سعيد علي\r\n\r\n  فيصل حمد  ";
                    Message(Button(form, "إضافة"));
                    form.Close();
                });
                Click(main, "AddStudentsToClassItem_Click");
                Assert.Equal("اختر الصف والفصل.", noRoom);
                Assert.Equal("اكتب أسماء الطلاب، اسماً في كل سطر.", noNames);
                Assert.Equal("ماجد يوسف صالح,سعيد علي,فيصل حمد", School("select group_concat(StudentName) from (select * from T001 where Class = 2 and Room = 1 order by ID)"));
            }
        }

        [Fact]
        public void AddAbsenceRecordsEachCheckedStudentOnceADay()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                string none = null;
                Dialogs.WhenShown<StudentSelectionForm>(form =>
                {
                    Dialogs.Field<ComboBox>(form, "classComboBox").SelectedIndex = 1;
                    Dialogs.Field<ComboBox>(form, "roomComboBox").SelectedIndex = 1;
                    Dialogs.Field<DateTimePicker>(form, "datePicker").Value = new DateTime(2024, 10, 6);
                    // Saving with nobody checked is refused.
                    none = Message(Button(form, "حفظ"));
                    CheckedListBox students = Dialogs.Field<CheckedListBox>(form, "studentsListBox");
                    Assert.Equal(new[] { "أحمد محمد علي حسن", "خالد عمر سعيد" }, students.Items.Cast<string>());
                    students.SetItemChecked(0, true);
                    students.SetItemChecked(1, true);
                    Message(Button(form, "حفظ"));
                    // Saving the same student again for the same date adds no second row, so the
                    // table ends with one row for each of the two students, with the date stored
                    // as year-month-day text.
                    students.SetItemChecked(1, true);
                    Message(Button(form, "حفظ"));
                    form.Close();
                });
                Click(main, "AddAbsenceItem_Click");
                Assert.Equal("اختر الطلاب الغائبين.", none);
                Assert.Equal("1 2024-10-06,2 2024-10-06", School("select group_concat(StudentID || ' ' || Date) from (select * from T134 order by ID)"));
            }
        }

        /// <summary>The period's failures by class and subject (in display order), with a question before replacing the file.</summary>
        [Fact]
        public void ClearDatabaseWritesTheResultsFileOfAPeriod()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData + "update T008 set Orders = 2 where ID = 1; update T008 set Orders = 1 where ID = 2;"))
            {
                string noResult = null, done = null, replace = null;
                string path = "Data/Result Follow Up Student Skills/ResultFollowUpStudentSkills_1.cz";
                Dialogs.WhenShown<MainForm8>(form =>
                {
                    ComboBox period = Dialogs.Field<ComboBox>(form, "periodComboBox");
                    Button button = Dialogs.Field<Button>(form, "createFileButton");
                    // Index 2 is the second period, which has no results and is refused; index 1
                    // is period 1.
                    period.SelectedIndex = 2;
                    noResult = Message(button);
                    period.SelectedIndex = 1;
                    done = Message(button);
                    Assert.Equal(new object[] { "الفترة الأولى" }, Dialogs.Field<ListBox>(form, "savedPeriodsListBox").Items.Cast<object>());
                    // The written file is copied aside and the original is overwritten, so the
                    // next click finds an existing file and asks before replacing it.
                    File.Copy(path, "saved.cz");
                    File.WriteAllText(path, "kept");
                    // Only the message box form is caught here; the question's text is read from
                    // its private field, and answering No must leave "kept" untouched.
                    Dialogs.WhenShown<Form>(box =>
                    {
                        replace = Dialogs.Field<string>(box, "msgbox_text");
                        box.DialogResult = DialogResult.No;
                    }, box => box.GetType().Name == "MessageBoxForm");
                    button.PerformClick();
                    form.Close();
                });
                Click(main, "ClearDatabaseItem_Click");
                Assert.Equal("لا توجد نتائج مرصودة لهذه الفترة.", noResult);
                Assert.Equal("تمت العملية بنجاح", done);
                Assert.Equal("ملف نتائج هذه الفترة موجود. هل تريد استبداله؟", replace);
                Assert.Equal("kept", File.ReadAllText(path));

                MainFunctions.Results results;
                using (FileStream file = File.OpenRead("saved.cz"))
                {
                    // The saved copy is read back with BinaryFormatter as MainFunctions.Results.
                    results = (MainFunctions.Results)new BinaryFormatter().Deserialize(file);
                }
                Assert.Equal(1, results.Period);
                Assert.Equal(4, results.Count);
                Assert.True(results.ExportTypeFailures);
                Assert.Equal("عام", results.Sections["الصف الأول"]);
                Assert.Equal(new[] { "الصف الأول", "الصف الثاني" }, results.ResultsInClasses.Select(c => c.ClassName));
                MainFunctions.ResultsInClass first = results.ResultsInClasses[0];
                // Subject L1 has no skills and no results, so only N1 and M1 appear for class 1,
                // in display order.
                Assert.Equal(new[] { "N1", "M1" }, first.ItemResults.Select(i => i.ItemValue));
                MainFunctions.StudentResult student = first.ItemResults[1].StudentResults.Single(s => s.StudentValue == "S1");
                Assert.Equal(new object[] { "أحمد محمد علي حسن", "الجمع", "K1", "ملاحظة", (byte)1 }, new object[] { student.StudentName, student.SkillName, student.SkillValue, student.SkillNote, student.Result });
                Assert.Equal("ماجد يوسف صالح", results.ResultsInClasses[1].ItemResults[0].StudentResults.Single().StudentName);
            }
        }

        /// <summary>A second click while the results file is being written is not taken.</summary>
        [Fact]
        public void ClearDatabaseTakesNoSecondClickWhileWriting()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
                Dialogs.WhenShown<MainForm8>(form =>
                {
                    Button button = Dialogs.Field<Button>(form, "createFileButton");
                    Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                    // A timer polls every 50 ms for visible message boxes, records their text and
                    // closes them, because the writing runs a message loop while the test's own
                    // click is still in progress.
                    Timer closer = new Timer { Interval = 50 };
                    closer.Tick += (sender, e) =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(box => box.Visible && box.GetType().Name == "MessageBoxForm").ToList())
                        {
                            messages.Add(Dialogs.Field<string>(box, "msgbox_text"));
                            box.Close();
                        }
                    };
                    closer.Start();
                    // Taken by the message loop the writing runs, as a click on the button would be.
                    form.BeginInvoke((Action)button.PerformClick);
                    // This click starts the writing; the queued click runs during it and must show
                    // no second message, so exactly one success text is collected.
                    button.PerformClick();
                    // The timer is disposed once writing ends so it does not close message boxes
                    // in later steps.
                    closer.Dispose();
                    form.Close();
                });
                Click(main, "ClearDatabaseItem_Click");
                Assert.Equal(new[] { "تمت العملية بنجاح" }, messages);
                using (FileStream file = File.OpenRead("Data/Result Follow Up Student Skills/ResultFollowUpStudentSkills_1.cz"))
                    Assert.Equal(4, ((MainFunctions.Results)new BinaryFormatter().Deserialize(file)).Count);
            }
        }

        /// <summary>Saving the order of one class leaves a subject of the same name in another class as it was.</summary>
        [Fact]
        public void ExportDocumentsNumbersAndReordersTheSubjectsOfAClass()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData))
            {
                string numbered = null, saved = null, refused = null;
                int arrow = 0;
                Dialogs.WhenShown<MainForm9>(form =>
                {
                    // Opening the form numbers each class's subjects 1, 2, 3 by ID, which the
                    // query reads while the form is still open.
                    numbered = (string)School("select group_concat(ID || ':' || Orders) from T008");
                    Dialogs.Field<ComboBox>(form, "classComboBox").SelectedIndex = 1;
                    ListBox items = Dialogs.Field<ListBox>(form, "itemsListBox");
                    Assert.Equal(new[] { "الرياضيات", "العلوم", "لغتي" }, items.Items.Cast<string>());
                    // Moving the third subject of class 1 up gives IDs 1, 3, 2 the orders 1, 2, 3.
                    items.SelectedIndex = 2;
                    Dialogs.Field<Button>(form, "moveUpButton").PerformClick();
                    saved = Message(Dialogs.Field<Button>(form, "saveOrderButton"));
                    // A trigger that aborts every update on T008 makes the save fail; the message
                    // shown must carry the trigger's text, and the trigger is dropped before the
                    // form closes.
                    School("create trigger refused before update on T008 begin select raise(abort, 'القاعدة مقفلة'); end");
                    refused = Message(Dialogs.Field<Button>(form, "saveOrderButton"));
                    School("drop trigger refused");
                    // The down button's arrow is drawn inside the button.
                    using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(70, 60))
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
                    {
                        // The paint handler draws onto a transparent 70×60 bitmap, so every fully
                        // opaque pixel counted was drawn by it, and more than 300 shows an arrow
                        // was drawn.
                        typeof(MainForm9).GetMethod("OnMoveDownButtonPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(form, new object[] { null, new PaintEventArgs(graphics, new System.Drawing.Rectangle(0, 0, 70, 60)) });
                        for (int x = 0; x < 70; x++)
                            for (int y = 0; y < 60; y++)
                                if (image.GetPixel(x, y).A == 255) arrow++;
                    }
                    form.Close();
                });
                Click(main, "ExportDocumentsItem_Click");
                Assert.Equal("1:1,2:2,3:3,4:1,5:2", numbered);
                Assert.Equal("تمت العملية بنجاح", saved);
                Assert.Contains("القاعدة مقفلة", refused);
                Assert.True(arrow > 300);
                // Class 1 keeps the saved order 1, 3, 2 for IDs 1, 2, 3, while class 2, which has
                // subjects of the same names, keeps 1 and 2.
                Assert.Equal("1:1:1,2:1:3,3:1:2,4:2:1,5:2:2", School("select group_concat(ID || ':' || Class || ':' || Orders) from T008"));
            }
        }

        [Fact]
        public void DatabaseCodesListsTheArrearsOfAMonth()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, SchoolData +
                "insert into T064 (ID, Class, Room) values (1, 1, 1), (2, 1, 2), (3, 2, 1);" +
                "insert into T115 (StudentID, ItemID, PreMonthId, isArrear) values (3, 1, 1, 1), (3, 1, 1, 1), (1, 2, 1, 0), (4, 4, 1, 1), (1, 1, 2, 1);"))
            {
                // The report runtimes are found by AppDatabase.InstallRuntimes; here they count as installed.
                typeof(AppDatabase.Startup).GetProperty("ReportInstalled").SetValue(null, true);
                string[][] rows = null;
                int placeholder = -1;
                Dialogs.WhenShown<ItemListForm3>(form =>
                {
                    DataGridView grid = Dialogs.Field<DataGridView>(form, "Grid1");
                    // Before a month is chosen the grid must be empty.
                    placeholder = grid.RowCount;
                    Dialogs.Field<ToolStripComboBox>(form, "cbMonth").SelectedIndex = 1;
                    rows = grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)).ToArray()).ToArray();
                    form.Close();
                });
                Click(main, "DatabaseCodesItem_Click");
                Assert.Equal(0, placeholder);
                // Each row holds a running number, the name, class and room, the subject and the
                // count of arrears, so student 3's two rows become a count of 2 and month 2 does
                // not appear.
                Assert.Equal(new[] { new[] { "1", "سالم فهد ناصر", "1 2", "الرياضيات", "2" }, new[] { "2", "ماجد يوسف صالح", "2 1", "الرياضيات", "1" } }, rows);
            }
        }

        /// <summary>The choice of several classes lists a name once; choosing it takes each class of that name.</summary>
        [Fact]
        public void ClassSelectionTakesEveryClassOfAName()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = Start(folder, "insert into T004 (ClassID, ClassName, ClassValue) values (1, 'الصف الأول', 'C1'), (2, 'الصف الأول', 'C7'), (3, 'الصف الثاني', 'C2');"))
            using (ClassSelectionForm form = new ClassSelectionForm(true))
            {
                object[] listed = null;
                Dialogs.WhenShown<ClassSelectionForm>(classes =>
                {
                    CheckedListBox list = Dialogs.Field<CheckedListBox>(classes, "ClassList");
                    listed = list.Items.Cast<object>().ToArray();
                    // Checking the one shared name and leaving must select the codes of both
                    // classes, C1 and C7, which are read from the static SelectedValues.
                    list.SetItemChecked(0, true);
                    Dialogs.Field<Button>(classes, "btn_Exit").PerformClick();
                });
                form.ShowDialog();
                Assert.Equal(new object[] { "الصف الأول", "الصف الثاني" }, listed);
                Assert.Equal(new[] { "C1", "C7" }, ClassSelectionForm.SelectedValues);
            }
        }
    }
}
