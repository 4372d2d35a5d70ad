/*
 * Shows a borderless splash window on its own STA background thread with its own message loop, so
 * it keeps painting while the main thread is busy. ShowSplashScreen starts that thread and
 * ShowForm creates and runs the form there. UpdateStatus marshals status text onto that thread,
 * and CloseForm waits for the window, closes it through Invoke and joins the thread. The static
 * pSplashForm and pThread are shared between the threads. fadeTimer raises opacity every 20 ms
 * until it reaches 1, then starts toggleTimer, which swaps between two images every 500 ms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Detector_Tools
{
	/// <summary>
	/// To get the update to paint properly we will create a child class and call it through a new thread.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer fadeTimer;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox scrollPictureBox;
		public Infragistics.Win.Misc.UltraLabel statusLabel;
		private System.Windows.Forms.ImageList copCarImageList;
		private System.Windows.Forms.Timer toggleTimer;
		
		/// <summary>
		/// Assigned on the splash thread by ShowForm and read from other threads; when non-null it
		/// blocks a second launch.
		/// </summary>
		private static SplashForm pSplashForm;
		private static Thread pThread;
		private double OpacityIncrement;
		/// <summary>
		/// Index 0 or 1 into copCarImageList, flipped on each toggle tick.
		/// </summary>
		private int CopCarToggle;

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

		#region InitComponent
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashForm));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.fadeTimer = new System.Windows.Forms.Timer(this.components);
            this.scrollPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.statusLabel = new Infragistics.Win.Misc.UltraLabel();
            this.copCarImageList = new System.Windows.Forms.ImageList(this.components);
            this.toggleTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scrollPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // fadeTimer
            // 
            this.fadeTimer.Enabled = true;
            this.fadeTimer.Interval = 20;
            this.fadeTimer.Tick += new System.EventHandler(this.fadeTimer_Tick);
            // 
            // scrollPictureBox
            // 
            this.scrollPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
            this.scrollPictureBox.Image = ((object)(resources.GetObject("scrollPictureBox.Image")));
            this.scrollPictureBox.Location = new System.Drawing.Point(102, 24);
            this.scrollPictureBox.Name = "scrollPictureBox";
            this.scrollPictureBox.Size = new System.Drawing.Size(48, 56);
            this.scrollPictureBox.TabIndex = 3;
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            appearance3.FontData.ItalicAsString = "True";
            appearance3.TextHAlignAsString = "Center";
            appearance3.TextVAlignAsString = "Middle";
            this.statusLabel.Appearance = appearance3;
            this.statusLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.statusLabel.Location = new System.Drawing.Point(62, 91);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(148, 24);
            this.statusLabel.TabIndex = 5;
            this.statusLabel.Text = "<STATUS>";
            // 
            // copCarImageList
            // 
            this.copCarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.copCarImageList.ImageSize = new System.Drawing.Size(48, 56);
            this.copCarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("copCarImageList.ImageStream")));
            this.copCarImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toggleTimer
            // 
            this.toggleTimer.Interval = 500;
            this.toggleTimer.Tick += new System.EventHandler(this.toggleTimer_Tick);
            // 
            // SplashForm
            // 
            appearance2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
            appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Default;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Right;
            this.Appearance = appearance2;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(284, 141);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.scrollPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ((System.ComponentModel.ISupportInitialize)(this.scrollPictureBox)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Appearance
		private Infragistics.Win.Appearance Appearance
		{
			set { this.BackgroundImage = value.ImageBackground; }
		}
		#endregion

		#region MainForm
		public SplashForm()
		{
			InitializeComponent();
		}
		#endregion

		#region ShowSplashScreen()
		/// <summary>
		/// A static method to create the thread and 
		/// launch the SplashScreen.
		/// </summary>
		public static void ShowSplashScreen()
		{
			// Make sure it's only launched once.
			if (pSplashForm != null)
				return;
			pThread = new Thread(new ThreadStart(SplashForm.ShowForm));
			// A background thread does not keep the process alive if the splash is never closed.
			pThread.IsBackground = true;
			// WinForms windows need an STA thread, and the apartment must be set before Start.
			pThread.SetApartmentState(ApartmentState.STA);
			pThread.Start();
		}
		#endregion

		#region ShowForm()
		private static void ShowForm()
		{
			pSplashForm = new SplashForm();
			// Application.Run blocks this thread until the form closes, which lets CloseForm's
			// Join return.
			Application.Run(pSplashForm);
		}
		#endregion

		#region CloseForm()
		/// <summary>
		/// A static method exposed to any other class in your
		/// application that asks the splash screen to close
		/// itself on its own thread through CloseFormInternal().
		/// </summary>
		public static void CloseForm()
		{
            try
            {
                // Wait for the splash thread to create the form's window before asking it to close.
                while (pThread != null && pThread.IsAlive && (pSplashForm == null || !pSplashForm.Created))
                    Thread.Sleep(50);
                if (pSplashForm != null)
                {
                    // Invoke runs CloseFormInternal on the splash thread and waits for it; any
                    // exception, such as from an already disposed form, is swallowed by the catch.
                    pSplashForm.Invoke(new MethodInvoker(pSplashForm.CloseFormInternal));
                    pThread.Join();
                }
            }
            catch
            {
            }
		}
		#endregion

		#region Splashy
		public static SplashForm Splashy
		{
			// Null until the splash thread has created the form.
			get { return pSplashForm; }
		}
		#endregion
	
		#region UpdateStatus
		/// <summary>
		/// A delegate type for hooking up change notifications.
		/// </summary>
		public delegate void SetStatus(string Message);

		/// <summary>
		/// A public method exposed to the main thread enabling
		/// it to update the progress.
		/// </summary>
		/// <param name="Message"></param>
		public void UpdateStatus(string Message)
		{
            try
            {
                // Returns before the window handle exists or while disposing, because Invoke needs
                // a live handle.
                if (this.Disposing || this.Created == false) return;

                // SetLocation is bound by name at run time, so renaming it fails silently inside
                // the catch.
                Delegate pDelegate = Delegate.CreateDelegate(typeof(SplashForm.SetStatus), this, "SetLocation");
                this.Invoke(pDelegate, new object[] { Message });
            }
            catch
            {
            }
		}


		private void SetLocation(string Message)
		{
			this.statusLabel.Text = Message;
		}
		#endregion

		#region CloseFormInternal
		/// <summary>
		/// A private method that handles the inter-thread
		/// communication needed to close the splash screen.
		/// </summary>
		private void CloseFormInternal()
		{
			// Make sure this is run in the correct thread.
			if (this.InvokeRequired)
			{
				// BeginInvoke posts the close to the form's own thread without waiting.
				this.BeginInvoke(new MethodInvoker(CloseFormInternal));
				return;
			}
			this.Close();
		}
		#endregion

        #region fadeTimer_Tick
        private void fadeTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // A form starts at Opacity 1 unless set lower, in which case the first tick
                // already reaches 1 and ends the fade.
                this.Opacity = this.Opacity + OpacityIncrement;
                if (this.Opacity >= 1)
                {
                    this.Opacity = 1;
                    this.fadeTimer.Enabled = false;
                    this.toggleTimer.Enabled = true;
                }
            }
            catch
            {
            }
        }
        #endregion

	    #region toggleTimer_Tick
		private void toggleTimer_Tick(object sender, EventArgs e)
		{
            try
            {
                CopCarToggle = (CopCarToggle == 0 ? 1 : 0);
                // Assumes copCarImageList holds at least two images; a missing index throws and
                // the catch skips that tick.
                this.scrollPictureBox.Image = copCarImageList.Images[CopCarToggle];
            }
            catch
            {
            }
		}
		#endregion

        #region Hide
        /// <summary>
        /// Hides the splash form.
        /// </summary>
        /// <param name="blHide">Toggle to hide or show form.</param>
        public void Hide(bool blHide)
        {
            try
            {
                // Hiding is done by minimizing, so the window keeps running and false restores it;
                // there is no Invoke here, so the call must come from the splash thread.
                if (blHide)
                    this.WindowState = FormWindowState.Minimized;
                else
                    this.WindowState = FormWindowState.Normal;
            }
            catch
            {
            }
        }
        #endregion

	}
}
