/*
 * A dialog that pairs a school login from one list with a school session from another and stores
 * each pair in the database. On load it fills the login list from the shared login details and
 * starts a DatabaseSession that fills the SchoolSessions dictionary. The timer polls that session
 * until it reports completion, then lists the dictionary keys and enables the group box. Each save
 * writes the selected pair through the shared startup query command and removes both entries. The
 * form closes once either list is empty.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public sealed class SchoolLoginForm : Form
    {
        private DatabaseSession session;
        /// <summary>
        /// Filled by the session's LoadSchoolLogins. Keys are shown in the second combo box, and
        /// the matching value is encrypted when a pair is saved.
        /// </summary>
        private Dictionary<string, string> SchoolSessions;
        /// <summary>
        /// Rebuilt on every save so that a combo box index can address a key and its value. This
        /// relies on the combo items having been added in the dictionary's enumeration order.
        /// </summary>
        private List<string> sessionKeys;
        private List<string> sessionValues;
        public static bool isEditable;
        private IContainer components;
        private Button btnSave;
        private ComboBox cmbLogins;
        private ComboBox cmbSchoolSessions;
        private Timer tmrSessionTimer;
        private GroupBox grpLinkSchool;
        private Label label1;
        private Label label2;

        public SchoolLoginForm()
        {
            this.InitializeComponent();
        }

        private void SchoolLoginForm_Load(object sender, EventArgs e)
        {
            isEditable = ValueLookup.GetConstant(19020) != 0;
            List<Functions.MainFunctions.LoginDetailStruct>.Enumerator enumerator = Functions.MainFunctions.LoginDetails.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    this.cmbLogins.Items.Add(current.SchoolLogin);
                }

            }
            finally
            {
                enumerator.Dispose();
            }

            // The login list must already be filled here, or setting the index would fail.
            this.cmbLogins.SelectedIndex = ValueLookup.GetConstant(19024);
            this.session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, null);
            if (this.SchoolSessions == null)
            {
                this.SchoolSessions = new Dictionary<string, string>();
            }

            // Cleared before loading so that the dictionary holds only what this session supplies.
            this.SchoolSessions.Clear();
            this.session.LoadSchoolLogins(this.SchoolSessions);
            this.tmrSessionTimer.Enabled = ValueLookup.GetConstant(19028) != 0;
        }

        private void tmrSessionTimer_Tick(object sender, EventArgs e)
        {
            // Until the session finishes, each tick returns at once and the timer keeps firing.
            if (!this.session.IsCompleted)
            {
                return;
            }

            this.tmrSessionTimer.Enabled = ValueLookup.GetConstant(19032) != 0;
            if (this.session.ErrorTypes == Functions.MainFunctions.ErrorsTypes.None)
            {
                // Sessions are listed only when their count exceeds the looked-up threshold;
                // otherwise an error message is shown.
                if (this.SchoolSessions.Count > ValueLookup.GetConstant(19036))
                {
                    foreach (KeyValuePair<string, string> current in this.SchoolSessions)
                    {
                        this.cmbSchoolSessions.Items.Add(current.Key);
                    }

                    this.cmbSchoolSessions.SelectedIndex = ValueLookup.GetConstant(19040);
                    this.grpLinkSchool.Enabled = ValueLookup.GetConstant(19044) != 0;
                }
                else
                {
                    AppDatabase.Startup.ShowError(StringTable.Resolve(14074));
                }
            }
            else
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(14151));
            }

            // Reached on every path once the session has completed, so the session is released
            // after its result has been handled.
            this.session.Dispose();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.cmbLogins.SelectedIndex;
            int index = this.cmbSchoolSessions.SelectedIndex;
            this.sessionKeys = this.SchoolSessions.Keys.ToList();
            this.sessionValues = this.SchoolSessions.Values.ToList();
            Functions.MainFunctions.LoginDetailStruct loginDetailStruct = Functions.MainFunctions.LoginDetails.Find(detail => detail.SchoolLogin == (string)this.cmbLogins.Items[selectedIndex]);
            string dataBaseName = loginDetailStruct.DataBaseName;
            // The command object is shared, so parameters from earlier queries are cleared first.
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            AppDatabase.Startup.Query.Cmd.CommandText = StringTable.Resolve(43249) + StringTable.Resolve(43312) + StringTable.Resolve(38521);
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("SchoolLogin", this.sessionKeys[index]);
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("DataBaseName", dataBaseName);
            // The session's dictionary value is stored as encrypted bytes, not as text.
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue(StringTable.Resolve(14004), AppDatabase.Hashing.EncryptToBytes(this.sessionValues[index]));
            AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            // Removing the saved pair from the dictionary and from both combo boxes keeps their
            // positions in step for the next save.
            this.SchoolSessions.Remove(this.sessionKeys[index]);
            this.cmbLogins.Items.RemoveAt(selectedIndex);
            this.cmbSchoolSessions.Items.RemoveAt(index);
            isEditable = ValueLookup.GetConstant(19072) != 0;
            // With either list empty no further pair can be formed, so the form closes; otherwise
            // the first entries are selected again.
            if (this.cmbLogins.Items.Count == 0 || this.cmbSchoolSessions.Items.Count == 0)
            {
                this.grpLinkSchool.Enabled = ValueLookup.GetConstant(19076) != 0;
                this.Close();
            }
            else
            {
                this.cmbLogins.SelectedIndex = 0;
                this.cmbSchoolSessions.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Disposing components also releases the timer, which InitializeComponent registered
        /// there.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. The group box starts disabled, so nothing can be saved until the
        /// timer tick enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnSave = new Button();
            this.cmbLogins = new ComboBox();
            this.cmbSchoolSessions = new ComboBox();
            this.tmrSessionTimer = new Timer(this.components);
            this.grpLinkSchool = new GroupBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.grpLinkSchool.SuspendLayout();
            this.SuspendLayout();
            this.btnSave.Location = new Point(11, 0x48);
            this.btnSave.Name = StringTable.Resolve(14781);
            this.btnSave.Size = new Size(0x42, 0x20);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = StringTable.Resolve(43393);
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.cmbLogins.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLogins.FormattingEnabled = true;
            this.cmbLogins.Location = new Point(0x38, 0x16);
            this.cmbLogins.Name = StringTable.Resolve(20610);
            this.cmbLogins.Size = new Size(0xbf, 0x15);
            this.cmbLogins.TabIndex = 2;
            this.cmbSchoolSessions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSchoolSessions.FormattingEnabled = true;
            this.cmbSchoolSessions.Location = new Point(0x38, 0x30);
            this.cmbSchoolSessions.Name = StringTable.Resolve(20743);
            this.cmbSchoolSessions.Size = new Size(0xbf, 0x15);
            this.cmbSchoolSessions.TabIndex = 4;
            this.tmrSessionTimer.Interval = 0xbb8;
            this.tmrSessionTimer.Tick += new EventHandler(this.tmrSessionTimer_Tick);
            this.grpLinkSchool.Controls.Add(this.label1);
            this.grpLinkSchool.Controls.Add(this.label2);
            this.grpLinkSchool.Controls.Add(this.cmbSchoolSessions);
            this.grpLinkSchool.Controls.Add(this.cmbLogins);
            this.grpLinkSchool.Controls.Add(this.btnSave);
            this.grpLinkSchool.Enabled = false;
            this.grpLinkSchool.Location = new Point(8, 0x18);
            this.grpLinkSchool.Name = StringTable.Resolve(14351);
            this.grpLinkSchool.Size = new Size(0x117, 0x68);
            this.grpLinkSchool.TabIndex = 0;
            this.grpLinkSchool.TabStop = false;
            this.grpLinkSchool.Text = StringTable.Resolve(43404);
            this.label1.Location = new Point(0x10, 0x16);
            this.label1.Name = StringTable.Resolve(15353);
            this.label1.Size = new Size(0x28, 0x13);
            this.label1.TabIndex = 1;
            this.label1.Text = StringTable.Resolve(43481);
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Location = new Point(0x10, 0x30);
            this.label2.Name = StringTable.Resolve(14574);
            this.label2.Size = new Size(0x28, 0x13);
            this.label2.TabIndex = 3;
            this.label2.Text = StringTable.Resolve(43540);
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(0x124, 0x81);
            base.Controls.Add(this.grpLinkSchool);
            this.Font = new Font(StringTable.Resolve(9686), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0xb2);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = StringTable.Resolve(43595);
            this.RightToLeft = RightToLeft.Yes;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.Resolve(43608);
            base.Load += new EventHandler(this.SchoolLoginForm_Load);
            this.grpLinkSchool.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
