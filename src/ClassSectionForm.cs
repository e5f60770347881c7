/*
 * Lets the user choose one section for each of up to six classes of the current school, then saves
 * the choices. The Load handler opens a DatabaseSession with the configured credentials and the
 * current school's Navigate value, asks it to fill classes, and sets loadTimer running. Each tick
 * waits for the session's IsCompleted, then writes class names into the labels, fills the combo
 * boxes with section names and enables saveButton. Saving copies the chosen pairs into the shared
 * AppDatabase.Startup.ClassSections dictionary, empties a table and writes one row per loaded
 * class. Closing the form disposes the session.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using StudentRecords;
using Functions;

namespace StudentRecords
{
	public sealed class ClassSectionForm : Form
	{
		/// <summary>
		/// Created in the Load handler and disposed in FormClosing. The tick handler polls its
		/// IsCompleted before it reads classes.
		/// </summary>
		DatabaseSession session;
		/// <summary>
		/// Filled by session.LoadClasses. Its order decides which class each label and combo box
		/// shows, and the save loop reads it in the same order as the selected indexes.
		/// </summary>
		List<global::Functions.MainFunctions.CClasses> classes;

		#region Windows Form Designer generated code

		System.ComponentModel.IContainer components=null;

		GroupBox sectionsGroupBox;
		ComboBox sectionComboBox6;
		Label classLabel6;
		ComboBox sectionComboBox5;
		Label classLabel5;
		ComboBox sectionComboBox4;
		Label classLabel4;
		ComboBox sectionComboBox3;
		Label classLabel3;
		ComboBox sectionComboBox2;
		Label classLabel2;
		ComboBox sectionComboBox1;
		Label classLabel1;
		Button saveButton;
		Timer loadTimer;
		Label infoLabel;
  
		public ClassSectionForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only starts the load. The results are read in loadTimer_Tick once session.IsCompleted is
		/// true, not here.
		/// </summary>
		private void ClassSectionForm_Load(object sender,EventArgs e)
		{
			string userName = AppDatabase.ConnectionConfig.UserName;
			string password = AppDatabase.ConnectionConfig.Password;
			string serverAddress = AppDatabase.AppSettings.Value;

			MainFunctions.LoginDetailStruct loginDetails = MainFunctions.LoginDetails[MainFunctions.CurSchool];

			session = new DatabaseSession(userName,password,serverAddress,loginDetails.Navigate);
			classes = new List<MainFunctions.CClasses>();
			session.LoadClasses(classes);
			// Each boolean in this form is set by comparing a looked-up constant with zero.
			loadTimer.Enabled = ValueLookup.GetConstant(9128) !=0;

		}

		/// <summary>
		/// Returns at once while loading is unfinished, so the work waits for a later tick.
		/// </summary>
		private void loadTimer_Tick(object sender,EventArgs e)
		{
			if(!session.IsCompleted)
				return;
			// Enabled is reset before the early returns below, so the error paths also leave the
			// timer in this state.
			loadTimer.Enabled =ValueLookup.GetConstant(9132) !=0;

			// An empty result shows an error and leaves the combo boxes empty and saveButton in
			// its designer state.
			if(classes.Count == 0)
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(32305));
				return;
			}

			// Created here when missing, because saveButton_Click calls Clear on it without a null
			// check.
			if(AppDatabase.Startup.ClassSections == null)
			{
				AppDatabase.Startup.ClassSections = new Dictionary<string, string>();
			}

			// Each block compares count against looked-up constants before indexing classes. When
			// a comparison fails, that label keeps the text the designer gave it.
			int count = classes.Count;
			if(count - ValueLookup.GetConstant(9136) >=ValueLookup.GetConstant(9140))
			{
				classLabel1.Text = classes[ValueLookup.GetConstant(9144)].ClassName;
			}
			if(count - ValueLookup.GetConstant(9148) >=ValueLookup.GetConstant(9152))
			{
				classLabel2.Text = classes[ValueLookup.GetConstant(9156)].ClassName;
			}
			if(count - ValueLookup.GetConstant(9160) >=ValueLookup.GetConstant(9164))
			{
				classLabel3.Text = classes[ValueLookup.GetConstant(9168)].ClassName;
			}
			if(count - ValueLookup.GetConstant(9172) >=ValueLookup.GetConstant(9176))
			{
				classLabel4.Text = classes[ValueLookup.GetConstant(9180)].ClassName;
			}
			if(count - ValueLookup.GetConstant(9184) >=ValueLookup.GetConstant(9188))
			{
				classLabel5.Text = classes[ValueLookup.GetConstant(9192)].ClassName;
			}
			if(count - ValueLookup.GetConstant(9196) >=ValueLookup.GetConstant(9200))
			{
				classLabel6.Text = classes[ValueLookup.GetConstant(9204)].ClassName;
			}

			// An exception while filling any combo box shows the same error as an empty list and
			// skips enabling saveButton. One example is a SelectedIndex outside the items just
			// added.
			try
			{
				if(count - ValueLookup.GetConstant(9208) >=ValueLookup.GetConstant(9212))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9216)].Sections)
					{
						sectionComboBox1.Items.Add(section.SectionName);
					}
					sectionComboBox1.SelectedIndex =ValueLookup.GetConstant(9220);
				}
				if(count - ValueLookup.GetConstant(9224) >=ValueLookup.GetConstant(9228))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9232)].Sections)
					{
						sectionComboBox2.Items.Add(section.SectionName);
					}
					sectionComboBox2.SelectedIndex =ValueLookup.GetConstant(9236);
				}
				if(count - ValueLookup.GetConstant(9240) >=ValueLookup.GetConstant(9244))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9248)].Sections)
					{
						sectionComboBox3.Items.Add(section.SectionName);
					}
					sectionComboBox3.SelectedIndex =ValueLookup.GetConstant(9252);
				}
				if(count - ValueLookup.GetConstant(9256) >=ValueLookup.GetConstant(9260))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9264)].Sections)
					{
						sectionComboBox4.Items.Add(section.SectionName);
					}
					sectionComboBox4.SelectedIndex =ValueLookup.GetConstant(9268);
				}
				if(count - ValueLookup.GetConstant(9272) >=ValueLookup.GetConstant(9276))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9280)].Sections)
					{
						sectionComboBox5.Items.Add(section.SectionName);
					}
					sectionComboBox5.SelectedIndex =ValueLookup.GetConstant(9284);
				}
				if(count - ValueLookup.GetConstant(9288) >=ValueLookup.GetConstant(9292))
				{
					foreach(MainFunctions.CSection section in classes[ValueLookup.GetConstant(9296)].Sections)
					{
						sectionComboBox6.Items.Add(section.SectionName);
					}
					sectionComboBox6.SelectedIndex =ValueLookup.GetConstant(9300);
				}
			}
			catch
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(32305));
				return;
			}

			// Reached only when every combo box block ran without throwing.
			saveButton.Enabled =ValueLookup.GetConstant(9304) !=0;

		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal.
		/// Convert.ToString turns null into an empty string.
		/// </summary>
		private static string EscapeSql(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		/// <summary>
		/// Rebuilds the shared ClassSections dictionary from the combo box choices, then rewrites
		/// the table row by row.
		/// </summary>
		private void saveButton_Click(object sender,EventArgs e)
		{
			int count = classes.Count;

			// Cleared first so the dictionary holds only this save's choices. Dictionary.Add
			// throws on a repeated class name, and nothing here catches that.
			AppDatabase.Startup.ClassSections.Clear();

			// Captured once so the write loop can find each class's chosen section by its position
			// in this array.
			int[] selectedIndexes = new int[]{
			   sectionComboBox1.SelectedIndex,sectionComboBox2.SelectedIndex,sectionComboBox3.SelectedIndex,
			   sectionComboBox4.SelectedIndex,sectionComboBox5.SelectedIndex,
			   sectionComboBox6.SelectedIndex
			};

			if(count >=ValueLookup.GetConstant(9336))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9340)].ClassName,
					classes[ValueLookup.GetConstant(9344)].Sections[sectionComboBox1.SelectedIndex].SectionName);
			if(count >=ValueLookup.GetConstant(9348))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9352)].ClassName,
	                classes[ValueLookup.GetConstant(9356)].Sections[sectionComboBox2.SelectedIndex].SectionName);
			if(count >=ValueLookup.GetConstant(9360))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9364)].ClassName,
	                classes[ValueLookup.GetConstant(9368)].Sections[sectionComboBox3.SelectedIndex].SectionName);
			if(count >=ValueLookup.GetConstant(9372))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9376)].ClassName,
	                classes[ValueLookup.GetConstant(9380)].Sections[sectionComboBox4.SelectedIndex].SectionName);
			if(count >=ValueLookup.GetConstant(9384))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9388)].ClassName,
	                classes[ValueLookup.GetConstant(9392)].Sections[sectionComboBox5.SelectedIndex].SectionName);
			if(count >=ValueLookup.GetConstant(9396))
				AppDatabase.Startup.ClassSections.Add(classes[ValueLookup.GetConstant(9400)].ClassName,
	                classes[ValueLookup.GetConstant(9404)].Sections[sectionComboBox6.SelectedIndex].SectionName);



			// position moves through classes in step with the foreach and picks the matching entry
			// in selectedIndexes.
			int position = ValueLookup.GetConstant(9408);
			bool saved = true;
			// The table is emptied before the loop, so a class whose insert fails has no row
			// afterwards.
			AppDatabase.Startup.ClearTable(StringTable.Resolve(7668));
			foreach(MainFunctions.CClasses classItem in classes)
			{
				int classId = AppDatabase.Startup.FindClassId(classes[position].ClassName);
				try
				{
					// Every text value is passed through EscapeSql before being joined into the
					// statement; only classId goes in unquoted. A failure on one class is
					// reported after the remaining classes are written.
					AppDatabase.Context.ExecuteCommand(StringTable.Resolve(32350)+classId+
						StringTable.Resolve(24848)+EscapeSql(classItem.ClassValue)+StringTable.Resolve(24853)+EscapeSql(classItem.ClassName)+StringTable.Resolve(24853)+EscapeSql(classItem.Sections[selectedIndexes[position]].SectionName)+StringTable.Resolve(24853)+EscapeSql(classItem.Sections[selectedIndexes[position]].SectionValue)+StringTable.Resolve(13997));
				}
				catch
				{
					// The failure is only recorded, and the loop goes on to the next class.
					saved = false;
				}

				position +=ValueLookup.GetConstant(9464);

			}

			// If any row failed, the form stays open with an error. Otherwise it shows a
			// confirmation and closes.
			if(!saved)
			{
				AppDatabase.Startup.ShowError("تعذر حفظ بعض الصفوف وفصولها.");
				return;
			}
			AppDatabase.Startup.ShowSuccess();
			this.Close();

		}

		/// <summary>
		/// Disposes the session opened in Load. The null check covers a close that happens before
		/// Load ran.
		/// </summary>
		private void ClassSectionForm_FormClosing(object sender,FormClosingEventArgs e)
		{
			loadTimer.Enabled =ValueLookup.GetConstant(9468) !=0;
			if(session != null)
				session.Dispose();
		}

		/// <summary>
		/// The designer container owns loadTimer, so disposing it also disposes the timer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Every size, position, tab index and flag comes from ValueLookup, and every name and
		/// caption from StringTable. The combo boxes use DropDownList, so the user can only pick a
		/// listed section. That keeps SelectedIndex usable as an index into Sections in
		/// saveButton_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.sectionsGroupBox = new System.Windows.Forms.GroupBox();
			this.sectionComboBox6 = new System.Windows.Forms.ComboBox();
			this.classLabel6 = new System.Windows.Forms.Label();
			this.sectionComboBox5 = new System.Windows.Forms.ComboBox();
			this.classLabel5 = new System.Windows.Forms.Label();
			this.sectionComboBox4 = new System.Windows.Forms.ComboBox();
			this.classLabel4 = new System.Windows.Forms.Label();
			this.sectionComboBox3 = new System.Windows.Forms.ComboBox();
			this.classLabel3 = new System.Windows.Forms.Label();
			this.sectionComboBox2 = new System.Windows.Forms.ComboBox();
			this.classLabel2 = new System.Windows.Forms.Label();
			this.sectionComboBox1 = new System.Windows.Forms.ComboBox();
			this.classLabel1 = new System.Windows.Forms.Label();
			this.saveButton = new System.Windows.Forms.Button();
			this.loadTimer = new System.Windows.Forms.Timer(this.components);
			this.infoLabel = new System.Windows.Forms.Label();
			this.sectionsGroupBox.SuspendLayout();
			this.SuspendLayout();
			//
			// sectionsGroupBox
			//
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox6);
			this.sectionsGroupBox.Controls.Add(this.classLabel6);
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox5);
			this.sectionsGroupBox.Controls.Add(this.classLabel5);
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox4);
			this.sectionsGroupBox.Controls.Add(this.classLabel4);
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox3);
			this.sectionsGroupBox.Controls.Add(this.classLabel3);
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox2);
			this.sectionsGroupBox.Controls.Add(this.classLabel2);
			this.sectionsGroupBox.Controls.Add(this.sectionComboBox1);
			this.sectionsGroupBox.Controls.Add(this.classLabel1);
			this.sectionsGroupBox.Location = new System.Drawing.Point(ValueLookup.GetConstant(9472), ValueLookup.GetConstant(9476));
			this.sectionsGroupBox.Name = StringTable.Resolve(14351);
			this.sectionsGroupBox.Size = new System.Drawing.Size(ValueLookup.GetConstant(9480), ValueLookup.GetConstant(9484));
			this.sectionsGroupBox.TabIndex = ValueLookup.GetConstant(9488);
			this.sectionsGroupBox.TabStop = ValueLookup.GetConstant(9492) !=0;
			this.sectionsGroupBox.Text = StringTable.Resolve(32409);
			//
			// sectionComboBox6
			//
			this.sectionComboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox6.FormattingEnabled = ValueLookup.GetConstant(9500) != 0;
			this.sectionComboBox6.Location = new System.Drawing.Point(ValueLookup.GetConstant(9504), ValueLookup.GetConstant(9508));
			this.sectionComboBox6.Name = StringTable.Resolve(32464);
			this.sectionComboBox6.Size = new System.Drawing.Size(ValueLookup.GetConstant(9512), ValueLookup.GetConstant(9516));
			this.sectionComboBox6.TabIndex = ValueLookup.GetConstant(9520);
			//
			// classLabel6
			//
			this.classLabel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel6.Location = new System.Drawing.Point(ValueLookup.GetConstant(9528), ValueLookup.GetConstant(9532));
			this.classLabel6.Name = StringTable.Resolve(32483);
			this.classLabel6.Size = new System.Drawing.Size(ValueLookup.GetConstant(9536), ValueLookup.GetConstant(9540));
			this.classLabel6.TabIndex = ValueLookup.GetConstant(9544);
			this.classLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// sectionComboBox5
			//
			this.sectionComboBox5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox5.FormattingEnabled = ValueLookup.GetConstant(9556) != 0;
			this.sectionComboBox5.Location = new System.Drawing.Point(ValueLookup.GetConstant(9560), ValueLookup.GetConstant(9564));
			this.sectionComboBox5.Name = StringTable.Resolve(20800);
			this.sectionComboBox5.Size = new System.Drawing.Size(ValueLookup.GetConstant(9568), ValueLookup.GetConstant(9572));
			this.sectionComboBox5.TabIndex = ValueLookup.GetConstant(9576);
			//
			// classLabel5
			//
			this.classLabel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel5.Location = new System.Drawing.Point(ValueLookup.GetConstant(9584), ValueLookup.GetConstant(9588));
			this.classLabel5.Name = StringTable.Resolve(32496);
			this.classLabel5.Size = new System.Drawing.Size(ValueLookup.GetConstant(9592), ValueLookup.GetConstant(9596));
			this.classLabel5.TabIndex = ValueLookup.GetConstant(9600);
			this.classLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// sectionComboBox4
			//
			this.sectionComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox4.FormattingEnabled = ValueLookup.GetConstant(9612) != 0;
			this.sectionComboBox4.Location = new System.Drawing.Point(ValueLookup.GetConstant(9616), ValueLookup.GetConstant(9620));
			this.sectionComboBox4.Name = StringTable.Resolve(20781);
			this.sectionComboBox4.Size = new System.Drawing.Size(ValueLookup.GetConstant(9624), ValueLookup.GetConstant(9628));
			this.sectionComboBox4.TabIndex = ValueLookup.GetConstant(9632);
			//
			// classLabel4
			//
			this.classLabel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel4.Location = new System.Drawing.Point(ValueLookup.GetConstant(9640), ValueLookup.GetConstant(9644));
			this.classLabel4.Name = StringTable.Resolve(14665);
			this.classLabel4.Size = new System.Drawing.Size(ValueLookup.GetConstant(9648), ValueLookup.GetConstant(9652));
			this.classLabel4.TabIndex = ValueLookup.GetConstant(9656);
			this.classLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// sectionComboBox3
			//
			this.sectionComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox3.FormattingEnabled = ValueLookup.GetConstant(9668) != 0;
			this.sectionComboBox3.Location = new System.Drawing.Point(ValueLookup.GetConstant(9672), ValueLookup.GetConstant(9676));
			this.sectionComboBox3.Name = StringTable.Resolve(20762);
			this.sectionComboBox3.Size = new System.Drawing.Size(ValueLookup.GetConstant(9680), ValueLookup.GetConstant(9684));
			this.sectionComboBox3.TabIndex = ValueLookup.GetConstant(9688);
			//
			// classLabel3
			//
			this.classLabel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel3.Location = new System.Drawing.Point(ValueLookup.GetConstant(9696), ValueLookup.GetConstant(9700));
			this.classLabel3.Name = StringTable.Resolve(14705);
			this.classLabel3.Size = new System.Drawing.Size(ValueLookup.GetConstant(9704), ValueLookup.GetConstant(9708));
			this.classLabel3.TabIndex = ValueLookup.GetConstant(9712);
			this.classLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// sectionComboBox2
			//
			this.sectionComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox2.FormattingEnabled = ValueLookup.GetConstant(9724) != 0;
			this.sectionComboBox2.Location = new System.Drawing.Point(ValueLookup.GetConstant(9728), ValueLookup.GetConstant(9732));
			this.sectionComboBox2.Name = StringTable.Resolve(20743);
			this.sectionComboBox2.Size = new System.Drawing.Size(ValueLookup.GetConstant(9736), ValueLookup.GetConstant(9740));
			this.sectionComboBox2.TabIndex = ValueLookup.GetConstant(9744);
			//
			// classLabel2
			//
			this.classLabel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel2.Location = new System.Drawing.Point(ValueLookup.GetConstant(9752), ValueLookup.GetConstant(9756));
			this.classLabel2.Name = StringTable.Resolve(15353);
			this.classLabel2.Size = new System.Drawing.Size(ValueLookup.GetConstant(9760), ValueLookup.GetConstant(9764));
			this.classLabel2.TabIndex = ValueLookup.GetConstant(9768);
			this.classLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// sectionComboBox1
			//
			this.sectionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectionComboBox1.FormattingEnabled = ValueLookup.GetConstant(9780) != 0;
			this.sectionComboBox1.Location = new System.Drawing.Point(ValueLookup.GetConstant(9784), ValueLookup.GetConstant(9788));
			this.sectionComboBox1.Name = StringTable.Resolve(20610);
			this.sectionComboBox1.Size = new System.Drawing.Size(ValueLookup.GetConstant(9792), ValueLookup.GetConstant(9796));
			this.sectionComboBox1.TabIndex = ValueLookup.GetConstant(9800);
			//
			// classLabel1
			//
			this.classLabel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.classLabel1.Location = new System.Drawing.Point(ValueLookup.GetConstant(9808), ValueLookup.GetConstant(9812));
			this.classLabel1.Name = StringTable.Resolve(14574);
			this.classLabel1.Size = new System.Drawing.Size(ValueLookup.GetConstant(9816), ValueLookup.GetConstant(9820));
			this.classLabel1.TabIndex = ValueLookup.GetConstant(9824);
			this.classLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// saveButton
			//
			this.saveButton.Enabled = ValueLookup.GetConstant(9832) !=0;
			this.saveButton.Location = new System.Drawing.Point(ValueLookup.GetConstant(9836), ValueLookup.GetConstant(9840));
			this.saveButton.Name = StringTable.Resolve(14781);
			this.saveButton.Size = new System.Drawing.Size(ValueLookup.GetConstant(9844), ValueLookup.GetConstant(9848));
			this.saveButton.TabIndex = ValueLookup.GetConstant(9852);
			this.saveButton.Text = StringTable.Resolve(20819);
			this.saveButton.UseVisualStyleBackColor = ValueLookup.GetConstant(9856) !=0;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			//
			// loadTimer
			//
			this.loadTimer.Interval = ValueLookup.GetConstant(9860);
			this.loadTimer.Tick += new System.EventHandler(this.loadTimer_Tick);
			//
			// infoLabel
			//
			this.infoLabel.ForeColor = System.Drawing.Color.DarkBlue;
			this.infoLabel.Location = new System.Drawing.Point(ValueLookup.GetConstant(9864), ValueLookup.GetConstant(9868));
			this.infoLabel.Name = StringTable.Resolve(32509);
			this.infoLabel.Size = new System.Drawing.Size(ValueLookup.GetConstant(9872), ValueLookup.GetConstant(9876));
			this.infoLabel.TabIndex = ValueLookup.GetConstant(9880);
			this.infoLabel.Text = StringTable.Resolve(32522);
			this.infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ClassSectionForm
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(ValueLookup.GetConstant(9892), ValueLookup.GetConstant(9896));
			this.Controls.Add(this.infoLabel);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.sectionsGroupBox);
			this.Font = new System.Drawing.Font(StringTable.Resolve(9686), ValueLookup.GetSingle(9900), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = ValueLookup.GetConstant(9920) != 0;
			this.MinimizeBox = ValueLookup.GetConstant(9924) != 0;
			this.Name = StringTable.Resolve(32742);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ClassSectionForm_FormClosing);
			this.Load += new System.EventHandler(this.ClassSectionForm_Load);
			this.sectionsGroupBox.ResumeLayout(ValueLookup.GetConstant(9936) != 0);
			this.ResumeLayout(ValueLookup.GetConstant(9940) != 0);

		}
		#endregion
	}
}
