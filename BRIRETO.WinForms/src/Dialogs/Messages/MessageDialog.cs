/*
 * Shows modal and modeless alert and confirmation dialogs built on DialogBase. Each static entry
 * point creates an instance, fills the _Text, _Header, _YesNo, _Alert and _Supress fields through
 * an object initializer, and then shows the form. The Load handler reads those fields to set
 * button captions, hide Cancel for alerts, choose an icon and reveal the suppress checkbox, and it
 * sizes the form around the text last. Overloads that take an OwnerStyle first resolve an owner
 * form from Application.OpenForms. The ref-bool overloads skip the dialog when the flag is false,
 * and otherwise write back whether the "do not ask again" box was left unchecked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs.Messages
{
    public class MessageDialog : DialogBase
    {
        /// <summary>
        /// Shared by all instances and keyed by icon kind, so each system icon is converted to a
        /// bitmap once per process; entries are never removed, and every dialog's PictureBox shows
        /// the same cached bitmap.
        /// </summary>
        private static readonly Dictionary<MessageBoxIcon, Bitmap> _IconsCache = new Dictionary<MessageBoxIcon, Bitmap>();

        /// <summary>
        /// Modal alert with no explicit header, so the localized application title is used; the
        /// call blocks until the user closes the dialog.
        /// </summary>
        public static void Alert(Form owner, string alerttext)
        {
            Alert(owner, alerttext, null, null, null, null, false, false);
        }

        public static void Alert(OwnerStyle owner, string alerttext)
        {
            Alert(GetOwnerForStyle(owner), alerttext, null, null, null, null, false, false);
        }

        public static void Alert(Form owner, string alerttext, string formheader)
            => Alert(owner, alerttext, formheader, null, null, null, false, false);

        /// <summary>
        /// Shows only ex.Message, so ex must not be null; with modeless set, the call returns
        /// immediately and the dialog stays open.
        /// </summary>
        public static void AlertExceptionMessage(Form owner, Exception ex, bool modeless = false)
        {
            Alert(owner, ex.Message, null, null, null, null, false, modeless);
        }

        public static void AlertExceptionMessage(OwnerStyle owner, Exception ex, bool modeless = false)
        {
            Alert(GetOwnerForStyle(owner), ex.Message, null, null, null, null, false, modeless);
        }

        /// <summary>
        /// The format and arguments go to Localize, and the resulting string becomes the alert
        /// text.
        /// </summary>
        public static void AlertLocalized(Form owner, string alerttextformat, params object[] p)
        {
            Alert(owner, Classes.Resources.Localize(alerttextformat, p), null, null, null, null, false, false);
        }

        public static void AlertLocalized(OwnerStyle owner, string alerttextformat, params object[] p)
        {
            Alert(GetOwnerForStyle(owner), Classes.Resources.Localize(alerttextformat, p), null, null, null, null, false, false);
        }

        /// <summary>
        /// Returns the dialog while it is still open, so the caller keeps running and can later
        /// call AddOccurrence on it.
        /// </summary>
        public static MessageDialog AlertModeless(Form owner, string alerttext)
        {
            return Alert(owner, alerttext, null, null, null, null, false, true);
        }

        public static MessageDialog AlertModeless(OwnerStyle owner, string alerttext)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, null, null, null, null, false, true);
        }

        public static MessageDialog AlertModelessLocalized(Form owner, string alerttextformat, params object[] p)
        {
            return Alert(owner, BRIRETO.WinForms.Classes.Resources.Localize(alerttextformat, p), null, null, null, null, false, true);
        }

        public static MessageDialog AlertModelessLocalized(OwnerStyle owner, string alerttextformat, params object[] p)
        {
            return Alert(GetOwnerForStyle(owner), BRIRETO.WinForms.Classes.Resources.Localize(alerttextformat, p), null, null, null, null, false, true);
        }

        /// <summary>
        /// The action runs when Close is pressed, and only if the user ticked the checkbox labelled
        /// actiontext.
        /// </summary>
        public static MessageDialog AlertModeless(Form owner, string alerttext, System.Action action, string actiontext)
        {
            return AlertModeless(owner, alerttext, action, actiontext, null, false);
        }

        public static MessageDialog AlertModeless(Form owner, string alerttext, System.Action action, string actiontext, string sound, bool soundLoop)
        {
            return Alert(owner, alerttext, null, action, actiontext, sound, soundLoop, true);
        }

        public static MessageDialog AlertModeless(OwnerStyle owner, string alerttext, System.Action action, string actiontext, string sound, bool soundLoop)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, null, action, actiontext, sound, soundLoop, true);
        }

        public static MessageDialog Alert(Form owner, string alerttext, string formheader, bool modeless)
        {
            return Alert(owner, alerttext, formheader, null, null, null, false, modeless);
        }

        public static MessageDialog Alert(OwnerStyle owner, string alerttext, string formheader, bool modeless)
        {
            return Alert(GetOwnerForStyle(owner), alerttext, formheader, null, null, null, false, modeless);
        }

        /// <summary>
        /// Core alert. A null formheader becomes the localized application title. In modeless mode,
        /// OK is captioned "Close", the optional action runs only if the checkbox is ticked,
        /// closeCallback fires on Closed, and a sound starts after Show; the live dialog is
        /// returned. In modal mode, action, sound and closeCallback are never used, the dialog is
        /// disposed after ShowDialog, and null is returned.
        /// </summary>
        public static MessageDialog Alert(Form owner, string alerttext, string formheader, System.Action action, string actiontext, string sound, bool soundLoop, bool modeless, Action closeCallback = null, bool showInTaskbar = false)
        {
            var diag = new MessageDialog(owner)
            {
                _Text = alerttext,
                _Header = formheader ?? BRIRETO.WinForms.Classes.Resources.Localize(UIGlobal.Labeling.AppTitle),
                _Alert = true,
                ShowInTaskbar = showInTaskbar,
            };

            // The suppress checkbox is repurposed as the action's opt-in, and it is shown only
            // when actiontext is non-empty.
            if (!string.IsNullOrEmpty(actiontext))
            {
                diag._Supress = true;
                diag._SupressText = actiontext;
            }

            if (modeless)
            {
                diag.EnsureTopMost = false;

                diag.btnOK.Text = BRIRETO.WinForms.Classes.Resources.Localize("Close");
                // Close is called explicitly because the dialog was opened with Show rather than
                // ShowDialog; the checkbox is read at click time, before closing.
                diag.btnOK.Click += (s, e) =>
                    {
                        if (action != null && diag.cbSupress.Checked)
                            action.Invoke();
                        diag.Close();
                    };

                // Hooked to Closed rather than to the button, so the callback also fires when the
                // window is closed by other means.
                if (closeCallback != null)
                    diag.Closed += (s, e) =>
                    {
                        closeCallback.Invoke();
                    };

                diag.Show();

                if (!string.IsNullOrEmpty(sound))
                {
                    // Setting the flag lets OnClosed stop the sound when this dialog closes.
                    diag._PlaysSound = true;
                    Classes.Sound.Play(sound, soundLoop);
                }

                return diag;
            }

            // Modal path: the MessageDialog-returning overloads therefore yield null unless
            // modeless is true.
            diag.ShowDialog();
            diag.Dispose();
            return null;
        }

        public static bool ConfirmLocalized(OwnerStyle ownerStyle, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args)
            => ConfirmLocalized(GetOwnerForStyle(ownerStyle), text, header, hasYesNoButtons, showInTaskbar, args);

        /// <summary>
        /// Returns true only for DialogResult.OK. With hasYesNoButtons, Load captions OK as "Yes",
        /// and that button still returns OK. A null header falls back to the application title.
        /// </summary>
        public static bool ConfirmLocalized(Form owner, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args)
        {
            var diag = new MessageDialog(owner)
            {
                Owner = owner,
                _Text = BRIRETO.WinForms.Classes.Resources.Localize(text, args),
                _Header = header ?? BRIRETO.WinForms.Classes.Resources.Localize(UIGlobal.Labeling.AppTitle),
                _YesNo = hasYesNoButtons,
                ShowInTaskbar = showInTaskbar,
            };

            using (diag) return diag.ShowDialog() == DialogResult.OK;
        }

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, bool buttonsYesno)
            => Confirm(GetOwnerForStyle(owner), conftext, formheader, buttonsYesno, false);

        public static bool Confirm(Form owner, string conftext, string formheader, bool buttonsYesno)
            => Confirm(owner, conftext, formheader, buttonsYesno, false);

        public static bool Confirm(Form owner, string conftext, string formheader)
            => Confirm(owner, conftext, formheader, true, false);

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, bool buttonsYesno, bool showInTaskbar)
            => Confirm(GetOwnerForStyle(owner), conftext, formheader, buttonsYesno, showInTaskbar);
        /// <summary>
        /// Unlike ConfirmLocalized, this passes formheader through unchanged, so a null header is
        /// not replaced by the application title.
        /// </summary>
        public static bool Confirm(Form owner, string conftext, string formheader, bool buttonsYesno, bool showInTaskbar)
        {
            var diag = new MessageDialog(owner)
            {
                _Text = conftext,
                _Header = formheader,
                _YesNo = buttonsYesno,
                ShowInTaskbar = showInTaskbar,
            };
            using (diag) return diag.ShowDialog() == DialogResult.OK;
        }

        public static bool Confirm(OwnerStyle owner, string conftext, string formheader, string okText, string cancelText)
            => Confirm(GetOwnerForStyle(owner), conftext, formheader, okText, cancelText);

        /// <summary>
        /// _YesNo stays false so that Load does not overwrite okText and cancelText with the Yes/No
        /// captions.
        /// </summary>
        public static bool Confirm(Form owner, string conftext, string formheader, string okText, string cancelText)
        {
            var diag = new MessageDialog(owner)
            {
                _Text = conftext,
                _Header = formheader,
                _YesNo = false
            };
            diag.btnOK.Text = okText;
            diag.btnCancel.Text = cancelText;

            using (diag) return diag.ShowDialog() == DialogResult.OK;
        }

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno)
            => Confirm(owner, ref confirm, conftext, formheader, buttonsYesno, false);

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno)
            => Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, buttonsYesno, false);

        /// <summary>
        /// suppressDefaultValue defaults to true, so the checkbox starts ticked when suppression on
        /// cancel is allowed.
        /// </summary>
        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel)
            => Confirm(owner, ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, true);

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel)
            => Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, true);

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel)
            => Confirm(owner, ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, true);

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel)
            => Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, true);

        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
            => Confirm(owner, ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
            => Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, null, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);

        public static bool Confirm(OwnerStyle owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
            => Confirm(GetOwnerForStyle(owner), ref confirm, conftext, formheader, suppressText, buttonsYesno, allowSuppressOnCancel, suppressDefaultValue);

        /// <summary>
        /// If confirm is already false, the question counts as accepted and true is returned
        /// without showing anything. Example: the user ticks the box and presses OK, so confirm
        /// becomes false and the next call returns true at once. If allowSuppressOnCancel is false
        /// and the user cancels, confirm is left unchanged even when the box is ticked.
        /// </summary>
        public static bool Confirm(Form owner, ref bool confirm, string conftext, string formheader, string suppressText, bool buttonsYesno, bool allowSuppressOnCancel, bool suppressDefaultValue)
        {
            if (!confirm)
                return true;

            var diag = new MessageDialog(owner)
            {
                _Text = conftext,
                _Header = formheader,
                _YesNo = buttonsYesno,
                _Supress = true,
                _SupressText = string.IsNullOrEmpty(suppressText) ? BRIRETO.WinForms.Classes.Resources.Localize("Do not ask this again") : suppressText
            };

            // The checkbox is preset only in this case; otherwise it keeps the designer default
            // and starts unchecked.
            if (allowSuppressOnCancel)
                diag.cbSupress.Checked = suppressDefaultValue;

            var res = diag.ShowDialog() == DialogResult.OK;

            if (res || allowSuppressOnCancel)
                confirm = !diag.cbSupress.Checked;

            diag.Dispose();
            return res;
        }

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons)
            => Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons);

        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons)
            => Show(owner, ref confirm, text, formheader, buttons, true);

        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, string suppressText)
            => Show(owner, ref confirm, text, formheader, buttons, true, suppressText);

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, string suppressText)
            => Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons, true, suppressText);

        public static DialogResult Show(OwnerStyle owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, bool showSuppressText, string suppressText = null)
            => Show(GetOwnerForStyle(owner), ref confirm, text, formheader, buttons, showSuppressText, suppressText);

        /// <summary>
        /// If confirm is already false, No is returned without showing. YesNo remaps the two
        /// designer buttons to Yes/No, and Load captions them; YesNoCancel replaces them with three
        /// new buttons; any other value keeps OK/Cancel. The suppress choice is written back for
        /// every result except Cancel.
        /// </summary>
        public static DialogResult Show(Form owner, ref bool confirm, string text, string formheader, MessageBoxButtons buttons, bool showSuppressText, string suppressText = null)
        {
            if (!confirm)
                return DialogResult.No;

            var diag = new MessageDialog(owner)
            {
                _Text = text,
                _Header = formheader,
                _YesNo = buttons == MessageBoxButtons.YesNo,
                _Supress = showSuppressText,
            };

            if (showSuppressText)
                diag._SupressText = string.IsNullOrEmpty(suppressText) ? BRIRETO.WinForms.Classes.Resources.Localize("Do not ask this again") : suppressText;

            if (buttons == MessageBoxButtons.YesNo)
            {
                // btnCancel is also the form's CancelButton, so in this mode Escape yields No, and
                // confirm is written back.
                diag.btnOK.DialogResult = DialogResult.Yes;
                diag.btnCancel.DialogResult = DialogResult.No;
            }

            if (buttons == MessageBoxButtons.YesNoCancel)
            {
                // Removes pnlButtons, with the designer's OK and Cancel, from panel3, so only the
                // three buttons created below remain in it.
                diag.panel3.Controls.Clear();
                var buttonPanel = new FlowLayoutPanel();
                buttonPanel.SuspendLayout();

                buttonPanel.AutoSize = true;
                buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                buttonPanel.Controls.Add(diag.CreateButton(BRIRETO.WinForms.Classes.Resources.Localize("Yes"), DialogResult.Yes, 3));
                buttonPanel.Controls.Add(diag.CreateButton(BRIRETO.WinForms.Classes.Resources.Localize("No"), DialogResult.No, 2));
                buttonPanel.Controls.Add(diag.CreateButton(BRIRETO.WinForms.Classes.Resources.Localize("Cancel"), DialogResult.Cancel, 1));

                buttonPanel.ResumeLayout();

                diag.panel3.Controls.Add(buttonPanel);

                // Re-centres the flow panel whenever panel3 resizes; e.g. a client width of 400
                // and a panel width of 250 give Left = 75.
                diag.panel3.Resize += (object sender, EventArgs args) => buttonPanel.Left = (diag.panel3.ClientSize.Width - buttonPanel.Width) / 2;
            }

            var res = diag.ShowDialog();

            // Cancel leaves confirm untouched, so the question will be asked again next time.
            if (res != DialogResult.Cancel)
                confirm = !diag.cbSupress.Checked;

            diag.Dispose();
            return res;
        }

        #region Constructing
        /// <summary>
        /// Both constructors set the same inherited options; a modeless Alert later turns
        /// EnsureTopMost off.
        /// </summary>
        public MessageDialog()
        {
            InitializeComponent();
            this.StoreParameters = false;
            EnsureTopMost = true;
        }

        public MessageDialog(Form owner) : base(owner)
        {
            InitializeComponent();
            this.StoreParameters = false;
            EnsureTopMost = true;
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stops playback only if this dialog started it, so closing an alert without a sound
        /// leaves another dialog's sound playing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_PlaysSound)
                Classes.Sound.StopPlay();

            base.OnClosed(e);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Public so that the static factory methods and callers can recaption, remap or replace
        /// the buttons before the dialog is shown.
        /// </summary>
        public System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Panel pnlButtons;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Panel pnlText;
        public System.Windows.Forms.Label lText;
        protected System.Windows.Forms.Panel pRight;
        protected System.Windows.Forms.PictureBox mdIcon;
        protected System.Windows.Forms.Panel pnlSupress;
        protected System.Windows.Forms.CheckBox cbSupress;
        private System.Windows.Forms.Panel panel4;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// These are set before Show or ShowDialog, because MessageDialog_Load and Init read them
        /// when the form loads.
        /// </summary>
        protected string _Text;
        protected string _Header;
        protected bool _YesNo;
        protected bool _Alert;
        protected bool _Supress;
        protected string _SupressText;
        /// <summary>
        /// Set only by a modeless Alert that started a sound.
        /// </summary>
        private bool _PlaysSound;

        #endregion

        #region Designer

        /// <summary>
        /// Positions, sizes and docking come from the resource file through ApplyResources.
        /// CancelButton is btnCancel, so Escape returns whatever DialogResult that button carries
        /// at the time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlText = new System.Windows.Forms.Panel();
            this.lText = new System.Windows.Forms.Label();
            this.mdIcon = new System.Windows.Forms.PictureBox();
            this.pRight = new System.Windows.Forms.Panel();
            this.pnlSupress = new System.Windows.Forms.Panel();
            this.cbSupress = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnlText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdIcon)).BeginInit();
            this.pnlSupress.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pnlButtons);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pnlText);
            this.panel4.Controls.Add(this.mdIcon);
            this.panel4.Controls.Add(this.pRight);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.lText);
            resources.ApplyResources(this.pnlText, "pnlText");
            this.pnlText.Name = "pnlText";
            // 
            // lText
            // 
            resources.ApplyResources(this.lText, "lText");
            this.lText.Name = "lText";
            // 
            // mdIcon
            // 
            resources.ApplyResources(this.mdIcon, "mdIcon");
            this.mdIcon.Name = "mdIcon";
            this.mdIcon.TabStop = false;
            // 
            // pRight
            // 
            resources.ApplyResources(this.pRight, "pRight");
            this.pRight.Name = "pRight";
            // 
            // pnlSupress
            // 
            resources.ApplyResources(this.pnlSupress, "pnlSupress");
            this.pnlSupress.Controls.Add(this.cbSupress);
            this.pnlSupress.Name = "pnlSupress";
            // 
            // cbSupress
            // 
            resources.ApplyResources(this.cbSupress, "cbSupress");
            this.cbSupress.Name = "cbSupress";
            this.cbSupress.UseVisualStyleBackColor = true;
            // 
            // MessageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlSupress);
            this.Name = "MessageDialog";
            this.Load += new System.EventHandler(this.MessageDialog_Load);
            this.panel3.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdIcon)).EndInit();
            this.pnlSupress.ResumeLayout(false);
            this.pnlSupress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Privates
        /// <summary>
        /// Init runs last so that sizing happens after the captions, the icon and the checkbox
        /// state are in place.
        /// </summary>
        private void MessageDialog_Load(object sender, EventArgs e)
        {
            if (_YesNo)
            {
                btnOK.Text = BRIRETO.WinForms.Classes.Resources.Localize("Yes");
                btnCancel.Text = BRIRETO.WinForms.Classes.Resources.Localize("No");
            };

            if (_Alert)
            {
                // An alert has a single button, so the panel is narrowed to it; e.g. btnOK 75 wide
                // gives a panel width of 80, which OnShown then centres.
                btnCancel.Visible = false;
                pnlButtons.Width = btnOK.Width + 5;
            }

            // Only Information and Question are chosen here; Error and Warning can be set through
            // the protected SetIcon.
            SetIcon(_Alert ? MessageBoxIcon.Information : MessageBoxIcon.Question);

            if (_Supress)
            {
                pnlSupress.Visible = true;
                cbSupress.Text = _SupressText;
            }

            this.Init();
        }

        /// <summary>
        /// Fills the cache lazily. Enum aliases with the same value (Hand, Stop and Error, for
        /// example) share one entry, and any kind without a case, such as None, caches a blank 1x1
        /// bitmap.
        /// </summary>
        protected void SetIcon(MessageBoxIcon mbIcon)
        {
            if (!_IconsCache.ContainsKey(mbIcon))
            {
                Icon icon = null;
                switch (mbIcon)
                {
                    case MessageBoxIcon.Question:
                        icon = SystemIcons.Question;
                        break;
                    case MessageBoxIcon.Information:
                        icon = SystemIcons.Information;
                        break;
                    case MessageBoxIcon.Error:
                        icon = SystemIcons.Error;
                        break;
                    case MessageBoxIcon.Warning:
                        icon = SystemIcons.Warning;
                        break;
                }
                _IconsCache[mbIcon] = icon?.ToBitmap() ?? new Bitmap(1, 1);
            }

            this.SetIcon(_IconsCache[mbIcon]);
        }

        /// <summary>
        /// If assigning the image throws, the picture box is cleared instead of failing the load.
        /// </summary>
        protected void SetIcon(Bitmap bitmap)
        {
            try
            {
                mdIcon.Image = bitmap;
            }
            catch
            {
                mdIcon.Image = null;
            }
        }

        /// <summary>
        /// Centering runs after the form is shown, when its final width is known; e.g. a width of
        /// 400 and a panel width of 80 give Left = 160.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            pnlButtons.Left = (this.Width - pnlButtons.Width) / 2;
            pnlButtons.Show();
        }

        /// <summary>
        /// Overrides replace how the text, title and size are applied; the base copies _Text and
        /// _Header and then recomputes the bounds.
        /// </summary>
        protected virtual void Init()
        {
            this.lText.Text = _Text;
            this.Text = _Header;
            this.SetUpdatedBounds();
        }

        /// <summary>
        /// Width is at least 300: icon width + label right edge + pRight width + 10 + both resize
        /// borders. Height is the taller of the label bottom and the icon, plus the button panel,
        /// the suppress panel when enabled, and the non-client height. Left and Top shift by half
        /// the growth to keep the centre; e.g. growing from 300x150 to 420x180 moves the form 60
        /// left and 15 up.
        /// </summary>
        private void SetUpdatedBounds()
        {
            var width = this.Width;
            var height = this.Height;

            AdjustLabelSize();

            var heightAdjust = (_Supress ? pnlSupress.Height : 0);

            int newWidth = Math.Max(300, mdIcon.Width + lText.Right + pRight.Width + 10 + SystemInformation.VerticalResizeBorderThickness * 2);
            int newHeight = Math.Max(lText.Top + lText.Height, mdIcon.Height) + pnlButtons.Height + heightAdjust + (this.Height - this.ClientRectangle.Height);

            int newLeft = this.Left - (newWidth - width) / 2;
            int newTop = this.Top - (newHeight - height) / 2;

            this.SetBounds(newLeft, newTop, newWidth, newHeight);
        }

        /// <summary>
        /// Caps the label at 60% of the primary screen's working width (1152 on a 1920 screen) and
        /// wraps the text to that width. A measured height of 100 becomes 100 + 20 + 15 = 135. Once
        /// AutoSize is off, the label keeps a fixed size, and later calls from AddOccurrence do not
        /// remeasure it.
        /// </summary>
        private void AdjustLabelSize()
        {
            var maxWidth = Screen.PrimaryScreen.WorkingArea.Width * 0.6;
            if (lText.Width > maxWidth)
            {
                var width = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.6);
                using (var g = CreateGraphics())
                {
                    var height = (int)Math.Ceiling(g.MeasureString(_Text, lText.Font, width).Height);
                    lText.AutoSize = false;
                    lText.Height = height + height / 5 + 15;
                    lText.Width = width;
                }
            }
        }

        /// <summary>
        /// Buttons for the YesNoCancel layout, 75x23 each; Show passes descending tab indexes.
        /// </summary>
        protected Control CreateButton(string text, DialogResult dialogResult, int tabIndex)
            => new Button()
            {
                Size = new System.Drawing.Size(75, 23),
                Text = text,
                DialogResult = dialogResult,
                TabIndex = tabIndex,
                UseVisualStyleBackColor = true
            };

        /// <summary>
        /// MainForm means the first valid open form. LastFocused prefers DialogBase.LastActiveForm
        /// and falls back to the focus search. Any other style returns null, which means no owner.
        /// </summary>
        private static Form GetOwnerForStyle(OwnerStyle style)
        {
            switch (style)
            {
                case OwnerStyle.MainForm: return MainForm;
                case OwnerStyle.LastFocused: return DialogBase.LastActiveForm ?? LastFocusedForm;
                default: return null;
            }
        }

        /// <summary>
        /// Searches newest to oldest for a valid focused form; if none is focused, it takes the
        /// newest valid form, or null if none is valid.
        /// </summary>
        private static Form LastFocusedForm => GetOpenForms().Reverse().FirstOrDefault(IsValidFocusedForm) ?? GetOpenForms().Where(IsValidForm).LastOrDefault();

        private static Form MainForm => GetOpenForms().FirstOrDefault(IsValidForm);

        private static IEnumerable<Form> GetOpenForms() => Application.OpenForms.Cast<Form>();

        private static bool IsValidFocusedForm(Form form) => IsValidForm(form) && form.Focused;

        /// <summary>
        /// Rejects disposed forms and forms that belong to another thread, so the owner always
        /// lives on the calling thread.
        /// </summary>
        private static bool IsValidForm(Form form) => !form.IsDisposed && !form.InvokeRequired;
        #endregion

        #region External API
        /// <summary>
        /// The count is always appended to the original _Text, so repeats don't stack: the first
        /// call shows "text (1)", the second "text (2)". The form is then resized to fit.
        /// </summary>
        public void AddOccurrence()
        {
            this.lText.Text = string.Format("{0} ({1})", _Text, ++_occurrences);
            SetUpdatedBounds();
        }

        /// <summary>
        /// Starts at zero, so the first AddOccurrence shows 1.
        /// </summary>
        private int _occurrences = 0;
        #endregion
    }
}
