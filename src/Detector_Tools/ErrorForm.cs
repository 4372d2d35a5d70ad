/*
 * Builds a fixed, centred dialog that reports a failed operation with a bold heading, a hint text
 * and a device information label. Because the control box is hidden, the dialog closes only
 * through its two buttons, which return DialogResult.OK or Cancel. okButton and deviceInfoLabel
 * are public so callers can set their text before showing the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Detector_Tools
{
	/// <summary>
	/// Summary description for ErrorForm.
	/// </summary>
	public class ErrorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor dataTextEditor;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor titleTextEditor;
        private Infragistics.Win.Misc.UltraButton cancelButton;
		public Infragistics.Win.Misc.UltraButton okButton;
		public Infragistics.Win.Misc.UltraLabel deviceInfoLabel;
		private System.Windows.Forms.Panel panel1;

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if (components != null) 
			{
				components.Dispose();
			}

            // Exceptions from the base disposal are swallowed, so disposing the dialog never
            // throws.
            try
            {
                base.Dispose(disposing);
            }
            catch
            {

            }
		}
		#endregion 

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
            this.dataTextEditor = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.titleTextEditor = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.deviceInfoLabel = new Infragistics.Win.Misc.UltraLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // dataTextEditor
            // 
            this.dataTextEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataTextEditor.Location = new System.Drawing.Point(28, 300);
            this.dataTextEditor.Name = "dataTextEditor";
            this.dataTextEditor.ParsedText = "Sometimes pressing OK will fix this problem. If you are unsure press Cancel and t" +
    "ry again, or call tech support.";
            this.dataTextEditor.ScrollBarLook.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.dataTextEditor.Size = new System.Drawing.Size(426, 150);
            this.dataTextEditor.TabIndex = 0;
            // 
            // titleTextEditor
            // 
            this.titleTextEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.titleTextEditor.Location = new System.Drawing.Point(12, 36);
            this.titleTextEditor.Name = "titleTextEditor";
            this.titleTextEditor.ParsedText = "The operation that you requested has failed.";
            this.titleTextEditor.ScrollBarLook.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.titleTextEditor.Size = new System.Drawing.Size(379, 100);
            this.titleTextEditor.TabIndex = 1;
            this.titleTextEditor.Font = new Font(titleTextEditor.Font, FontStyle.Bold);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(249, 496);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 27);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(121, 494);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 27);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "&OK";
            // 
            // deviceInfoLabel
            // 
            this.deviceInfoLabel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.deviceInfoLabel.CausesValidation = false;
            this.deviceInfoLabel.HorizontalAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.deviceInfoLabel.Location = new System.Drawing.Point(16, 144);
            this.deviceInfoLabel.Name = "deviceInfoLabel";
            this.deviceInfoLabel.Size = new System.Drawing.Size(432, 134);
            this.deviceInfoLabel.TabIndex = 22;
            this.deviceInfoLabel.Text = "ultraLabel24";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(193)))), ((int)(((byte)(233)))));
            this.panel1.BackgroundImage = global::Detector_Tools.Properties.Resources.header_graphic;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(459, 138);
            this.panel1.TabIndex = 23;
            // 
            // ErrorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(459, 538);
            this.ControlBox = false;
            this.Controls.Add(this.deviceInfoLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.titleTextEditor);
            this.Controls.Add(this.dataTextEditor);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::Detector_Tools.Properties.Resources.detectorToolsApp;
            this.Name = "ErrorForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ErrorForm";
            this.ResumeLayout(false);

		}
		#endregion

		#region ErrorForm
		public ErrorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
                         
           
		}
		#endregion
	}
}
