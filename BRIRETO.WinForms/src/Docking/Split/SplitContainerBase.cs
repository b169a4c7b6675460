using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.Split
{
  /// <summary>
  /// Base class for Split container.
  /// </summary>
  public class SplitContainerBase : Panel
  {
    public Panel Panel1;
    public Panel Panel2;
    public Splitter Splitter;
    protected double ratio = .5;

    public SplitContainerBase()
    {
      this.Panel1 = new Controls.DelayedLayoutPanel { Dock = DockStyle.Left, Width = this.Width / 2 };
      this.Panel2 = new Controls.DelayedLayoutPanel { Dock = DockStyle.Fill };
      this.Splitter = new Splitter { Dock = DockStyle.Left, Width = 6, BorderStyle = BorderStyle.Fixed3D };
      this.Splitter.SplitterMoving += new SplitterEventHandler(this.splitter_SplitterMoving);
      this.SuspendLayout();
      this.Controls.Add(this.Panel2);
      this.Controls.Add(this.Splitter);
      this.Controls.Add(this.Panel1);
      this.ResumeLayout();
    }

    /// <summary>
    /// Should this be a horizonal or vertical split?
    /// </summary>
    public Orientation Orientation
    {
      get { return this.Panel1.Dock == DockStyle.Top ? Orientation.Horizontal : Orientation.Vertical; }
      set
      {
        this.Panel1.Dock = value == Orientation.Vertical ? DockStyle.Left : DockStyle.Top;
        this.Splitter.Dock = this.Panel1.Dock;
      }
    }

    /// <summary>
    /// Gets/sets the ratio between the two panels, expressed as a value from 0.0 to 1.0 (or even above)
    /// </summary>
    public double Ratio
    {
      get { return this.ratio; }
      set
      {
        this.ratio = value;
        this.DoLayout();
      }
    }

    /// <summary>
    /// Search upwards for SplitContainer if the target is located in a tabwell
    /// </summary>
    internal static SplitContainer GetParentSplitContainer(Control ctrl)
    {
      if (ctrl.Parent is Controls.DelayedLayoutPanel)
      {
        if (ctrl.Parent.Parent is SplitContainer split)
        {
          return split;
        }
      }

      return null;
    }

    private void splitter_SplitterMoving(object sender, SplitterEventArgs e)
    {
      this.ratio = this.Orientation == Orientation.Vertical
        ? Math.Max(0.01, 1.0 * e.SplitX / (this.ClientRectangle.Width - this.Splitter.Width))
        : Math.Max(0.01, 1.0 * e.SplitY / (this.ClientRectangle.Height - this.Splitter.Height));
    }

    /// <summary>
    /// Override layout for base class
    /// </summary>
    protected override void OnLayout(LayoutEventArgs levent)
    {
      this.DoLayout();
      base.OnLayout(levent);
    }

    /// <summary>
    /// Perform the layout that sets both the panel sizes and position of the splitter
    /// </summary>
    protected void DoLayout()
    {
      if (this.TopLevelControl is Form form && form.WindowState == FormWindowState.Minimized)
      {
        return;
      }

      if (this.Orientation == Orientation.Vertical)
      {
        var w = this.ClientRectangle.Width - this.Splitter.Width;
        this.Panel1.Width = Math.Min((int)Math.Round(w * this.ratio), w - this.Panel2.MinimumSize.Width);
      }
      else
      {
        var h = this.ClientRectangle.Height - this.Splitter.Height;
        this.Panel1.Height = Math.Min((int)Math.Round(h * this.ratio), h - this.Panel2.MinimumSize.Height);
      }
    }
    
    #region Component Designer generated code
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
