/*
 * Runs the page, header/footer and table commands of DialogHelpers on a fresh text control from
 * NewTextControl and checks what each one leaves in the control. The table tests share one text,
 * put the input position on its "D" and then call a command, so every result is measured from the
 * same cell. Each test builds its own control, so no state passes between them.
 */
using System.Linq;
using System.Windows.Forms;
using AxTx4oleLib;
using QuareRen.Utils;
using Tx4oleLib;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// The Page and Table menus.
    /// </summary>
    public class PageTableTests
    {
        /// <summary>
        /// The tests read the two tab-separated middle lines as a two-by-two table with D in its
        /// second row and second column. "Dear" also starts with D, so the tests use
        /// LastIndexOf('D'), which gives 15 (9 characters for "Dear Sir\n", 4 for "A\tB\n", then C
        /// at 13, the tab at 14, D at 15).
        /// </summary>
        private const string m_textWithTable = "Dear Sir\nA\tB\nC\tD\nYours";

        [Fact]
        public void PageNumbers_AreAddedToTheFooterAndRemoved()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            DialogHelpers.PageNumbersAdd(textControl);
            Assert.Equal(HeaderFooterConstants.hfConstFooter, textControl.HeaderFooter);
            // FieldNext(0, 0) returns the first field in the active part, which after adding page
            // numbers is the footer.
            short field = textControl.FieldNext(0, 0);
            Assert.Equal((FieldTypeConstants)Enums.FieldTypeConstants.fieldPage, textControl.get_FieldType(field));

            DialogHelpers.PageNumbersRemove(textControl);
            // The footer is activated again so the search runs there; the test expects 0, meaning
            // no field is left.
            textControl.HeaderFooterActivate(HeaderFooterConstants.hfConstFooter);
            Assert.Equal(0, textControl.FieldNext(0, 0));
        }

        [Fact]
        public void HeaderAndFooter_AreAddedOnceAndRemoved()
        {
            AxTXTextControl textControl = NewTextControl("Dear Sir");

            // Adding the header twice and removing it twice must not fail; afterwards the
            // control's HeaderFooter value must show the footer alone.
            DialogHelpers.HeaderFooter(textControl, HeaderFooterConstants.hfConstHeader);
            DialogHelpers.HeaderFooter(textControl, HeaderFooterConstants.hfConstHeader);
            DialogHelpers.HeaderFooter(textControl, HeaderFooterConstants.hfConstFooter);
            DialogHelpers.HeaderFooterRemove(textControl, HeaderFooterConstants.hfConstHeader);
            DialogHelpers.HeaderFooterRemove(textControl, HeaderFooterConstants.hfConstHeader);

            Assert.Equal(HeaderFooterConstants.hfConstFooter, textControl.HeaderFooter);
        }

        [Fact]
        public void Select_TakesTheCellRowColumnOrTableAtTheInputPosition()
        {
            AxTXTextControl textControl = NewTextControl(m_textWithTable);

            // The column selection runs in text order from B to D, so its text also holds the line
            // break and C with its tab.
            Assert.Equal("D", SelectAtD(textControl, DialogHelpers.SelectCell));
            Assert.Equal("C\tD", SelectAtD(textControl, DialogHelpers.SelectRow));
            Assert.Equal("B\nC\tD", SelectAtD(textControl, DialogHelpers.SelectColumn));
            Assert.Equal("A\tB\nC\tD", SelectAtD(textControl, DialogHelpers.SelectTable));

            // Index 2 lies inside "Dear", outside the table, so SelectTable is expected to select
            // nothing.
            textControl.Select(2, 0);
            DialogHelpers.SelectTable(textControl);
            Assert.Equal(0, textControl.SelectionLength);
        }

        [Fact]
        public void TableProperties_SetTheFramesOfTheCell()
        {
            AxTXTextControl textControl = NewTextControl(m_textWithTable);
            textControl.Select(m_textWithTable.LastIndexOf('D'), 0);

            WithDialogs(() => DialogHelpers.ShowDialogTableProperties(textControl), dialog =>
            {
                // The test relies on the dialog's first check box being the left frame, which the
                // next assert reads back.
                AllControls(dialog).OfType<CheckBox>().First().Checked = true;
                ClickButton(dialog, "OK");
            });

            Assert.True(DialogHelpers.GetBorderTableCell(textControl, Enums.FrameStyle.Left));
        }

        [Fact]
        public void CellAlignment_ActsOnlyInATable()
        {
            AxTXTextControl textControl = NewTextControl(m_textWithTable);
            textControl.Select(m_textWithTable.LastIndexOf('D'), 0);

            DialogHelpers.SetAlignmentCellVertAlign(textControl, Enums.CellAlignVert.Bottom);
            DialogHelpers.SetAlignmentCellHorizontalPos(textControl, Enums.Align.Center);
            // The vertical position is read back from the cell attributes of D's cell, and the
            // horizontal one from SelectionAlignment.
            Assert.Equal(2, textControl.get_TableCellAttribute(1, 2, 2, TableCellAttributeConstants.tcaVertPos));
            Assert.Equal(HorizontalAlignment.Center, textControl.SelectionAlignment);

            // Outside the table the Right alignment must be ignored, so the paragraph stays Left.
            textControl.Select(0, 0);
            DialogHelpers.SetAlignmentCellHorizontalPos(textControl, Enums.Align.Right);
            Assert.Equal(HorizontalAlignment.Left, textControl.SelectionAlignment);
        }

        /// <summary>
        /// The input position is reset to D before each command, so the four selections in the test
        /// do not depend on each other.
        /// </summary>
        private static string SelectAtD(AxTXTextControl _textControl, System.Action<AxTXTextControl> _select)
        {
            _textControl.Select(m_textWithTable.LastIndexOf('D'), 0);
            _select(_textControl);
            return _textControl.SelectedText;
        }
    }
}
