/*
 * Exercises the Edit menu's helpers on a bare text control: clipboard cut, copy, paste and clear,
 * Paste Special, Find and Find/Replace. Each test builds its control with some text, sets the
 * selection, calls a DialogHelpers method and checks the text or the selection that results. The
 * dialog tests hand a callback to WithDialogs, which fills in the dialog and clicks OK.
 */
using System.Linq;
using System.Windows.Forms;
using AxTx4oleLib;
using QuareRen.Utils;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// The Edit menu.
    /// </summary>
    public class EditTests
    {
        [Fact]
        public void Clip_CutsCopiesPastesAndClearsTheSelection()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            // Trace of "Dear Sir": cutting "Dear " leaves "Sir". Pasting over all of "Sir" puts
            // back "Dear ". Copying "Dear" and pasting plain text at 5 gives "Dear Dear". Pasting
            // the same clipboard at 9 gives "Dear DearDear". Clearing the first five characters
            // gives "DearDear".
            textControl.Select(0, 5);
            DialogHelpers.Clip(textControl, Enums.Clip.Cuts);
            Assert.Equal("Sir", textControl.Text);

            textControl.Select(0, 3);
            DialogHelpers.Clip(textControl, Enums.Clip.Pastes);
            Assert.Equal("Dear ", textControl.Text);

            textControl.Select(0, 4);
            DialogHelpers.Clip(textControl, Enums.Clip.Copies);
            textControl.Select(5, 0);
            DialogHelpers.Paste(textControl, Enums.PasteFormat.PlainText);
            Assert.Equal("Dear Dear", textControl.Text);

            textControl.Select(9, 0);
            DialogHelpers.Clip(textControl, Enums.Clip.Pastes);
            Assert.Equal("Dear DearDear", textControl.Text);

            textControl.Select(0, 5);
            DialogHelpers.Clip(textControl, Enums.Clip.Clears);
            Assert.Equal("DearDear", textControl.Text);
        }

        [Fact]
        public void PasteSpecial_PastesInTheFormatChosen()
        {
            AxTXTextControl textControl = NewTextControl("Dear");
            Clipboard.SetText(" Sir");
            textControl.Select(4, 0);

            // The caret sits at 4, so accepting the dialog inserts " Sir" there. The dialog's
            // single combo box must list a PlainText format among its items.
            Form dialog = WithDialogs(() => DialogHelpers.PasteSpecial(textControl), pasteSpecial => ClickButton(pasteSpecial, "OK")).Single();

            Assert.Contains("PlainText", AllControls(dialog).OfType<ComboBox>().Single().Items.Cast<Element>().Select(element => element.text));
            Assert.Equal("Dear Sir", textControl.Text);
        }

        [Fact]
        public void FindAndReplace_SelectTheNextOccurrenceAndReplaceEveryOne()
        {
            AxTXTextControl textControl = NewTextControl("Sir, dear Sir");

            // The first Find starts at the caret and matches at 0. The second starts from that
            // selection, so it skips it and moves to the "Sir" at 10. The replace dialog then
            // changes both matches.
            WithDialogs(() => DialogHelpers.Find(textControl), find => EnterAndAccept(find, "Sir"));
            Assert.Equal(0, textControl.SelectionStart);
            WithDialogs(() => DialogHelpers.Find(textControl), find => EnterAndAccept(find, "Sir"));
            Assert.Equal(10, textControl.SelectionStart);

            WithDialogs(() => DialogHelpers.FindReplace(textControl), replace => EnterAndAccept(replace, "Sir", "Madam"));
            Assert.Equal("Madam, dear Madam", textControl.Text);
        }

        /// <summary>
        /// Fills the dialog's text boxes in the order AllControls yields them, so the first gets
        /// the search text and the second the replacement. The dialog needs at least as many text
        /// boxes as texts given, or the index runs out of range.
        /// </summary>
        private static void EnterAndAccept(Form _dialog, params string[] _texts)
        {
            TextBox[] textBoxes = AllControls(_dialog).OfType<TextBox>().ToArray();
            for (int i = 0; i < _texts.Length; i++)
                textBoxes[i].Text = _texts[i];
            ClickButton(_dialog, "OK");
        }
    }
}
