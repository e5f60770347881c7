using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class SkillReportForm : Form
    {
        public SkillReportForm()
        {
            throw new NotImplementedException("issue 9: skill report form");
        }
    }
}
