/*
 * Shows two check boxes preset from the values the tune dialog passes in, and makes that dialog
 * the form's owner. The read-only properties return the boxes' live states, so reading them before
 * the form closes gives whatever the user has ticked so far.
 */
using System;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// Asks whether the tune tree shows disabled and invisible elements. The tune dialog reads
    /// ShowDisabled and ShowInvisible after OK.
    /// </summary>
    public partial class frmTuneAdvanced : Form
    {
        frmTuneDlg parentTuneDlg = null;

        #region Properties
        public bool ShowDisabled
        {
            get { return checkBoxShowDisabled.Checked; }
        }
        public bool ShowInvisible
        {
            get { return checkBoxShowInvisible.Checked; }
        }
        #endregion

        public frmTuneAdvanced(frmTuneDlg tuneDlgIn, bool showDisabledIn, bool showInvisibleIn)
        {
            InitializeComponent();
            try
            {
                parentTuneDlg = tuneDlgIn;
                this.Owner = parentTuneDlg;
                checkBoxShowDisabled.Checked = showDisabledIn;
                checkBoxShowInvisible.Checked = showInvisibleIn;
            }
            catch (Exception ex)
            {
                // A failure here is only reported, and the form still opens with whatever state
                // was set before the exception.
                MessageBox.Show(this, "frmTuneAdvanced() Error: " + ex.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
