using System;
using System.Drawing;
using System.Windows.Forms;

namespace DoubleSpin
{
    /// <summary>
    /// In-cell editor for a number: a text box with two thin spin bars on its right, the left one for
    /// big steps and the right one for small steps. The owner handles the text box and bar events and
    /// finds this control through their Parent.
    /// </summary>
    public class DoubleSpinControl : UserControl
    {
        private const int barWidth = 10;
        public TextBox textBoxForSpins;
        public VScrollBar vScrollBarBig;
        public VScrollBar vScrollBarSmall;

        public DoubleSpinControl()
        {
            InitializeComponent();
        }

        #region Component code
        private void InitializeComponent()
        {
            this.textBoxForSpins = new TextBox();
            this.vScrollBarBig = new SpinBar();
            this.vScrollBarSmall = new SpinBar();
            this.SuspendLayout();
            this.textBoxForSpins.Name = "textBoxForSpins";
            this.textBoxForSpins.TabIndex = 0;
            this.vScrollBarBig.Name = "vScrollBarBig";
            this.vScrollBarSmall.Name = "vScrollBarSmall";
            this.Controls.Add(this.textBoxForSpins);
            this.Controls.Add(this.vScrollBarBig);
            this.Controls.Add(this.vScrollBarSmall);
            this.Name = "DoubleSpinControl";
            this.Size = new Size(80, 24);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// A spin bar steps without taking the focus from the text box, and goes back to 0 after each
        /// click: the owners read a falling value, or 0, as a step up.
        /// </summary>
        private class SpinBar : VScrollBar
        {
            public SpinBar()
            {
                SetStyle(ControlStyles.Selectable, false);
                Minimum = 0;
                Maximum = 100;
                SmallChange = 1;
                LargeChange = 1;
                TabStop = false;
            }

            protected override void OnScroll(ScrollEventArgs se)
            {
                base.OnScroll(se);
                if (se.Type == ScrollEventType.EndScroll)
                    se.NewValue = 0;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int w = Math.Min(barWidth, ClientSize.Width / 4);
            textBoxForSpins.Bounds = new Rectangle(0, 0, ClientSize.Width - 2 * w, ClientSize.Height);
            vScrollBarBig.Bounds = new Rectangle(ClientSize.Width - 2 * w, 0, w, ClientSize.Height);
            vScrollBarSmall.Bounds = new Rectangle(ClientSize.Width - w, 0, w, ClientSize.Height);
        }
    }
}
