/*
 * Shows 31 day-of-month check boxes plus an "All" box and keeps them in step with a 31-bit
 * pattern. A click writes the clicked day's bit, or every bit for "All", then redraws all day
 * boxes from the pattern and raises ValueChanged. Assigning SelectedDaysPattern redraws the boxes
 * but raises no event.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;


namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
  public class DaySelector : System.Windows.Forms.UserControl
  {
    public DaySelector()
    {
      this.InitializeComponent();
      // Each box is sized to fit the two-digit string "99" in the control's font, with padding
      // added on both axes.
      SizeF fontSize;
      using (Graphics graphics = Graphics.FromHwnd(this.Handle))
        fontSize = graphics.MeasureString("99", this.Font);

      // Left edges step by x-4, so neighbouring boxes overlap by 4 pixels; if "99" measures 14
      // wide, x is 21 and boxes start at 0, 17, 34 and so on.
      int x = (int)fontSize.Width + 7;
      int y = (int)fontSize.Height + 20;


      // The top row holds days 1-16 and the bottom row days 17-31, so list index i always holds
      // day i+1, which UpdateDayPattern relies on.
      for (int i = 0; i < 16; i++)
        m_dayLabels.Add(DrawLabel(i*(x-4), 0, x, y, (i + 1).ToString(), new EventHandler(this.DayLabel_Click)));

      for (int i = 0; i < 15; i++)
        m_dayLabels.Add(DrawLabel(i * (x - 4), y, x, y, (i + 17).ToString(), new EventHandler(this.DayLabel_Click)));

      // The "All" box takes the 16th bottom slot and is kept out of m_dayLabels, so
      // UpdateDayPattern never changes its check state.
      DrawLabel(15 * (x - 4), y, x, y, Resources.Localize("All"), new EventHandler(this.AllDayLabel_Click));
    }

    public event EventHandler ValueChanged;

    private CheckBox DrawLabel(int posX, int posY, int width, int height, string text, EventHandler clickHandler)
    {
      CheckBox labelDay = new System.Windows.Forms.CheckBox
                            {
                              AutoSize = false,
                              TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                              CheckAlign = ContentAlignment.BottomCenter,
                              Location = new System.Drawing.Point(posX, posY),
                              Size = new System.Drawing.Size(width, height),
                              Text = text
                            };

      labelDay.Click += clickHandler;
       
      labelDay.Parent = this;

      return labelDay;
    }

    private void DayLabel_Click(object sender, EventArgs e)
    {
      CheckBox label = sender as CheckBox;
      // The click has already toggled Checked; the box text maps back to a bit index, so "17" maps
      // to index 16.
      this.m_selectedDaysPattern[int.Parse(label.Text)-1] = label.Checked;
      this.UpdateDayPattern();
      this.RaiseValueChangedEvent();
    }

    /// <summary>
    /// The pattern needs at least 31 bits, because a shorter BitArray throws on the missing
    /// indexes.
    /// </summary>
    public void UpdateDayPattern()
    {
      for (int i = 0; i < 31; i++)
        this.m_dayLabels[i].Checked = this.m_selectedDaysPattern[i];
    }

    private void AllDayLabel_Click(object sender, EventArgs e)
    {
      // The "All" box's new state is copied into every bit, so unchecking it clears all 31 days.
      this.m_selectedDaysPattern.SetAll((sender as CheckBox).Checked);
      this.UpdateDayPattern();
      this.RaiseValueChangedEvent();
    }

    private void RaiseValueChangedEvent()
    {
      if (ValueChanged != null)
      {
        // Subscribers receive null event args.
        ValueChanged(this, null);
      }
    }

    /// <summary>
    /// The getter returns the stored array itself, so edits made through it show only after
    /// UpdateDayPattern runs.
    /// </summary>
    public BitArray SelectedDaysPattern
    {
      get
      {
        return m_selectedDaysPattern;
      }
      set
      {
        m_selectedDaysPattern = value;
        UpdateDayPattern();
      }
    }

    private readonly List<CheckBox> m_dayLabels = new List<CheckBox>(31);
    /// <summary>
    /// All days start selected.
    /// </summary>
    private BitArray m_selectedDaysPattern = new BitArray(31, true);

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DaySelector));
      this.SuspendLayout();
      // 
      // DaySelector
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "DaySelector";
      this.ResumeLayout(false);
    }
    #endregion
  }
}
