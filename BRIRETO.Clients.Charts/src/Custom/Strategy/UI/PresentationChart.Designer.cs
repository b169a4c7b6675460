namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal partial class PresentationChart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            BRIRETO.Clients.Charts.Profiles.ChartProfile chartProfile1 = new BRIRETO.Clients.Charts.Profiles.ChartProfile();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor1 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor2 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor3 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties1 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor4 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties2 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor5 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.StoredFont storedFont1 = new BRIRETO.Clients.Charts.Details.StoredFont();
            BRIRETO.Clients.Charts.Utils.GridSettings gridSettings1 = new BRIRETO.Clients.Charts.Utils.GridSettings();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties3 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor6 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor7 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.StoredFont storedFont2 = new BRIRETO.Clients.Charts.Details.StoredFont();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties4 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor8 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties5 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor9 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor10 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Details.StoredFont storedFont3 = new BRIRETO.Clients.Charts.Details.StoredFont();
            BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties6 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor11 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor12 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor13 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor14 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresentationChart));
            this.chartControl = new BRIRETO.Clients.Charts.Controls.Chart.ChartControl();
            this.lblLegendX = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.AllowDrawingSelection = true;
            chartProfile1.AdditionalFractionalDigits = 1;
            storedColor1.Name = "Silver";
            chartProfile1.AskColor = storedColor1;
            chartProfile1.AutoScroll = true;
            storedColor2.Name = "White";
            chartProfile1.BackColor = storedColor2;
            storedColor3.Name = "Silver";
            chartProfile1.BidColor = storedColor3;
            storedColor4.Name = "Red";
            lineProperties1.Color = storedColor4;
            chartProfile1.Cursor = lineProperties1;
            storedColor5.Name = "LightGray";
            lineProperties2.Color = storedColor5;
            lineProperties2.Width = 2;
            chartProfile1.DailySeparator = lineProperties2;
            storedFont1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont1.Size = 7F;
            chartProfile1.DataBoxFont = storedFont1;
            gridSettings1.DailySeparator = lineProperties2;
            storedColor6.Name = "LightGray";
            lineProperties3.Color = storedColor6;
            gridSettings1.Grid = lineProperties3;
            gridSettings1.LabelColor = storedColor7;
            storedFont2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont2.Size = 7F;
            gridSettings1.LabelFont = storedFont2;
            gridSettings1.ShowHorizontal = true;
            gridSettings1.ShowVertical = true;
            lineProperties4.Color = storedColor8;
            gridSettings1.TickMarks = lineProperties4;
            gridSettings1.VisibleTickMarks = true;
            chartProfile1.Grid = gridSettings1;
            chartProfile1.GridAxisFont = storedFont2;
            chartProfile1.GridShowTickmarks = true;
            chartProfile1.GridStyle = lineProperties3;
            chartProfile1.GridTickmarkStyle = lineProperties4;
            storedColor9.Name = "Green";
            lineProperties5.Color = storedColor9;
            lineProperties5.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            chartProfile1.HighLineProperties = lineProperties5;
            chartProfile1.HistogramBackColor = storedColor10;
            storedFont3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont3.Size = 7F;
            chartProfile1.HistogramNumbersFont = storedFont3;
            storedColor11.Name = "Red";
            lineProperties6.Color = storedColor11;
            lineProperties6.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            chartProfile1.LowLineProperties = lineProperties6;
            chartProfile1.Offset = false;
            storedColor12.Name = "Red";
            chartProfile1.PriceIsDown = storedColor12;
            storedColor13.Name = "LightGreen";
            chartProfile1.PriceIsUp = storedColor13;
            chartProfile1.SelectedArea = null;
            storedColor14.Name = "Gray";
            chartProfile1.SelectionColor = storedColor14;
            chartProfile1.ShowOpenTimes = true;
            chartProfile1.ShowPrimaryAxis = true;
            chartProfile1.ShowSecondaryAxis = false;
            this.chartControl.CurrentProfile = chartProfile1;
            this.chartControl.DeactivatePrevious = true;
            resources.ApplyResources(this.chartControl, "chartControl");
            this.chartControl.Name = "chartControl";
            this.chartControl.ShowLoadingImage = false;
            // 
            // lblLegendX
            // 
            this.lblLegendX.BackColor = global::System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblLegendX, "lblLegendX");
            this.lblLegendX.Name = "lblLegendX";
            // 
            // PresentationChart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartControl);
            this.Controls.Add(this.lblLegendX);
            this.Name = "PresentationChart";
            this.ResumeLayout(false);

        }

        #endregion

        private BRIRETO.Clients.Charts.Controls.Chart.ChartControl chartControl;
        private System.Windows.Forms.Label lblLegendX;

    }
}
