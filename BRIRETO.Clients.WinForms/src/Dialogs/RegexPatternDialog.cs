/*
 * Shows a modal dialog for editing a regular expression pattern, and rechecks it whenever the
 * pattern or the test string changes, since both text boxes raise edPattern_TextChanged.
 * CheckPattern builds a Regex from the pattern and reports the pattern as invalid if that fails;
 * otherwise it shows, in green or red, whether the test string matches.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs
{

    public partial class RegexPatternDialog : Form
    {
        /// <summary>
        /// Returns the edited text only when the dialog closes with OK; any other way of closing
        /// gives back the pattern that was passed in.
        /// </summary>
        static public string EditPattern(string pattern)
        {
            using (var form = new RegexPatternDialog(pattern))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    return form.edPattern.Text;
            }
            return pattern;
        }

        public RegexPatternDialog(string pattern)
        {
            InitializeComponent();
            edPattern.Text = pattern;
            CheckPattern();
        }

        private void edPattern_TextChanged(object sender, EventArgs e)
        {
            CheckPattern();
        }

        private void CheckPattern()
        {
            Regex re = null;
            try
            {
                re = new Regex(edPattern.Text);
            }
            catch(ArgumentException)
            {
                edResult.Text = Resources.Localize("Pattern is invalid");
                edResult.ForeColor = Color.Red;
                return;
            }

            var res = re.IsMatch(edTestString.Text);
            edResult.Text = Resources.Localize("Test string {0} the pattern", 
                Resources.Localize(res ? "matches" : "doesn't match"));
            edResult.ForeColor = res ? Color.Green : Color.Red;
        }

    }
}
