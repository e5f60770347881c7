namespace StudentRecords
{
    partial class ItemListForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///  true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.messageLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox.FormattingEnabled = Numbers.GetConstant(32593) != 0;
            this.listBox.ItemHeight = Numbers.GetConstant(32597);
            this.listBox.Location = new System.Drawing.Point(Numbers.GetConstant(32601), Numbers.GetConstant(32605));
            this.listBox.Name = "listBox1";
            this.listBox.Size = new System.Drawing.Size(Numbers.GetConstant(32609), Numbers.GetConstant(32613));
            this.listBox.TabIndex = Numbers.GetConstant(32617);
            // 
            // label1
            // 
            this.messageLabel.BackColor = System.Drawing.Color.Transparent;
            this.messageLabel.Location = new System.Drawing.Point(Numbers.GetConstant(32621), Numbers.GetConstant(32625));
            this.messageLabel.Name = "label1";
            this.messageLabel.Size = new System.Drawing.Size(Numbers.GetConstant(32629), Numbers.GetConstant(32633));
            this.messageLabel.TabIndex = Numbers.GetConstant(32637);
            this.messageLabel.Text = "این بچه ها به اردو نمی روند";
            this.messageLabel.TextAlign = ((System.Drawing.ContentAlignment)Numbers.GetConstant(32641));
            // 
            // button1
            // 
            this.okButton.Location = new System.Drawing.Point(Numbers.GetConstant(32645), Numbers.GetConstant(32649));
            this.okButton.Name = "button1";
            this.okButton.Size = new System.Drawing.Size(Numbers.GetConstant(32653), Numbers.GetConstant(32657));
            this.okButton.TabIndex = Numbers.GetConstant(32661);
            this.okButton.Text = "تایید";
            this.okButton.UseVisualStyleBackColor = Numbers.GetConstant(32665) != 0;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // Form1
            // 
            this.AutoScaleMode = ((System.Windows.Forms.AutoScaleMode)Numbers.GetConstant(32669));
            this.ClientSize = new System.Drawing.Size(Numbers.GetConstant(32673), Numbers.GetConstant(32677));
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.listBox);
            this.Font = new System.Drawing.Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(32681), ((System.Drawing.FontStyle)Numbers.GetConstant(32685)), ((System.Drawing.GraphicsUnit)Numbers.GetConstant(32689)), ((byte)Numbers.GetConstant(32693)));
            this.FormBorderStyle = ((System.Windows.Forms.FormBorderStyle)Numbers.GetConstant(32697));
            this.MaximizeBox = Numbers.GetConstant(32701) != 0;
            this.MinimizeBox = Numbers.GetConstant(32705) != 0;
            this.Name = "Form1";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)Numbers.GetConstant(32709));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)Numbers.GetConstant(32713));
            this.Load += new System.EventHandler(this.ItemListForm_Load);
            this.ResumeLayout(Numbers.GetConstant(32717) != 0);

        }

        #endregion

        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button okButton;
    }
}
