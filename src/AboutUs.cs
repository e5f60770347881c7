/*
 * Presents a caller-supplied notice in a rich text box with a close button and an action button
 * whose enabled state the caller sets. Clicking a link in the notice asks the user to confirm, and
 * may launch the link and end the application. Captions, names, geometry and flags come from
 * StringTable.Resolve and Numbers.GetConstant lookups rather than literals, so changing the layout
 * means changing those table entries.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentRecords{public sealed class LinkNoticeForm:Form{private IContainer components;private Button actionButton;private Button closeButton;private RichTextBox noticeTextBox;
/// <summary>
/// InitializeComponent must run first because it creates noticeTextBox and actionButton; assigning
/// Text or Enabled before that would throw a NullReferenceException on the still-null fields.
/// </summary>
public LinkNoticeForm(string text,bool enableAction){InitializeComponent();noticeTextBox.Text=text;actionButton.Enabled=enableAction;}
/// <summary>
/// Close raises FormClosing, which InitializeComponent wires to LinkNoticeForm_FormClosing, before
/// the form goes away.
/// </summary>
private void closeButton_Click(object sender,System.EventArgs e){Close();}
private void actionButton_Click(object sender,System.EventArgs e){}
/// <summary>
/// Unless the user's answer equals the constant compared against, the link is opened, the
/// application's cleanup runs, and the process exits. The order matters: the link is started before
/// the exit ends the process, and the cleanup runs before the exit. An exception from starting the
/// link, the cleanup or the exit is shown, and the dialog stays open.
/// </summary>
private void noticeTextBox_LinkClicked(object sender,System.Windows.Forms.LinkClickedEventArgs e){if((int)MessageBox.Show(StringTable.Resolve(42144),AppDatabase.Startup.WindowTitle,(MessageBoxButtons)Numbers.GetConstant(17192),(MessageBoxIcon)Numbers.GetConstant(17196),(MessageBoxDefaultButton)Numbers.GetConstant(17200),(MessageBoxOptions)Numbers.GetConstant(17204))==Numbers.GetConstant(17208))return;try{System.Diagnostics.Process.Start(e.LinkText);AppDatabase.Startup.Cleanup();System.Environment.Exit(Numbers.GetConstant(17212));}catch(System.Exception exception){MessageBox.Show(exception.Message);}}
private void LinkNoticeForm_FormClosing(object sender,System.Windows.Forms.FormClosingEventArgs e){}
/// <summary>
/// The null check keeps disposal from throwing when no component container was created; the child
/// controls in Controls are released by base.Dispose.
/// </summary>
protected override void Dispose(bool disposing){if(disposing){if(components!=null){components.Dispose();}}base.Dispose(disposing);}
/// <summary>
/// SuspendLayout and ResumeLayout bracket the setup so layout is not recomputed after every
/// property change, and ResumeLayout's looked-up flag decides whether pending layout runs at once.
/// Each boolean property is a looked-up integer compared with zero, so a lookup of 1 gives true and
/// 0 gives false. The three controls appear only once Controls.Add runs, and noticeTextBox, added
/// first, sits at index 0 and on top of the z-order.
/// </summary>
private void InitializeComponent(){actionButton=new Button();closeButton=new Button();noticeTextBox=new RichTextBox();SuspendLayout();actionButton.Location=new System.Drawing.Point(Numbers.GetConstant(17216),Numbers.GetConstant(17220));actionButton.Name=StringTable.Resolve(14781);actionButton.Size=new System.Drawing.Size(Numbers.GetConstant(17224),Numbers.GetConstant(17228));actionButton.TabIndex=Numbers.GetConstant(17232);actionButton.Text=StringTable.Resolve(42265);actionButton.UseVisualStyleBackColor=Numbers.GetConstant(17236)!=0;actionButton.Click+=new System.EventHandler(actionButton_Click);closeButton.Location=new System.Drawing.Point(Numbers.GetConstant(17240),Numbers.GetConstant(17244));closeButton.Name=StringTable.Resolve(14534);closeButton.Size=new System.Drawing.Size(Numbers.GetConstant(17248),Numbers.GetConstant(17252));closeButton.TabIndex=Numbers.GetConstant(17256);closeButton.Text=StringTable.Resolve(42284);closeButton.UseVisualStyleBackColor=Numbers.GetConstant(17260)!=0;closeButton.Click+=new System.EventHandler(closeButton_Click);noticeTextBox.Location=new System.Drawing.Point(Numbers.GetConstant(17264),Numbers.GetConstant(17268));noticeTextBox.Name=StringTable.Resolve(42303);noticeTextBox.Size=new System.Drawing.Size(Numbers.GetConstant(17272),Numbers.GetConstant(17276));noticeTextBox.TabIndex=Numbers.GetConstant(17280);noticeTextBox.Text="";noticeTextBox.LinkClicked+=new System.Windows.Forms.LinkClickedEventHandler(noticeTextBox_LinkClicked);AutoScaleMode=(AutoScaleMode)Numbers.GetConstant(17284);ClientSize=new System.Drawing.Size(Numbers.GetConstant(17288),Numbers.GetConstant(17292));Controls.Add(noticeTextBox);Controls.Add(closeButton);Controls.Add(actionButton);Font=new System.Drawing.Font(StringTable.Resolve(9686),Numbers.GetFloatConstant(17296),(System.Drawing.FontStyle)Numbers.GetConstant(17300),(System.Drawing.GraphicsUnit)Numbers.GetConstant(17304),(byte)Numbers.GetConstant(17308));FormBorderStyle=(FormBorderStyle)Numbers.GetConstant(17312);MaximizeBox=Numbers.GetConstant(17316)!=0;MinimizeBox=Numbers.GetConstant(17320)!=0;Name=StringTable.Resolve(42328);RightToLeft=(RightToLeft)Numbers.GetConstant(17324);StartPosition=(FormStartPosition)Numbers.GetConstant(17328);Text=StringTable.Resolve(42341);TopMost=Numbers.GetConstant(17332)!=0;FormClosing+=new System.Windows.Forms.FormClosingEventHandler(LinkNoticeForm_FormClosing);ResumeLayout(Numbers.GetConstant(17336)!=0);}}}
