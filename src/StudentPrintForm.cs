using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class StudentPrintForm : Form
    {
        public StudentPrintForm()
        {
            throw new NotImplementedException("issue 9: student print form");
        }
    }
}
