namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;

    /// <summary>
    /// Help › Codes › Import From Excel: the students with their identity numbers and codes, and the import
    /// of codes from an Excel file whose first line names the columns "رقم الهوية" and "الرمز" (as the file
    /// Codes › Export To Excel writes): each student whose identity number (T081) is in the file gets the
    /// code beside it as StudentValue (T001).
    /// </summary>
    public class StudentsForm : Form
    {
        /// <summary>The first line of a codes file.</summary>
        internal static readonly string[] Header = { "رقم الهوية", "الاسم", "الصف", "الفصل", "الرمز" };

        private readonly ListBox studentsListBox = new ListBox { Location = new Point(20, 12), Size = new Size(340, 190) };

        public StudentsForm()
        {
            Controls.Add(studentsListBox);
            StudentListForm.Arrange(this, "استيراد رموز الطلاب من إكسل", 7, "استيراد").Click += ImportButton_Click;
            ShowStudents();
        }

        private void ShowStudents()
        {
            studentsListBox.Items.Clear();
            foreach (var item in from student in AppDatabase.Context.StudentsInfos
                                 join ext in AppDatabase.Context.StudentsInfoExts on student.ID equals ext.ID
                                 orderby student.Class, student.Room, student.StudentName
                                 select new { student, ext })
            {
                studentsListBox.Items.Add(item.student.StudentName + " - " + item.ext.IdentificationNumber + " - " + item.student.StudentValue);
            }
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            string fileName;
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "ملفات إكسل (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                fileName = dialog.FileName;
            }
            List<string[]> lines;
            try
            {
                lines = ReadSheet(fileName);
            }
            catch (Exception ex)
            {
                AppDatabase.Startup.ShowError("تعذر قراءة ملف إكسل: " + ex.Message);
                return;
            }
            int idColumn = lines.Count == 0 ? -1 : Array.IndexOf(lines[0], Header[0]);
            int codeColumn = lines.Count == 0 ? -1 : Array.IndexOf(lines[0], Header[4]);
            if (idColumn < 0 || codeColumn < 0)
            {
                AppDatabase.Startup.ShowError("الملف لا يحتوي على عمودي رقم الهوية والرمز في سطره الأول.");
                return;
            }
            int updated = 0;
            foreach (string[] line in lines.Skip(1).Where(line => line.Length > Math.Max(idColumn, codeColumn) && line[idColumn].Trim() != ""))
            {
                updated += AppDatabase.Context.ExecuteCommand("update T001 set StudentValue = {0} where ID in (select ID from T081 where IdentificationNumber = {1})", line[codeColumn].Trim(), line[idColumn].Trim());
            }
            ShowStudents();
            MessageBox.Show("تم تحديث رموز " + updated + " من الطلاب.", AppDatabase.Startup.WindowTitle);
        }

        /// <summary>The lines of the first sheet of an Excel file, each cell's text at its column's place.</summary>
        internal static List<string[]> ReadSheet(string fileName)
        {
            List<string[]> lines = new List<string[]>();
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(fileName, false))
            {
                WorkbookPart workbookPart = document.WorkbookPart;
                Sheet sheet = workbookPart.Workbook.Descendants<Sheet>().First();
                foreach (Row row in ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Row>())
                {
                    List<string> values = new List<string>();
                    foreach (Cell cell in row.Elements<Cell>())
                    {
                        // Cells left empty are not written, so a cell's place is read from its reference (A1, B1, ...).
                        int column = cell.CellReference == null ? values.Count : cell.CellReference.Value.TakeWhile(char.IsLetter).Aggregate(0, (n, letter) => n * 26 + letter - 'A' + 1) - 1;
                        while (values.Count < column)
                        {
                            values.Add("");
                        }
                        if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
                        {
                            values.Add(workbookPart.SharedStringTablePart.SharedStringTable.ElementAt(int.Parse(cell.CellValue.Text)).InnerText);
                        }
                        else
                        {
                            values.Add(cell.DataType != null && cell.DataType.Value == CellValues.InlineString ? cell.InlineString.InnerText : cell.CellValue == null ? "" : cell.CellValue.Text);
                        }
                    }
                    lines.Add(values.ToArray());
                }
            }
            return lines;
        }
    }
}
