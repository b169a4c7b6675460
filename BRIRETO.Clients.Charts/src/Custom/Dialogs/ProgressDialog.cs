/*
 * A modal progress window for work spread over worker threads: Execute shows it and starts the
 * work, which sets the step count (SetMaximum) and reports each finished step (DoStep, from any
 * thread); the window closes when all steps are done.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.Dialogs
{
    internal class ProgressDialog : DialogBase
    {
        private readonly Label _text = new Label { Location = new Point(12, 12), Size = new Size(376, 32) };
        private readonly ProgressBar _bar = new ProgressBar { Location = new Point(12, 50), Size = new Size(376, 20) };
        private readonly Action<ProgressDialog> _work;
        private int _progress;
        private int _maxProgress = int.MaxValue;

        private ProgressDialog(Action<ProgressDialog> work)
        {
            _work = work;
            Text = Resources.Localize("Custom Indicators");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StoreParameters = false;
            ClientSize = new Size(400, 84);
            Controls.AddRange(new Control[] { _text, _bar });
        }

        public static void Execute(Action<ProgressDialog> work)
        {
            using (var dialog = new ProgressDialog(work))
                dialog.ShowDialog();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _work(this);
            CloseWhenDone();
        }

        public int Progress => _progress;

        public int MaxProgress => _maxProgress;

        public void SetProgressText(string text) => OnUi(() => _text.Text = text);

        public void SetMaximum(int maximum)
        {
            _maxProgress = maximum;
            OnUi(() =>
            {
                _bar.Maximum = Math.Max(1, maximum);
                CloseWhenDone();
            });
        }

        public void DoStep() => DoStep(null);

        public void DoStep(string text)
        {
            System.Threading.Interlocked.Increment(ref _progress);
            OnUi(() =>
            {
                if (text != null) _text.Text = text;
                _bar.Value = Math.Min(_bar.Maximum, _progress);
                CloseWhenDone();
            });
        }

        private void CloseWhenDone()
        {
            if (_progress >= _maxProgress && Visible) Close();
        }

        private void OnUi(Action action)
        {
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }
    }
}
