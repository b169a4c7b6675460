using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary> Saved placement of a dialog </summary>
    [XmlSerializable]
    public class DialogStorage
    {
        [XmlSerializable]
        public Rectangle Bounds;
    }

    /// <summary>
    /// Base of the application's dialogs: shown over its owner (or the last active window), kept on
    /// top of a top-most owner, and placed where the user left it last time.
    /// </summary>
    public class DialogBase : Docking.FormFixedToolStripTip
    {
        private static readonly Dictionary<string, Rectangle> _placements = new Dictionary<string, Rectangle>();

        protected bool _StoreParameters = true;

        public DialogBase()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            if (UIGlobal.Labeling?.Icon != null)
                Icon = UIGlobal.Labeling.Icon;
        }

        public DialogBase(Form owner) : this()
        {
            if (owner != null && !owner.IsDisposed && owner != this)
                Owner = owner;
        }

        /// <summary> The window last activated by the user: the owner of new dialogs </summary>
        public static Form LastActiveForm
        {
            get => _lastActiveForm != null && !_lastActiveForm.IsDisposed && _lastActiveForm.Visible ? _lastActiveForm : UIGlobal.MainForm;
            set => _lastActiveForm = value;
        }

        private static Form _lastActiveForm;

        /// <summary> Remember size and position of the dialog between showings </summary>
        public bool StoreParameters
        {
            get => _StoreParameters;
            set => _StoreParameters = value;
        }

        /// <summary> Keep the dialog above a top-most owner </summary>
        public bool EnsureTopMost { get; set; }

        private string PlacementKey => GetType().FullName;

        protected override void OnLoad(EventArgs e)
        {
            if (Owner == null && !Modal && LastActiveForm != null && LastActiveForm != this && StartPosition == FormStartPosition.CenterParent)
                StartPosition = FormStartPosition.CenterScreen;
            if (EnsureTopMost && (Owner?.TopMost ?? LastActiveForm?.TopMost ?? false))
                TopMost = true;
            if (StoreParameters && _placements.TryGetValue(PlacementKey, out var bounds))
            {
                StartPosition = FormStartPosition.Manual;
                if (FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    Bounds = Tools.FitToScreen(bounds);
                else
                    Location = Tools.FitToScreen(bounds).Location;
            }
            base.OnLoad(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            LastActiveForm = this;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (StoreParameters && WindowState == FormWindowState.Normal)
                _placements[PlacementKey] = Bounds;
            if (_lastActiveForm == this)
                _lastActiveForm = Owner ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f != this && f.Visible);
            base.OnFormClosed(e);
        }

        /// <summary> Shows the dialog modally over the last active window </summary>
        public new DialogResult ShowDialog()
        {
            var owner = Owner ?? (LastActiveForm != this ? LastActiveForm : null);
            return owner != null && owner.Visible && !owner.IsDisposed ? base.ShowDialog(owner) : base.ShowDialog();
        }
    }

    /// <summary> A dialog with OK and Cancel buttons at its bottom right (derived designers place them) </summary>
    public class OkCancelDialogBase : DialogBase
    {
        protected Button btOk;
        protected Button btCancel;

        public OkCancelDialogBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(270, 80);
            btOk = new Button { Name = "btOk", Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btCancel = new Button { Name = "btCancel", Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btOk.Location = new Point(ClientSize.Width - 166, ClientSize.Height - 31);
            btCancel.Location = new Point(ClientSize.Width - 85, ClientSize.Height - 31);
            Controls.Add(btOk);
            Controls.Add(btCancel);
            AcceptButton = btOk;
            CancelButton = btCancel;
        }
    }
}
