using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class StudentSelectionForm : Form
    {
        public StudentSelectionForm()
        {
            throw new NotImplementedException("issue 7: student selection form");
        }
    }
}
