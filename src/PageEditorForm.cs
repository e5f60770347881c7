using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class PageEditorForm : Form
    {
        public PageEditorForm()
        {
            throw new NotImplementedException("issue 3: page editor form");
        }
    }
}
