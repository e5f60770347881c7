/*
 * Lets the user pick a class, an optional section and a date range, then writes one spreadsheet
 * line for each matching student with their count and list of absence dates from T134. The export
 * handler checks the choices, asks for a file name, queries the students and then each student's
 * absence days, and passes the collected rows to WriteSheet. SaveFileName and WriteSheet are
 * static and use no state of the form.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;

    /// <summary>
    /// Help › Export › Export To Excel: the absences (T134) of a class's students, or of one section's,
    /// between two dates, written to an Excel file: a line a student with the number and the days of
    /// absence.
    /// </summary>
    public class AttendanceForm : Form
    {
        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;
        private readonly DateTimePicker fromPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(20, 72), Size = new Size(220, 21) };
        private readonly DateTimePicker toPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(20, 102), Size = new Size(220, 21) };

        public AttendanceForm()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            roomComboBox = StudentListForm.AddChoice(this, "الفصل:", 1);
            // Changing the class refills the section list through MainForm7.FillRoomCombo.
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            // The range starts 30 days back, and toPicker keeps its default of the current date
            // and time.
            fromPicker.Value = DateTime.Today.AddDays(-30);
            Controls.Add(new Label { Text = "من تاريخ:", Location = new Point(250, 75), Size = new Size(110, 20) });
            Controls.Add(fromPicker);
            Controls.Add(new Label { Text = "إلى تاريخ:", Location = new Point(250, 105), Size = new Size(110, 20) });
            Controls.Add(toPicker);
            StudentListForm.Arrange(this, "تصدير الغياب إلى إكسل", 4, "تصدير").Click += ExportButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Index 0 counts as no class chosen, so only an entry from index 1 on goes on to the
            // export.
            if (classComboBox.SelectedIndex < 1)
            {
                AppDatabase.Startup.ShowError("يرجى اختيار الصف.");
                return;
            }
            string fileName = SaveFileName();
            if (fileName == null)
            {
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            // Section 0 stands for every section, because the filter below then accepts any
            // s.Room. The cast needs the section list's items to be boxed ints.
            int room = roomComboBox.SelectedIndex > 0 ? (int)roomComboBox.SelectedItem : 0;
            // Year-month-day text sorts in date order, which the between test relies on. The time
            // of day is dropped, so both end days count in full.
            string from = fromPicker.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            string to = toPicker.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // The heading row is counted in lines, so lines.Count numbers the students from 1: the
            // first student added sees a count of 1, the second a count of 2.
            List<string[]> lines = new List<string[]> { new[] { "م", "الاسم", "الصف", "الفصل", "عدد أيام الغياب", "أيام الغياب" } };
            foreach (MainContext.StudentsInfo student in AppDatabase.Context.StudentsInfos.Where(s => s.Class == classId && (room == 0 || s.Room == room)).OrderBy(s => s.Room).ThenBy(s => s.StudentName))
            {
                // One query runs per student, with dates in ascending order. A student with no
                // absence in the range still gets a line, with 0 and an empty days column.
                List<string> days = AppDatabase.Context.ExecuteQuery<string>("select Date from T134 where StudentID = {0} and Date between {1} and {2} order by Date", student.ID, from, to).ToList();
                lines.Add(new[] { lines.Count.ToString(), student.StudentName, classComboBox.SelectedItem.ToString(), student.Room.ToString(), days.Count.ToString(), string.Join("، ", days) });
            }
            WriteSheet(fileName, "الغياب", lines);
            AppDatabase.Startup.ShowSuccess();
        }

        /// <summary>The Excel file the user names to save to (with its .xlsx extension), or null when the dialog is cancelled.</summary>
        internal static string SaveFileName()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "ملفات إكسل (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.FileName))
                {
                    return null;
                }
                // A name typed with any case of .xlsx, such as Report.XLSX, is kept as it is;
                // otherwise the extension is appended.
                return dialog.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? dialog.FileName : dialog.FileName + ".xlsx";
            }
        }

        /// <summary>Writes the lines as the one right-to-left sheet of a new Excel workbook, every value as text.</summary>
        internal static void WriteSheet(string fileName, string sheetName, IEnumerable<string[]> lines)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                // Every value is stored as an inline string, so no shared-string part is needed
                // and even the counts are text; a null value becomes an empty cell.
                worksheetPart.Worksheet = new Worksheet(new SheetViews(new SheetView { RightToLeft = true, WorkbookViewId = 0U }),
                    new SheetData(lines.Select(line => new Row(line.Select(value => new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(value ?? "")) })))));
                // The sheet entry points to the worksheet part through its relationship id. The
                // document is saved when the using block disposes it.
                workbookPart.Workbook = new Workbook(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1U, Name = sheetName }));
            }
        }
    }
}
