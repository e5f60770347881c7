using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class StudentsForm : Form
    {
        public StudentsForm()
        {
            throw new NotImplementedException("issue 9: students form");
        }
    }
}
