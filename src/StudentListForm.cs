using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class StudentListForm : Form
    {
        public StudentListForm()
        {
            throw new NotImplementedException("issue 9: student list form");
        }
    }
}
