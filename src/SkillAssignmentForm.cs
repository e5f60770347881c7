using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class SkillAssignmentForm : Form
    {
        public SkillAssignmentForm()
        {
            throw new NotImplementedException("issue 7: skill assignment form");
        }
    }
}
