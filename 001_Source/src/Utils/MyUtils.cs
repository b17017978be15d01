/*
 * Wraps MessageBox with the product name as the caption and one icon per kind of message, and
 * closes the splash screen before each box is shown. During startup the first-run update question
 * goes through ShowQuestionMessage, so it appears only after the splash is closed.
 */
using System.Windows.Forms;

using QuareRen.View.Forms;

namespace QuareRen.Utils
{
    public static class MyUtils
    {
        #region Shows help messages

        public static void ShowErrorMessage(string text)
        {
            SplashForm.CloseSplash();
            MessageBox.Show(text, ApplicationInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarningMessage(string text)
        {
            SplashForm.CloseSplash();
            MessageBox.Show(text, ApplicationInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInformationMessage(string text)
        {
            SplashForm.CloseSplash();
            MessageBox.Show(text, ApplicationInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestionMessage(string text, MessageBoxButtons button = MessageBoxButtons.YesNo)
        {
            SplashForm.CloseSplash();
            // Defaults to Yes and No buttons; callers here compare the result with
            // DialogResult.Yes.
            return MessageBox.Show(text, ApplicationInfo.ProductName, button, MessageBoxIcon.Question);
        }

        #endregion
    }
}
