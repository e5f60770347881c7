/*
 * Edits the automatic-backup settings. On load, the check box and count box are filled from
 * MainFunctions.MustBackup and CountBackup. On save, the values go back to those fields and to the
 * Config row with Id 1, through the shared AppDatabase.Startup.Query command. The check box
 * decides whether the count box can be edited, and key filtering keeps that box to digits. A
 * separate button asks for a file path and writes a backup there straight away through
 * BackupManager.
 */
using Functions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace StudentRecords
{
    /// <summary>
    /// Settings dialog for automatic backups.
    /// </summary>
    public sealed class BackupForm2 : Form
    {
        /// <summary>
        /// Matched against each single typed character in tbCountBackup_KeyPress.
        /// </summary>
        const string OnlyDigits = "[0-9]";

        private IContainer components;
        private ErrorProvider errorProvider;
        private Button btnSave;
        private Button btnCancel;
        private GroupBox groupBox;
        private CheckBox cbBackup;
        private TextBox tbCountBackup;
        private Label lblCountBackup;
        private Button btnChooseStorage;
        /// <summary>
        /// Created with the form and reused for every storage choice; it is not added to
        /// components, so FormClosing disposes it.
        /// </summary>
        private SaveFileDialog saveFileDialog = new SaveFileDialog();

        public BackupForm2()
        {
            InitializeComponent();
        }

        private void BackupForm2_Load(object sender, EventArgs e)
        {
            cbBackup.Checked = MainFunctions.MustBackup;
            tbCountBackup.Text = MainFunctions.CountBackup.ToString(CultureInfo.InvariantCulture);
            // If the check box is already unchecked, setting Checked to false raises no
            // CheckedChanged, so the enabled state is set here directly.
            tbCountBackup.Enabled = cbBackup.Checked;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // With backups turned off the count field is neither validated nor written; only EndBackup=1 is stored.
            if (!cbBackup.Checked)
            {
                AppDatabase.Startup.Query.Cmd.CommandText = "update Config set EndBackup=1 where Id=1";
                AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
                MainFunctions.MustBackup = false;
                Close();
                return;
            }

            if (string.IsNullOrEmpty(tbCountBackup.Text))
            {
                // An empty box falls back to 3 copies, and the text is updated so the saved value
                // is visible.
                tbCountBackup.Text = "3";
            }
            byte count;
            // MaxLength 3 still allows values above the byte range. For example, "300" fails
            // TryParse and shows the error while the form stays open, and "255" passes.
            if (!byte.TryParse(tbCountBackup.Text, out count) || count < 0)
            {
                AppDatabase.Startup.ShowError("Неверное количество резервных копий");
                tbCountBackup.Focus();
                return;
            }

            MainFunctions.MustBackup = cbBackup.Checked;
            // EndBackup holds the inverse of MustBackup: 0 when backups are on and 1 when they are
            // off, the same as the early branch.
            byte endBackup = 1;
            if (MainFunctions.MustBackup)
            {
                endBackup = 0;
            }
            MainFunctions.CountBackup = count;
            // The shared command is reused by replacing its text before each execution.
            AppDatabase.Startup.Query.Cmd.CommandText = "update Config set EndBackup=" + endBackup + ",CountBackup=" + count + " where Id=1";
            AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            Close();
        }

        private void tbCountBackup_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            // Control keys such as Backspace pass, so typed digits can be deleted.
            if (!char.IsControl(c) && !Regex.IsMatch(c.ToString(CultureInfo.InvariantCulture), OnlyDigits))
            {
                e.Handled = true;
            }
        }

        private void cbBackup_CheckedChanged(object sender, EventArgs e)
        {
            tbCountBackup.Enabled = cbBackup.Checked;
        }

        private void btnChooseStorage_Click(object sender, EventArgs e)
        {
            DialogResult result = saveFileDialog.ShowDialog();
            if (result != DialogResult.OK || string.IsNullOrEmpty(saveFileDialog.FileName)) return;
            // Paths shorter than six characters are ignored. For example, "C:\x\copy" becomes
            // "C:\x\copy.s3db", and a name ending exactly in ".s3db" is kept; the comparison is
            // case-sensitive.
            int length = saveFileDialog.FileName.Length;
            if (length < 6) return;
            string fileName = saveFileDialog.FileName.Substring(length - 5, 5) == ".s3db" ? saveFileDialog.FileName : saveFileDialog.FileName + ".s3db";
            // Only when TryToDeleteFile returns true is the backup written to the chosen path;
            // otherwise an error is shown and nothing is written.
            if (MainFunctions.TryToDeleteFile(fileName))
            {
                BackupManager.CreateBackup(true, fileName);
                return;
            }
            AppDatabase.Startup.ShowError("Файл, который вы выбрали как резервную копию, не может быть перезаписан, возможно он занят другим приложением.");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BackupForm2_FormClosing(object sender, FormClosingEventArgs e)
        {
            saveFileDialog.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended until every control is configured, and control names and captions
        /// come from StringTable.Resolve.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            errorProvider = new ErrorProvider(components);
            btnSave = new Button();
            btnCancel = new Button();
            groupBox = new GroupBox();
            btnChooseStorage = new Button();
            cbBackup = new CheckBox();
            tbCountBackup = new TextBox();
            lblCountBackup = new Label();
            ((ISupportInitialize)errorProvider).BeginInit();
            groupBox.SuspendLayout();
            SuspendLayout();
            errorProvider.ContainerControl = this;
            btnSave.Location = new Point(152, 160);
            btnSave.Name = StringTable.Resolve(14781);
            btnSave.Size = new Size(90, 27);
            btnSave.TabIndex = 1;
            btnSave.Text = StringTable.Resolve(20819);
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            btnCancel.Location = new Point(248, 160);
            btnCancel.Name = StringTable.Resolve(14534);
            btnCancel.Size = new Size(90, 27);
            btnCancel.TabIndex = 2;
            btnCancel.Text = StringTable.Resolve(20834);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            groupBox.Controls.Add(btnChooseStorage);
            groupBox.Controls.Add(cbBackup);
            groupBox.Controls.Add(tbCountBackup);
            groupBox.Controls.Add(lblCountBackup);
            groupBox.Location = new Point(12, 12);
            groupBox.Name = StringTable.Resolve(14433);
            groupBox.Size = new Size(326, 140);
            groupBox.TabIndex = 0;
            groupBox.TabStop = false;
            groupBox.Text = StringTable.Resolve(35845);
            btnChooseStorage.Location = new Point(16, 100);
            btnChooseStorage.Name = StringTable.Resolve(14502);
            btnChooseStorage.Size = new Size(294, 27);
            btnChooseStorage.TabIndex = 3;
            btnChooseStorage.Text = StringTable.Resolve(35910);
            btnChooseStorage.UseVisualStyleBackColor = true;
            btnChooseStorage.Click += new EventHandler(btnChooseStorage_Click);
            cbBackup.Font = new Font(StringTable.Resolve(9686), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            cbBackup.Location = new Point(16, 28);
            cbBackup.Name = StringTable.Resolve(14813);
            cbBackup.Size = new Size(294, 24);
            cbBackup.TabIndex = 0;
            cbBackup.Text = StringTable.Resolve(35931);
            cbBackup.UseVisualStyleBackColor = true;
            cbBackup.CheckedChanged += new EventHandler(cbBackup_CheckedChanged);
            tbCountBackup.Location = new Point(250, 64);
            tbCountBackup.MaxLength = 3;
            tbCountBackup.Name = StringTable.Resolve(36006);
            tbCountBackup.Size = new Size(60, 22);
            tbCountBackup.TabIndex = 2;
            tbCountBackup.TextAlign = HorizontalAlignment.Center;
            tbCountBackup.KeyPress += new KeyPressEventHandler(tbCountBackup_KeyPress);
            lblCountBackup.BackColor = Color.Transparent;
            lblCountBackup.Font = new Font(StringTable.Resolve(9686), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            lblCountBackup.Location = new Point(16, 64);
            lblCountBackup.Name = StringTable.Resolve(32509);
            lblCountBackup.Size = new Size(228, 22);
            lblCountBackup.TabIndex = 1;
            lblCountBackup.Text = StringTable.Resolve(36023);
            lblCountBackup.TextAlign = ContentAlignment.MiddleRight;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Control;
            ClientSize = new Size(350, 199);
            Controls.Add(groupBox);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Font = new Font(StringTable.Resolve(9686), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.Resolve(36064);
            RightToLeft = RightToLeft.No;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.Resolve(36075);
            FormClosing += new FormClosingEventHandler(BackupForm2_FormClosing);
            Load += new EventHandler(BackupForm2_Load);
            ((ISupportInitialize)errorProvider).EndInit();
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
