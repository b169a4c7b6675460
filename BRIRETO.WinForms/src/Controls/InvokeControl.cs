using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>A hidden control made on the UI thread, used to run work on that thread from others.</summary>
    public class InvokeControl : Control
    {
        public InvokeControl()
        {
            CreateHandle();
        }

        public IAsyncResult BeginInvoke<TDelegate>(TDelegate method) where TDelegate : Delegate =>
            base.BeginInvoke(method);

        public IAsyncResult BeginInvoke<TDelegate>(TDelegate method, params object[] args) where TDelegate : Delegate =>
            base.BeginInvoke(method, args);

        public object Invoke<TDelegate>(TDelegate method) where TDelegate : Delegate =>
            InvokeRequired ? base.Invoke(method) : method.DynamicInvoke();
    }
}
