using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class SkillsForm : Form
    {
        public SkillsForm()
        {
            throw new NotImplementedException("issue 7: skills form");
        }
    }
}
