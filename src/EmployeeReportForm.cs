/*
 * Lists employees with their identity number, contact details and what they teach, optionally only
 * those who teach the chosen class. The list is shown in report layout 9 with a title from
 * MainFunctions.Labels.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Employees Info (employeesReportItem): the school's employees (T096), or the teachers of one
    /// class, with their identity number, mobile, e-mail and the subjects they teach (T101), in report layout 9.
    /// </summary>
    public class EmployeeReportForm : Form
    {
        private readonly ComboBox classComboBox;

        public EmployeeReportForm()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            StudentListForm.Arrange(this, "بيانات الموظفين", 1).Click += ShowButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox, "جميع الموظفين");
        }

        private void ShowButton_Click(object sender, EventArgs e)
        {
            // Index 0 leaves className null, which reports every employee.
            string className = classComboBox.SelectedIndex > 0 ? classComboBox.SelectedItem.ToString() : null;
            // All teaching rows are read once, then matched to each employee in memory by
            // TeacherId against IdentificationNumber.
            List<MainContext.Teaching> teachings = AppDatabase.Context.Teachings.ToList();
            DataTable rows = StudentListForm.ReportRows();
            foreach (MainContext.Employee employee in AppDatabase.Context.Employees.OrderBy(x => x.FirstNameAr).ThenBy(x => x.LastNameAr))
            {
                List<MainContext.Teaching> taught = teachings.Where(t => t.TeacherId == employee.IdentificationNumber).ToList();
                // With a class chosen, an employee who teaches nothing in it is skipped. Without
                // one, even employees who teach nothing appear, with an empty subjects column.
                if (className != null && !taught.Any(t => t.ClassName == className))
                {
                    continue;
                }
                // Empty or null name parts are dropped, so the joined name has no doubled spaces.
                string name = string.Join(" ", new[] { employee.FirstNameAr, employee.FatherNameAr, employee.GrandfatherNameAr, employee.LastNameAr }.Where(part => !string.IsNullOrEmpty(part)));
                // The subjects column lists all of the employee's classes, not only the chosen
                // one.
                rows.Rows.Add(rows.Rows.Count + 1, name, employee.IdentificationNumber, employee.Mobile, employee.Email,
                    string.Join("، ", taught.Select(t => t.ItemName + " " + t.ClassName + "/" + t.Room)));
            }
            StudentListForm.ShowReport(9, className == null ? Functions.MainFunctions.Labels["جميع الموظفين"] : Functions.MainFunctions.Labels["معلمو "] + className);
        }
    }
}
