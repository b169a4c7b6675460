/*
 * Pops up a value-entry window next to a watched control when that control gains focus or is
 * double-clicked, either at once or after a timer delay. It closes the window when focus leaves.
 * Readiness is tracked on Application.Idle, so no window appears until the watched control's form
 * is visible. The popup window reports back through RaiseControlCreated and RaiseControlDestroyed.
 * These calls set and clear Popped and the AutoWindow reference, which together decide whether a
 * new window may be created.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Dialogs {
	/// <summary>
	/// Автоматическое создание и показ окна для установки значения
	/// </summary>
	public class AutoWindowController : System.ComponentModel.Component {
		#region Вспомогательные переменные
		private System.Windows.Forms.Control _Controlled = null;		// Элемент управления, у которого надо отслеживать события пользовательского ввода
		private System.Windows.Forms.Control _Popped = null;		// Элемент управления, вызванный этим объектом
		private System.Type _Content = null;
		/// <summary>
		/// Non-null from Initiate until RaiseControlDestroyed. Controlled_Enter will not pop a
		/// second window while it is set.
		/// </summary>
		internal AutoWindow AutoWindow = null;

		int _OutsideInterval = -1;
		int _InitialDelay = 0;
		System.Drawing.ContentAlignment _Alignment = System.Drawing.ContentAlignment.MiddleRight;
		bool _AutoPopup = true;
		System.Windows.Forms.FormBorderStyle _FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		bool _EnterEsc = true;
		bool _AutoClose = true;
		string _Caption = string.Empty;

		/// <summary>
		/// Cleared at the start of every Initiate; only code in this assembly can set it.
		/// </summary>
		bool _Escaped = false;
		bool _Ready = false;     // Закончилась ли обработка всех событий
		#endregion
		#region События
		public event PoppedControlEvent ControlCreated;
		public event PoppedControlEvent ControlDestroyed;
		public delegate void PoppedControlEvent(AutoWindowController sender, Control PoppedControl);
		#endregion
		#region Конструкторы и деструкторы
		public AutoWindowController() : this(null) {
		}
		/// <summary>
		/// Конструктор объекта
		/// </summary>
		/// <param name="container"></param>
		public AutoWindowController(System.ComponentModel.IContainer container) {
			// Registering with the container lets the owning form dispose this component, which
			// also detaches it from Application.Idle.
			if (container != null) {
				container.Add(this);
			}

			InitializeComponent();

			// Есть смысл проверять, если объект в дизайн-моде, а то в форм-дизайнере не будет проекта вообще
			if (!this.DesignMode) {
				// Application.Idle is static, so this subscription keeps the component reachable
				// until Dispose removes it.
				System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
			}
		}
		#endregion
		#region Свойства
		[Browsable(false)]
		public System.Windows.Forms.Control Popped {
			get { return _Popped; }
		}
		[Browsable(true)]
		public int InitialDelay {
			get { return _InitialDelay; }
			set { _InitialDelay = value; }
		}
		[Browsable(true)]
		public int OutsideInterval {
			get { return _OutsideInterval; }
			set { _OutsideInterval = value; }
		}
		[Browsable(true), TypeConverter(typeof(ControlledConverter))]
		public System.Windows.Forms.Control Controlled {
			get { return _Controlled; }
			set {
				// The reference check skips reassignment of the same instance, and old handlers
				// are detached before new ones are attached, so the watched control carries one
				// set of handlers. DoubleClick uses the Enter handler, so a double-click can
				// reopen the window without a focus change.
				if (!object.ReferenceEquals(_Controlled, value)) {
					if (_Controlled != null && !DesignMode) {
						_Controlled.Enter -= new EventHandler(Controlled_Enter);
						_Controlled.Leave -= new EventHandler(Controlled_Leave);
						_Controlled.DoubleClick -= new EventHandler(Controlled_Enter);
						_Controlled.Disposed -= new EventHandler(_Controlled_Disposed);
					}
					_Controlled = value;
					if (_Controlled != null && !DesignMode) {
						_Controlled.Enter += new EventHandler(Controlled_Enter);
						_Controlled.Leave += new EventHandler(Controlled_Leave);
						_Controlled.DoubleClick += new EventHandler(Controlled_Enter);
						_Controlled.Disposed += new EventHandler(_Controlled_Disposed);
					}
				}
			}
		}
		/// <summary>
		/// Disposing the watched control closes any open window.
		/// </summary>
		void _Controlled_Disposed(object sender, System.EventArgs e) {
			Close();
		}
		[Browsable(true), TypeConverter(typeof(ContentTypeConverter))]
		public System.Type Content {
			get { return _Content; }
			set {
				if (_Content != value) {
					_Content = value;
				}
			}
		}
		[Browsable(true)]
		public System.Windows.Forms.FormBorderStyle FormBorderStyle {
			get { return _FormBorderStyle; }
			set { _FormBorderStyle = value; }
		}
		/// <summary>
		/// The ShouldSerialize methods make the designer write a property into generated code only
		/// when it differs from its default, here FormBorderStyle.None.
		/// </summary>
		private bool ShouldSerializeFormBorderStyle() {
			return _FormBorderStyle != System.Windows.Forms.FormBorderStyle.None;
		}
		[Browsable(true)]
		public System.Drawing.ContentAlignment Alignment {
			get { return _Alignment; }
			set { _Alignment = value; }
		}
		private bool ShouldSerializeAlignment() {
			return (_Alignment != ContentAlignment.MiddleRight);
		}

		public bool AutoPopup {
			get { return _AutoPopup; }
			set { _AutoPopup = value; }
		}
		private bool ShouldSerializeAutoPopup() {
			return !_AutoPopup;
		}

		public bool AutoClose {
			get { return _AutoClose; }
			set { _AutoClose = value; }
		}
		private bool ShouldSerializeAutoClose() {
			return !_AutoClose;
		}

		public bool EnterEsc {
			get { return _EnterEsc; }
			set { _EnterEsc = value; }
		}
		private bool ShouldSerializeEnterEsc() {
			return !_EnterEsc;
		}

		public string Caption {
			get { return _Caption; }
			set { _Caption = value; }
		}
		private bool ShouldSerializeCaption() {
			return !string.IsNullOrEmpty(_Caption);
		}
		[Browsable(false)]
		public bool Escaped {
			get { return _Escaped; }
			internal set { _Escaped = value; }
		}
		#endregion

		#region Вспомогательные процедуры
		public Control Initiate() {
			return Initiate(null);
		}
		/// <summary>
		/// Reuses an existing window rather than creating another. A non-null Item selects the
		/// constructor that takes a ToolStripItem.
		/// </summary>
		public Control Initiate(ToolStripItem Item) {
			Escaped = false;
			if (AutoWindow == null) {
				if (Item == null)
					AutoWindow = new AutoWindow(this);
				else
					AutoWindow = new AutoWindow(this, Item);
			}
			AutoWindow.Show();
			// AutoClose is cleared while focus returns to Controlled, so a Leave raised during
			// that focus change does not close the window just shown. Controlled must be set
			// whenever AutoClose is true.
			if (AutoClose) {
				this.AutoClose = false;
				this.Controlled.Focus();
				this.AutoClose = true;
			}
			// Popped holds the control last reported through RaiseControlCreated, or null.
			return Popped;
		}
		#endregion

		#region Обработка событий элемента-источника
		void Controlled_Enter(object sender, System.EventArgs e) {
			// Pops only when AutoPopup is on, the form has been seen visible, and no window
			// exists. An InitialDelay of zero shows the window at once.
			if (AutoPopup && _Ready && AutoWindow == null) {
				if (InitialDelay == 0)
					Initiate();
				else {
					// InitialDelay is used as the timer interval in milliseconds. The Tick handler
					// is attached only while the timer is armed.
					timer.Interval = InitialDelay;
					timer.Enabled = true;
					timer.Tick -= new EventHandler(CreateWindow);
					timer.Tick += new EventHandler(CreateWindow);
				}
			}
		}
		void Controlled_Leave(object sender, System.EventArgs e) {
			if (timer.Enabled) {
				timer.Enabled = false;
				timer.Tick -= new EventHandler(CreateWindow);
			}
			if (AutoWindow != null && AutoClose)
				AutoWindow.Close();
		}
		#endregion

		/// <summary>
		/// Disarms and detaches first so the timer fires once. The window is shown only if the
		/// control still has focus.
		/// </summary>
		private void CreateWindow(object sender, System.EventArgs e) {
			timer.Enabled = false;
			timer.Tick -= new EventHandler(CreateWindow);
			if (Controlled.Focused) {
				Initiate();
			}
		}

		internal void RaiseControlCreated(Control control) {
			_Popped = control;
			if (ControlCreated != null)
				ControlCreated(this, control);
		}
		/// <summary>
		/// Clearing AutoWindow lets the next Enter or Initiate build a fresh window.
		/// </summary>
		internal void RaiseControlDestroyed(Control control) {
			if (ControlDestroyed != null)
				ControlDestroyed(this, control);
			this.AutoWindow = null;
			_Popped = null;
		}
		void Application_Idle(object sender, System.EventArgs e) {
			// _Ready keeps its last value while the control is hidden or unset.
			if (_Controlled != null && _Controlled.Visible) {
				Form frm = _Controlled.FindForm();
				_Ready = (frm != null && frm.Visible);
			}
		}

		/// <summary>
		/// Does nothing when no window is open.
		/// </summary>
		public void Close() {
			if (AutoWindow != null) {
				AutoWindow.Close();
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				// Есть смысл проверять, если объект в дизайн-моде, а то в форм-дизайнере не будет проекта вообще
				if(!DesignMode) {
					// Matches the Idle subscription made in the constructor.
					System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
				}
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created inside components, so it is disposed along with them.
		/// </summary>
		private System.Windows.Forms.Timer timer;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
		}
		#endregion
	}
}
