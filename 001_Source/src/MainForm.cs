/*
 * Builds the editor window: a text control fills the form, and a menu strip sits above it whose
 * items mostly call DialogHelpers or MainController routines on that control. The form keeps the
 * current Document and an indent index, and passes them by reference to helpers that may replace
 * or change them. After each command item runs, the title is read again from that Document. Check
 * marks are not stored; the Format, Page and Help menus set them from the control or the settings
 * each time they drop down. Closing saves options and settings through MainController and then
 * closes its file stream.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using AxTx4oleLib;
using QuareRen.Model;
using QuareRen.Properties;
using QuareRen.Utils;
using QuareRen.View.Forms;
using Tx4oleLib;

namespace QuareRen
{
    /// <summary>
    /// Main window: the text control and the menus whose commands drive it through DialogHelpers.
    /// </summary>
    public class MainForm : Form
    {
        #region Privates Fields --------------------------------------------
        /// <summary>
        /// The one text control that every menu command acts on; the lambdas in CreateMenu read
        /// this field when they run.
        /// </summary>
        private AxTXTextControl m_textControl = new AxTXTextControl();
        /// <summary>
        /// The current document, passed by ref to the open and save helpers so they can replace it.
        /// The title is read from it, and it starts as number 1 to match m_counterNewFile.
        /// </summary>
        private Document m_document = new Document(1);
        /// <summary>
        /// Count of new documents; NewFile pre-increments it, so the first New after start gives
        /// Document(2).
        /// </summary>
        private int m_counterNewFile = 1;
        /// <summary>
        /// Indent state shared by IncreaseIndent and DecreaseIndent, which both receive it by ref.
        /// </summary>
        private int m_indentIndex = 0;
        /// <summary>
        /// Set in the constructor and read in OnShown, so the update check waits until the window
        /// is visible.
        /// </summary>
        private bool m_checkUpdates = false;
        #endregion Privates Fields -----------------------------------------

        /// <summary>
        /// typeOfRun 1 converts fileToOpen to PDF; a non-null parentFile marks a run from a parent
        /// program.
        /// </summary>
        public MainForm(FileInfo fileToOpen, FileInfo parentFile, int typeOfRun)
        {
            Size = new Size(900, 650);
            m_textControl.Dock = DockStyle.Fill;
            // The text control is added before the menu strip, so docking places the strip at the
            // top first and the filled control takes only the remaining space.
            Controls.Add(m_textControl);
            Controls.Add(MainMenuStrip = CreateMenu());
            // The control starts from an empty document before any conversion or open.
            DialogHelpers.NewFile(m_textControl);

            // Converts RTF to PDF and ends the program.
            if (typeOfRun == 1)
            {
                // Reads fileToOpen.FullName, so this path needs a file. The PDF goes beside it
                // under the same name, e.g. C:\a\b.rtf gives C:\a\b.pdf.
                DialogHelpers.convertRTFtoPDF(m_textControl, fileToOpen, new FileInfo(Path.ChangeExtension(fileToOpen.FullName, ".pdf")));
            }

            // Opened from a parent program, the document stays unbound to the file.
            if (fileToOpen != null)
            {
                // The last argument is true only when there is no parent file.
                DialogHelpers.OpenFileShortcut(m_textControl, fileToOpen, ref m_document, parentFile == null);
            }

            // A normal start checks for updates once the window shows.
            m_checkUpdates = parentFile == null;
            // The title is set after the possible open so that it names the opened document.
            UpdateTitle();
        }

        #region Window events ----------------------------------------------
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The splash closes only once the main window is on screen.
            SplashForm.CloseSplash();

            if (m_checkUpdates)
            {
                // false is passed here, where the Help menu passes true for a check the user asked
                // for.
                MainController.CheckUpdates(false);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Options and settings are saved before the file stream is closed and before the base
            // raises FormClosed.
            MainController.SaveOptions();
            Settings.Default.Save();
            MainController.FileStreamClose();
            base.OnFormClosed(e);
        }
        #endregion Window events -------------------------------------------

        #region Menus ------------------------------------------------------
        /// <summary>
        /// Builds the six top menus. Items kept in variables are the ones whose children or check
        /// marks are refreshed when their menu opens.
        /// </summary>
        private MenuStrip CreateMenu()
        {
            // Kept so that the File menu can refill it each time it opens.
            ToolStripMenuItem recentMenu = Item("Recent files");
            ToolStripMenuItem fileMenu = Item("&File",
                Item("&New", NewFile),
                Item("&Open…", () => DialogHelpers.OpenFile(m_textControl, ref m_document)),
                recentMenu,
                Item("&Save", () => DialogHelpers.SaveFile(m_textControl, ref m_document)),
                Item("Save &as",
                    Item("RTF", () => DialogHelpers.SaveAsFile(m_textControl, Enums.StreamType.RTF, ref m_document)),
                    Item("DOC", () => DialogHelpers.SaveAsFile(m_textControl, Enums.StreamType.MicrosoftWord972003, ref m_document)),
                    Item("DOCX", () => DialogHelpers.SaveAsFile(m_textControl, Enums.StreamType.MicrosoftWord, ref m_document)),
                    Item("TXT", () => DialogHelpers.SaveAsFile(m_textControl, Enums.StreamType.TXtext, ref m_document)),
                    Item("PDF", () => DialogHelpers.SaveAsFile(m_textControl, Enums.StreamType.AdobePDF, ref m_document))),
                new ToolStripSeparator(),
                Item("&Print…", () => DialogHelpers.PrintPage(m_textControl)),
                Item("Page set&up…", () => DialogHelpers.PageSetup(m_textControl)),
                new ToolStripSeparator(),
                new ToolStripMenuItem("E&xit", null, (sender, e) => Close()));
            // Rebuilt on every opening, so the list shows MainController's recent files as they
            // are at that moment.
            fileMenu.DropDownOpening += (sender, e) => FillRecentFiles(recentMenu);

            ToolStripMenuItem editMenu = Item("&Edit",
                Item("Cu&t", () => DialogHelpers.Clip(m_textControl, Enums.Clip.Cuts)),
                Item("&Copy", () => DialogHelpers.Clip(m_textControl, Enums.Clip.Copies)),
                Item("&Paste", () => DialogHelpers.Clip(m_textControl, Enums.Clip.Pastes)),
                Item("C&lear", () => DialogHelpers.Clip(m_textControl, Enums.Clip.Clears)),
                Item("Paste as &RTF", () => DialogHelpers.Paste(m_textControl, Enums.PasteFormat.RichTextFormat)),
                Item("Paste as plain te&xt", () => DialogHelpers.Paste(m_textControl, Enums.PasteFormat.PlainText)),
                Item("Paste &special…", () => DialogHelpers.PasteSpecial(m_textControl)),
                new ToolStripSeparator(),
                Item("&Find…", () => DialogHelpers.Find(m_textControl)),
                Item("R&eplace…", () => DialogHelpers.FindReplace(m_textControl)));

            // The four single-side border items are kept so that their check marks can be set;
            // Outside and None get no check mark.
            ToolStripMenuItem[] borderItems =
            {
                BorderItem("Top", Enums.FrameStyle.Top),
                BorderItem("Bottom", Enums.FrameStyle.Bottom),
                BorderItem("Left", Enums.FrameStyle.Left),
                BorderItem("Right", Enums.FrameStyle.Right)
            };
            ToolStripMenuItem formatMenu = Item("F&ormat",
                Item("&Bold", () => DialogHelpers.FontBold(m_textControl)),
                Item("&Italic", () => DialogHelpers.FontItalic(m_textControl)),
                Item("&Underline", () => DialogHelpers.FontUnderline(m_textControl)),
                Item("&Strikethrough", () => DialogHelpers.FontStrikethrough(m_textControl)),
                Item("Su&perscript", () => DialogHelpers.FontSuperscript(m_textControl)),
                Item("Su&bscript", () => DialogHelpers.FontSubscript(m_textControl)),
                new ToolStripSeparator(),
                Item("&Font…", ChooseFont),
                Item("&Grow font", () => DialogHelpers.ChangeFontSizeUpDown(m_textControl, Enums.SizeChange.Up)),
                Item("S&hrink font", () => DialogHelpers.ChangeFontSizeUpDown(m_textControl, Enums.SizeChange.Down)),
                Item("Text &colour…", () => ChooseColor(DialogHelpers.ForeColor)),
                Item("Back&ground colour…", () => ChooseColor(DialogHelpers.TextBkColor)),
                new ToolStripSeparator(),
                Item("&Align",
                    Item("Left", () => DialogHelpers.AlignText(m_textControl, Enums.Align.Left)),
                    Item("Centre", () => DialogHelpers.AlignText(m_textControl, Enums.Align.Center)),
                    Item("Right", () => DialogHelpers.AlignText(m_textControl, Enums.Align.Right)),
                    Item("Justify", () => DialogHelpers.AlignText(m_textControl, Enums.Align.Jusity))),
                Item("&List",
                    Item("None", () => DialogHelpers.ListTypeStyle(m_textControl, (ListTypeConstants)Enums.ListType.txListNone)),
                    Item("Bulleted", () => DialogHelpers.ListTypeStyle(m_textControl, (ListTypeConstants)Enums.ListType.txListBulleted)),
                    Item("Numbered", () => DialogHelpers.ListTypeStyle(m_textControl, (ListTypeConstants)Enums.ListType.txListNumbered)),
                    Item("Structured", () => DialogHelpers.ListTypeStyle(m_textControl, (ListTypeConstants)Enums.ListType.txListStructured)),
                    Item("List…", () => DialogHelpers.ListDialog(m_textControl))),
                Item("Line spacing",
                    Item("100 %", () => DialogHelpers.LineSpacing(m_textControl, 100)),
                    Item("150 %", () => DialogHelpers.LineSpacing(m_textControl, 150)),
                    Item("200 %", () => DialogHelpers.LineSpacing(m_textControl, 200))),
                Item("Increase in&dent", () => DialogHelpers.IncreaseIndent(m_textControl, ref m_indentIndex)),
                Item("Decrease i&ndent", () => DialogHelpers.DecreaseIndent(m_textControl, ref m_indentIndex)),
                Item("Left to right", () => DialogHelpers.TextDirection(m_textControl, TextDirectionConstants.tdLeftToRight)),
                Item("Right to left", () => DialogHelpers.TextDirection(m_textControl, TextDirectionConstants.tdRightToLeft)),
                Item("Bo&rders", borderItems[0], borderItems[1], borderItems[2], borderItems[3],
                    BorderItem("Outside", Enums.FrameStyle.Outside),
                    BorderItem("None", Enums.FrameStyle.ResetOutside)));
            // Each time Format opens, every side item is checked if GetBorderTableCell reports
            // that side, using the style that BorderItem stored in the item's Tag.
            formatMenu.DropDownOpening += (sender, e) =>
            {
                foreach (ToolStripMenuItem borderItem in borderItems)
                    borderItem.Checked = DialogHelpers.GetBorderTableCell(m_textControl, (Enums.FrameStyle)borderItem.Tag);
            };

            // Header and Footer are kept as variables so that the Page menu can set their check
            // marks.
            ToolStripMenuItem headerItem = Item("&Header", () => ToggleHeaderFooter(HeaderFooterConstants.hfConstHeader));
            ToolStripMenuItem footerItem = Item("&Footer", () => ToggleHeaderFooter(HeaderFooterConstants.hfConstFooter));
            ToolStripMenuItem pageMenu = Item("&Page",
                Item("&Portrait", () => DialogHelpers.PageOrientation(m_textControl, Enums.Orientation.Portrait)),
                Item("&Landscape", () => DialogHelpers.PageOrientation(m_textControl, Enums.Orientation.Landscape)),
                Item("&Columns",
                    Item("1", () => DialogHelpers.Columns(m_textControl, 1)),
                    Item("2", () => DialogHelpers.Columns(m_textControl, 2)),
                    Item("3", () => DialogHelpers.Columns(m_textControl, 3))),
                new ToolStripSeparator(),
                headerItem,
                footerItem,
                Item("&Add page numbers", () => DialogHelpers.PageNumbersAdd(m_textControl)),
                Item("&Remove page numbers", () => DialogHelpers.PageNumbersRemove(m_textControl)));
            // The check marks come from the control's HeaderFooter flags. When both flags are set,
            // both items are checked.
            pageMenu.DropDownOpening += (sender, e) =>
            {
                headerItem.Checked = (m_textControl.HeaderFooter & HeaderFooterConstants.hfConstHeader) != 0;
                footerItem.Checked = (m_textControl.HeaderFooter & HeaderFooterConstants.hfConstFooter) != 0;
            };

            ToolStripMenuItem tableMenu = Item("&Table",
                Item("Select &cell", () => DialogHelpers.SelectCell(m_textControl)),
                Item("Select &row", () => DialogHelpers.SelectRow(m_textControl)),
                Item("Select co&lumn", () => DialogHelpers.SelectColumn(m_textControl)),
                Item("Select &table", () => DialogHelpers.SelectTable(m_textControl)),
                Item("&Properties…", () => DialogHelpers.ShowDialogTableProperties(m_textControl)),
                new ToolStripSeparator(),
                Item("Cell top", () => DialogHelpers.SetAlignmentCellVertAlign(m_textControl, Enums.CellAlignVert.Top)),
                Item("Cell middle", () => DialogHelpers.SetAlignmentCellVertAlign(m_textControl, Enums.CellAlignVert.Middle)),
                Item("Cell bottom", () => DialogHelpers.SetAlignmentCellVertAlign(m_textControl, Enums.CellAlignVert.Bottom)),
                Item("Cell left", () => DialogHelpers.SetAlignmentCellHorizontalPos(m_textControl, Enums.Align.Left)),
                Item("Cell centre", () => DialogHelpers.SetAlignmentCellHorizontalPos(m_textControl, Enums.Align.Center)),
                Item("Cell right", () => DialogHelpers.SetAlignmentCellHorizontalPos(m_textControl, Enums.Align.Right)),
                Item("Cell justify", () => DialogHelpers.SetAlignmentCellHorizontalPos(m_textControl, Enums.Align.Jusity)));

            // Toggles the setting by negating its current value; the check mark is refreshed when
            // Help opens.
            ToolStripMenuItem autoUpdateItem = Item("&Automatic updates", () => MainController.SetAutoUpdate(!MainController.GetAutoUpdate()));
            ToolStripMenuItem helpMenu = Item("&Help",
                Item("&Check for updates", () => MainController.CheckUpdates(true)),
                autoUpdateItem);
            helpMenu.DropDownOpening += (sender, e) => autoUpdateItem.Checked = MainController.GetAutoUpdate();

            MenuStrip menuStrip = new MenuStrip();
            // Menu order on the strip: File, Edit, Format, Page, Table, Help.
            menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, editMenu, formatMenu, pageMenu, tableMenu, helpMenu });
            return menuStrip;
        }

        /// <summary>
        /// Submenu item with no click command; its children are the params items.
        /// </summary>
        private static ToolStripMenuItem Item(string _text, params ToolStripItem[] _items)
        {
            return new ToolStripMenuItem(_text, null, _items);
        }

        /// <summary>
        /// A command; the title follows the document after it.
        /// </summary>
        private ToolStripMenuItem Item(string _text, Action _command)
        {
            // If the command throws, UpdateTitle does not run. Items built directly with
            // ToolStripMenuItem, such as Exit, skip the title update.
            return new ToolStripMenuItem(_text, null, (sender, e) => { _command(); UpdateTitle(); });
        }

        /// <summary>
        /// Border command item whose Tag holds its frame style, read back when the Format menu
        /// refreshes its check marks.
        /// </summary>
        private ToolStripMenuItem BorderItem(string _text, Enums.FrameStyle _frameStyle)
        {
            ToolStripMenuItem borderItem = Item(_text, () => DialogHelpers.SetBorderItem(m_textControl, _frameStyle));
            borderItem.Tag = _frameStyle;
            return borderItem;
        }
        #endregion Menus ---------------------------------------------------

        #region Commands ---------------------------------------------------
        /// <summary>
        /// The control is cleared first, then a new Document takes the next number, e.g. 2, 3, 4 on
        /// successive New commands.
        /// </summary>
        private void NewFile()
        {
            DialogHelpers.NewFile(m_textControl);
            m_document = new Document(++m_counterNewFile);
        }

        private void FillRecentFiles(ToolStripMenuItem _recentMenu)
        {
            // Cleared first so that repeated openings of File do not add the list again.
            _recentMenu.DropDownItems.Clear();
            foreach (RecentOneItem recentItem in MainController.GetRecentFileList())
            {
                // Declared inside the loop, so each item's lambda keeps its own FileInfo rather
                // than the last one.
                FileInfo file = new FileInfo(recentItem.LabelPath);
                // Passes true, as a normal start without a parent file does.
                _recentMenu.DropDownItems.Add(Item(recentItem.Label, () => DialogHelpers.OpenFileShortcut(m_textControl, file, ref m_document, true)));
            }
        }

        private void ChooseFont()
        {
            // Builds a FontStyle from the control's 0/1 flags. For example, bold 1, italic 0,
            // underline 1 and strikethrough 0 give Bold | Underline.
            FontStyle fontStyle = (m_textControl.FontBold == 1 ? FontStyle.Bold : 0) | (m_textControl.FontItalic == 1 ? FontStyle.Italic : 0)
                | (m_textControl.FontUnderline == 1 ? FontStyle.Underline : 0) | (m_textControl.FontStrikethru == 1 ? FontStyle.Strikeout : 0);
            // The dialog opens on the control's current name, size and style. Disposing it
            // releases the dialog, but not the Font built here.
            using (FontDialog fontDialog = new FontDialog() { Font = new Font(m_textControl.FontName, m_textControl.FontSize, fontStyle) })
            {
                if (fontDialog.ShowDialog(this) == DialogResult.OK)
                {
                    DialogHelpers.ChangeFontFamilyName(m_textControl, fontDialog.Font.Name);
                    // Name and size are applied on every OK. The size is taken in points as a
                    // decimal, whatever unit the dialog's font uses.
                    DialogHelpers.ChangeFontSize(m_textControl, (decimal)fontDialog.Font.SizeInPoints);

                    // Styles left as they were stay each character's own.
                    if (fontDialog.Font.Style != fontStyle)
                        DialogHelpers.FontStyleSet(m_textControl, fontDialog.Font.Style);
                }
            }
        }

        /// <summary>
        /// Applies the chosen colour through the given setter, such as DialogHelpers.ForeColor or
        /// TextBkColor; on cancel nothing changes.
        /// </summary>
        private void ChooseColor(Action<AxTXTextControl, Color> _apply)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                if (colorDialog.ShowDialog(this) == DialogResult.OK)
                    _apply(m_textControl, colorDialog.Color);
            }
        }

        private void ToggleHeaderFooter(HeaderFooterConstants _headerFooter)
        {
            // Uses the same flag test as the Page menu's check marks: a present area is removed,
            // and a missing one is added.
            if ((m_textControl.HeaderFooter & _headerFooter) != 0)
                DialogHelpers.HeaderFooterRemove(m_textControl, _headerFooter);
            else
                DialogHelpers.HeaderFooter(m_textControl, _headerFooter);
        }

        private void UpdateTitle()
        {
            // Runs after construction and after each command item, so the title tracks m_document
            // even when a helper replaced it.
            Text = ApplicationInfo.GetProgramNameText(m_document);
        }
        #endregion Commands ------------------------------------------------
    }
}
