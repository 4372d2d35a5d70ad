/*
 * Drives the splash screen and the error form on real windows and checks what they display. The
 * splash is shown by a static call and reached through SplashForm.Splashy once its window exists.
 * The error form is shown directly and checked for its button text, icon, images, message and
 * layout.
 */
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Detector_Tools;
using Xunit;

namespace Tests
{
    public class FormsTests
    {
        [Fact]
        public void SplashShowsItsStatusAndBackground()
        {
            SplashForm.ShowSplashScreen();
            // ShowSplashScreen can return before the form has a window, so the test polls every 50
            // ms until Splashy is set and Created before it touches the label.
            while (SplashForm.Splashy == null || !SplashForm.Splashy.Created)
                Thread.Sleep(50);
            SplashForm.Splashy.UpdateStatus("Looking for device...");

            Assert.Equal("Looking for device...", SplashForm.Splashy.statusLabel.Text);
            Assert.NotNull(SplashForm.Splashy.BackgroundImage);
            SplashForm.CloseForm();

            // Closed right after it is shown, before its window exists.
            typeof(SplashForm).GetField("pSplashForm", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            SplashForm.ShowSplashScreen();
            SplashForm.CloseForm();
            // Even with no window yet, CloseForm has to leave the form disposed.
            Assert.True(SplashForm.Splashy.IsDisposed);
        }

        [Fact]
        public void ErrorFormOpensWithItsTextsAndImages()
        {
            using (ErrorForm form = new ErrorForm())
            {
                form.Show();
                Assert.Equal("&OK", form.okButton.Text);
                Assert.NotNull(form.Icon);
                Assert.NotNull(form.Controls["panel1"].BackgroundImage);
                Assert.Contains("Sometimes pressing OK", form.Controls["dataTextEditor"].Text);
                Control title = form.Controls["titleTextEditor"];
                // The control hit at the title's centre must be the title itself, so no other
                // control may lie over it.
                Assert.Same(title, form.GetChildAtPoint(new Point(title.Left + title.Width / 2, title.Top + title.Height / 2)));
            }
        }
    }
}
