/*
 * Shows a caller-supplied list of strings under a fixed message label, and closes the form when
 * the button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
        
namespace StudentRecords
{
    public sealed partial class ItemListForm : Form
    {
        /// <summary>
        /// Only the caller's list reference is stored; it is read at Load, so items added before
        /// then still appear.
        /// </summary>
        private List<string> _items;
        public ItemListForm(List<string> items)
        {
            _items = items;
            InitializeComponent();
        }

        private void ItemListForm_Load(object sender, EventArgs e)
        {
            // Appends to the designer's label text; an extra word leads the message only when
            // ShowLabels is false.
            messageLabel.Text += (AppDatabase.Startup.ShowLabels ? "" : "بازدید") + "مربی محترم\r\n" +
                                         "بچه های مربوط به کلاس ها و دوره هایی که \r\n" +
                                         "در این گروه قرار دارند\r\n" +
                                         "اردو نمی روند \r\n" +
                                         "لطفا تعداد و اسامی آنها را در سامانه گزارشاتشان برای همکاران درج فرمایند.\r\n";
            // A null list leaves the box empty, but the message is still shown.
            if (_items == null)
                return;

            foreach (var item in _items)
                listBox.Items.Add(item);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
