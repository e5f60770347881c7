/*
 * Drives the Help menu's report and export forms end to end and checks what each produces, using
 * the school data that ReportTests.StartWithSchool sets up in a temporary ProgramFolder. Each test
 * adds or changes rows with ProgramFolder.Sql, opens a form through its menu handler with Open,
 * and fills the form's combo boxes and pickers by field name. It then presses the accept button,
 * often once before the choices are complete to get the refusal message and once after to get the
 * result. Press captures a shown report or message box, ChooseFile answers the save or open
 * dialog, and Sheet reads a written workbook back as text rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>The report and Excel forms of the Help menu, on the school of ReportTests.</summary>
    public class HelpFormsTests
    {
        /// <summary>Opens the form a menu handler shows, runs use on it and closes it.</summary>
        private static void Open<T>(MainForm main, string handler, Action<T> use) where T : Form
        {
            // The callback is registered before the click so it is waiting when the click shows
            // the form, and it closes the form after use so the click can finish.
            Dialogs.WhenShown<T>(form => { use(form); form.Close(); });
            ReportTests.Click(main, handler);
        }

        /// <summary>Presses a form's button and gives the report it shows, or the message it refuses with.</summary>
        private static string[] Press(Form form)
        {
            // Stays null if the button shows neither a report nor a message box, so a caller
            // comparing the result then fails.
            string[] shown = null;
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // loop of whatever the button opens. It polls every 50 ms until it finds that window,
            // reads it and closes it, which lets PerformClick return.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Message boxes are recognised by their runtime type name, since their form
                    // type is not referenced here.
                    Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && (f is ReportForm || f.GetType().Name == "MessageBoxForm"));
                    if (open == null) return;
                    // A report gives all its shown lines, and a message box gives one line read
                    // from its msgbox_text field.
                    shown = open is ReportForm report ? ReportTests.Shown(report) : new[] { Dialogs.Field<string>(open, "msgbox_text") };
                    open.Close();
                };
                timer.Start();
                form.AcceptButton.PerformClick();
            }
            return shown;
        }

        private static void Choose(Form form, string combo, object item)
        {
            // The item must equal one already in the list: class and subject combos hold names,
            // and room combos hold numbers such as 1.
            Dialogs.Field<ComboBox>(form, combo).SelectedItem = item;
        }

        /// <summary>Answers the next file dialog with the file and the button.</summary>
        private static void ChooseFile(string file, string button)
        {
            Dialogs.WhenShown<Form>(dialog =>
            {
                // The file name goes into the dialog's editable combo box, the only one whose
                // style is DropDown.
                dialog.Controls.OfType<ComboBox>().First(combo => combo.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            }, dialog => dialog.GetType().Name == "DialogForm");
        }

        private static string[] Sheet(string file)
        {
            // Opens the file read-only and requires exactly one worksheet, because Single throws
            // otherwise. Each row becomes its cells' InnerText joined by "|", so an empty cell
            // leaves an empty field, as in the trailing "|" of a row with no absence days. Only
            // texts stored in the cell itself are seen, not shared-string texts.
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(file, false))
                return document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>().Select(row => string.Join("|", row.Elements<Cell>().Select(cell => cell.InnerText))).ToArray();
        }

        [Fact]
        public void StudentsPersonalDataOfASection()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                // Class 3 is added with no students, so choosing it must give the no-data message.
                // Student 1 gets nationality, birth date and birth place, and student 2 keeps them
                // empty to show blank columns.
                ProgramFolder.Sql("School1.sdb", "insert into T004 (ClassID, ClassName) values (3, 'الصف الثالث'); update T081 set Nationality = 'سعودي', BirthDateAr = '10/05/1436', CityOfBirthAr = 'الرياض' where ID = 1");
                string[] refused = null, shown = null;
                Open<StudentListForm>(main, "PropertiesHelpItem_Click", form =>
                {
                    Choose(form, "classComboBox", "الصف الثالث");
                    refused = Press(form);
                    Choose(form, "classComboBox", "الصف الأول");
                    Choose(form, "roomComboBox", 1);
                    shown = Press(form);
                });
                Assert.Equal(new[] { "لا توجد بيانات لهذه الاختيارات." }, refused);
                // The first two shown lines are left out of every comparison here.
                Assert.Equal(new[]
                {
                    "البيانات الشخصية للطلاب - الصف الأول - الفصل 1", "مدير المدرسة: خالد العتيبي",
                    "م|اسم الطالب|رقم الهوية|الجنسية|تاريخ الميلاد|مكان الميلاد|الصف / الفصل",
                    "1|أحمد علي|1000000001|سعودي|10/05/1436|الرياض|1/1", "2|بدر سالم|1000000002||||1/1"
                }, shown.Skip(2));
                main.Close();
            }
        }

        [Fact]
        public void MasteryOfASubjectsSkillsInAClassAndPeriod()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                string[] refused = null, shown = null;
                Open<SkillReportForm>(main, "EmployeesInfoItem_Click", form =>
                {
                    Choose(form, "classComboBox", "الصف الأول");
                    Choose(form, "subjectComboBox", "الرياضيات");
                    refused = Press(form);
                    // Without a period the first press is refused, and index 1 is the entry the
                    // report heading names as the first period.
                    Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                    shown = Press(form);
                });
                Assert.Equal(new[] { "يرجى اختيار الصف والمادة والفترة." }, refused);
                // The mastery rate is mastered over mastered plus not mastered and is cut down,
                // not rounded: 1/(1+1) gives 50%, 2/(2+1) gives 66% rather than 67%, and 1/(1+0)
                // gives 100%.
                Assert.Equal(new[]
                {
                    "تقرير إتقان مهارات مادة الرياضيات - الصف الأول - الفترة الأولى", "مدير المدرسة: خالد العتيبي",
                    "الرقم|المهارة|متقن|غير متقن|نسبة الإتقان", "1|يعد حتى مئة|1|1|50%", "2|يجمع عددين|2|1|66%", "3|يميز المثلث|1|0|100%"
                }, shown.Skip(2));
                main.Close();
            }
        }

        [Fact]
        public void OneStudentsSkillsInAPeriod()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                // The menu item behind this handler must carry the student skills report caption.
                Assert.Equal("تقرير مهارات طالب", Dialogs.Field<ToolStripMenuItem>(main, "usernamePasswordItem").Text);
                string[] refused = null, shown = null;
                Open<SkillReportForm2>(main, "UsernamePasswordItem_Click", form =>
                {
                    // Choosing only the period is not enough: the form also needs a student before
                    // it will report.
                    Dialogs.Field<ComboBox>(form, "periodComboBox").SelectedIndex = 1;
                    refused = Press(form);
                    Choose(form, "classComboBox", "الصف الأول");
                    Choose(form, "roomComboBox", 1);
                    Choose(form, "studentComboBox", "أحمد علي");
                    shown = Press(form);
                });
                Assert.Equal(new[] { "يرجى اختيار الطالب والفترة." }, refused);
                // The totals follow the rows: four skills, three marked mastered and one not.
                Assert.Equal(new[]
                {
                    "المدرسة: مدرسة النور", "تقرير متابعة مهارات الطالب: أحمد علي", "رقم الهوية: 1000000001", "الصف: الصف الأول", "الفصل: 1",
                    "الفترة: الفترة الأولى", "عدد المهارات: 4", "المتقنة: 3", "غير المتقنة: 1", "مدير المدرسة: خالد العتيبي", "م|المادة|المهارة|النتيجة",
                    "1|الرياضيات|يعد حتى مئة|غير متقن", "2|الرياضيات|يجمع عددين|متقن", "3|الرياضيات|يميز المثلث|متقن", "4|العلوم|يصف النبات|متقن"
                }, shown.Skip(2));
                main.Close();
            }
        }

        [Fact]
        public void OneStudentsDataCard()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                // Student 2 gets a birth date and main street, so the card shows those values
                // while his other fields print as an empty text after their label.
                ProgramFolder.Sql("School1.sdb", "update T081 set BirthDateAr = '10/05/1436', MainStreet = 'طريق الملك فهد' where ID = 2");
                string[] refused = null, shown = null;
                Open<StudentPrintForm>(main, "DevelopersItem_Click", form =>
                {
                    // Pressing with nothing chosen must be refused with the choose-a-student
                    // message.
                    refused = Press(form);
                    Choose(form, "classComboBox", "الصف الأول");
                    Choose(form, "roomComboBox", 1);
                    Choose(form, "studentComboBox", "بدر سالم");
                    shown = Press(form);
                });
                Assert.Equal(new[] { "يرجى اختيار الطالب." }, refused);
                Assert.Equal(new[]
                {
                    "المدرسة: مدرسة النور", "بطاقة بيانات الطالب", "اسم الطالب: بدر سالم", "رقم الهوية: 1000000002", "الجنسية: ", "تاريخ الميلاد: 10/05/1436",
                    "مكان الميلاد: ", "الصف / الفصل: الصف الأول / 1", "تاريخ الالتحاق: ", "مدير المدرسة: خالد العتيبي", "البيان|القيمة",
                    "الشارع الرئيسي|طريق الملك فهد", "الشارع الفرعي|", "رقم المنزل|", "بجوار|", "الهاتف 1|0113333333", "الهاتف 2|", "الجوال|0502222222"
                }, shown.Skip(2));
                main.Close();
            }
        }

        [Fact]
        public void TeachersOfAClassOnlyWhenThereAreEmployees()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                string refused = null;
                string[] shown = null;
                // With no employee rows yet, the menu click shows a message instead of the form,
                // so the message hook is set before that click.
                Dialogs.WhenMessage(text => refused = text);
                ReportTests.Click(main, "EmployeesReportItem_Click");
                Assert.Equal("لا توجد بيانات للموظفين، يرجى استيراد بيانات الموظفين أولاً.", refused);

                ProgramFolder.Sql("School1.sdb", @"
                    insert into T096 (IdentificationNumber, FirstNameAr, FatherNameAr, LastNameAr, Mobile, Email) values
                      ('2000000001', 'سعيد', 'محمد', 'الغامدي', '0551111111', 's@school.sa'), ('2000000002', 'فهد', null, 'الحربي', null, null);
                    insert into T101 (TeacherId, ClassName, ItemName, Room) values
                      ('2000000001', 'الصف الأول', 'الرياضيات', 1), ('2000000001', 'الصف الثاني', 'العلوم', 1), ('2000000002', 'الصف الثاني', 'الرياضيات', 1);");
                // Teacher 2 teaches only the second class, so he is left out. Teacher 1's subjects
                // from every class are listed as subject, class and room, separated by an Arabic
                // comma.
                Open<EmployeeReportForm>(main, "EmployeesReportItem_Click", form =>
                {
                    Choose(form, "classComboBox", "الصف الأول");
                    shown = Press(form);
                });
                Assert.Equal(new[]
                {
                    "بيانات الموظفين", "معلمو الصف الأول", "مدير المدرسة: خالد العتيبي", "م|اسم الموظف|رقم الهوية|الجوال|البريد الإلكتروني|المواد المسندة",
                    "1|سعيد محمد الغامدي|2000000001|0551111111|s@school.sa|الرياضيات الصف الأول/1، العلوم الصف الثاني/1"
                }, shown.Skip(2));
                main.Close();
            }
        }

        [Fact]
        public void AbsencesOfAClassBetweenTwoDatesWrittenToExcel()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                // Student 1's December absence lies outside the chosen range and student 4 is not
                // in the sheet's rows, so neither counts. That leaves 2 days for student 1 and 1
                // day for student 2.
                ProgramFolder.Sql("School1.sdb", "insert into T134 (StudentID, Date) values (1, '2026-01-05'), (1, '2026-01-06'), (2, '2026-01-06'), (1, '2025-12-01'), (4, '2026-01-05')");
                string file = Path.Combine(folder.Root, "absences.xlsx");
                // Slot 0 holds the refusal from pressing before a class is chosen, and slot 1
                // holds the success message after the file is saved.
                string[] messages = new string[2];
                Open<AttendanceForm>(main, "ExportToExcelItem_Click", form =>
                {
                    Dialogs.WhenMessage(text => messages[0] = text);
                    form.AcceptButton.PerformClick();
                    Choose(form, "classComboBox", "الصف الأول");
                    Dialogs.Field<DateTimePicker>(form, "fromPicker").Value = new DateTime(2026, 1, 1);
                    Dialogs.Field<DateTimePicker>(form, "toPicker").Value = new DateTime(2026, 1, 31);
                    // The save dialog handler is registered before the press that opens it.
                    ChooseFile(file, "Save");
                    Dialogs.WhenMessage(text => messages[1] = text);
                    form.AcceptButton.PerformClick();
                });
                Assert.Equal(new[] { "يرجى اختيار الصف.", "تمت العملية بنجاح" }, messages);
                // A student in the class with no absences in the range still gets a row, with 0
                // days and an empty list.
                Assert.Equal(new[]
                {
                    "م|الاسم|الصف|الفصل|عدد أيام الغياب|أيام الغياب", "1|أحمد علي|الصف الأول|1|2|2026-01-05، 2026-01-06",
                    "2|بدر سالم|الصف الأول|1|1|2026-01-06", "3|تركي فهد|الصف الأول|2|0|"
                }, Sheet(file));
                main.Close();
            }
        }

        [Fact]
        public void CodesExportedToExcelAndImportedBack()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = ReportTests.StartWithSchool(folder))
            {
                string codes = Path.Combine(folder.Root, "codes.xlsx"), other = Path.Combine(folder.Root, "other.xlsx");
                // Collects the messages of both forms in the order they appear, four in all.
                System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
                Open<StudentSearchForm>(main, "CodesExportItem_Click", form =>
                {
                    // ثامر زيد has no details, so he is not found.
                    Dialogs.Field<TextBox>(form, "searchTextBox").Text = "زيد";
                    Dialogs.WhenMessage(messages.Add);
                    form.AcceptButton.PerformClick();
                    // An empty search text exports every student the search finds, each with a
                    // code.
                    Dialogs.Field<TextBox>(form, "searchTextBox").Text = "";
                    ChooseFile(codes, "Save");
                    Dialogs.WhenMessage(messages.Add);
                    form.AcceptButton.PerformClick();
                });
                Assert.Equal(new[]
                {
                    "رقم الهوية|الاسم|الصف|الفصل|الرمز", "1000000001|أحمد علي|الصف الأول|1|101", "1000000002|بدر سالم|الصف الأول|1|102", "1000000003|تركي فهد|الصف الأول|2|103"
                }, Sheet(codes));

                // Codes are cleared, so the last check can only pass if the import writes them
                // back.
                ProgramFolder.Sql("School1.sdb", "update T001 set StudentValue = null");
                // A sheet as Excel writes it (its texts in the shared strings) without a codes column.
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(other, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbook = document.AddWorkbookPart();
                    // Both header texts sit in the shared-string table, so the cells hold only the
                    // indexes 0 and 1.
                    workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(new SharedStringItem(new Text("رقم الهوية")), new SharedStringItem(new Text("الاسم")));
                    WorksheetPart sheet = workbook.AddNewPart<WorksheetPart>();
                    // The headers are in A1 and C1 with B1 missing, so reading the header row has
                    // to use the stored texts and cell positions. This header has no code column.
                    sheet.Worksheet = new Worksheet(new SheetData(new Row(new Cell { CellReference = "A1", DataType = CellValues.SharedString, CellValue = new CellValue("0") },
                        new Cell { CellReference = "C1", DataType = CellValues.SharedString, CellValue = new CellValue("1") })));
                    workbook.Workbook = new Workbook(new Sheets(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = 1U, Name = "x" }));
                }
                Open<StudentsForm>(main, "CodesImportItem_Click", form =>
                {
                    // The sheet without a code column is refused with the missing-columns message,
                    // then the exported file updates all 3 students.
                    foreach (string file in new[] { other, codes })
                    {
                        ChooseFile(file, "Open");
                        Dialogs.WhenMessage(messages.Add);
                        form.AcceptButton.PerformClick();
                    }
                });
                Assert.Equal(new[] { "لا يوجد طلاب مطابقون للبحث.", "تمت العملية بنجاح", "الملف لا يحتوي على عمودي رقم الهوية والرمز في سطره الأول.", "تم تحديث رموز 3 من الطلاب." }, messages);
                // Reading the codes in ID order gives 101,102,103, the same values as the export.
                Assert.Equal("101,102,103", ProgramFolder.Sql("School1.sdb", "select group_concat(StudentValue) from (select StudentValue from T001 order by ID)"));
                main.Close();
            }
        }
    }
}
