using System;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// Shown by Program.Main when another copy of the program already runs in this session.
    /// </summary>
    public partial class frmMainProgPrompt : Form
    {
        public frmMainProgPrompt()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
