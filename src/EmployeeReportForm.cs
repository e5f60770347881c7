using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class EmployeeReportForm : Form
    {
        public EmployeeReportForm()
        {
            throw new NotImplementedException("issue 9: employee report form");
        }
    }
}
