using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Functions;
using AutomateSystem;

namespace StudentRecords
{
    public sealed class MainForm8 : Form
    {
        private IContainer components;
        private Button button1;
        private ComboBox comboBox1;
        private ProgressBar progressBar1;
        private GroupBox groupBox1;
        private ListBox listBox1;
        private Label label1;

        public MainForm8()
        {
            InitializeComponent();
        }

        private readonly MainFunctions.Results _results = new MainFunctions.Results();
        private readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

        private void ListBox()
        {
            var files = System.IO.Directory.GetFiles("Data/Result Follow Up Student Skills", "*.cz").ToList();
            files.RemoveAll(c => c.Contains("All"));
            listBox1.Items.Clear();
            foreach (var file in files)
            {
                if (file.Contains("ResultFollowUpStudentSkills_1.cz"))
                    listBox1.Items.Add(comboBox1.Items[1]);
                if (file.Contains("ResultFollowUpStudentSkills_2.cz"))
                    listBox1.Items.Add(comboBox1.Items[2]);
                if (file.Contains("ResultFollowUpStudentSkills_3.cz"))
                    listBox1.Items.Add(comboBox1.Items[3]);
                if (file.Contains("ResultFollowUpStudentSkills_4.cz"))
                    listBox1.Items.Add(comboBox1.Items[4]);
            }
        }

        private void MainForm8Load(object sender, EventArgs e)
        {
            comboBox1.SelectedIndex = 0;
            ListBox();
        }

        private void Button1Click(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex == 0) return;
            var period = (byte)comboBox1.SelectedIndex;
            if (AppDatabase.Context.SkillsResults.Count(c => c.Result == 1 && c.Period == period) > Numbers.GetConstant(26565))
            {
                AppDatabase.Startup.ShowError(Warnings.LongResult);
                return;
            }
            if (AppDatabase.Context.SkillsResults.Count(c => (c.Result == 0 || c.Result == 1) && c.Period == period) == 0)
            {
                AppDatabase.Startup.ShowError(Warnings.NoResult);
                return;
            }
            var path = "Data/Result Follow Up Student Skills/ResultFollowUpStudentSkills_" + period + ".cz";
            if (File.Exists(path))
            {
                if (MessageBox.Show(Warnings.ReplaceFileYesNo, AppDatabase.Startup.WindowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No) return;
            }
            var count = AppDatabase.Context.ExecuteQuery<int?>("SELECT MAX(Students) " +
                                                              "FROM " +
                                                              "(SELECT COUNT (rfs.Student) AS Students " +
                                                              "FROM ResultFollowupStudentSkills AS rfs " +
                                                              "WHERE(rfs.Result = 1) AND (rfs.Period = {0}) " +
                                                              "GROUP BY rfs.Class, rfs.Subject, rfs.Item) AS A", period).FirstOrDefault() ?? 0;
            progressBar1.Maximum = count;
            progressBar1.Value = 0;

            var ex = AppDatabase.Context.ExecuteQuery<Functions.Querys.ResultDetailRow>("SELECT " +
                                                                      "  CL.Name AS ClassName" +
                                                                      ", CL.Value AS ClassValue" +
                                                                      ", SB.Name AS ItemName" +
                                                                      ", SB.Value AS ItemValue" +
                                                                      ", ST.FirstName || ' ' || ST.MidName || ' ' || ST.LastName AS StudentName" +
                                                                      ", ST.Value AS StudentValue" +
                                                                      ", IT.Name AS SkillName" +
                                                                      ", IT.Value AS SkillValue" +
                                                                      ", IT.Note AS SkillNote" +
                                                                      ", rfss.Result " +
                                                                      "FROM ResultFollowupStudentSkills AS rfss " +
                                                                      "INNER JOIN ItemSkills AS IT ON(IT.Subject = rfss.Subject) AND(IT.Id = rfss.Skill) " +
                                                                      "INNER JOIN Students AS ST ON rfss.Student = ST.Value " +
                                                                      "INNER JOIN Classes AS CL ON rfss.Class = CL.Value " +
                                                                      "INNER JOIN Subjects AS SB ON(SB.Class = CL.Value) AND(rfss.Subject = SB.Value) " +
                                                                      "WHERE(rfss.Result = 1) AND(rfss.Period = {0}) " +
                                                                      "ORDER BY CL.FzParent, CL.Fz, SB.FzParent, SB.Fz, rfss.Subject, rfss.Skill", period);

            button1.Enabled = false;
            _results.Reset();
            foreach (var rs in ex)
            {
                if (progressBar1.Value < progressBar1.Maximum)
                    progressBar1.Value += 1;
                Application.DoEvents();

                var className = rs.ClassName;
                var classValue = rs.ClassValue;
                var itemName = rs.ItemName;
                var itemValue = rs.ItemValue;
                var studentName = rs.StudentName;
                var studentValue = rs.StudentValue;
                var skillName = rs.SkillName;
                var skillValue = rs.SkillValue;
                var skillNote = rs.SkillNote;
                var result = (byte)rs.Result;

                if (_results.ResultsInClasses.Count == 0)
                {
                    _results.ResultsInClasses.Add(new MainFunctions.ResultsInClass());
                    _results.ResultsInClasses[_results.MainPos].ClassName = className;
                    _results.ResultsInClasses[_results.MainPos].ClassValue = classValue;
                }
                if (_results.ResultsInClasses.Count != 0)
                {
                    if (className != _results.ResultsInClasses[_results.MainPos].ClassName)
                    {
                        _results.ItemPos = 0;
                        _results.MainPos += 1;
                        _results.ResultsInClasses.Add(new MainFunctions.ResultsInClass());
                        _results.ResultsInClasses[_results.MainPos].ClassName = className;
                        _results.ResultsInClasses[_results.MainPos].ClassValue = classValue;
                    }
                }

                if (_results.ResultsInClasses[_results.MainPos].ItemResults.Count == 0)
                {
                    _results.ResultsInClasses[_results.MainPos].ItemResults.Add(new MainFunctions.ItemResult());
                    _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName = itemName;
                    _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue = itemValue;
                }
                if (_results.ResultsInClasses[_results.MainPos].ItemResults.Count != 0)
                {
                    if (itemName != _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName ||
                        itemValue != _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue)
                    {
                        _results.ItemPos += 1;
                        _results.ResultsInClasses[_results.MainPos].ItemResults.Add(new MainFunctions.ItemResult());
                        _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName = itemName;
                        _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue = itemValue;
                    }
                }

                _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].StudentResults.Add(new MainFunctions.StudentResult(studentName, studentValue, skillName, skillValue, skillNote, result));
                _results.Count += 1;
            }
            _results.Sections = AppDatabase.Startup.ClassSections;
            _results.Period = period;
            _results.ExportTypeFailures = Numbers.GetConstant(26637) != 0;

