using System;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// Asks for the period, in whole seconds, of an analog-in readback update. The caller reads
    /// Seconds after OK.
    /// </summary>
    public partial class frmGetSeconds : Form
    {
        #region Properties
        public int Seconds
        {
            get { return (int)numericUpDownSeconds.Value; }
        }
        #endregion

        public frmGetSeconds()
        {
            InitializeComponent();
        }
    }
}
