using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class AttendanceForm : Form
    {
        public AttendanceForm()
        {
            throw new NotImplementedException("issue 9: attendance form");
        }
    }
}
