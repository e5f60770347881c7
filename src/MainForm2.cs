namespace StudentRecords {
    public sealed class MainForm2 : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox loginGroupBox;
        private System.Windows.Forms.ComboBox loginTypeComboBox;
        private System.Windows.Forms.Button loginButton;
        public MainForm2() {
            InitializeComponent();
        }
        /// <summary>
        /// Index 0 opens the school login dialog; any other index, including -1 when nothing is
        /// selected, opens the manager login. ShowDialog blocks until the dialog closes, and a
        /// modal form is not disposed on close, so each one is disposed here.
        /// </summary>
        private void LoginButton_Click(object sender, System.EventArgs e) {
            if (loginTypeComboBox.SelectedIndex == 0) {
                SchoolLoginForm2 schoolLogin = new SchoolLoginForm2();
                schoolLogin.ShowDialog();
                schoolLogin.Dispose();
            } else {
                LoginManagerForm managerLogin = new LoginManagerForm();
                managerLogin.ShowDialog();
                managerLogin.Dispose();
            }
        }
        /// <summary>
        /// This handler sees the key first because KeyPreview is set, even when another control has
        /// focus. Enter arrives as '\r'.
        /// </summary>
        private void MainForm2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                loginButton.PerformClick();
            }
        }
        private void MainForm2_Load(object sender, System.EventArgs e) {
            // Preselects the second item, so pressing Enter straight away opens the manager login.
            loginTypeComboBox.SelectedIndex = 1;
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.loginGroupBox = new System.Windows.Forms.GroupBox();
            this.loginTypeComboBox = new System.Windows.Forms.ComboBox();
            this.loginButton = new System.Windows.Forms.Button();
            this.loginGroupBox.SuspendLayout();
            this.SuspendLayout();
            this.loginGroupBox.Controls.Add(this.loginTypeComboBox);
            this.loginGroupBox.Controls.Add(this.loginButton);
            this.loginGroupBox.Location = new System.Drawing.Point(14, 12);
            this.loginGroupBox.Name = StringTable.Resolve(14351);
            this.loginGroupBox.Size = new System.Drawing.Size(618, 511);
            this.loginGroupBox.TabIndex = 0;
            this.loginGroupBox.TabStop = false;
            this.loginTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.loginTypeComboBox.FormattingEnabled = true;
            this.loginTypeComboBox.Items.AddRange(new object[] {
            StringTable.Resolve(57696),
            StringTable.Resolve(57719)});
            this.loginTypeComboBox.Location = new System.Drawing.Point(26, 26);
            this.loginTypeComboBox.Name = StringTable.Resolve(20610);
            this.loginTypeComboBox.Size = new System.Drawing.Size(112, 406);
            this.loginTypeComboBox.TabIndex = 1;
            this.loginButton.Location = new System.Drawing.Point(152, 26);
            this.loginButton.Name = StringTable.Resolve(14781);
            this.loginButton.Size = new System.Drawing.Size(106, 21);
            this.loginButton.TabIndex = 0;
            this.loginButton.Text = StringTable.Resolve(57738);
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new System.EventHandler(this.LoginButton_Click);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 400);
            this.Controls.Add(this.loginGroupBox);
            this.Font = new System.Drawing.Font(StringTable.Resolve(9686), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Resolve(57757);
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.Resolve(57770);
            this.Load += new System.EventHandler(this.MainForm2_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm2_KeyPress);
            this.loginGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
