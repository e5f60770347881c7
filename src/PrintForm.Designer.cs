using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Functions;
using System.Drawing.Printing;

namespace StudentRecords
{
    partial class PrintForm
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));

            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.classLabel = new System.Windows.Forms.Label();
            this.roomLabel = new System.Windows.Forms.Label();
            this.subjectLabel = new System.Windows.Forms.Label();
            this.studentLabel = new System.Windows.Forms.Label();
            this.periodLabel = new System.Windows.Forms.Label();
            this.notMasteredCheckBox = new System.Windows.Forms.CheckBox();
            this.showPeriodCheckBox = new System.Windows.Forms.CheckBox();
            this.printDirectCheckBox = new System.Windows.Forms.CheckBox();
            this.perStudentCheckBox = new System.Windows.Forms.CheckBox();
            this.studentComboBox = new System.Windows.Forms.ComboBox();
            this.allStudentsCheckBox = new System.Windows.Forms.CheckBox();
            this.btn_close = new System.Windows.Forms.Button();
            this.btn_print = new System.Windows.Forms.Button();
            this.classComboBox = new System.Windows.Forms.ComboBox();
            this.roomComboBox = new System.Windows.Forms.ComboBox();
            this.subjectComboBox = new System.Windows.Forms.ComboBox();
            this.periodComboBox = new System.Windows.Forms.ComboBox();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.classLabel);
            this.groupBox1.Controls.Add(this.roomLabel);
            this.groupBox1.Controls.Add(this.subjectLabel);
            this.groupBox1.Controls.Add(this.studentLabel);
            this.groupBox1.Controls.Add(this.periodLabel);
            this.groupBox1.Controls.Add(this.notMasteredCheckBox);
            this.groupBox1.Controls.Add(this.showPeriodCheckBox);
            this.groupBox1.Controls.Add(this.printDirectCheckBox);
            this.groupBox1.Controls.Add(this.perStudentCheckBox);
            this.groupBox1.Controls.Add(this.studentComboBox);
            this.groupBox1.Controls.Add(this.allStudentsCheckBox);
            this.groupBox1.Controls.Add(this.btn_close);
            this.groupBox1.Controls.Add(this.btn_print);
            this.groupBox1.Controls.Add(this.classComboBox);
            this.groupBox1.Controls.Add(this.roomComboBox);
            this.groupBox1.Controls.Add(this.subjectComboBox);
            this.groupBox1.Controls.Add(this.periodComboBox);
            this.groupBox1.Location = new System.Drawing.Point(Numbers.GetConstant(14140), Numbers.GetConstant(14144));
            this.groupBox1.Name = StringTable.Resolve(14351);
            this.groupBox1.Size = new System.Drawing.Size(Numbers.GetConstant(14148), Numbers.GetConstant(14152));
            this.groupBox1.TabIndex = Numbers.GetConstant(14156);
            this.groupBox1.TabStop = Numbers.GetConstant(14160) != 0;
            this.groupBox1.Text = StringTable.Resolve(37492);
            // 
            // classLabel
            // 
            this.classLabel.BackColor = System.Drawing.Color.Transparent;
            this.classLabel.Location = new System.Drawing.Point(Numbers.GetConstant(14164), Numbers.GetConstant(14168));
            this.classLabel.Name = StringTable.Resolve(32496);
            this.classLabel.Size = new System.Drawing.Size(Numbers.GetConstant(14172), Numbers.GetConstant(14176));
            this.classLabel.TabIndex = Numbers.GetConstant(14180);
            this.classLabel.Text = StringTable.Resolve(37555);
            this.classLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(14184);
            // 
            // roomLabel
            // 
            this.roomLabel.BackColor = System.Drawing.Color.Transparent;
            this.roomLabel.Location = new System.Drawing.Point(Numbers.GetConstant(14188), Numbers.GetConstant(14192));
            this.roomLabel.Name = StringTable.Resolve(14665);
            this.roomLabel.Size = new System.Drawing.Size(Numbers.GetConstant(14196), Numbers.GetConstant(14200));
            this.roomLabel.TabIndex = Numbers.GetConstant(14204);
            this.roomLabel.Text = StringTable.Resolve(37580);
            this.roomLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(14208);
            // 
            // subjectLabel
            // 
            this.subjectLabel.BackColor = System.Drawing.Color.Transparent;
            this.subjectLabel.Location = new System.Drawing.Point(Numbers.GetConstant(14212), Numbers.GetConstant(14216));
            this.subjectLabel.Name = StringTable.Resolve(14705);
            this.subjectLabel.Size = new System.Drawing.Size(Numbers.GetConstant(14220), Numbers.GetConstant(14224));
            this.subjectLabel.TabIndex = Numbers.GetConstant(14228);
            this.subjectLabel.Text = StringTable.Resolve(37605);
            this.subjectLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(14232);
            // 
            // studentLabel
            // 
            this.studentLabel.BackColor = System.Drawing.Color.Transparent;
            this.studentLabel.Location = new System.Drawing.Point(Numbers.GetConstant(14236), Numbers.GetConstant(14240));
            this.studentLabel.Name = StringTable.Resolve(15353);
            this.studentLabel.Size = new System.Drawing.Size(Numbers.GetConstant(14244), Numbers.GetConstant(14248));
            this.studentLabel.TabIndex = Numbers.GetConstant(14252);
            this.studentLabel.Text = StringTable.Resolve(37630);
            this.studentLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(14256);
            // 
            // periodLabel
            // 
            this.periodLabel.BackColor = System.Drawing.Color.Transparent;
            this.periodLabel.Location = new System.Drawing.Point(Numbers.GetConstant(14260), Numbers.GetConstant(14264));
            this.periodLabel.Name = StringTable.Resolve(14574);
            this.periodLabel.Size = new System.Drawing.Size(Numbers.GetConstant(14268), Numbers.GetConstant(14272));
            this.periodLabel.TabIndex = Numbers.GetConstant(14276);
            this.periodLabel.Text = StringTable.Resolve(37653);
            this.periodLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(14280);
            // 
            // notMasteredCheckBox
            // 
            this.notMasteredCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(14284), Numbers.GetConstant(14288));
            this.notMasteredCheckBox.Name = StringTable.Resolve(37674);
            this.notMasteredCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(14292), Numbers.GetConstant(14296));
            this.notMasteredCheckBox.TabIndex = Numbers.GetConstant(14300);
            this.notMasteredCheckBox.Text = StringTable.Resolve(37693);
            this.notMasteredCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(14304) != 0;
            // 
            // showPeriodCheckBox
            // 
            this.showPeriodCheckBox.Checked = Numbers.GetConstant(14308) != 0;
            this.showPeriodCheckBox.CheckState = (System.Windows.Forms.CheckState)Numbers.GetConstant(14312);
            this.showPeriodCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(14316), Numbers.GetConstant(14320));
            this.showPeriodCheckBox.Name = StringTable.Resolve(37734);
            this.showPeriodCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(14324), Numbers.GetConstant(14328));
            this.showPeriodCheckBox.TabIndex = Numbers.GetConstant(14332);
            this.showPeriodCheckBox.Text = StringTable.Resolve(37753);
            this.showPeriodCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(14336) != 0;
            // 
            // printDirectCheckBox
            // 
            this.printDirectCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(14340), Numbers.GetConstant(14344));
            this.printDirectCheckBox.Name = StringTable.Resolve(37796);
            this.printDirectCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(14348), Numbers.GetConstant(14352));
            this.printDirectCheckBox.TabIndex = Numbers.GetConstant(14356);
            this.printDirectCheckBox.Text = StringTable.Resolve(37815);
            this.printDirectCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(14360) != 0;
            // 
            // perStudentCheckBox
            // 
            this.perStudentCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(14364), Numbers.GetConstant(14368));
            this.perStudentCheckBox.Name = StringTable.Resolve(14813);
            this.perStudentCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(14372), Numbers.GetConstant(14376));
            this.perStudentCheckBox.TabIndex = Numbers.GetConstant(14380);
            this.perStudentCheckBox.Text = StringTable.Resolve(37876);
            this.perStudentCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(14384) != 0;
            // 
            // studentComboBox
            // 
            this.studentComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(14388);
            this.studentComboBox.FormattingEnabled = Numbers.GetConstant(14392) != 0;
            this.studentComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(14396), Numbers.GetConstant(14400));
            this.studentComboBox.Name = StringTable.Resolve(20800);
            this.studentComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(14404), Numbers.GetConstant(14408));
            this.studentComboBox.TabIndex = Numbers.GetConstant(14412);
            // 
            // allStudentsCheckBox
            // 
            this.allStudentsCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(14416), Numbers.GetConstant(14420));
            this.allStudentsCheckBox.Name = StringTable.Resolve(14587);
            this.allStudentsCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(14424), Numbers.GetConstant(14428));
            this.allStudentsCheckBox.TabIndex = Numbers.GetConstant(14432);
            this.allStudentsCheckBox.Text = StringTable.Resolve(37935);
            this.allStudentsCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(14436) != 0;
            this.allStudentsCheckBox.CheckedChanged += new System.EventHandler(this.AllStudentsCheckBoxCheckedChanged);
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(Numbers.GetConstant(14440), Numbers.GetConstant(14444));
            this.btn_close.Name = StringTable.Resolve(14534);
            this.btn_close.Size = new System.Drawing.Size(Numbers.GetConstant(14448), Numbers.GetConstant(14452));
            this.btn_close.TabIndex = Numbers.GetConstant(14456);
            this.btn_close.Text = StringTable.Resolve(37992);
            this.btn_close.UseVisualStyleBackColor = Numbers.GetConstant(14460) != 0;
            this.btn_close.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // btn_print
            // 
            this.btn_print.Location = new System.Drawing.Point(Numbers.GetConstant(14464), Numbers.GetConstant(14468));
            this.btn_print.Name = StringTable.Resolve(14781);
            this.btn_print.Size = new System.Drawing.Size(Numbers.GetConstant(14472), Numbers.GetConstant(14476));
            this.btn_print.TabIndex = Numbers.GetConstant(14480);
            this.btn_print.Text = StringTable.Resolve(38021);
            this.btn_print.UseVisualStyleBackColor = Numbers.GetConstant(14484) != 0;
            this.btn_print.Click += new System.EventHandler(this.Btn_printClick);
            // 
            // classComboBox
            // 
            this.classComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(14488);
            this.classComboBox.FormattingEnabled = Numbers.GetConstant(14492) != 0;
            this.classComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(14496), Numbers.GetConstant(14500));
            this.classComboBox.Name = StringTable.Resolve(20610);
            this.classComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(14504), Numbers.GetConstant(14508));
            this.classComboBox.TabIndex = Numbers.GetConstant(14512);
            this.classComboBox.SelectedIndexChanged += new System.EventHandler(this.ClassComboBoxSelectedIndexChanged);
            // 
            // roomComboBox
            // 
            this.roomComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(14516);
            this.roomComboBox.FormattingEnabled = Numbers.GetConstant(14520) != 0;
            this.roomComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(14524), Numbers.GetConstant(14528));
            this.roomComboBox.Name = StringTable.Resolve(20743);
            this.roomComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(14532), Numbers.GetConstant(14536));
            this.roomComboBox.TabIndex = Numbers.GetConstant(14540);
            this.roomComboBox.SelectedIndexChanged += new System.EventHandler(this.RoomComboBoxSelectedIndexChanged);
            // 
            // subjectComboBox
            // 
            this.subjectComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(14544);
            this.subjectComboBox.FormattingEnabled = Numbers.GetConstant(14548) != 0;
            this.subjectComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(14552), Numbers.GetConstant(14556));
            this.subjectComboBox.Name = StringTable.Resolve(20762);
            this.subjectComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(14560), Numbers.GetConstant(14564));
            this.subjectComboBox.TabIndex = Numbers.GetConstant(14568);
            // 
            // periodComboBox
            // 
            this.periodComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(14572);
            this.periodComboBox.FormattingEnabled = Numbers.GetConstant(14576) != 0;
            this.periodComboBox.Items.AddRange(new object[] {
            StringTable.Resolve(38048),
            StringTable.Resolve(22350),
            StringTable.Resolve(22363),
            StringTable.Resolve(22378),
            StringTable.Resolve(22393)});
            this.periodComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(14604), Numbers.GetConstant(14608));
            this.periodComboBox.Name = StringTable.Resolve(20781);
            this.periodComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(14612), Numbers.GetConstant(14616));
            this.periodComboBox.TabIndex = Numbers.GetConstant(14620);
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocument1PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(Numbers.GetConstant(14624), Numbers.GetConstant(14628));
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(Numbers.GetConstant(14632), Numbers.GetConstant(14636));
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(Numbers.GetConstant(14640), Numbers.GetConstant(14644));
            this.printPreviewDialog1.Enabled = Numbers.GetConstant(14648) != 0;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.Resolve(38061))));
            this.printPreviewDialog1.Name = StringTable.Resolve(38110);
            this.printPreviewDialog1.Visible = Numbers.GetConstant(14652) != 0;
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = Numbers.GetConstant(14656) != 0;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // PrintForm
            // 
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Numbers.GetConstant(14660);
            this.ClientSize = new System.Drawing.Size(Numbers.GetConstant(14664), Numbers.GetConstant(14668));
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetSingle(14672), (System.Drawing.FontStyle)Numbers.GetConstant(14676), (System.Drawing.GraphicsUnit)Numbers.GetConstant(14680), (byte)Numbers.GetConstant(14684));
            this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)Numbers.GetConstant(14688);
            this.Margin = new System.Windows.Forms.Padding(Numbers.GetConstant(14692));
            this.MaximizeBox = Numbers.GetConstant(14696) != 0;
            this.MinimizeBox = Numbers.GetConstant(14700) != 0;
            this.Name = StringTable.Resolve(38149);
            this.RightToLeft = (System.Windows.Forms.RightToLeft)Numbers.GetConstant(14704);
            this.StartPosition = (System.Windows.Forms.FormStartPosition)Numbers.GetConstant(14708);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintFormFormClosing);
            this.Load += new System.EventHandler(this.PrintFormLoad);
            this.groupBox1.ResumeLayout(Numbers.GetConstant(14712) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(Numbers.GetConstant(14716) != 0);
        }

        #endregion

        private GroupBox groupBox1;
        private CheckBox notMasteredCheckBox;
        private Button btn_close;
        private Button btn_print;
        private ComboBox classComboBox;
        private CheckBox perStudentCheckBox;
        private ComboBox periodComboBox;
        private ComboBox subjectComboBox;
        private PrintDocument printDocument1;
        private PrintPreviewDialog printPreviewDialog1;
        private ComboBox roomComboBox;
        private CheckBox allStudentsCheckBox;
        private ComboBox studentComboBox;
        private PrintDialog printDialog1;
        private CheckBox showPeriodCheckBox;
        private CheckBox printDirectCheckBox;
        private Label studentLabel;
        private Label subjectLabel;
        private Label periodLabel;
        private Label classLabel;
        private Label roomLabel;
        private ErrorProvider errorProvider1;
    }
}
