using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class StudentSearchForm : Form
    {
        public StudentSearchForm()
        {
            throw new NotImplementedException("issue 9: student search form");
        }
    }
}
