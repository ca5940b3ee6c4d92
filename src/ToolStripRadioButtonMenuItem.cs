using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// A menu item of a group of which one is checked; frmTrendReview clears the others itself.
    /// </summary>
    public class ToolStripRadioButtonMenuItem : ToolStripMenuItem
    {
    }
}
