/*
 * Shows students with arrear bookings for a month picked in the toolbar combo box. Picking an
 * entry clears the grid. The first entry leaves it empty; any other runs a grouped SQL query on
 * the shared data context and fills one row per student and item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Devart.Data.Linq;
using Functions;

namespace StudentRecords {
  public sealed class ItemListForm3 : Form {
    private DataGridView grid;

    private System.ComponentModel.IContainer components;

    private DataGridView Grid1;

    private ToolStrip toolStrip1;

    private ToolStripComboBox cbMonth;

    private DataGridViewTextBoxColumn c_No;

    private DataGridViewTextBoxColumn c_Student;

    private DataGridViewTextBoxColumn c_Class;

    private DataGridViewTextBoxColumn c_Name;

    private DataGridViewTextBoxColumn c_IN;

    public ItemListForm3() {
      InitializeComponent();
    }

    // A row of the query below: ArrearCountRow with the student's name the query selects as StName.
    private sealed class ArrearRow : Functions.Querys.ArrearCountRow {
      public string StName { get; set; }
    }

    private void ItemListForm3_Load(object sender,EventArgs e) {
      // grid must be set before SelectedIndex, because that assignment raises the change handler,
      // which uses grid.
      grid = Grid1;
      cbMonth.SelectedIndex = 0;
    }

    private void cbMonth_SelectedIndexChanged(object sender,EventArgs e) {
      grid.Rows.Clear();
      // Index 0 is the prompt entry, so no query runs.
      if (cbMonth.SelectedIndex==0) {
        return;
      }
      // The combo index is passed as PreMonthId: picking "10 Okt", index 2, queries PreMonthId 2.
      var rows=((DataContext) AppDatabase.Context).ExecuteQuery<ArrearRow>("\rSELECT\r    St.Name AS StName,\r    Cl.Class,\r    Cl.Room,\r    Items.ItemName,\r    COUNT(Booking.BookingID) AS Cont\r\rFROM Booking, Students St,Class Cl,Items\r\rWHERE\r    Booking.isArrear = 1 AND\r    Booking.PreMonthId = {0}\r    AND St.StudentID=Booking.StudentID\r    AND Cl.ClassID = St.ClassID\r    AND Items.ItemID = Booking.ItemID\r\rGROUP BY  Booking.StudentID,Booking.ItemID,Booking.PreMonthId\r\rORDER BY St.Name",new object[] {cbMonth.SelectedIndex});
      int rowIndex=0;
      foreach(var row in rows) {
        grid.RowCount+=1;
        // RowCount was just incremented, so the first row gets 1.
        grid[0,rowIndex].Value=grid.RowCount;
        grid[1,rowIndex].Value=row.StName;
        grid[2,rowIndex].Value=row.Class+" "+row.Room;
        grid[3,rowIndex].Value=row.ItemName;
        // The post-increment moves rowIndex to the next row only after all five cells are written.
        grid[4,rowIndex++].Value=row.Cont;
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components!=null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      DataGridViewCellStyle headerStyle=new DataGridViewCellStyle();
      DataGridViewCellStyle noStyle=new DataGridViewCellStyle();
      DataGridViewCellStyle classStyle=new DataGridViewCellStyle();
      DataGridViewCellStyle quantityStyle=new DataGridViewCellStyle();
      Grid1=new DataGridView();
      toolStrip1=new ToolStrip();
      cbMonth=new ToolStripComboBox();
      c_No=new DataGridViewTextBoxColumn();
      c_Student=new DataGridViewTextBoxColumn();
      c_Class=new DataGridViewTextBoxColumn();
      c_Name=new DataGridViewTextBoxColumn();
      c_IN=new DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(Grid1)).BeginInit();
      toolStrip1.SuspendLayout();
      SuspendLayout();
      // Grid1
      Grid1.AllowUserToAddRows=false;
      Grid1.AllowUserToDeleteRows=false;
      Grid1.AllowUserToResizeColumns=false;
      Grid1.AllowUserToResizeRows=false;
      Grid1.Anchor=((AnchorStyles)((((AnchorStyles.Top|AnchorStyles.Bottom)|AnchorStyles.Left)|AnchorStyles.Right)));
      Grid1.BorderStyle=BorderStyle.None;
      // Grid1.ColumnHeadersDefaultCellStyle
      headerStyle.Alignment=DataGridViewContentAlignment.MiddleCenter;
      headerStyle.BackColor=SystemColors.Control;
      headerStyle.Font=new System.Drawing.Font("Times New Roman",13.8f,FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(0)));
      headerStyle.ForeColor=SystemColors.WindowText;
      headerStyle.SelectionBackColor=SystemColors.Highlight;
      headerStyle.SelectionForeColor=SystemColors.HighlightText;
      headerStyle.WrapMode=DataGridViewTriState.True;
      Grid1.ColumnHeadersDefaultCellStyle=headerStyle;
      Grid1.ColumnHeadersHeightSizeMode=DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      Grid1.Columns.AddRange(new DataGridViewColumn[] {c_No,c_Student,c_Class,c_Name,c_IN});
      Grid1.EditMode=DataGridViewEditMode.EditOnEnter;
      Grid1.Location=new System.Drawing.Point(3,34);
      Grid1.MultiSelect=false;
      Grid1.Name="Grid1";
      Grid1.ReadOnly=true;
      Grid1.RowHeadersVisible=false;
      Grid1.RowHeadersWidth=55;
      Grid1.SelectionMode=DataGridViewSelectionMode.FullRowSelect;
      Grid1.ShowCellErrors=false;
      Grid1.ShowCellToolTips=false;
      Grid1.Size=new System.Drawing.Size(560,169);
      Grid1.TabIndex=1;
      // toolStrip1
      toolStrip1.CanOverflow=false;
      toolStrip1.Items.AddRange(new ToolStripItem[] {cbMonth});
      toolStrip1.Location=new System.Drawing.Point(0,0);
      toolStrip1.Name="toolStrip1";
      toolStrip1.Size=new System.Drawing.Size(563,25);
      toolStrip1.TabIndex=2;
      toolStrip1.Text="toolStrip1";
      // cbMonth
      cbMonth.DropDownStyle=ComboBoxStyle.DropDownList;
      cbMonth.Items.AddRange(new object[] {"--- Withdrawal Month ---","9 Sep","10 Okt","11 Nov","12 Dec"});
      cbMonth.Name="cbMonth";
      cbMonth.Size=new System.Drawing.Size(149,25);
      cbMonth.SelectedIndexChanged+=cbMonth_SelectedIndexChanged;
      // c_No
      noStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
      c_No.DefaultCellStyle=noStyle;
      c_No.FillWeight=50f;
      c_No.HeaderText="No.";
      c_No.Name="c_No";
      c_No.ReadOnly=true;
      c_No.Resizable=DataGridViewTriState.False;
      c_No.SortMode=DataGridViewColumnSortMode.NotSortable;
      c_No.Width=50;
      // c_Student
      c_Student.AutoSizeMode=DataGridViewAutoSizeColumnMode.Fill;
      c_Student.HeaderText="Student";
      c_Student.Name="c_Student";
      c_Student.ReadOnly=true;
      c_Student.SortMode=DataGridViewColumnSortMode.NotSortable;
      // c_Class
      c_Class.AutoSizeMode=DataGridViewAutoSizeColumnMode.None;
      classStyle.Alignment=DataGridViewContentAlignment.MiddleCenter;
      c_Class.DefaultCellStyle=classStyle;
      c_Class.HeaderText="Class";
      c_Class.Name="c_Class";
      c_Class.ReadOnly=true;
      c_Class.Resizable=DataGridViewTriState.False;
      c_Class.SortMode=DataGridViewColumnSortMode.NotSortable;
      c_Class.Width=210;
      // c_Name
      c_Name.AutoSizeMode=DataGridViewAutoSizeColumnMode.Fill;
      c_Name.HeaderText="Payment";
      c_Name.Name="c_Name";
      c_Name.ReadOnly=true;
      c_Name.Width=146;
      // c_IN
      quantityStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
      c_IN.DefaultCellStyle=quantityStyle;
      c_IN.HeaderText="Quantity";
      c_IN.Name="c_IN";
      c_IN.ReadOnly=true;
      c_IN.Width=87;
      AutoScaleMode=AutoScaleMode.Font;
      BackColor=System.Drawing.Color.Cornsilk;
      ClientSize=new System.Drawing.Size(563,207);
      Controls.Add(toolStrip1);
      Controls.Add(Grid1);
      Font=new System.Drawing.Font("Times New Roman",13.8f,FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(0)));
      Name="GridOrderRePrint";
      RightToLeft=RightToLeft.No;
      StartPosition=FormStartPosition.CenterParent;
      Text="Follow Up Students";
      WindowState=FormWindowState.Normal;
      Load+=ItemListForm3_Load;
      ((System.ComponentModel.ISupportInitialize)(Grid1)).EndInit();
      toolStrip1.ResumeLayout(false);
      toolStrip1.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