            FileStream file = null;
            try
            {
                file = File.Open(path, FileMode.Create);
                _binaryFormatter.Serialize(file, _results);
                file.Close();
                ListBox();
                AppDatabase.Startup.ShowSuccess();
            }
            catch
            {
                if (file != null) file.Dispose();
                AppDatabase.Startup.ShowError(Warnings.DefectFile);
            }
            button1.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            button1 = new Button();
            comboBox1 = new ComboBox();
            progressBar1 = new ProgressBar();
            groupBox1 = new GroupBox();
            label1 = new Label();
            listBox1 = new ListBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new Point(Numbers.GetConstant(26645), Numbers.GetConstant(26649));
            button1.Name = StringTable.Resolve(14781);
            button1.Size = new Size(Numbers.GetConstant(26653), Numbers.GetConstant(26657));
            button1.TabIndex = Numbers.GetConstant(26661);
            button1.Text = StringTable.Resolve(64331);
            button1.UseVisualStyleBackColor = true;
            button1.Click += Button1Click;
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[]
            {
                StringTable.Resolve(22329),
                StringTable.Resolve(20629),
                StringTable.Resolve(20656),
                StringTable.Resolve(20685),
                StringTable.Resolve(20714)
            });
            comboBox1.Location = new Point(Numbers.GetConstant(26701), Numbers.GetConstant(26705));
            comboBox1.Name = StringTable.Resolve(20610);
            comboBox1.Size = new Size(Numbers.GetConstant(26709), Numbers.GetConstant(26713));
            comboBox1.TabIndex = Numbers.GetConstant(26717);
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(Numbers.GetConstant(26721), Numbers.GetConstant(26725));
            progressBar1.Name = StringTable.Resolve(43180);
            progressBar1.Size = new Size(Numbers.GetConstant(26729), Numbers.GetConstant(26733));
            progressBar1.TabIndex = Numbers.GetConstant(26737);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(listBox1);
            groupBox1.Controls.Add(comboBox1);
            groupBox1.Controls.Add(button1);
            groupBox1.Location = new Point(Numbers.GetConstant(26741), Numbers.GetConstant(26745));
            groupBox1.Name = StringTable.Resolve(14351);
            groupBox1.Size = new Size(Numbers.GetConstant(26749), Numbers.GetConstant(26753));
            groupBox1.TabIndex = Numbers.GetConstant(26757);
            groupBox1.TabStop = false;
            // 
            // label1
            // 
            label1.BackColor = Color.Transparent;
            label1.Location = new Point(Numbers.GetConstant(26765), Numbers.GetConstant(26769));
            label1.Name = StringTable.Resolve(14574);
            label1.Size = new Size(Numbers.GetConstant(26773), Numbers.GetConstant(26777));
            label1.TabIndex = Numbers.GetConstant(26781);
            label1.Text = StringTable.Resolve(64352);
            label1.TextAlign = (ContentAlignment)Numbers.GetConstant(26785);
            // 
            // listBox1
            // 
            listBox1.FormattingEnabled = true;
            listBox1.ItemHeight = Numbers.GetConstant(26793);
            listBox1.Location = new Point(Numbers.GetConstant(26797), Numbers.GetConstant(26801));
            listBox1.Name = StringTable.Resolve(14517);
            listBox1.SelectionMode = (SelectionMode)Numbers.GetConstant(26805);
            listBox1.Size = new Size(Numbers.GetConstant(26809), Numbers.GetConstant(26813));
            listBox1.TabIndex = Numbers.GetConstant(26817);
            // 
            // MainForm8
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(Numbers.GetConstant(26825), Numbers.GetConstant(26829));
            Controls.Add(groupBox1);
            Controls.Add(progressBar1);
            Font = new Font(StringTable.Resolve(9686), Numbers.GetSingle(26833), (FontStyle)Numbers.GetConstant(26837), GraphicsUnit.Point, (byte)Numbers.GetConstant(26845));
            FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(26849);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.Resolve(64389);
            RightToLeft = RightToLeft.Yes;
            StartPosition = (FormStartPosition)Numbers.GetConstant(26865);
            Text = StringTable.Resolve(64402);
            Load += MainForm8Load;
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
