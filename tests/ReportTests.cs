/*
 * Drives the program's report windows from start to finish. Each test makes a fresh ProgramFolder,
 * seeds one school with StartWithSchool, queues answers with Dialogs.WhenShown and WhenMessage,
 * and then invokes a MainForm handler by reflection. The queued callbacks fire on timers inside
 * the modal dialog's own message loop, fill captured locals and close the windows, so the handler
 * returns before the assertions run. What a report holds is read back three ways: from the
 * viewer's labels and grid (Shown), from page handlers drawn on bitmaps (PrintPages), or from the
 * Word file an export writes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace StudentRecords.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// A started program on a school with two classes, their students, details, subjects and
        /// skills; the report layouts are copied beside it, and the report runtimes are found.
        /// </summary>
        internal static MainForm StartWithSchool(ProgramFolder folder)
        {
            // The layouts are copied from the build folder into a Reports folder under the current
            // directory, which ProgramFolder has set to its temporary root. The program finds them
            // there, and a test can delete one without touching the build.
            string built = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory("Reports");
            foreach (string file in Directory.GetFiles(Path.Combine(built, "Reports")))
                File.Copy(file, Path.Combine("Reports", Path.GetFileName(file)));
            folder.AddSchool("مدرسة النور", "School1.sdb");
            // The insert is positional, so the values follow the table's column order. The second
            // value comes back in the principal line of every report asserted below, and the sixth
            // value comes back as the footer line that the skill order test checks by prefix.
            ProgramFolder.Sql("Settings.db", "insert into SchoolInfo values ('مدرسة النور', 'خالد العتيبي', 'سعد القحطاني', '1234', 'الرياض', 'تذييل التقارير', 1, 0)");
            // The last two numbers of each T001 row become the "class/room" cell, so the third
            // student shows as 1/2 and the fourth as 2/1. Only the first three students get T081
            // details. In T010, SkillNumber sets the printed order: skills 1, 2 and 3 of period 1
            // carry numbers 2, 1 and 3, so they list as 2, 1, 3. Skill 4 belongs to period 2 and
            // skill 5 to the second subject. T070 holds the results that the print tests read
            // back.
            ProgramFolder.Sql("School1.sdb", @"
                insert into T004 (ClassID, ClassName, ClassValue, SectionName) values (1, 'الصف الأول', '1', 'أ'), (2, 'الصف الثاني', '2', 'أ');
                insert into T001 values (1, 'أحمد علي', '101', 1, 1), (2, 'بدر سالم', '102', 1, 1), (3, 'تركي فهد', '103', 1, 2), (4, 'ثامر زيد', '104', 2, 1);
                insert into T081 (ID, IdentificationNumber, Phone1, Phone2, Mobile) values
                  (1, '1000000001', '0111111111', '0112222222', '0501111111'), (2, '1000000002', '0113333333', null, '0502222222'), (3, '1000000003', null, null, '0503333333');
                insert into T008 values (1, 'الرياضيات', 'M1', 1, 1), (2, 'العلوم', 'S1', 1, 2);
                insert into T204 values (1, 'الأعداد', 'P1'), (2, 'الهندسة', 'P2');
                insert into T010 (ID, ItemID, SkillName, SkillValue, SkillNumber, SkillScope, SkillType, NPeriod) values
                  (1, 1, 'يجمع عددين', 'K1', 2, 1, 1, 1), (2, 1, 'يعد حتى مئة', 'K2', 1, 1, 1, 1), (3, 1, 'يميز المثلث', 'K3', 3, 2, 2, 1),
                  (4, 1, 'يطرح عددين', 'K4', 1, 1, 1, 2), (5, 2, 'يصف النبات', 'K5', 1, 0, 1, 1);
                insert into T070 (StudentID, SkillID, Result, Period) values
                  (1, 1, 1, 1), (1, 2, 0, 1), (1, 3, 1, 1), (1, 4, 0, 2), (1, 5, 1, 1), (2, 1, 0, 1), (2, 2, 1, 1), (3, 1, 1, 1);");
            AppDatabase.Startup.Start();
            // Start initializes the program in the background, so the test waits for InitTask
            // before the assertion. The assertion fails early, at this point, when no report
            // runtime was found.
            AppDatabase.Startup.InitTask.Wait();
            Assert.True(AppDatabase.Startup.ReportInstalled);
            // Show is used rather than ShowDialog, so the test thread keeps control and calls the
            // menu handlers itself.
            MainForm main = new MainForm();
            main.Show();
            return main;
        }

        internal static void Click(MainForm main, string handler)
        {
            // The handler gets the form as sender, as a real click would. GetMethod returns null
            // for a wrong name, which surfaces as a NullReferenceException. The window the handler
            // opens runs modally, so Invoke returns only after the queued callbacks have closed
            // it.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(main, new object[] { main, EventArgs.Empty });
        }

        /// <summary>What the report viewer of an open ReportForm shows: its text lines, then its table's header and rows.</summary>
        internal static string[] Shown(ReportForm report)
        {
            // Single throws unless the form has exactly one viewer, and the viewer exactly one
            // grid and one label panel. A layout change therefore fails loudly here and not
            // through a later mismatch.
            ReportViewer viewer = report.Controls.OfType<ReportViewer>().Single();
            DataGridView grid = viewer.Controls.OfType<DataGridView>().Single();
            // Lines come out in this order: the panel labels in control order, then the column
            // headers joined by "|", then each row. Convert.ToString turns a null cell into an
            // empty string, so a student with no second phone produces two adjacent bars.
            return viewer.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Label>().Select(label => label.Text)
                .Concat(new[] { string.Join("|", grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText)) })
                .Concat(grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)))))
                .ToArray();
        }

        [Fact]
        public void SkillOrderShowsASubjectsSkillsOfAPeriodInOrder()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                // Both locals are written only by the callbacks; if a window never opens they stay
                // null and the assertions fail.
                string[] shown = null;
                string refused = null;
                Dialogs.WhenShown<SkillOrderForm>(form =>
                {
                    // The three combos are taken in the control order of the form's first
                    // container, and the test relies on that order being period, subject, grade.
                    ComboBox[] combos = form.Controls[0].Controls.OfType<ComboBox>().ToArray();
                    ComboBox period = combos[0], subject = combos[1], grade = combos[2];
                    Button show = form.Controls[0].Controls.OfType<Button>().Single();
                    grade.SelectedItem = "الصف الأول";
                    subject.SelectedItem = "الرياضيات";
                    // The message answer is queued before the click because PerformClick shows a
                    // modal message box and returns only after WhenMessage has closed it. The
                    // period is still unset at this point, which is why the click is refused.
                    Dialogs.WhenMessage(text => refused = text);
                    show.PerformClick();
                    // Index 1 yields the report title the assertion expects and the skills seeded
                    // with NPeriod 1; index 0 is not the first period here.
                    period.SelectedIndex = 1;
                    Dialogs.WhenShown<ReportForm>(report => { shown = Shown(report); report.Close(); });
                    show.PerformClick();
                    form.Close();
                });
                // The callback queued above runs inside this handler's modal loop, so refused and
                // shown are filled by the time Click returns.
                Click(main, "AboutCodesItem_Click");
                Assert.Equal("يرجى اختيار الصف والمادة والفترة.", refused);
                // The school line embeds today's date, so it is filtered out here and checked by
                // its prefix at index 1 instead.
                Assert.Equal(new[]
                {
                    "وزارة التعليم\nالإدارة العامة للتعليم بمنطقة الرياض",
                    "ترتيب مهارات مادة الرياضيات - الصف الأول - الفترة الأولى",
                    "مدير المدرسة: خالد العتيبي",
                    "الرقم|المجال|المهارة|نوع المهارة",
                    "1|الأعداد|يعد حتى مئة|1",
                    "2|الأعداد|يجمع عددين|1",
                    "3|الهندسة|يميز المثلث|2"
                }, shown.Where(line => !line.StartsWith("المدرسة:")).ToArray());
                Assert.StartsWith("المدرسة: مدرسة النور\nتذييل التقارير\nالتاريخ: ", shown[1]);
                // The assertion expects the report's data table to be empty once the report window
                // has closed.
                Assert.Empty(AppDatabase.Startup.ReportData.Tables[0].Rows);
                main.Close();
            }
        }

        /// <summary>Picks a class, and a room when one is given, in StudentReportForm and presses its button.</summary>
        private static void Print(StudentReportForm form, string grade, int room = 0, bool export = false)
        {
            // The option combos are taken in control order as room, then class. The room is
            // matched as a boxed int, so a room of 0 leaves the room selection untouched.
            GroupBox options = form.Controls.OfType<GroupBox>().Single();
            ComboBox[] combos = options.Controls.OfType<ComboBox>().ToArray();
            combos[1].SelectedItem = grade;
            if (room != 0) combos[0].SelectedItem = room;
            options.Controls.OfType<CheckBox>().Single().Checked = export;
            form.Controls.OfType<Button>().Single().PerformClick();
        }

        [Fact]
        public void StudentContactsOfAClass()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                string[] shown = null;
                string refused = null;
                // The flag starts as true, so the later assert of false proves the callback really
                // read the export box and found it hidden for this report.
                bool exportShown = true;
                Dialogs.WhenShown<StudentReportForm>(form =>
                {
                    exportShown = form.Controls.OfType<GroupBox>().Single().Controls.OfType<CheckBox>().Single().Visible;
                    Dialogs.WhenShown<ReportForm>(report => { shown = Shown(report); report.Close(); });
                    Print(form, "الصف الأول");
                    // Without its layout file the report is refused.
                    File.Delete("Reports/Report3.rdlc");
                    Dialogs.WhenMessage(text => refused = text);
                    Print(form, "الصف الأول");
                    form.Close();
                });
                Click(main, "AboutHelpItem_Click");
                Assert.Equal("ملف التقرير غير موجود، يرجى إعادة تثبيت البرنامج.", refused);
                Assert.False(exportShown);
                // Skip(2) drops the ministry header and the dated school line. The third student
                // has no phones, which shows as empty cells.
                Assert.Equal(new[]
                {
                    "بيانات التواصل لطلاب الصف الأول",
                    "مدير المدرسة: خالد العتيبي",
                    "م|اسم الطالب|رقم هوية الطالب|الصف / الفصل|الهاتف 1|الهاتف 2|الجوال",
                    "1|أحمد علي|1000000001|1/1|0111111111|0112222222|0501111111",
                    "2|بدر سالم|1000000002|1/1|0113333333||0502222222",
                    "3|تركي فهد|1000000003|1/2|||0503333333"
                }, shown.Skip(2));
                Assert.Equal(0, AppDatabase.Startup.ScreenMode);
                main.Close();
            }
        }

        [Fact]
        public void StudentNamesShownOrWrittenToAWordFile()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                string[] shown = null;
                // The path has no extension: the save dialog adds ".docx", which is the file
                // opened further down.
                string file = Path.Combine(folder.Root, "names");
                System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
                Action<string> answer = null;
                // The answer re-queues itself for every message box until the success text
                // arrives, so any earlier messages are closed and also kept in messages.
                answer = text => { messages.Add(text); if (text != "تمت العملية بنجاح") Dialogs.WhenMessage(answer); };
                Dialogs.WhenShown<StudentReportForm>(form =>
                {
                    Dialogs.WhenShown<ReportForm>(report => { shown = Shown(report); report.Close(); });
                    Print(form, "الكل");
                    // The answer picks Mono's file dialog by its type name. The editable
                    // (DropDown) combo is the file name box, and the "Save" button confirms it.
                    Dialogs.WhenShown<Form>(save =>
                    {
                        save.Controls.OfType<ComboBox>().First(combo => combo.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        save.Controls.OfType<Button>().First(button => button.Text == "Save").PerformClick();
                    }, save => save.GetType().Name == "DialogForm");
                    Dialogs.WhenMessage(answer);
                    // Room 1 with export checked writes a Word file in place of opening the
                    // viewer, so it needs the save dialog and the message answers queued just
                    // above.
                    Print(form, "الصف الأول", 1, true);
                    form.Close();
                });
                Click(main, "ExamDescriptionItem_Click");
                Assert.Equal(new[]
                {
                    "كشف بأسماء جميع الطلاب",
                    "مدير المدرسة: خالد العتيبي",
                    "م|اسم الطالب|الصف / الفصل",
                    "1|أحمد علي|1/1", "2|بدر سالم|1/1", "3|تركي فهد|1/2", "4|ثامر زيد|2/1"
                }, shown.Skip(2));
                Assert.Equal("تمت العملية بنجاح", messages.Last());
                using (DocumentFormat.OpenXml.Packaging.WordprocessingDocument document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(file + ".docx", false))
                {
                    DocumentFormat.OpenXml.Wordprocessing.Body body = document.MainDocumentPart.Document.Body;
                    // InnerText joins a paragraph's runs with no separator, which is why the
                    // header lines run together in the first expected paragraph.
                    Assert.Equal(new[] { "وزارة التعليمالإدارة العامة للتعليم بمنطقة الرياضالمدرسة: مدرسة النور", "كشف بأسماء طلاب الفصل 1/1" },
                        body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(paragraph => paragraph.InnerText));
                    // The Word table lists its cells in the reverse of the viewer's column order
                    // and adds an empty last column, the signature cell, to every row.
                    Assert.Equal(new[] { "التوقيع|الصف / الفصل|اسم الطالب|م", "|1/1|أحمد علي|1", "|1/1|بدر سالم|2" },
                        body.Descendants<DocumentFormat.OpenXml.Wordprocessing.TableRow>().Select(row => string.Join("|", row.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().Select(cell => cell.InnerText))));
                }
                main.Close();
            }
        }

        [Fact]
        public void MobilesOfOneRoomNeedTheRoomAndTheStudentsDetails()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                string[] shown = null;
                string refused = null;
                Dialogs.WhenShown<StudentReportForm>(form =>
                {
                    Dialogs.WhenMessage(text => refused = text);
                    // Choosing only the class is refused for this report. The one after it, with
                    // room 1, lists just the two students of class 1, room 1.
                    Print(form, "الصف الأول");
                    Dialogs.WhenShown<ReportForm>(report => { shown = Shown(report); report.Close(); });
                    Print(form, "الصف الأول", 1);
                    form.Close();
                });
                Click(main, "StudentsInfoItem_Click");
                Assert.Equal("يرجى اختيار الصف والفصل.", refused);
                Assert.Equal(new[] { "أرقام جوالات طلاب الفصل 1/1", "مدير المدرسة: خالد العتيبي", "م|اسم الطالب|الجوال", "1|أحمد علي|0501111111", "2|بدر سالم|0502222222" }, shown.Skip(2));

                // Once every detail row is deleted, the menu item refuses before any
                // StudentReportForm opens. Only a message answer is queued, so an opened form
                // would never be closed.
                ProgramFolder.Sql("School1.sdb", "delete from T081");
                Dialogs.WhenMessage(text => refused = text);
                Click(main, "StudentsInfoItem_Click");
                Assert.Equal("لا توجد بيانات تفصيلية للطلاب، يرجى استيراد بيانات الطلاب أولاً.", refused);
                main.Close();
            }
        }

        /// <summary>
        /// Runs a form's page handler as a print or its preview would, on page images of A4 with the
        /// usual margins (there is no printer here), and after each page gives what read tells of it.
        /// </summary>
        private static System.Collections.Generic.List<T> PrintPages<T>(Form form, string handler, Func<bool, T> read)
        {
            // Only non-public instance methods are searched, so the handler must be a private or
            // protected member of the form's own type.
            MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            System.Collections.Generic.List<T> pages = new System.Collections.Generic.List<T>();
            System.Drawing.Printing.PrintPageEventArgs page;
            do
            {
                // 827 × 1169 pixels is A4 (8.27 × 11.69 in) at 100 pixels per inch.
                using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(827, 1169))
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
                {
                    // The margin bounds sit 100 pixels, one inch, inside each edge: 827 − 200 =
                    // 627 wide and 1169 − 200 = 969 tall. Page settings are passed as null.
                    page = new System.Drawing.Printing.PrintPageEventArgs(graphics, new System.Drawing.Rectangle(100, 100, 627, 969), new System.Drawing.Rectangle(0, 0, 827, 1169), null);
                    method.Invoke(form, new object[] { null, page });
                    // Each page gets fresh event args, so HasMorePages is false unless the handler
                    // sets it for this page.
                    pages.Add(read(page.HasMorePages));
                }
            }
            while (page.HasMorePages && pages.Count < 50);
            return pages;
        }

        /// <summary>PrintForm's pages: the records each page printed (name, subject, skill, result).</summary>
        private static System.Collections.Generic.List<string[]> PrintedPages(PrintForm form)
        {
            // first is the index of the next record not yet assigned to a page. It is captured by
            // the callback and carried from one page to the next.
            int first = 0;
            return PrintPages(form, "PrintDocument1PrintPage", more =>
            {
                System.Collections.IList records = Dialogs.Field<System.Collections.IList>(form, "printRecords");
                // While more pages follow, recordIndex points at the next record to print; on the
                // last page every remaining record belongs to it. With 6 records and recordIndex
                // at 4 after page one, page one gets records 0–3 and page two gets 4–5.
                int next = more ? Dialogs.Field<int>(form, "recordIndex") : records.Count;
                // The record fields are read by name through reflection, so they must be public
                // fields of the record type.
                string[] page = records.Cast<object>().Skip(first).Take(next - first).Select(record => string.Join("|", new[] { "StudentName", "ClassName", "DisplayText", "StatusCode" }
                    .Select(name => Convert.ToString(record.GetType().GetField(name).GetValue(record))))).ToArray();
                first = next;
                return page;
            });
        }

        [Fact]
        public void SkillSheetsOfAClassPeriodAndOfEveryStudentsSkillsNotMastered()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                string refused = null;
                System.Collections.Generic.List<System.Collections.Generic.List<string[]>> printed = new System.Collections.Generic.List<System.Collections.Generic.List<string[]>>();
                Dialogs.WhenShown<PrintForm>(form =>
                {
                    Func<string, CheckBox> check = name => Dialogs.Field<CheckBox>(form, name);
                    Func<string, ComboBox> combo = name => Dialogs.Field<ComboBox>(form, name);
                    Button print = Dialogs.Field<Button>(form, "btn_print");
                    // Printed without the preview, which needs a printer here: the print dialog is
                    // cancelled, and the pages are those the preview would show.
                    check("printDirectCheckBox").Checked = true;
                    // The print click opens the print dialog modally, so its cancel answer is
                    // queued first. The pages are then rebuilt by running the form's page handler
                    // directly.
                    Action preview = () =>
                    {
                        Dialogs.WhenShown<Form>(dialog => dialog.CancelButton.PerformClick(), dialog => dialog.Text == "Print");
                        print.PerformClick();
                        printed.Add(PrintedPages(form));
                    };
                    print.PerformClick();
                    // With no class chosen, the form reports the error through its ErrorProvider
                    // on the class combo rather than through a message box.
                    refused = Dialogs.Field<ErrorProvider>(form, "errorProvider1").GetError(combo("classComboBox"));
                    combo("classComboBox").SelectedItem = "الصف الثاني";
                    // Class 2 has no results in T070, so this error goes on the print button; both
                    // errors are joined by a space for the assertion.
                    print.PerformClick();
                    refused += " " + Dialogs.Field<ErrorProvider>(form, "errorProvider1").GetError(print);
                    combo("classComboBox").SelectedItem = "الصف الأول";
                    combo("roomComboBox").SelectedItem = 1;
                    // Index 1 with one sheet per student yields one page per student of class 1,
                    // room 1, each holding that student's period-1 results in both subjects in
                    // SkillNumber order.
                    combo("periodComboBox").SelectedIndex = 1;
                    check("perStudentCheckBox").Checked = true;
                    preview();
                    combo("periodComboBox").SelectedIndex = 0;
                    check("perStudentCheckBox").Checked = false;
                    check("allStudentsCheckBox").Checked = true;
                    check("notMasteredCheckBox").Checked = true;
                    // The expected single page shows that index 0 takes skills from both periods,
                    // keeps only results of 0 for every student, and leaves out the third student,
                    // who is in room 2.
                    preview();
                    form.Close();
                });
                Click(main, "EventLogItem_Click");
                Assert.Equal("يرجى اختيار الصف. لا توجد نتائج مرصودة لهذه الاختيارات.", refused);
                Assert.Equal(new[]
                {
                    new[] { "أحمد علي|الرياضيات|يعد حتى مئة|0", "أحمد علي|الرياضيات|يجمع عددين|1", "أحمد علي|الرياضيات|يميز المثلث|1", "أحمد علي|العلوم|يصف النبات|1" },
                    new[] { "بدر سالم|الرياضيات|يعد حتى مئة|1", "بدر سالم|الرياضيات|يجمع عددين|0" }
                }, printed[0]);
                Assert.Equal(new[] { new[] { "أحمد علي|الرياضيات|يعد حتى مئة|0", "أحمد علي|الرياضيات|يطرح عددين|0", "بدر سالم|الرياضيات|يجمع عددين|0" } }, printed[1]);
                main.Close();
            }
        }

        /// <summary>
        /// Runs open, closing the print preview it shows, and the message Mono shows in it when
        /// there is no printer (as here), until open returns.
        /// </summary>
        private static void ClosingPreview(Action open)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // OpenForms is copied with ToList before anything is closed, because closing a
                // form changes the collection while it is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToList())
                {
                    // && binds tighter than ||, so the text check applies only to message boxes,
                    // and every visible print preview is closed.
                    if (form is PrintPreviewDialog || form.GetType().Name == "MessageBoxForm" && Dialogs.Field<string>(form, "msgbox_text") == "No printers are installed.")
                        form.Close();
                }
            };
            timer.Start();
            // open blocks in a modal loop, and the timer's ticks run inside that loop. The timer
            // is disposed only after open returns, so nothing is closed afterwards.
            open();
            timer.Dispose();
        }

        [Fact]
        public void RostersOfAClassRoomByRoomForAPeriod()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                // Student 1 gets a birth date, and a teacher is assigned to class 1, room 1. The
                // expected pages show that teacher's name on room 1's summary only.
                ProgramFolder.Sql("School1.sdb", @"
                    update T081 set BirthDateEn = '15/03/2015' where ID = 1;
                    insert into T096 (IdentificationNumber, FirstNameAr, LastNameAr) values ('2000000001', 'سعيد', 'الغامدي');
                    insert into T101 (TeacherId, ClassName, ItemName, Room) values ('2000000001', 'الصف الأول', 'الرياضيات', 1);");
                string refused = null;
                System.Collections.IList pages = null;
                int printed = 0;
                Dialogs.WhenShown<RosterForm>(form =>
                {
                    // The note update runs inside the form's callback, once the form is open. The
                    // count asserted below shows that the form itself creates one note row per
                    // student, so an earlier update would find no rows.
                    ProgramFolder.Sql("School1.sdb", "update T108 set Text = 'يحتاج إلى متابعة في الجمع' where StudentId = 1");
                    Button preview = Dialogs.Field<Button>(form, "btnPreview");
                    preview.PerformClick();
                    refused = Dialogs.Field<ErrorProvider>(form, "errorProvider").GetError(Dialogs.Field<ComboBox>(form, "cmbClass"));
                    Dialogs.Field<ComboBox>(form, "cmbClass").SelectedItem = "الصف الأول";
                    Dialogs.Field<ComboBox>(form, "cmbPeriod").SelectedIndex = 1;
                    ClosingPreview(preview.PerformClick);
                    // _pages holds what the preview built, one entry per room, which the
                    // assertions read by reflection.
                    pages = Dialogs.Field<System.Collections.IList>(form, "_pages");
                    printed = PrintPages(form, "PrintDocument_PrintPage", more => more).Count;
                    form.Close();
                });
                Click(main, "SourceCodeItem_Click");
                Assert.Equal("يرجى اختيار الصف.", refused);
                // The form seeded a note row for each student.
                Assert.Equal(4L, ProgramFolder.Sql("School1.sdb", "select count(*) from T108"));
                Func<object, string, object> field = (owner, name) => owner.GetType().GetField(name).GetValue(owner);
                // Each summary is read as class, room, teacher, student count, then its Columns as
                // name and count. Room 2 has no teacher, so that field is empty.
                Assert.Equal(new[] { "الصف الأول|1|سعيد الغامدي|2|الرياضيات 2، العلوم 0", "الصف الأول|2||1|الرياضيات 0، العلوم 0" }, pages.Cast<object>().Select(page =>
                    string.Join("|", field(page, "ClassName"), field(page, "RoomName"), field(page, "TeacherName"), field(page, "StudentCount"),
                        string.Join("، ", ((System.Collections.IEnumerable)field(page, "Columns")).Cast<object>().Select(column => field(column, "Name") + " " + field(column, "Count"))))));
                // The age is the year difference, minus one while this year's birthday is still
                // ahead. A child born in year Y is therefore Y+10−Y−1 = 9 on any day before the
                // birthday in year Y+10.
                int age = DateTime.Today.Year - 2015 - (DateTime.Today < new DateTime(DateTime.Today.Year, 3, 15) ? 1 : 0);
                // The second student has no birth date and no note, so both fields come out empty.
                Assert.Equal(new[] { "أحمد علي|1|" + age + "|True|يحتاج إلى متابعة في الجمع", "بدر سالم|1||True|" }, ((System.Collections.IEnumerable)field(pages[0], "Lines")).Cast<object>().Select(line =>
                    string.Join("|", field(line, "Name"), field(line, "PeriodIndex"), field(line, "Age"), field(line, "IsMale"), field(line, "Note"))));
                // Each room's roster: its summary page, then its students' page.
                Assert.Equal(4, printed);
                main.Close();
            }
        }

        /// <summary>A grid's empty cell goes to the report as an empty text.</summary>
        [Fact]
        public void GridRowsCopiedToTheReportKeepEmptyCells()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            using (DataGridView grid = new DataGridView { AllowUserToAddRows = false })
            {
                grid.Columns.Add("Name", "Name");
                grid.Columns.Add("Mobile", "Mobile");
                // The second cell is left null, which is the case under test.
                grid.Rows.Add("أحمد علي", null);
                AppDatabase.Startup.CopyGridRowsToReport(grid);
                Assert.Equal(new[] { "أحمد علي|" }, AppDatabase.Startup.ReportData.Tables[0].Rows.Cast<DataRow>().Select(row => row[0] + "|" + row[1]));
                main.Close();
            }
        }

        [Fact]
        public void ServerMenuShowsTheSplashPicture()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = StartWithSchool(folder))
            {
                System.Drawing.Size picture = System.Drawing.Size.Empty;
                Dialogs.WhenShown<SplashForm>(form => { picture = form.BackgroundImage.Size; form.Close(); });
                ToolStripMenuItem server = Dialogs.Field<ToolStripMenuItem>(main, "serverMenu");
                // Available, not Visible, is checked: it reflects the item's own setting even when
                // its menu is not open.
                Assert.True(server.Available);
                server.PerformClick();
                // The picture's size is captured inside the form's callback before the form
                // closes, so the check does not depend on the form after it is gone.
                Assert.Equal(new System.Drawing.Size(400, 300), picture);
                main.Close();
            }
        }
    }
}
