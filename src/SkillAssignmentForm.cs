/*
 * Adds a batch of students to a chosen class and section. Each non-blank line of the multiline
 * text box becomes one new row in T001. Choosing a class refills the section list through
 * MainForm7.FillRoomCombo, so the class has to be chosen before the section. On add, the class
 * name shown is turned into its id by FindClassId, and the section number is the selected room
 * item. The text box is cleared only after all inserts succeed.
 */
namespace StudentRecords
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Administration › Classr › Add Students to Class: new students (T001) in a class and section, a name a line.</summary>
    public class SkillAssignmentForm : Form
    {
        private readonly ComboBox classComboBox = new ComboBox();
        private readonly ComboBox roomComboBox = new ComboBox();
        private readonly TextBox namesTextBox = new TextBox();

        public SkillAssignmentForm()
        {
            Label classLabel = new Label { Text = "الصف:", Location = new Point(250, 15), Size = new Size(110, 20) };
            classComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            classComboBox.Location = new Point(20, 12);
            classComboBox.Size = new Size(220, 21);
            // Each class change rebuilds the section list for that class.
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            Label roomLabel = new Label { Text = "الفصل:", Location = new Point(250, 45), Size = new Size(110, 20) };
            roomComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            roomComboBox.Location = new Point(20, 42);
            roomComboBox.Size = new Size(220, 21);
            Label namesLabel = new Label { Text = "أسماء الطلاب (اسم في كل سطر):", Location = new Point(250, 75), Size = new Size(110, 35) };
            namesTextBox.Multiline = true;
            namesTextBox.ScrollBars = ScrollBars.Vertical;
            namesTextBox.Location = new Point(20, 75);
            namesTextBox.Size = new Size(220, 150);
            Button addButton = new Button { Text = "إضافة", Location = new Point(155, 235), Size = new Size(85, 25) };
            Button closeButton = new Button { Text = "إغلاق", Location = new Point(20, 235), Size = new Size(85, 25) };
            addButton.Click += AddButton_Click;
            closeButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { classLabel, classComboBox, roomLabel, roomComboBox, namesLabel, namesTextBox, addButton, closeButton });
            // No AcceptButton is set, so Enter is not bound to the add button.
            CancelButton = closeButton;
            ClientSize = new Size(370, 275);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "إضافة طلاب إلى الفصل";
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            // Index 0 and -1 are both rejected, so only a real section at index 1 or more passes.
            // This also covers the case where no class has been chosen yet.
            if (roomComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الصف والفصل.");
                return;
            }
            // For example, the lines "  Ali ", "" and "Sara" give the names "Ali" and "Sara".
            // Blank and space-only lines are dropped.
            string[] names = namesTextBox.Lines.Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
            if (names.Length == 0)
            {
                AppDatabase.Startup.ShowError("اكتب أسماء الطلاب، اسماً في كل سطر.");
                return;
            }
            // The class id is looked up by the class name shown in the list.
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            foreach (string name in names)
            {
                // DataContext.ExecuteCommand sends the {0}–{2} values as command parameters. Each
                // insert runs on its own, so if one fails, the earlier rows stay and the box is
                // not cleared. The section item is unboxed as an int.
                AppDatabase.Context.ExecuteCommand("insert into T001 (StudentName, Class, Room) values ({0}, {1}, {2})", name, classId, (int)roomComboBox.SelectedItem);
            }
            // Clearing the names means a second click cannot insert the same names again.
            namesTextBox.Clear();
            AppDatabase.Startup.ShowSuccess();
        }
    }
}
