/*
 * Lists every login in Functions.MainFunctions.LoginDetails and deletes the selected one from the
 * TcSchoolLogin table and from that list. Load adds the logins in index order, so list box
 * positions follow LoginDetails order. Deleting the login at index CurSchool is refused, and
 * CurSchool is shifted down when an earlier entry is removed.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Data.SqlClient;
using System.Linq;

using System.Data.Common;
using Devart.Data.SQLite;
using System.Data.SqlTypes;
using AutomateSystem;
using Devart;
using Devart.Data;
using Devart.Common;
namespace StudentRecords
{
    public sealed class LoginManagerForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
	    private System.Windows.Forms.ListBox lstUsers;

        private System.Windows.Forms.Label lblDeleteAccount;
        private System.Windows.Forms.GroupBox BlockMain;
	  
        private System.Windows.Forms.Button cmdDelete;
	    public LoginManagerForm()
	    {
            InitializeComponent();
	    }
	 
		private void LoginManagerForm_Load(System.Object sender, System.EventArgs e)
		{
		    for (int i = 0; i < Functions.MainFunctions.LoginDetails.Count; i++)
		    {
		        lstUsers.Items.Add(Functions.MainFunctions.LoginDetails[i].SchoolLogin);
		    }
		}
		private void cmdDelete_Click(System.Object sender, System.EventArgs e)
		{
		    // SelectedIndex is -1 when nothing is selected, so the delete does nothing.
		    if (lstUsers.SelectedIndex < 0) return;
		    int ind = lstUsers.SelectedIndex;
		    string CurLogin = lstUsers.Items[ind].ToString();
		    var item = Functions.MainFunctions.LoginDetails.Where(x => x.SchoolLogin == CurLogin).FirstOrDefault();
		    // Compares the selected login with the entry at CurSchool, so the login in use cannot
		    // be deleted.
		    if(Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].SchoolLogin == CurLogin)
		    {
		       	AppDatabase.Startup.ShowError("لا يمكن حذف هذا المستخدم");
		        return;
		    }
            // The command object is shared, so its parameters are cleared before this query and
            // again in finally.
            DbCommand deleteCmd = AppDatabase.Startup.Query.Cmd;
            deleteCmd.CommandText = "Delete From TcSchoolLogin Where SchoolLogin=:SchoolLogin";
            deleteCmd.Parameters.Clear();
            DbParameter loginParam = deleteCmd.CreateParameter();
            loginParam.ParameterName = "SchoolLogin";
            loginParam.Value = CurLogin;
            deleteCmd.Parameters.Add(loginParam);
                try
                {
                    deleteCmd.ExecuteNonQuery();
                    // The list box and LoginDetails change only after the DELETE succeeds. If it
                    // throws, only the message is shown.
                    lstUsers.Items.RemoveAt(ind);
                    int position = Functions.MainFunctions.LoginDetails.IndexOf(item);
                    Functions.MainFunctions.LoginDetails.Remove(item);
                    // Keeps CurSchool on the same login: with CurSchool 3, removing position 1
                    // makes it 2.
                    if (position < Functions.MainFunctions.CurSchool) Functions.MainFunctions.CurSchool--;
                    AppDatabase.Startup.ShowSuccess();
                }
                
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    deleteCmd.Parameters.Clear();
                }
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
		private void InitializeComponent()
		{
            this.lstUsers = new System.Windows.Forms.ListBox();
            this.lblDeleteAccount = new System.Windows.Forms.Label();
            this.BlockMain = new System.Windows.Forms.GroupBox();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.BlockMain.SuspendLayout();
            this.SuspendLayout();
            //
            //lstUsers
            //
            this.lstUsers.FormattingEnabled = true;
            this.lstUsers.ItemHeight = 21;
            this.lstUsers.Location = new System.Drawing.Point(7, 18);
            this.lstUsers.Name = "lstDetails";
            this.lstUsers.Size = new System.Drawing.Size(327, 193);
            this.lstUsers.TabIndex = 0;
            //
            //lblDeleteAccount
            //
            this.lblDeleteAccount.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDeleteAccount.Location = new System.Drawing.Point(7, 217);
            this.lblDeleteAccount.Name = "Label2";
            this.lblDeleteAccount.Size = new System.Drawing.Size(327, 23);
            this.lblDeleteAccount.TabIndex = 2;
            this.lblDeleteAccount.Text = "حذف حساب مستخدم النظام";
            this.lblDeleteAccount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            //BlockMain
            //
            this.BlockMain.Controls.Add(this.cmdDelete);
            this.BlockMain.Controls.Add(this.lstUsers);
            this.BlockMain.Controls.Add(this.lblDeleteAccount);
            this.BlockMain.Location = new System.Drawing.Point(8, 9);
            this.BlockMain.Name = "BlockMain";
            this.BlockMain.Size = new System.Drawing.Size(341, 278);
            this.BlockMain.TabIndex = 4;
            this.BlockMain.TabStop = false;
            this.BlockMain.Text = "حسابات مستخدمي النظام";
            //
            //cmdDelete
            //
            this.cmdDelete.Location = new System.Drawing.Point(7, 246);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(327, 26);
            this.cmdDelete.TabIndex = 1;
            this.cmdDelete.Text = "حذف";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            //
            //LoginManagerForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(360, 296);
            this.Controls.Add(this.BlockMain);
            this.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TcUserVerifications";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "التحقق من حساب مستخدم النظام";
            this.Load += new System.EventHandler(this.LoginManagerForm_Load);
            this.BlockMain.ResumeLayout(false);
            this.ResumeLayout(false);
		}
	}
}
