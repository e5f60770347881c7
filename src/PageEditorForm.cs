/*
 * Edits the two program options kept in the Options table: whether the administrator password is
 * asked, and the school system server address. The constructor loads the check box and text box
 * from the in-memory AppDatabase.AppSettings values, not from the table. Saving writes both
 * columns with one parameterized update that has no where clause, so every row of Options gets
 * them. It then copies the same values into AppSettings, so the rest of the program sees them
 * without reading the table again. Cancel or Esc closes without writing anything.
 */
namespace StudentRecords
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// File › Properties: the program's options in the settings database (table Options), that is the
    /// password asked before the server and settings jobs (AppSettings.Enabled) and the address of the
    /// ministry's school system (AppSettings.Value).
    /// </summary>
    public class PageEditorForm : Form
    {
        private readonly CheckBox passwordCheckBox = new CheckBox();
        private readonly TextBox addressTextBox = new TextBox();

        public PageEditorForm()
        {
            passwordCheckBox.Text = "طلب كلمة مرور المدير قبل عمليات الخادم والإعدادات";
            passwordCheckBox.Location = new Point(20, 15);
            passwordCheckBox.Size = new Size(390, 22);
            passwordCheckBox.Checked = AppDatabase.AppSettings.Enabled;
            Label label = new Label { Text = "عنوان خادم النظام المدرسي:", Location = new Point(250, 50), Size = new Size(160, 20) };
            addressTextBox.Location = new Point(20, 48);
            addressTextBox.Size = new Size(225, 21);
            // The address is typed left to right, although the form is laid out right to left, so
            // a host name or address reads in its normal order.
            addressTextBox.RightToLeft = RightToLeft.No;
            addressTextBox.Text = AppDatabase.AppSettings.Value;
            Button saveButton = new Button { Text = "حفظ", Location = new Point(160, 85), Size = new Size(85, 25) };
            Button cancelButton = new Button { Text = "إلغاء", Location = new Point(20, 85), Size = new Size(85, 25) };
            saveButton.Click += SaveButton_Click;
            cancelButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { passwordCheckBox, label, addressTextBox, saveButton, cancelButton });
            // Enter runs the save handler, and Esc runs the cancel button, which closes the
            // dialog.
            AcceptButton = saveButton;
            CancelButton = cancelButton;
            ClientSize = new Size(430, 125);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "خصائص البرنامج";
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Trimming makes an address of only spaces count as empty, and the trimmed text is the
            // one stored.
            string address = addressTextBox.Text.Trim();
            if (address.Length == 0)
            {
                AppDatabase.Startup.ShowError("يرجى إدخال عنوان الخادم.");
                addressTextBox.Focus();
                return;
            }
            // The command object is shared through AppDatabase.Startup.Query, so parameters left
            // by earlier use are removed before this update adds its own. They are removed again
            // after it runs.
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            AppDatabase.Startup.Query.Cmd.CommandText = "update Options set CheckPassword = :CheckPassword, ServerAddress = :ServerAddress";
            // The flag is stored as the integer 1 or 0.
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("CheckPassword", passwordCheckBox.Checked ? 1 : 0);
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("ServerAddress", address);
            // If this throws, the lines below do not run, so AppSettings keeps its old values and
            // the dialog stays open.
            AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            AppDatabase.AppSettings.Enabled = passwordCheckBox.Checked;
            AppDatabase.AppSettings.Value = address;
            AppDatabase.Startup.ShowSuccess();
            Close();
        }
    }
}
