/*
 * A DataGridView that paints through a double buffer and turns a complete Enter press into an
 * EnterPressed event.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    public sealed class BufferedDataGridView : DataGridView
    {
        private bool enterDown;

        public BufferedDataGridView()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws through an
            // off-screen buffer to reduce flicker; ResizeRedraw repaints the whole control on
            // resize.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyData includes modifiers, so Shift+Enter does not match. The press is marked
            // handled and remembered, so key-up raises EnterPressed only for an Enter that went
            // down in this grid.
            if (e.KeyData == Keys.Return)
                e.Handled = enterDown = true;

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return && enterDown)
            {
                enterDown = false;
                OnEnterPressed();
            }

            base.OnKeyUp(e);
        }

        public event EventHandler EnterPressed;

        private void OnEnterPressed()
        {
            if (EnterPressed != null)
                EnterPressed(this, EventArgs.Empty);
        }
    }
}
