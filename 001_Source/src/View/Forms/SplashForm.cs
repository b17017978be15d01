/*
 * Shows a borderless window, centred on the screen and kept out of the taskbar, with the product
 * name in large type. A single static field holds it, so ShowSplash creates it and CloseSplash,
 * called from MainForm.OnShown, closes it.
 */
using System.Drawing;
using System.Windows.Forms;

using QuareRen.Utils;

namespace QuareRen.View.Forms
{
    /// <summary>
    /// Splash screen shown while the program starts.
    /// </summary>
    public class SplashForm : Form
    {
        #region Privates Fields --------------------------------------------
        private static SplashForm m_splashForm = null;
        #endregion Privates Fields -----------------------------------------

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(400, 200);
            Controls.Add(new Label() { Text = ApplicationInfo.ProductName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 20) });
        }

        #region Public Methodes --------------------------------------------
        public static void ShowSplash()
        {
            m_splashForm = new SplashForm();
            m_splashForm.Show();
            // Lets the splash paint before the startup work that follows holds the thread.
            Application.DoEvents();
        }

        public static void CloseSplash()
        {
            // With no splash open, as after a second call, nothing happens.
            if (m_splashForm != null)
            {
                m_splashForm.Close();
                // Cleared so that a later CloseSplash does not close it again.
                m_splashForm = null;
            }
        }
        #endregion Public Methodes -----------------------------------------
    }
}
