/*
 * Exercises the Format menu: bold and other styles, font size and family, colours, alignment,
 * lists, indents, text direction, and paragraph and table-cell borders. Some tests click menu
 * items on a main form and read the result from its text control. Others call DialogHelpers
 * directly on a bare control with the text selected. Limits are tested by pushing a value past
 * them and checking that the last valid value stays.
 */
using System.Drawing;
using System.Windows.Forms;
using AxTx4oleLib;
using QuareRen.Utils;
using Tx4oleLib;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// The Format menu.
    /// </summary>
    public class FormatTests
    {
        [Fact]
        public void BoldFromTheMenu_TogglesOnTheSelection()
        {
            MainForm mainForm = NewMainForm();
            AxTXTextControl textControl = TextControl(mainForm);
            textControl.Text = "Dear Sir";
            textControl.Select(0, 4);

            // The same menu item both sets and clears bold on the four selected characters.
            ClickMenu(mainForm, "Format", "Bold");
            Assert.True(textControl.SelectionFont.Bold);

            ClickMenu(mainForm, "Format", "Bold");
            Assert.False(textControl.SelectionFont.Bold);
        }

        [Fact]
        public void StylesAndSize_OnASelectionOfTwoFontsKeepEachCharactersOtherFont()
        {
            MainForm mainForm = NewMainForm();
            AxTXTextControl textControl = TextControl(mainForm);
            textControl.Text = "Dear Anna";
            textControl.Select(0, 4);
            // The first word gets its own serif italic font at 14, while "Anna" keeps the
            // control's font. Bold and Grow font then act on the whole selection.
            textControl.SelectionFont = new Font(FontFamily.GenericSerif, 14, FontStyle.Italic);
            textControl.SelectAll();

            ClickMenu(mainForm, "Format", "Bold");
            ClickMenu(mainForm, "Format", "Grow font");

            // Each character must keep its own family and italic state, gain bold and end at size
            // 15.
            textControl.Select(0, 1);
            Assert.Equal(new Font(FontFamily.GenericSerif, 15, FontStyle.Italic | FontStyle.Bold), textControl.SelectionFont);
            textControl.Select(5, 1);
            Assert.Equal(new Font(textControl.Font.FontFamily, 15, FontStyle.Bold), textControl.SelectionFont);
        }

        [Fact]
        public void StylesAndBaseLine_ToggleAndSetTogether()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");
            textControl.SelectAll();

            // FontStyleSet sets both styles at once, and FontUnderline adds underline without
            // losing them.
            DialogHelpers.FontStyleSet(textControl, FontStyle.Italic | FontStyle.Strikeout);
            DialogHelpers.FontUnderline(textControl);
            Assert.Equal(FontStyle.Italic | FontStyle.Strikeout | FontStyle.Underline, textControl.SelectionFont.Style);

            // Superscript must raise the base line to 60. Subscript after it must leave it at 0.
            DialogHelpers.FontSuperscript(textControl);
            Assert.Equal(60, textControl.BaseLine);
            DialogHelpers.FontSubscript(textControl);
            Assert.Equal(0, textControl.BaseLine);
        }

        [Fact]
        public void Font_IgnoresAnUnknownFamilyAndSizesOutside1To200()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");
            textControl.SelectAll();
            // 200 is the largest size accepted. A size of 201, Grow at 200 and an unknown family
            // name must all leave the font as it is.
            DialogHelpers.ChangeFontSize(textControl, 200);

            DialogHelpers.ChangeFontFamilyName(textControl, "No Such Font");
            DialogHelpers.ChangeFontSize(textControl, 201);
            DialogHelpers.ChangeFontSizeUpDown(textControl, Enums.SizeChange.Up);
            Assert.Equal(200, textControl.FontSize);
            Assert.NotEqual("No Such Font", textControl.FontName);

            // 1 is the smallest size accepted, so 0 and Shrink at 1 change nothing.
            DialogHelpers.ChangeFontSize(textControl, 1);
            DialogHelpers.ChangeFontSize(textControl, 0);
            DialogHelpers.ChangeFontSizeUpDown(textControl, Enums.SizeChange.Down);
            Assert.Equal(1, textControl.FontSize);
        }

        [Fact]
        public void Colours_GoToTheSelection()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");
            textControl.Select(0, 4);

            DialogHelpers.ForeColor(textControl, Color.Red);
            DialogHelpers.TextBkColor(textControl, Color.Yellow);

            // The colours are compared by ToArgb because Color equality also compares names, and a
            // colour read back from the control need not be a named one.
            Assert.Equal(Color.Red.ToArgb(), textControl.SelectionColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), textControl.SelectionBackColor.ToArgb());
        }

        [Fact]
        public void AlignText_AlignsTheParagraph()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            DialogHelpers.AlignText(textControl, Enums.Align.Center);

            Assert.Equal(HorizontalAlignment.Center, textControl.SelectionAlignment);
        }

        [Fact]
        public void ListTypeStyle_SetsTheListType()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            // The application's list-type value is cast to the library enum, so the two must share
            // their numbers.
            DialogHelpers.ListTypeStyle(textControl, (ListTypeConstants)Enums.ListType.txListNumbered);

            Assert.Equal(ListTypeConstants.txListNumbered, textControl.ListType);
        }

        [Fact]
        public void Indent_StopsAtThePageWidthAndDecreasesToZero()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");
            int indentIndex = 0;

            // Twenty increases are enough to reach the cap of 140. IndentL must be the index times
            // 57: 140 * 57 = 7980. Twenty decreases then bring both back to 0 and no lower.
            for (int i = 0; i < 20; i++)
                DialogHelpers.IncreaseIndent(textControl, ref indentIndex);
            Assert.Equal(140, indentIndex);
            Assert.Equal(140 * 57, textControl.IndentL);

            for (int i = 0; i < 20; i++)
                DialogHelpers.DecreaseIndent(textControl, ref indentIndex);
            Assert.Equal(0, indentIndex);
            Assert.Equal(0, textControl.IndentL);
        }

        [Fact]
        public void TextDirection_RightToLeftAlignsRight()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            // Right-to-left must also right-align the paragraph.
            DialogHelpers.TextDirection(textControl, TextDirectionConstants.tdRightToLeft);

            Assert.Equal(TextDirectionConstants.tdRightToLeft, textControl.TextDirection);
            Assert.Equal(HorizontalAlignment.Right, textControl.SelectionAlignment);
        }

        [Fact]
        public void ParagraphBorders_ToggleEachLineAndResetTheOutside()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            // Border items are bits of FrameStyle: each call toggles its own bit, and ResetOutside
            // clears them all to 0. The cast to short matches the type of FrameStyle.
            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Top);
            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Left);
            Assert.Equal((short)(Enums.FrameStyle.Top | Enums.FrameStyle.Left), textControl.FrameStyle);

            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Top);
            Assert.Equal((short)Enums.FrameStyle.Left, textControl.FrameStyle);

            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.ResetOutside);
            Assert.Equal(0, textControl.FrameStyle);
        }

        [Fact]
        public void CellBorders_ToggleInTheCellAndAreReadBack()
        {
            // The caret goes to the end of the text, into the last cell. There, border items
            // toggle that cell's borders, read back through GetBorderTableCell, and the
            // paragraph's FrameStyle stays 0.
            AxTXTextControl textControl = NewTextControl("Dear Sir\nA\tB\nC\tD");
            textControl.Select(textControl.Text.Length, 0);

            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Left);
            Assert.True(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Left));
            Assert.False(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Top));
            Assert.Equal(0, textControl.FrameStyle);

            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Left);
            Assert.False(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Left));

            // Outside sets the cell's outer lines, bottom included, and ResetOutside clears them
            // again, right included.
            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.Outside);
            Assert.True(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Bottom));
            DialogHelpers.SetBorderItem(textControl, Enums.FrameStyle.ResetOutside);
            Assert.False(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Right));
        }
    }
}
