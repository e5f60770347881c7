/*
 * Builds a mastery table for the skills of one subject, in one class and period, optionally
 * limited to one section. Choosing a class refills both the section and subject lists. On show,
 * the code collects the ids of the students in the class or section and loads all their results
 * for the period into memory. It then walks the subject's skills for that period in skill-number
 * order. For each skill it counts results of 1 and 0 and adds a row with the number, name, both
 * counts and a percentage to the table from StudentListForm.ReportRows. That table is shown in
 * layout 6. Periods is also used by SkillReportForm2.
 */
namespace StudentRecords
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Employees Info (employeesInfoItem): how many students of a class, or of one of its sections,
    /// mastered each skill of a subject in a period, shown in report layout 6.
    /// </summary>
    public class SkillReportForm : Form
    {
        /// <summary>The period choices: index N is period N (the Period of the results and the NPeriod of the skills).</summary>
        internal static readonly string[] Periods = { "الفترة", "الفترة الأولى", "الفترة الثانية", "الفترة الثالثة", "الفترة الرابعة" };

        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;
        private readonly ComboBox subjectComboBox;
        private readonly ComboBox periodComboBox;

        public SkillReportForm()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            roomComboBox = StudentListForm.AddChoice(this, "الفصل:", 1);
            subjectComboBox = StudentListForm.AddChoice(this, "المادة:", 2);
            periodComboBox = StudentListForm.AddChoice(this, "الفترة:", 3);
            // Index 0 is the heading entry, so each list index equals the period number it stands
            // for.
            periodComboBox.Items.AddRange(Periods);
            periodComboBox.SelectedIndex = 0;
            // This is attached before the class list is filled, so any selection made while
            // filling already refills the sections and subjects.
            classComboBox.SelectedIndexChanged += (sender, e) =>
            {
                MainForm7.FillRoomCombo(roomComboBox, classComboBox);
                AppDatabase.Startup.FillSubjectCombo(subjectComboBox, AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString()));
            };
            StudentListForm.Arrange(this, "تقرير إتقان المهارات", 4).Click += ShowButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void ShowButton_Click(object sender, EventArgs e)
        {
            // Section is optional. Class, subject and period must each be past the heading entry
            // at index 0.
            if (classComboBox.SelectedIndex < 1 || subjectComboBox.SelectedIndex < 1 || periodComboBox.SelectedIndex < 1)
            {
                AppDatabase.Startup.ShowError(Txt.txt_options0);
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            // 0 stands for the whole class. The student query then skips the section test through
            // room == 0.
            int room = roomComboBox.SelectedIndex > 0 ? (int)roomComboBox.SelectedItem : 0;
            string subject = subjectComboBox.SelectedItem.ToString();
            int period = periodComboBox.SelectedIndex;
            // ToList turns the ids into a list in memory, which the Contains on the next line uses
            // to filter results by student.
            var students = AppDatabase.Context.StudentsInfos.Where(s => s.Class == classId && (room == 0 || s.Room == room)).Select(s => s.ID).ToList();
            var results = AppDatabase.Context.SkillsResults.Where(r => r.Period == period && students.Contains(r.StudentID)).ToList();
            // The subject is matched by name within the class, and only skills of the chosen
            // period are kept. The query runs when the foreach reads it.
            var skills = from skill in AppDatabase.Context.Skills
                         join item in AppDatabase.Context.ItemsInfos on skill.ItemID equals item.ID
                         where item.Class == classId && item.ItemName == subject && skill.NPeriod == period
                         orderby skill.SkillNumber
                         select skill;
            DataTable rows = StudentListForm.ReportRows();
            foreach (MainContext.Skill skill in skills)
            {
                // A result of 1 is a skill mastered, 0 one not mastered (2: not assessed yet).
                int mastered = results.Count(r => r.SkillID == skill.ID && r.Result == 1);
                int notMastered = results.Count(r => r.SkillID == skill.ID && r.Result == 0);
                // With 7 mastered and 3 not, the share is 100*7/10 = "70%". Integer division
                // truncates, so 2 of 3 gives "66%". Results of 2 are in neither count. With no
                // counted results, the cell is empty, which avoids dividing by zero.
                rows.Rows.Add(skill.SkillNumber, skill.SkillName, mastered, notMastered, mastered + notMastered == 0 ? "" : 100 * mastered / (mastered + notMastered) + "%");
            }
            // " - الفصل N" is added to the title only when a section was chosen.
            StudentListForm.ShowReport(6, "تقرير إتقان مهارات مادة " + subject + " - " + classComboBox.SelectedItem + (room == 0 ? "" : " - الفصل " + room) + " - " + periodComboBox.SelectedItem);
        }
    }
}
