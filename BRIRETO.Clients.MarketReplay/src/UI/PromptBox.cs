/*
 * Shows a modal, always-on-top box with a caption, a prompt label and a text field filled with a
 * default value. Enter and Escape both trigger the single OK button, and with no control box that
 * button is the only way to close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.MarketReplay.UI;

public class PromptBox : Form
{
    System.ComponentModel.IContainer components;
    TextBox      tbValue;
    Button       btnOK;
    Label        lblPrompt;

    public PromptBox()
    {
        InitializeComponent();
    }

    public static string Prompt(string header, string prompt, string defaultValue)
    {
        using (PromptBox pb = new())
        {
            pb.Text          = header;
            pb.lblPrompt.Text = prompt;
            pb.tbValue.Text  = defaultValue;

            pb.ShowDialog();

            // The dialog result is not checked, so the field's text, whether edited or still the
            // default, is always returned.
            return pb.tbValue.Text;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptBox));
        tbValue = new TextBox();
        btnOK = new Button();
        lblPrompt = new Label();
        SuspendLayout();
        // 
        // tbValue
        // 
        resources.ApplyResources(tbValue, "tbValue");
        tbValue.Name = "tbValue";
        // 
        // btnOK
        // 
        resources.ApplyResources(btnOK, "btnOK");
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Name = "btnOK";
        // 
        // lblPrompt
        // 
        resources.ApplyResources(lblPrompt, "lblPrompt");
        lblPrompt.Name = "lblPrompt";
        // 
        // PromptBox
        // 
        AcceptButton = btnOK;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnOK;
        ControlBox = false;
        Controls.Add(tbValue);
        Controls.Add(btnOK);
        Controls.Add(lblPrompt);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "PromptBox";
        ShowIcon = false;
        ShowInTaskbar = false;
        TopMost = true;
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
