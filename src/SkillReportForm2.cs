/*
 * Lists one student's results for a chosen period across all subjects and fills the header lines
 * of the sheet. Choosing a class refills the sections, and choosing a section refills the student
 * list together with studentIds. Results are joined with their skills and subjects, ordered by
 * subject order, subject id, then skill number. Each result becomes a row with a sequence number,
 * subject, skill and status text in columns 7–10. The first row's columns 0–6 are then overwritten
 * with the summary lines.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Username And Password (its Labels caption says what it does): one student's skills and
    /// results in a period, subject by subject, on the one-student sheet of report layout 8.
    /// </summary>
    public class SkillReportForm2 : Form
    {
        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;
        private readonly ComboBox studentComboBox;
        private readonly ComboBox periodComboBox;
        /// <summary>
        /// Holds the student id for each position in the student list, so studentIds[SelectedIndex]
        /// is the chosen student's id.
        /// </summary>
        private readonly List<int> studentIds = new List<int>();

        public SkillReportForm2()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            roomComboBox = StudentListForm.AddChoice(this, "الفصل:", 1);
            studentComboBox = StudentListForm.AddChoice(this, "الطالب:", 2);
            periodComboBox = StudentListForm.AddChoice(this, "الفترة:", 3);
            periodComboBox.Items.AddRange(SkillReportForm.Periods);
            periodComboBox.SelectedIndex = 0;
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            roomComboBox.SelectedIndexChanged += (sender, e) => StudentListForm.FillStudentCombo(studentComboBox, studentIds, classComboBox, roomComboBox);
            StudentListForm.Arrange(this, "تقرير مهارات طالب", 4).Click += ShowButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void ShowButton_Click(object sender, EventArgs e)
        {
            // Class and section are not checked separately, since choosing a student requires
            // both.
            if (studentComboBox.SelectedIndex < 1 || periodComboBox.SelectedIndex < 1)
            {
                AppDatabase.Startup.ShowError("يرجى اختيار الطالب والفترة.");
                return;
            }
            int studentId = studentIds[studentComboBox.SelectedIndex];
            int period = periodComboBox.SelectedIndex;
            var results = from result in AppDatabase.Context.SkillsResults
                          join skill in AppDatabase.Context.Skills on result.SkillID equals skill.ID
                          join item in AppDatabase.Context.ItemsInfos on skill.ItemID equals item.ID
                          where result.StudentID == studentId && result.Period == period
                          orderby item.Orders, item.ID, skill.SkillNumber
                          select new { item.ItemName, skill.SkillName, result.Result };
            DataTable rows = StudentListForm.ReportRows();
            foreach (var result in results)
            {
                // A result of 1 is a skill mastered, 0 one not mastered, 2 one not assessed yet.
                DataRow row = rows.NewRow();
                // The row count before adding, plus one, gives the sequence numbers 1, 2, 3 in
                // query order.
                row[7] = rows.Rows.Count + 1;
                row[8] = result.ItemName;
                row[9] = result.SkillName;
                row[10] = result.Result == 1 ? "متقن" : result.Result == 0 ? "غير متقن" : "لم يُقيَّم";
                rows.Rows.Add(row);
            }
            // The sheet's lines are the first row's first seven columns.
            if (rows.Rows.Count > 0)
            {
                // When the student has no extra record, a blank one is used, so the identification
                // line ends after its label.
                MainContext.StudentsInfoExt ext = AppDatabase.Context.StudentsInfoExts.FirstOrDefault(x => x.ID == studentId) ?? new MainContext.StudentsInfoExt();
                // This counts rows whose Column11 holds the mastered text. Not-mastered is the
                // total minus that count, so results of 2 are included in it.
                int mastered = rows.Select("Column11 = 'متقن'").Length;
                string[] lines = { "رقم الهوية: " + ext.IdentificationNumber, "الصف: " + classComboBox.SelectedItem, "الفصل: " + roomComboBox.SelectedItem, "الفترة: " + periodComboBox.SelectedItem,
                    "عدد المهارات: " + rows.Rows.Count, "المتقنة: " + mastered, "غير المتقنة: " + (rows.Rows.Count - mastered) };
                // The seven lines fill columns 0–6 of the first row, one line to each column.
                for (int i = 0; i < lines.Length; i++)
                {
                    rows.Rows[0][i] = lines[i];
                }
            }
            // The title prefix is read from MainFunctions.Labels using its Arabic key.
            StudentListForm.ShowReport(8, Functions.MainFunctions.Labels["تقرير متابعة مهارات الطالب: "] + studentComboBox.SelectedItem);
        }
    }
}
