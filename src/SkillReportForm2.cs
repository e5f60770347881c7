using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class SkillReportForm2 : Form
    {
        public SkillReportForm2()
        {
            throw new NotImplementedException("issue 9: skill report form 2");
        }
    }
}
