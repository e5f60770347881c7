/*
 * Lets the user pick one school from a drop-down list filled by
 * AppDatabase.Startup.FillSchoolCombo. The choice is recorded as a position in that list, in
 * MainFunctions.CurSchool. The list is filled at the end of the constructor, after the control is
 * set up. Cancel or Esc closes the dialog without touching CurSchool.
 */
namespace StudentRecords
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>At start, when several schools are registered: the school to open (CurSchool).</summary>
    public class SchoolSelectForm : Form
    {
        private readonly ComboBox schoolComboBox = new ComboBox();

        public SchoolSelectForm()
        {
            Label label = new Label { Text = "اختر المدرسة:", Location = new Point(250, 15), Size = new Size(110, 20) };
            // DropDownList allows only a listed school to be chosen, with no typed text.
            schoolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            schoolComboBox.Location = new Point(20, 12);
            schoolComboBox.Size = new Size(220, 21);
            Button okButton = new Button { Text = "موافق", Location = new Point(155, 50), Size = new Size(85, 25) };
            Button cancelButton = new Button { Text = "إلغاء", Location = new Point(20, 50), Size = new Size(85, 25) };
            okButton.Click += OkButton_Click;
            cancelButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { label, schoolComboBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(370, 90);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "المدارس";
            AppDatabase.Startup.FillSchoolCombo(schoolComboBox);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The position in the list is stored, not the school's text. When no item is selected,
            // SelectedIndex is -1, and that value is stored.
            Functions.MainFunctions.CurSchool = schoolComboBox.SelectedIndex;
            Close();
        }
    }
}
