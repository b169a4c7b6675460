/*
 * Extends a RichTextBox so that painting and TextChanged can be switched off during bulk edits.
 * GetUpdateContext returns an RTBEUpdate that suppresses both until it is disposed, which suits a
 * using block.
 */
#region

using System;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Controls
{
    public class RichTextBoxExt : RichTextBox
    {
        /// <summary>
        /// A single flag rather than a counter, so ending a nested update turns painting back on
        /// for the outer one too.
        /// </summary>
        private bool m_bPaint = true;

        public RichTextBoxExt()
        {
            DoubleBuffered = true;
        }

        public bool InUpdating => !m_bPaint;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x000F)
            {
                //WM_PAINT
                if (m_bPaint)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    // The paint message is not passed on while updating, so the control is not
                    // redrawn during the edit.
                    m.Result = IntPtr.Zero;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // TextChanged handlers do not see changes made while updating.
            if (m_bPaint)
            {
                base.OnTextChanged(e);
            }
        }

        internal void BeginUpdate()
        {
            m_bPaint = false;
        }

        internal void EndUpdate()
        {
            m_bPaint = true;
        }

        public RTBEUpdate GetUpdateContext()
        {
            return new RTBEUpdate(this);
        }
    }

    public class RTBEUpdate : IDisposable
    {
        private readonly RichTextBoxExt rtbe;

        internal RTBEUpdate(RichTextBoxExt rtbe)
        {
            this.rtbe = rtbe;
            rtbe.BeginUpdate();
        }

        public void Dispose()
        {
            rtbe.EndUpdate();
        }
    }
}
