/*
 * Lets a user who knows the stored login change it: they type the current user name and password,
 * optionally a new name and password, and tick an access checkbox. On Load the checkbox is set
 * from AppDatabase.Startup.SignatureValid. Accept validates the fields in order, decrypts the
 * stored credentials and compares them, then writes the result through UpdateSignature and closes.
 * Cancel closes without saving.
 */
namespace StudentRecords
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class LoginForm4 : Form
    {
        private IContainer components;
        private TextBox txtPasswordAdd;
        private Label lblPasswordAdd;
        private GroupBox grpUser;
        private TextBox txtUserNameAdd;
        private Label lblUserNameAdd;
        private Button btnCancel;
        private Button btnAccept;
        private TextBox txtPassword;
        private TextBox txtUserName;
        private Label lblPassword;
        private Label lblUserName;
        private CheckBox chkFullAccess;

        public LoginForm4()
        {
            this.InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Shared Enter handler for all four text boxes, so typing into a box replaces its whole
        /// content.
        /// </summary>
        private void TextBox_Enter(object sender, EventArgs e)
        {
            ((TextBox) sender).SelectAll();
        }

        /// <summary>
        /// Each check that fails shows its own message, moves focus to the box at fault and leaves
        /// the form open, so only the first problem is reported per click.
        /// </summary>
        private void btnAccept_Click(object sender, EventArgs e)
        {
            string userName = this.txtUserName.Text;
            string password = this.txtPassword.Text;
            string usernameAdd = this.txtUserNameAdd.Text;
            string passwordAdd = this.txtPasswordAdd.Text;
            if (string.IsNullOrEmpty(userName))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(96656));
                this.txtUserName.Focus();
            }
            else if (string.IsNullOrEmpty(password))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(96745));
                this.txtPassword.Focus();
            }
            else
            {
                // An empty new name is allowed only while the checkbox still matches
                // SignatureValid; for example, with SignatureValid true and the box unchecked, an
                // empty new name is rejected here.
                if (string.IsNullOrEmpty(usernameAdd))
                {
                    bool sameAccess = this.chkFullAccess.Checked == AppDatabase.Startup.SignatureValid;
                    if (!sameAccess)
                    {
                        AppDatabase.Startup.ShowError(StringTable.Resolve(96834));
                        this.txtUserNameAdd.Focus();
                        return;
                    }
                }
                if (string.IsNullOrEmpty(passwordAdd))
                {
                    bool sameAccess = this.chkFullAccess.Checked == AppDatabase.Startup.SignatureValid;
                    if (!sameAccess)
                    {
                        AppDatabase.Startup.ShowError(StringTable.Resolve(96911));
                        this.txtPasswordAdd.Focus();
                        return;
                    }
                }
                // Stored values are byte arrays turned into Base64 text before Hashing.Decrypt;
                // the string comparison below is ordinal and case-sensitive.
                string authenticateUsername = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(AppDatabase.Startup.ProtectedData), null);
                string authenticatePassword = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(AppDatabase.Startup.KeyMaterial), null);
                if ((authenticateUsername != userName) || (authenticatePassword != password))
                {
                    // A wrong name and a wrong password give the same message, and focus returns
                    // to the name box either way.
                    AppDatabase.Startup.ShowError(StringTable.Resolve(96986));
                    this.txtUserName.Focus();
                }
                else
                {
                    // A changed access level saves the new login and password; an unchanged one
                    // saves the new login and password where given, else the confirmed current ones,
                    // with the same access.
                    bool sameAccess = this.chkFullAccess.Checked == AppDatabase.Startup.SignatureValid;
                    if (!sameAccess)
                    {
                        // Reached only with both new fields filled, since the earlier checks
                        // return when access changed and either one is empty.
                        bool saved = AppDatabase.Startup.UpdateSignature(usernameAdd, passwordAdd, (this.chkFullAccess.Checked ? 1 : 0) == Numbers.GetConstant(39769));
                    }
                    else
                    {
                        bool saved = AppDatabase.Startup.UpdateSignature(string.IsNullOrEmpty(usernameAdd) ? userName : usernameAdd, string.IsNullOrEmpty(passwordAdd) ? password : passwordAdd, (this.chkFullAccess.Checked ? 1 : 0) == Numbers.GetConstant(39773));
                    }
                    AppDatabase.Startup.ShowSuccess();
                    base.Close();
                }
            }
        }

        private void LoginForm4_Load(object sender, EventArgs e)
        {
            // SignatureValid is turned into 0 or 1 before the comparison, matching how the Accept
            // handler encodes the checkbox.
            this.chkFullAccess.Checked = (AppDatabase.Startup.SignatureValid ? 1 : 0) == Numbers.GetConstant(39777);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all controls inside one group box on a fixed, right-to-left form. Hex values are
        /// pixel positions and sizes. The four text boxes share the Enter handler, and the Load
        /// handler is attached last.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPasswordAdd = new TextBox();
            this.lblPasswordAdd = new Label();
            this.grpUser = new GroupBox();
            this.chkFullAccess = new CheckBox();
            this.txtUserNameAdd = new TextBox();
            this.lblUserNameAdd = new Label();
            this.btnCancel = new Button();
            this.btnAccept = new Button();
            this.txtPassword = new TextBox();
            this.txtUserName = new TextBox();
            this.lblPassword = new Label();
            this.lblUserName = new Label();
            this.grpUser.SuspendLayout();
            base.SuspendLayout();
            this.txtPasswordAdd.ForeColor = Color.Black;
            this.txtPasswordAdd.Location = new Point(0x6c, 0xe0);
            this.txtPasswordAdd.MaxLength = 50;
            this.txtPasswordAdd.Name = "txtPwd_add";
            this.txtPasswordAdd.PasswordChar = '●';
            this.txtPasswordAdd.Size = new Size(0x98, 0x17);
            this.txtPasswordAdd.TabIndex = 2;
            this.txtPasswordAdd.Enter += new EventHandler(this.TextBox_Enter);
            this.lblPasswordAdd.ForeColor = Color.Black;
            this.lblPasswordAdd.Location = new Point(11, 0xe2);
            this.lblPasswordAdd.Name = "lblPwd_add";
            this.lblPasswordAdd.Size = new Size(0x5f, 20);
            this.lblPasswordAdd.TabIndex = 3;
            this.lblPasswordAdd.Text = "کلمه عبور";
            this.lblPasswordAdd.TextAlign = ContentAlignment.MiddleCenter;
            this.grpUser.Controls.Add(this.chkFullAccess);
            this.grpUser.Controls.Add(this.txtPasswordAdd);
            this.grpUser.Controls.Add(this.lblPasswordAdd);
            this.grpUser.Controls.Add(this.txtUserNameAdd);
            this.grpUser.Controls.Add(this.lblUserNameAdd);
            this.grpUser.Controls.Add(this.btnCancel);
            this.grpUser.Controls.Add(this.btnAccept);
            this.grpUser.Controls.Add(this.txtPassword);
            this.grpUser.Controls.Add(this.txtUserName);
            this.grpUser.Controls.Add(this.lblPassword);
            this.grpUser.Controls.Add(this.lblUserName);
            this.grpUser.ForeColor = Color.MidnightBlue;
            this.grpUser.Location = new Point(12, 8);
            this.grpUser.Name = "groupBox1";
            this.grpUser.Size = new Size(260, 0x10e);
            this.grpUser.TabIndex = 1;
            this.grpUser.TabStop = false;
            this.grpUser.Text = "مشخصات کاربر جدید و سطع دسترسی";
            this.chkFullAccess.Location = new Point(0x9c, 250);
            this.chkFullAccess.Name = "chkAccess";
            this.chkFullAccess.Size = new Size(0x9c, 0x1a);
            this.chkFullAccess.TabIndex = 10;
            this.chkFullAccess.Text = "دسترسی کامل";
            this.chkFullAccess.UseVisualStyleBackColor = true;
            this.txtUserNameAdd.ForeColor = Color.Black;
            this.txtUserNameAdd.Location = new Point(0x6c, 0xa4);
            this.txtUserNameAdd.MaxLength = 50;
            this.txtUserNameAdd.Name = "txtNew_add";
            this.txtUserNameAdd.Size = new Size(0x98, 0x17);
            this.txtUserNameAdd.TabIndex = 1;
            this.txtUserNameAdd.Enter += new EventHandler(this.TextBox_Enter);
            this.lblUserNameAdd.ForeColor = Color.Black;
            this.lblUserNameAdd.Location = new Point(11, 0xa6);
            this.lblUserNameAdd.Name = "label4";
            this.lblUserNameAdd.Size = new Size(0x5f, 0x13);
            this.lblUserNameAdd.TabIndex = 9;
            this.lblUserNameAdd.Text = "نام کاربر جدید";
            this.lblUserNameAdd.TextAlign = ContentAlignment.MiddleCenter;
            this.btnCancel.ForeColor = Color.Black;
            this.btnCancel.Location = new Point(0x7a, 0xfa);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x56, 0x1d);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "انصراف";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnAccept.ForeColor = Color.Black;
            this.btnAccept.Location = new Point(0x1a, 0xfa);
            this.btnAccept.Name = "btnAccept_add";
            this.btnAccept.Size = new Size(0x56, 0x1d);
            this.btnAccept.TabIndex = 6;
            this.btnAccept.Text = "ثبت";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new EventHandler(this.btnAccept_Click);
            this.txtPassword.ForeColor = Color.Black;
            this.txtPassword.Location = new Point(0x6c, 0x6d);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPwd";
            this.txtPassword.PasswordChar = '●';
            this.txtPassword.Size = new Size(0x98, 0x17);
            this.txtPassword.TabIndex = 0;
            this.txtPassword.Enter += new EventHandler(this.TextBox_Enter);
            this.txtUserName.ForeColor = Color.Black;
            this.txtUserName.Location = new Point(0x6c, 0x37);
            this.txtUserName.MaxLength = 50;
            this.txtUserName.Name = "txtUser";
            this.txtUserName.Size = new Size(0x98, 0x17);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Enter += new EventHandler(this.TextBox_Enter);
            this.lblPassword.ForeColor = Color.Black;
            this.lblPassword.Location = new Point(11, 0x6f);
            this.lblPassword.Name = "label1";
            this.lblPassword.Size = new Size(0x5f, 0x19);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "کلمه عبور";
            this.lblPassword.TextAlign = ContentAlignment.MiddleCenter;
            this.lblUserName.ForeColor = Color.Black;
            this.lblUserName.Location = new Point(11, 0x35);
            this.lblUserName.Name = "lblName";
            this.lblUserName.Size = new Size(0x5f, 0x13);
            this.lblUserName.TabIndex = 0;
            this.lblUserName.Text = "نام کاربری";
            this.lblUserName.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.ClientSize = new Size(0x114, 0x12e);
            base.Controls.Add(this.grpUser);
            this.Font = new Font("B Zar", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0xb2);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "AccountInformation";
            this.RightToLeft = RightToLeft.Yes;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "حسابرسی";
            base.Load += new EventHandler(this.LoginForm4_Load);
            this.grpUser.ResumeLayout(false);
            this.grpUser.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
