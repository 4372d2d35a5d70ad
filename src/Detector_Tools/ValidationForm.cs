/*
 * Shows a fixed dialog with a device's validation status. The constructor runs
 * DeviceFunctions.ValidateDevice for the serial number and database type, builds the text with
 * UpdateMessageForm.GetValidationMessage, names the device type, and grows the layout to fit. The
 * validation link appears only when the status equals STATUS_NOT_VALIDATED, and clicking it opens
 * the stored address through Network.ShowURL. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Detector_Tools
{
	/// <summary>
	/// Summary description for ValidationForm.
	/// </summary>
	public class ValidationForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only when the status is not validated; otherwise the link stays hidden and this
		/// stays null.
		/// </summary>
		private string m_strValidationLink;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tlpValidation;
		public Infragistics.Win.Misc.UltraButton btnOkay;
		public Infragistics.Win.Misc.UltraLabel lblDeviceInfo;
		public Infragistics.Win.Misc.UltraLabel lblValidationMsg;
		private System.Windows.Forms.LinkLabel lblValidationLink;
		public Infragistics.Win.Misc.UltraLabel lblServiceMsg;

		#region ValidationForm
		/// <summary>
		/// Displays message to user on what the status of the device is - validated / not validated.
		/// And shows device info so they know what device this message is for.
		/// </summary>
		/// <param name="strDeviceName">device name</param>
		/// <param name="strSerialNum">serial number</param>
		/// <param name="nDBType">type of device 1=redlights, 2=SC, 3=AC, 4=ST, 5=Other</param>
		public ValidationForm(string strDeviceName, string strSerialNum, int nDBType)
		{
			InitializeComponent();
			
			// Lines budget the extra height: 4 to start, one more for a non-empty name and one
			// more for a message under 10 characters, with 24 pixels per line. Example: a named
			// device and a 40 character message give 5 lines, so the panel, device label and form
			// each grow by 120 pixels.
			int nlines = 4;
			// strDeviceName must not be null, or this throws before the form is filled.
			if (strDeviceName.Length > 0) 
				nlines++;

			int nDaysLeft;
			string strValidationStatus;
			string strValidationDB;

			DialogResult dr = DeviceFunctions.ValidateDevice(strSerialNum, nDBType, out nDaysLeft, out strValidationStatus, out strValidationDB);
			// The message shown is the database text followed by the generated status message.
			string strValidationMsg = strValidationDB + UpdateMessageForm.GetValidationMessage(strValidationStatus, strValidationDB, nDaysLeft);

            string strDBType = "Unknown";
            // Unlisted codes such as 6 or 10 keep "Unknown".
            switch (nDBType)
            {
                case 0:  strDBType = "Unknown"; break;
                case 1:  strDBType = "Red Light Camera"; break;
                case 2:  strDBType = "Speed Camera"; break;
                case 3:  strDBType = "Average Speed Camera"; break;
                case 4:  strDBType = "Speed Trap"; break;
                case 5:  strDBType = "Other"; break;
                case 7:  strDBType = "School Zone"; break;
                case 8:  strDBType = "Work Zone"; break;
                case 9:  strDBType = "Combo"; break;
                case 11: strDBType = "Snake Reel"; break;
                default: break;
            }


            // The type suffix is added after the name was counted, so it never changes the line
            // count.
            strDeviceName = strDeviceName + " (" + strDBType + ")";


			if (strValidationMsg.Length < 10) nlines++;

			int nHeightAdj = 24*nlines;

			tlpValidation.Size = new Size(tlpValidation.Size.Width, tlpValidation.Size.Height + nHeightAdj);
			this.lblDeviceInfo.Size = new Size(lblDeviceInfo.Size.Width, lblDeviceInfo.Size.Height + nHeightAdj);
			this.Size = new Size(this.Width, this.Height + nHeightAdj);

			this.lblDeviceInfo.Text = strDeviceName + ": " + strSerialNum;
			this.lblValidationMsg.Text = strValidationMsg;
			// The time shown is when the form was built, not when the check ran on the server.
			this.lblServiceMsg.Text = "Status is current as of " + DateTime.Now.ToLocalTime().ToShortDateString() + " at " + DateTime.Now.ToLocalTime().ToShortTimeString();

			if (strValidationStatus == DeviceFunctions.STATUS_NOT_VALIDATED)
			{
				this.lblValidationLink.Visible = true;
				// The database identifier from validation becomes the db query value of the link.
				m_strValidationLink = "http://www.validation.example/Validation/Default.aspx?db=" + strValidationDB;
			}
			else
				this.lblValidationLink.Visible = false;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Event Handling
		private void lblValidationLink_Click(object sender, System.EventArgs e)
		{
			Network.ShowURL(m_strValidationLink);
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
#endregion 

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tlpValidation = new System.Windows.Forms.TableLayoutPanel();
            this.btnOkay = new Infragistics.Win.Misc.UltraButton();
            this.lblDeviceInfo = new Infragistics.Win.Misc.UltraLabel();
            this.lblValidationMsg = new Infragistics.Win.Misc.UltraLabel();
            this.lblValidationLink = new System.Windows.Forms.LinkLabel();
            this.lblServiceMsg = new Infragistics.Win.Misc.UltraLabel();
            this.tlpValidation.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpValidation
            // 
            this.tlpValidation.ColumnCount = 1;
            this.tlpValidation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpValidation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpValidation.Controls.Add(this.btnOkay, 0, 4);
            this.tlpValidation.Controls.Add(this.lblDeviceInfo, 0, 1);
            this.tlpValidation.Controls.Add(this.lblValidationMsg, 0, 2);
            this.tlpValidation.Controls.Add(this.lblValidationLink, 0, 3);
            this.tlpValidation.Controls.Add(this.lblServiceMsg, 0, 0);
            this.tlpValidation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpValidation.Location = new System.Drawing.Point(0, 0);
            this.tlpValidation.Name = "tlpValidation";
            this.tlpValidation.RowCount = 6;
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpValidation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpValidation.Size = new System.Drawing.Size(458, 270);
            this.tlpValidation.TabIndex = 1;
            // 
            // btnOkay
            // 
            this.btnOkay.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOkay.Location = new System.Drawing.Point(345, 101);
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.Size = new System.Drawing.Size(110, 22);
            this.btnOkay.TabIndex = 0;
            this.btnOkay.Text = "O&K";
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // 
            // lblDeviceInfo
            // 
            this.lblDeviceInfo.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblDeviceInfo.CausesValidation = false;
            this.tlpValidation.SetColumnSpan(this.lblDeviceInfo, 2);
            this.lblDeviceInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDeviceInfo.Location = new System.Drawing.Point(3, 29);
            this.lblDeviceInfo.Name = "lblDeviceInfo";
            this.lblDeviceInfo.Size = new System.Drawing.Size(452, 23);
            this.lblDeviceInfo.TabIndex = 1;
            // 
            // lblValidationMsg
            // 
            this.tlpValidation.SetColumnSpan(this.lblValidationMsg, 2);
            this.lblValidationMsg.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblValidationMsg.Location = new System.Drawing.Point(3, 58);
            this.lblValidationMsg.Name = "lblValidationMsg";
            this.lblValidationMsg.Size = new System.Drawing.Size(452, 17);
            this.lblValidationMsg.TabIndex = 2;
            // 
            // lblValidationLink
            // 
            this.lblValidationLink.AutoSize = true;
            this.tlpValidation.SetColumnSpan(this.lblValidationLink, 2);
            this.lblValidationLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblValidationLink.Location = new System.Drawing.Point(3, 81);
            this.lblValidationLink.Name = "lblValidationLink";
            this.lblValidationLink.Size = new System.Drawing.Size(452, 17);
            this.lblValidationLink.TabIndex = 3;
            this.lblValidationLink.TabStop = true;
            this.lblValidationLink.Text = "Click Here To Validate Your Database";
            this.lblValidationLink.Click += new System.EventHandler(this.lblValidationLink_Click);
            // 
            // lblServiceMsg
            // 
            this.tlpValidation.SetColumnSpan(this.lblServiceMsg, 2);
            this.lblServiceMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblServiceMsg.Location = new System.Drawing.Point(3, 3);
            this.lblServiceMsg.Name = "lblServiceMsg";
            this.lblServiceMsg.Size = new System.Drawing.Size(452, 20);
            this.lblServiceMsg.TabIndex = 4;
            // 
            // ValidationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(458, 270);
            this.Controls.Add(this.tlpValidation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::Detector_Tools.Properties.Resources.detectorToolsApp;
            this.Name = "ValidationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirm Validation Status";
            this.tlpValidation.ResumeLayout(false);
            this.tlpValidation.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
