/*
 * Shows twelve month check boxes backed by a 12-bit pattern, bit 0 for the first month, which is
 * the state that counts. A click flips a bit, then UpdatePattern redraws every box from the
 * pattern and ValueChanged is raised; SetPattern copies a pattern in and redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BRIRETO.WinForms;

namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
    public partial class MonthSelector : UserControl
    {
        public MonthSelector()
        {
            InitializeComponent();
            // i runs 1 to 12 in step with checkBox1 to checkBox12, tying each box to its month
            // number.
            int i = 1;
            InitCheckBox(this.checkBox1, i++);
            InitCheckBox(this.checkBox2, i++);
            InitCheckBox(this.checkBox3, i++);
            InitCheckBox(this.checkBox4, i++);
            InitCheckBox(this.checkBox5, i++);
            InitCheckBox(this.checkBox6, i++);
            InitCheckBox(this.checkBox7, i++);
            InitCheckBox(this.checkBox8, i++);
            InitCheckBox(this.checkBox9, i++);
            InitCheckBox(this.checkBox10, i++);
            InitCheckBox(this.checkBox11, i++);
            InitCheckBox(this.checkBox12, i++);
            UpdatePattern();
        }

        private void InitCheckBox(CheckBox checkBox, int monthNo)
        {
            // The int tag replaces the designer's string tag, which the int casts below rely on.
            checkBox.Tag = monthNo;
            checkBox.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(monthNo);
            checkBox.Click += new EventHandler(checkBox_Click);
            m_months.Add(checkBox);
        }

        /// <summary>
        /// Starts with all months selected; the index is the month number minus one.
        /// </summary>
        private BitArray m_selectedMonthsPattern = new BitArray(12, true);
        private readonly List<CheckBox> m_months = new List<CheckBox>(12);

        private void checkBox_Click(object sender, System.EventArgs e)
        {
            int i = (int)(sender as CheckBox).Tag;
            // Flips the pattern bit instead of reading box.Checked; UpdatePattern then sets the
            // box from the pattern.
            m_selectedMonthsPattern[i - 1] = !m_selectedMonthsPattern[i - 1];

            UpdatePattern();

            if (ValueChanged != null)
                ValueChanged(null, null);
        }

        public event EventHandler ValueChanged;

        public void UpdatePattern()
        {
            foreach (CheckBox box in m_months)
            {
                box.Checked = m_selectedMonthsPattern[(int)box.Tag - 1];
            }
        }

        public BitArray SelectedMonthsPattern
        {
            get
            {
                return m_selectedMonthsPattern;
            }
        }

        public void SetPattern(BitArray pattern)
        {
            // Clones, so later changes to the caller's array do not reach this control; the
            // pattern needs at least twelve bits.
            m_selectedMonthsPattern = (BitArray)pattern.Clone();
            UpdatePattern();
        }
    }
}
