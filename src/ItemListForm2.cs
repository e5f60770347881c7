#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace StudentRecords
{
    /// <summary>
    ///     Describes a CheckList Form.
    /// </summary>
    public sealed class ItemListForm2 : Form
    {
        /// <summary>
        ///     Auto generated code for designer
        /// </summary>
        /// <value>The components.</value>
        private IContainer components;

        /// <summary>
        /// Defines the itemListBox.
        /// </summary>
        private ListBox itemListBox;
        ///<summary>
        /// Defines the itemTextBox.
        ///</summary>
        private TextBox itemTextBox;

        private Button okButton;
        private Button cancelButton;
        private Button removeButton;
        private ToolTip toolTip;
        private Button addButton;

        ///<summary>
        /// Defines the pen used to draw the cross on the remove button.
        ///</summary>
        private readonly Pen _redPen = new Pen(Brushes.Brown, 3);


        public ItemListForm2() {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the list of items that the user inputted
        /// </summary>
        /// <value>The collection.</value>
        public static List<string> resultItems = new List<string>();

        /// <summary>
        ///     Handles the KeyPress event of the itemTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.Windows.Forms.KeyPressEventArgs" />
        ///     instance containing the event data.</param>
        private void TextBoxKeyPress(object sender, KeyPressEventArgs e) {
            // Enter reuses the add button's handler, so both paths share the duplicate check.
            // Empty text is ignored here.
            if(e.KeyChar == (char)Keys.Enter) {
                if(!string.IsNullOrEmpty(itemTextBox.Text))
                    addButton.PerformClick();
            }
        }


        /// <summary>
        ///     Handles the Load event of the CheckListForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.EventArgs" />
        ///     instance containing the event data.</param>
        private void CheckListFormLoad(object sender, EventArgs e) {
            // The remove button has no text, only the drawn cross, so the tooltip gives it its
            // label.
            toolTip.SetToolTip(removeButton, "Remove");
            // An empty context menu replaces the text box's default right-click menu, so
            // right-clicking shows no commands.
            itemTextBox.ContextMenuStrip = new ContextMenuStrip();

            // Construct the initial listBox
            foreach(string item in resultItems) {
                // The list box is seeded from the static resultItems, so reopening the dialog
                // shows the last confirmed list.
                itemListBox.Items.Add(item);
            }
        }

        /// <summary>
        ///     Handles the Click event of the removeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.EventArgs" />
        ///     instance containing the event data.</param>
        private void RemoveButtonClick(object sender, EventArgs e) {
            // SelectedIndex is -1 when nothing is selected, so the click does nothing.
            int current = itemListBox.SelectedIndex;
            if(current < 0)
                return;

            // Removal only touches the list box. resultItems is unchanged until OK is pressed.
            itemListBox.Items.RemoveAt(current);
        }

        /// <summary>
        ///     Handles the Click event of the cancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.EventArgs" />
        ///     instance containing the event data.</param>
        private void CancelButtonClick(object sender, EventArgs e) {
            // Closing without copying leaves resultItems exactly as it was before the dialog
            // opened.
            Close();
        }

        /// <summary>
        ///     Handles the Click event of the okButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.EventArgs" />
        ///     instance containing the event data.</param>
        private void OkayButtonClick(object sender, EventArgs e) {
            // An empty list is refused before anything is cleared, so resultItems keeps whatever
            // was last confirmed.
            if(itemListBox.Items.Count == 0) {
                AppDatabase.Startup.ShowError("Must have at least 1 item in the list");
                return;
            }
            // First, clear the current List
            resultItems.Clear();

            // Read the listBox and populate it to our list
            foreach(string item in itemListBox.Items) {
                // Items are copied in list box order, so the saved list keeps the order the user
                // sees.
                resultItems.Add(item);
            }
            //All done
            Close();
        }

        /// <summary>
        ///     Handles the Paint event of the removeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.Windows.Forms.PaintEventArgs" />
        ///     instance containing the event data.</param>
        private void RemoveButtonPaint(object sender, PaintEventArgs e) {
            // HighSpeed turns off anti-aliasing, so the strokes are drawn with hard edges.
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            // The cross is drawn corner to corner. For the 46x23 button, the first stroke runs
            // from (1,1) to (45,22) and the second from (43,3) to (1,22).
            e.Graphics.DrawLine(_redPen, 1, 1, removeButton.Width - 1, removeButton.Height - 1);
            e.Graphics.DrawLine(_redPen, removeButton.Width - 3, 3, 1, removeButton.Height - 1);
        }


        /// <summary>
        ///     Handles the FormClosing event of the CheckListForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.Windows.Forms.FormClosingEventArgs" />
        ///     instance containing the event data.</param>
        private void CheckListFormFormClosing(object sender, FormClosingEventArgs e) {
            // Clean up any resources being used.
            if(_redPen != null)
                _redPen.Dispose();
        }

        /// <summary>
        ///     Handles the Click event of the addButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The
        ///     <see cref="System.EventArgs" />
        ///     instance containing the event data.</param>
        private void AddButtonClick(object sender, EventArgs e) {
            // Duplicates use exact string equality, so entries differing only in case are both
            // kept. A duplicate or blank entry is dropped silently, but the text box is still cleared.
            if(!string.IsNullOrWhiteSpace(itemTextBox.Text) && !itemListBox.Items.Contains(itemTextBox.Text)) {
                itemListBox.Items.Add(itemTextBox.Text);
            }
            // Clear
            itemTextBox.Text = string.Empty;
            // Focus returns to the text box so the next entry can be typed straight away.
            itemTextBox.Focus();
        }

        /// <summary>
        ///     Auto generated code for designer
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the designer components are released here. _redPen is disposed in the
            // FormClosing handler instead.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Inits the component.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            itemListBox = new ListBox();
            itemTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            removeButton = new Button();
            toolTip = new ToolTip(components);
            addButton = new Button();
            SuspendLayout();

            // itemListBox
            itemListBox.FormattingEnabled = false;
            itemListBox.ItemHeight = 15;
            itemListBox.Location = new Point(10, 40);
            itemListBox.Name = "itemListBox";
            itemListBox.Size = new Size(144, 229);
            itemListBox.TabIndex = 0;
            itemListBox.TabStop = false;

            // itemTextBox
            itemTextBox.Location = new Point(10, 10);
            itemTextBox.Name = "itemTextBox";
            itemTextBox.Size = new Size(124, 23);
            itemTextBox.TabIndex = 1;
            itemTextBox.KeyPress += new KeyPressEventHandler(TextBoxKeyPress);

            // okButton
            okButton.Location = new Point(131, 246);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = "&OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OkayButtonClick);

            // cancelButton
            cancelButton.Location = new Point(131, 275);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButtonClick);

            // removeButton
            removeButton.AutoEllipsis = true;
            removeButton.Location = new Point(160, 40);
            removeButton.Name = "removeButton";
            removeButton.Size = new Size(46, 23);
            removeButton.TabIndex = 4;
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += new EventHandler(RemoveButtonClick);
            removeButton.Paint += new PaintEventHandler(RemoveButtonPaint);

            // addButton
            addButton.Location = new Point(135, 10);
            addButton.Name = "addButton";
            addButton.Size = new Size(19, 23);
            addButton.TabIndex = 2;
            addButton.Text = "+";
            addButton.UseVisualStyleBackColor = true;
            addButton.Click += new EventHandler(AddButtonClick);

            // CheckListForm
            AutoScaleDimensions = new SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(217, 310);
            Controls.Add(addButton);
            Controls.Add(removeButton);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(itemTextBox);
            Controls.Add(itemListBox);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(5, 5, 5, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CheckListForm";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add an Item";
            FormClosing += new FormClosingEventHandler(CheckListFormFormClosing);
            Load += new EventHandler(CheckListFormLoad);
            ResumeLayout(false);
            PerformLayout();
        }
    }
    ;
}
