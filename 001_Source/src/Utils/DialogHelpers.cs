/*
 * Wraps an AxTXTextControl editor with static helpers for opening, saving, formatting, borders,
 * tables and page numbers. The open and save paths pick a stream type, either from the file
 * extension or from the dialog filter the user chose. They do the file work through the private
 * LoadFile and SaveFile, then update the caller's Document, passed by reference, and
 * MainController's recent-file list. LoadFile and SaveFile close MainController's file stream
 * before the control reads or writes the file and open it again afterwards. Formatting helpers
 * toggle or set properties of the current selection. Border, table and header/footer helpers first
 * read the input position or the current flag values and decide from them what to write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using QuareRen.Model;
using QuareRen.View.Forms;
using AxTx4oleLib;
using Tx4oleLib;
using TranslationByMarkupExtension;

namespace QuareRen.Utils
{
    /// <summary>
    /// Has no fields; each method acts only on the control, document or values passed to it, so
    /// calls can come in any order.
    /// </summary>
    internal class DialogHelpers
    {
        /// <summary>
        /// Opens a given file with no dialog and picks the stream type from its extension; returns
        /// true only when the file was loaded. When updateDoc is false, the control gets the
        /// content but _document, the recent-file list and the controller's stream stay as they
        /// are, because updateDoc is also passed to LoadFile as its reopen flag.
        /// </summary>
        public static bool OpenFileShortcut(AxTXTextControl _axTXTextControl, FileInfo file, ref Document _document, bool updateDoc = false)
        {
            // A missing file returns false before anything changes, so the editor and _document
            // keep their current state.
            if (!file.Exists)
                return false;

            // An exception from NewFile, LoadFile, SetFile or the recent-file call lands in the
            // catch below, which reports the file as in use whatever the actual cause was.
            try
            {
                // okOpen becomes true only in the four case branches below. The extension is
                // lower-cased first, so "Letter.DOCX" maps to MicrosoftWord, while any other
                // extension leaves okOpen false and leads to the unsupported message.
                var okOpen = false;

                // Entity type.
                var entityType = Enums.StreamType.RTF;

                // Custom for file.
                switch (file.Extension.ToLower())
                {
                    case ".rtf":
                        okOpen = true;
                        entityType = Enums.StreamType.RTF;
                        break;

                    case ".doc":
                        okOpen = true;
                        entityType = Enums.StreamType.MicrosoftWord972003;
                        break;

                    case ".docx":
                        okOpen = true;
                        entityType = Enums.StreamType.MicrosoftWord;
                        break;

                    case ".txt":
                        okOpen = true;
                        entityType = Enums.StreamType.TXtext;
                        break;
                }

                // Open.
                if (okOpen)
                {
                    if(file.Exists == false)
                        return false;

                    // NewFile clears the control and writes its default page setup before the
                    // file's content is loaded into it.
                    NewFile(_axTXTextControl);
                    LoadFile(_axTXTextControl, file, entityType, updateDoc);

                    // Update document.
                    if (updateDoc)
                    {
                        // The file and its stream type are stored only after a successful load. A
                        // later in-place SaveFile then writes back in the same format the file was
                        // read with, for example MicrosoftWord972003 for a .doc.
                        _document.SetFile(file);
                        _document.StreamType = entityType;

                        MainController.SetItemRecentFile(file.Name, file.FullName);
                    }

                    return true;
                }
                else
                {
                    // The message is formatted with the short file name. _document is then
                    // replaced by a new Document(1); since it is a ref parameter, the caller's
                    // variable points to the new object afterwards.
                    MyUtils.ShowInformationMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorUnsupported"), file.Name));

                    _document = new Document(1);
                }

            } catch(Exception) {
                // The error names the full path, and the caller's document is reset the same way
                // as for an unsupported extension.
                MyUtils.ShowErrorMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorFileIsUsed"), file.FullName));

                _document = new Document(1);
            }

            return false;
        }

        /// <summary>
        /// Shows an open dialog and loads the chosen file. The stream type comes from the filter
        /// the user picked, not from the file's extension, so the same file can load differently
        /// depending on the selected filter entry.
        /// </summary>
        public static bool OpenFile(AxTXTextControl _axTXTextControl, ref Document _document)
        {
            var openFileDialog1 = new OpenFileDialog();

            // Settings.
            openFileDialog1.DefaultExt = "*.rtf";
            // FilterIndex in OpenFileDialog counts from 1; the index read back after the dialog is
            // passed to FilterList.Instance.GetType to find the stream type.
            openFileDialog1.Filter = FilterList.Instance.filterOpen;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                var file = new FileInfo(openFileDialog1.FileName);

                if (file.Exists)
                {
                    // ResetContents runs before the try, so the editor is already empty if the
                    // load then fails and the catch runs.
                    _axTXTextControl.ResetContents();

                    try
                    {
                        // LoadFile's reopen flag keeps its default of true here, so the
                        // controller's stream is opened on the loaded file.
                        LoadFile(_axTXTextControl, file, FilterList.Instance.GetType(openFileDialog1.FilterIndex));

                        // Update document.
                        _document.SetFile(file);
                        _document.StreamType = FilterList.Instance.GetType(openFileDialog1.FilterIndex);

                        MainController.SetItemRecentFile(file.Name, file.FullName);

                        return true;
                    }
                    catch (Exception)
                    {
                        MyUtils.ShowErrorMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorFileIsUsed"), file.FullName));

                        // After a failed load the caller's document is replaced by a new
                        // Document(1), matching OpenFileShortcut.
                        _document = new Document(1);
                    }
                }
            }

            // Cancelling the dialog, or choosing a path that no longer exists, returns false with
            // the editor and _document unchanged.
            return false;
        }

        /// <summary>
        /// Shows a save dialog limited to one filter for _type and proposes the current name with
        /// its extension swapped. On OK it writes the file and points _document at it with the type
        /// actually saved.
        /// </summary>
        public static bool SaveAsFile(AxTXTextControl _axTXTextControl, Enums.StreamType _type, ref Document _document)
        {
            var saveFileDialog1 = new SaveFileDialog();

            #region Save settings.
            // Filter.
            var type = _type;
            var filterByType = "";
            // Starts from the document's name; each branch below swaps the extension only when the
            // document has one, otherwise the name is proposed as is.
            var newExtFileName = _document.FileName;

            switch (type)
            {
                case Enums.StreamType.AdobePDF:
                    filterByType = TranslationManager.Instance.TranslationProvider.Translate("General.filterFilePDF");

                    // Example: "notes.rtf" with FileExtension ".rtf" becomes "notes" followed by
                    // the translated General.ExtensionPDF text. String.Replace changes every
                    // occurrence of the extension text in the name, not only the trailing one.
                    if (_document.FileExtension != "")
                        newExtFileName = newExtFileName.Replace(_document.FileExtension, TranslationManager.Instance.TranslationProvider.Translate("General.ExtensionPDF"));

                    break;

                case Enums.StreamType.MicrosoftWord972003:
                    filterByType = TranslationManager.Instance.TranslationProvider.Translate("General.filterFileDOC");

                    if (_document.FileExtension != "")
                        newExtFileName = newExtFileName.Replace(_document.FileExtension, TranslationManager.Instance.TranslationProvider.Translate("General.ExtensionDOC"));

                    break;

                case Enums.StreamType.MicrosoftWord:
                    filterByType = TranslationManager.Instance.TranslationProvider.Translate("General.filterFileDOCX");

                    if (_document.FileExtension != "")
                        newExtFileName = newExtFileName.Replace(_document.FileExtension, TranslationManager.Instance.TranslationProvider.Translate("General.ExtensionDOCX"));

                    break;

                case Enums.StreamType.TXtext:
                    filterByType = TranslationManager.Instance.TranslationProvider.Translate("General.filterFileTXT");

                    if (_document.FileExtension != "")
                        newExtFileName = newExtFileName.Replace(_document.FileExtension, TranslationManager.Instance.TranslationProvider.Translate("General.ExtensionTXT"));

                    break;

                case Enums.StreamType.RTF:
                // Any type without its own case, RTF included, is saved as RTF. Reassigning type
                // keeps the written format, the dialog filter and _document.StreamType in
                // agreement.
                default:
                    filterByType = TranslationManager.Instance.TranslationProvider.Translate("General.filterFileRTF");

                    type = Enums.StreamType.RTF;

                    if (_document.FileExtension != "")
                        newExtFileName = newExtFileName.Replace(_document.FileExtension, TranslationManager.Instance.TranslationProvider.Translate("General.ExtensionRTF"));
                    break;
            }

            // The filter holds only the one translated entry, so FilterIndex 1 is the only choice
            // and the format can't be changed in this dialog.
            saveFileDialog1.Filter = filterByType;
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            saveFileDialog1.FileName = newExtFileName;
            #endregion

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                var file = new FileInfo(saveFileDialog1.FileName);

                try
                {
                    // Writes with the local type, which for unlisted values is RTF, not the _type
                    // argument.
                    SaveFile(_axTXTextControl, file, type);

                    // Update document.
                    _document.SetFile(file);
                    _document.StreamType = type;

                    return true;
                }
                catch (Exception)
                {
                    // On a failed save the error is shown and false returned; unlike the open
                    // paths, _document is left as it was.
                    MyUtils.ShowErrorMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorFileIsUsed"), file.FullName));

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// When TestFile accepts the document's current file, it is overwritten in place with the
        /// stored stream type and no dialog. Otherwise the user picks a path and a format from
        /// filterSave, as on a first save.
        /// </summary>
        public static bool SaveFile(AxTXTextControl _axTXTextControl, ref Document _document)
        {
            if (_document.TestFile())
            {
                // The in-place save reuses CurrentOpenFile and StreamType as left by the last open
                // or save call.
                try
                {
                    // Save file.
                    SaveFile(_axTXTextControl, _document.CurrentOpenFile, _document.StreamType);

                    return true;
                }
                catch (Exception)
                {
                    // The message uses the document's full name, since no FileInfo from a dialog
                    // exists on this path.
                    MyUtils.ShowErrorMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorFileIsUsed"), _document.FullName));

                    return false;
                }
            }
            else
            {
                var saveFileDialog1 = new SaveFileDialog();

                // Unlike SaveAsFile, the filter list offers several formats, and the chosen index
                // decides the written type.
                saveFileDialog1.Filter = FilterList.Instance.filterSave;
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;

                // Proposes the document's current name unchanged, without swapping its extension.
                saveFileDialog1.FileName = _document.FileName;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    var file = new FileInfo(saveFileDialog1.FileName);

                    try
                    {
                        // GetType maps the chosen filter index to the stream type; the same lookup
                        // is repeated below to store that type in _document.
                        SaveFile(_axTXTextControl, file, FilterList.Instance.GetType(saveFileDialog1.FilterIndex));

                        // Update document.
                        _document.SetFile(file);
                        _document.StreamType = FilterList.Instance.GetType(saveFileDialog1.FilterIndex);

                        return true;
                    }
                    catch (Exception)
                    {
                        MyUtils.ShowErrorMessage(string.Format(TranslationManager.Instance.TranslationProvider.Translate("General.ErrorFileIsUsed"), file.FullName));

                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the control and writes fixed page margins, view mode, portrait orientation and
        /// formatting flags, then gives it focus. OpenFileShortcut and convertRTFtoPDF call it
        /// before loading, so loaded content starts from these settings.
        /// </summary>
        public static void NewFile(AxTXTextControl _axTXTextControl)
        {
            // Clear content.
            _axTXTextControl.ResetContents();

            // Set page info.
            _axTXTextControl.PageMarginT = 1440;
            _axTXTextControl.PageMarginB = 1440;
            _axTXTextControl.PageMarginL = 1800;
            _axTXTextControl.PageMarginR = 1800;

            _axTXTextControl.ViewMode = 1;
            // Orientation is assigned twice in a row; Portrait, assigned last, is the value that
            // remains.
            _axTXTextControl.PageOrientation = (short)Enums.Orientation.Landscape;

            _axTXTextControl.PageOrientation = (short)Enums.Orientation.Portrait;
            _axTXTextControl.FontSettings = 0;

            // Set content caret.
            _axTXTextControl.FormatSelection = true;

            // Set table grid.
            _axTXTextControl.TableGridLines = false;

            // Select activates the control, so input after a new document goes straight to the
            // editor.
            _axTXTextControl.Select();
        }

        public static void PrintPage(AxTXTextControl _axTXTextControl)
        {
            // Opens the control's print dialog, passing the string argument through unchanged.
            _axTXTextControl.PrintDialog("dokument");
        }

        public static void PageSetup(AxTXTextControl _axTXTextControl)
        {
            // Opens the control's section format dialog with the page-margins constant, cast to
            // short as the control call takes it.
            _axTXTextControl.SectionFormatDialog((short)Enums.SectionFormatDialogConstants.SectionFormatPageMargins);
        }

        public static void Find(AxTXTextControl _axTXTextControl)
        {
            // Find and FindReplace make the same FindReplace call and differ only in the constant
            // passed.
            _axTXTextControl.FindReplace((short)Enums.FindReplaceConstants.FindReplaceFind);
        }

        public static void FindReplace(AxTXTextControl _axTXTextControl)
        {
            _axTXTextControl.FindReplace((short)Enums.FindReplaceConstants.FindReplaceRepl);
        }

        /// <summary>
        /// Toggle: a FontBold value of 1 becomes 0, and any other value becomes 1. The italic,
        /// underline and strikethrough toggles below follow the same rule.
        /// </summary>
        public static void FontBold(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.FontBold == 1)
                _axTXTextControl.FontBold = 0;
            else
                _axTXTextControl.FontBold = 1;
        }

        public static void FontItalic(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.FontItalic == 1)
                _axTXTextControl.FontItalic = 0;
            else
                _axTXTextControl.FontItalic = 1;
        }

        public static void FontUnderline(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.FontUnderline == 1)
                _axTXTextControl.FontUnderline = 0;
            else
                _axTXTextControl.FontUnderline = 1;
        }

        public static void FontStrikethrough(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.FontStrikethru == 1)
                _axTXTextControl.FontStrikethru = 0;
            else
                _axTXTextControl.FontStrikethru = 1;
        }

        /// <summary>
        /// Sets all four attributes from the flags, so any attribute absent from _fontStyle is
        /// cleared. For example, Bold | Underline turns bold and underline on and italic and
        /// strikethrough off.
        /// </summary>
        public static void FontStyleSet(AxTXTextControl _axTXTextControl, FontStyle _fontStyle)
        {
            // Bold
            if ((_fontStyle & FontStyle.Bold) != 0)
                _axTXTextControl.FontBold = 1;
            else
                _axTXTextControl.FontBold = 0;

            // Italic.
            if ((_fontStyle & FontStyle.Italic) != 0)
                _axTXTextControl.FontItalic = 1;
            else
                _axTXTextControl.FontItalic = 0;

            // Strike through.
            if ((_fontStyle & FontStyle.Strikeout) != 0)
                _axTXTextControl.FontStrikethru = 1;
            else
                _axTXTextControl.FontStrikethru = 0;

            // Underline.
            if ((_fontStyle & FontStyle.Underline) != 0)
                _axTXTextControl.FontUnderline = 1;
            else
                _axTXTextControl.FontUnderline = 0;
        }

        /// <summary>
        /// Passes the Enums.Align value to the control's Alignment as a raw short, with no range
        /// check.
        /// </summary>
        public static void AlignText(AxTXTextControl _axTXTextControl, Enums.Align _align)
        {
            _axTXTextControl.Alignment = (short)_align;
        }

        /// <summary>
        /// Builds a fresh list of installed font family names on each call; ChangeFontFamilyName
        /// calls it every time it checks a name.
        /// </summary>
        public static List<string> FontFamilySystemList()
        {
            var installedFonts = new InstalledFontCollection();
            var systemFonts = installedFonts.Families;

            var systemFontsNames = new List<string>();

            foreach (var systemFont in systemFonts)
            {
                systemFontsNames.Add(systemFont.Name);
            }

            return systemFontsNames;
        }
        
        /// <summary>
        /// Keeps the size within 1 to 200 in steps of 1: at 200, Up changes nothing, and at 1, Down
        /// changes nothing. SizeChange values other than Up and Down are ignored.
        /// </summary>
        public static void ChangeFontSizeUpDown(AxTXTextControl _axTXTextControl, Enums.SizeChange _change)
        {
            switch (_change)
            {
                case Enums.SizeChange.Up:
                    if (_axTXTextControl.FontSize < 200)
                        _axTXTextControl.FontSize += 1;
                    break;

                case Enums.SizeChange.Down:
                    if (_axTXTextControl.FontSize > 1)
                        _axTXTextControl.FontSize -= 1;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The decimal goes through its string form, so only values whose text parses as an int
        /// apply. 14 sets 14, but 14.5 fails, and so does 14.0, because decimal keeps the trailing
        /// zero and gives "14.0"; either leaves the size unchanged. Parsed values outside 1 to 200
        /// are ignored as well.
        /// </summary>
        public static void ChangeFontSize(AxTXTextControl _axTXTextControl, decimal _newFontSize)
        {
            int fontSize;
            if ((int.TryParse(_newFontSize.ToString(), out fontSize)) && ((fontSize > 0) && (fontSize < 201)))
                _axTXTextControl.FontSize = (short)fontSize;
        }

        /// <summary>
        /// Toggle: a BaseLine of 0 becomes 60, and any nonzero value becomes 0. That includes the
        /// -60 set by FontSubscript, so going from subscript to superscript takes two calls.
        /// </summary>
        public static void FontSuperscript(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.BaseLine == 0)
                _axTXTextControl.BaseLine = 60;
            else
                _axTXTextControl.BaseLine = 0;
        }
        
        /// <summary>
        /// The mirror of FontSuperscript: 0 becomes -60, and any nonzero value, including 60,
        /// becomes 0.
        /// </summary>
        public static void FontSubscript(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.BaseLine == 0)
                _axTXTextControl.BaseLine = -60;
            else
                _axTXTextControl.BaseLine = 0;
        }

        /// <summary>
        /// Copy-type actions run only when CanCopy is true. Pastes skips that test, so pasting
        /// works even with nothing selected.
        /// </summary>
        public static void Clip(AxTXTextControl _axTXTextControl, Enums.Clip _ClipAction)
        {
            if (_axTXTextControl.CanCopy || _ClipAction == Enums.Clip.Pastes)
            {
                _axTXTextControl.Clip((short)_ClipAction);
            }
        }

        public static void Paste(AxTXTextControl _axTXTextControl, Enums.PasteFormat _format)
        {
            // Passes the format enum to the control as a short, without checking what the
            // clipboard holds; PasteSpecial below checks CanPaste first.
            _axTXTextControl.Paste((short)_format);
        }

        public static void ListTypeStyle(AxTXTextControl _axTXTextControl, ListTypeConstants _listType)
        {
            _axTXTextControl.ListType = _listType;
        }

        /// <summary>
        /// The name must exactly match an installed family name, including case, since
        /// List.Contains compares strings with ordinal equality. An unknown name leaves the font
        /// unchanged.
        /// </summary>
        public static void ChangeFontFamilyName (AxTXTextControl _axTXTextControl, string _fontName)
        {
            if (FontFamilySystemList().Contains(_fontName))
                _axTXTextControl.FontName = _fontName;
        }

        public static void ListDialog(AxTXTextControl _axTXTextControl)
        {
            _axTXTextControl.ListAttrDialog();
        }

        public static void ForeColor(AxTXTextControl _axTXTextControl, Color _color)
        {
            _axTXTextControl.ForeColor = _color;
        }

        public static void TextBkColor(AxTXTextControl _axTXTextControl, Color _color)
        {
            _axTXTextControl.TextBkColor = _color;
        }

        /// <summary>
        /// Only left-to-right and right-to-left are handled, and each also aligns text to the
        /// matching side. Any other direction value changes neither property.
        /// </summary>
        public static void TextDirection(AxTXTextControl _axTXTextControl, TextDirectionConstants _direction)
        {
            if (_direction == TextDirectionConstants.tdLeftToRight)
            {
                _axTXTextControl.TextDirection = _direction;
                _axTXTextControl.Alignment = (short)Enums.Align.Left;
            }
            else if (_direction == TextDirectionConstants.tdRightToLeft)
            {
                _axTXTextControl.TextDirection = _direction;
                _axTXTextControl.Alignment = (short)Enums.Align.Right;
            }
        }

        /// <summary>
        /// Spacing and, below, column count go to the control as given, with no range check here.
        /// </summary>
        public static void LineSpacing(AxTXTextControl _axTXTextControl, short _spacing)
        {
            
            _axTXTextControl.LineSpacing = _spacing;
        }

        public static void Columns(AxTXTextControl _axTXTextControl, short _column)
        {
            _axTXTextControl.Columns = _column;
        }

        /// <summary>
        /// The orientation enum is cast to the short value the control property takes.
        /// </summary>
        public static void PageOrientation(AxTXTextControl _axTXTextControl, Enums.Orientation _orientation)
        {
            _axTXTextControl.PageOrientation = (short)_orientation;
        }

        /// <summary>
        /// Adds the flag only when it shares no bits with the current value, so repeated calls
        /// don't add it twice. With no common bits, a + b equals a | b. PageNumbersAdd and
        /// PageNumbersRemove call this before activating an area.
        /// </summary>
        public static void HeaderFooter(AxTXTextControl _axTXTextControl, HeaderFooterConstants _headerFooter)
        {
            if ((_axTXTextControl.HeaderFooter & _headerFooter) == 0)
                _axTXTextControl.HeaderFooter += (int)_headerFooter;
        }

        /// <summary>
        /// Subtracts the flag only when at least one of its bits is present; when all of its bits
        /// are set, a - b equals a with those bits cleared.
        /// </summary>
        public static void HeaderFooterRemove(AxTXTextControl _axTXTextControl, HeaderFooterConstants _headerFooter)
        {
            if ((_axTXTextControl.HeaderFooter & _headerFooter) != 0)
                _axTXTextControl.HeaderFooter -= (int)_headerFooter;
        }

        /// <summary>
        /// Each side value updates that one side of the cell at the input position. Outside and
        /// ResetOutside update all four sides in the order top, right, left, bottom. Any other
        /// value does nothing.
        /// </summary>
        public static void SetBorderTable(AxTXTextControl _axTXTextControl, Enums.FrameStyle _borderPosition)
        {
            if(_borderPosition == Enums.FrameStyle.Top)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameTopStyle, _borderPosition);
            }

            if (_borderPosition == Enums.FrameStyle.Right)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameRightStyle, _borderPosition);
            }

            if (_borderPosition == Enums.FrameStyle.Left)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameLeftStyle, _borderPosition);
            }

            if (_borderPosition == Enums.FrameStyle.Bottom)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameBottomStyle, _borderPosition);
            }

            if(_borderPosition == Enums.FrameStyle.Outside)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameTopStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameRightStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameLeftStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameBottomStyle, _borderPosition);
            }

            if (_borderPosition == Enums.FrameStyle.ResetOutside)
            {
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameTopStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameRightStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameLeftStyle, _borderPosition);
                SetBorderTableCell(_axTXTextControl, TableCellAttributeConstants.tcaFrameBottomStyle, _borderPosition);
            }
        }

        /// <summary>
        /// Reads the side's current style in the cell at the input position and writes either 15 or
        /// 0. SetBorderItem routes here, through SetBorderTable, only when TableAtInputPos is not
        /// 0.
        /// </summary>
        public static void SetBorderTableCell(AxTXTextControl _axTXTextControl, TableCellAttributeConstants _borderPosition, Enums.FrameStyle _border)
        {
            var curCol = _axTXTextControl.TableColAtInputPos;
            var curRow = _axTXTextControl.TableRowAtInputPos;
            var curTable = _axTXTextControl.TableAtInputPos;

            // Get value.
            var attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, _borderPosition);

            // Convert to int.
            var attribValToInt = 0;
            // Trace: for a single side, a style of 0 becomes 15 and a second call turns it back to
            // 0. Outside writes 15 whether the side was 0 or nonzero, so all four sides end at 15.
            // ResetOutside writes 0 in both branches, so all four end at 0.
            if (int.TryParse(attribValue.ToString(), out attribValToInt))
            {
                if(attribValToInt != 0)
                {
                    // Set border with value.
                    if (_border == Enums.FrameStyle.Outside)
                    {
                        _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, _borderPosition, 15);
                    }
                    else
                    {
                        _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, _borderPosition, 0);
                    }
                    
                }
                else
                {
                    if (_border == Enums.FrameStyle.ResetOutside)
                    {
                        _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, _borderPosition, 0);
                    }
                    else
                    {
                        // Set border with value.
                        _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, _borderPosition, 15);
                    }
                }
            }
            else 
            {
                // A style whose text isn't an int clears that side, whichever frame style was
                // requested.
                _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, _borderPosition, 0);
            }
        }

        /// <summary>
        /// Returns true when the chosen side's style in the current cell parses to a nonzero int.
        /// It returns false outside a table and when the value doesn't parse.
        /// </summary>
        public static bool GetBorderTableCell(AxTXTextControl _axTXTextControl, Enums.FrameStyle _borderPosition)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curCol = _axTXTextControl.TableColAtInputPos;
                var curRow = _axTXTextControl.TableRowAtInputPos;
                var curTable = _axTXTextControl.TableAtInputPos;

                // Get value.
                var attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaFrameTopStyle);

                // Top is read first as a fallback, so Outside, ResetOutside or any other value
                // report the top side's state.
                if (_borderPosition == Enums.FrameStyle.Top)
                {
                    attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaFrameTopStyle);
                }

                if (_borderPosition == Enums.FrameStyle.Right)
                {
                    attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaFrameRightStyle);
                }

                if (_borderPosition == Enums.FrameStyle.Left)
                {
                    attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaFrameLeftStyle);
                }

                if (_borderPosition == Enums.FrameStyle.Bottom)
                {
                    attribValue = _axTXTextControl.get_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaFrameBottomStyle);
                }

                // Convert to int.
                var attribValToInt = 0;
                if (int.TryParse(attribValue.ToString(), out attribValToInt))
                {
                    if (attribValToInt != 0)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A TableAtInputPos of 0 means the input position is not in a table, so the paragraph
        /// frame is changed; otherwise the cell borders are.
        /// </summary>
        public static void SetBorderItem(AxTXTextControl _axTXTextControl, Enums.FrameStyle _borderPosition)
        {
            // Border for paragraph.
            if (_axTXTextControl.TableAtInputPos == 0)
            {
                SetBorderParagraph(_axTXTextControl, _borderPosition);
            }
            // Border for table cell.
            else
            {
                SetBorderTable(_axTXTextControl, _borderPosition);
            }
        }

        // Change border text frame settings.
        public static void SetBorderParagraph(AxTXTextControl _axTXTextControl, Enums.FrameStyle _borderPosition)
        {
            // For a side or Outside, the frame toggles. When none of its bits are in FrameStyle,
            // FrameDistance is set to 80 and the flag is assigned; otherwise the flag shifted left
            // by 8 bits (flag × 256) is assigned, which SetBorderLeft's comment calls erasing.
            // ResetOutside always writes Outside's erase form and then FrameBackground, in that
            // order, whatever the current style. Other values do nothing.
            if (_borderPosition == Enums.FrameStyle.Top || _borderPosition == Enums.FrameStyle.Right || _borderPosition == Enums.FrameStyle.Left || _borderPosition == Enums.FrameStyle.Bottom || _borderPosition == Enums.FrameStyle.Outside)
            {
                // Set border with value.
                if ((_axTXTextControl.FrameStyle & (short)_borderPosition) == 0)
                {
                    // FrameDistance is written only on the add path and before the style; the
                    // erase path leaves the distance as it was.
                    _axTXTextControl.FrameDistance = 80;
                    _axTXTextControl.FrameStyle = (short)_borderPosition;
                }
                else
                {
                    _axTXTextControl.FrameStyle = (short)((short)_borderPosition << 8);
                }
            }
            else if (_borderPosition == Enums.FrameStyle.ResetOutside)
            {
                // Erase outside frame.
                _axTXTextControl.FrameStyle = (short)((short)Enums.FrameStyle.Outside << 8);
                // Activate background frame.
                _axTXTextControl.FrameStyle = (short)Enums.FrameStyle.FrameBackground;
            }
        }

        /// <summary>
        /// Masking FrameStyle with Left and dividing by Left gives 0 when none of Left's bits are
        /// set; if FrameStyle holds just Left, the result is 1. It then adds or erases the left
        /// frame the same way SetBorderParagraph does.
        /// </summary>
        public static void SetBorderLeft(AxTXTextControl _axTXTextControl)
        {
            int isVisible = (_axTXTextControl.FrameStyle & (short)Enums.FrameStyle.Left) / (short)Enums.FrameStyle.Left;
            if (isVisible == 0)
            {
                _axTXTextControl.FrameDistance = 80;
                _axTXTextControl.FrameStyle = (short)Enums.FrameStyle.Left;
            }
            else
            {
                // Erase frame.
                _axTXTextControl.FrameStyle = (short)((short)Enums.FrameStyle.Left << 8);
            }
        }

        /// <summary>
        /// Resets the control, imports the RTF file and saves it as AdobePDF. Environment.Exit(0)
        /// then ends the process whatever the extension, so a non-.rtf input exits without writing
        /// a PDF. An exception from the import or save propagates before the exit.
        /// </summary>
        public static void convertRTFtoPDF(AxTXTextControl _axTXTextControl, FileInfo fileRTF, FileInfo filePDF)
        {
            NewFile(_axTXTextControl);

            if (fileRTF.Extension.ToLower() == ".rtf")
            {
                _axTXTextControl.RTFImport(fileRTF.ToString());
                // Saves directly through the control, without the MainController stream close and
                // reopen that the private SaveFile does.
                _axTXTextControl.Save(filePDF.ToString(), 0, Enums.StreamType.AdobePDF, 0);
            }
            
            Environment.Exit(0);
        }

        /// <summary>
        /// Deletes page-number fields from the footer and then the header, keeping both areas
        /// themselves, and ends with no area activated.
        /// </summary>
        public static void PageNumbersRemove(AxTXTextControl _axTXTextControl)
        {
            var IDsFieldsToRemove = new List<short>();

            // Get TextControl HeaderFooter Value.
            var headerFooter = _axTXTextControl.HeaderFooter;
            // headerFooter is read once on entry, so both tests see the flags as they were before
            // any change. The HeaderFooter calls inside add nothing, since each runs only when its
            // flag was already set.
            short currentField = 0;

            // Check Footer value.
            if ((headerFooter & HeaderFooterConstants.hfConstFooter) != 0)
            {
                // Activate deletted area.
                HeaderFooter(_axTXTextControl, HeaderFooterConstants.hfConstFooter);
                // With the footer activated, FieldNext walks that area's fields; the walk starts
                // from 0 and stops when FieldNext returns 0.
                _axTXTextControl.HeaderFooterActivate(HeaderFooterConstants.hfConstFooter);
                currentField = _axTXTextControl.FieldNext(0, 0);

                // Search for page fields.
                while (currentField != 0)
                {
                    FieldTypeConstants typeOfField = _axTXTextControl.get_FieldType(currentField);

                    if(typeOfField == (FieldTypeConstants)Enums.FieldTypeConstants.fieldPage)
                        IDsFieldsToRemove.Add(currentField);

                    currentField = _axTXTextControl.FieldNext(currentField, 0);
                }

                // Delete page fields.
                foreach (var idField in IDsFieldsToRemove)
                {
                    // IDs are collected first and deleted after the walk, so FieldNext is never
                    // asked for the successor of a field that was already deleted.
                    _axTXTextControl.FieldCurrent = idField;
                    _axTXTextControl.FieldDelete(true);
                }
            }

            // Check Header value.
            if((headerFooter & HeaderFooterConstants.hfConstHeader) != 0)
            {
                // Activate deletted area.
                HeaderFooter(_axTXTextControl, HeaderFooterConstants.hfConstHeader);
                _axTXTextControl.HeaderFooterActivate(HeaderFooterConstants.hfConstHeader);
                // Clearing the list keeps the footer's already-deleted IDs from being deleted
                // again in the header.
                IDsFieldsToRemove.Clear();
                currentField = _axTXTextControl.FieldNext(0, 0);

                // Search for page fields.
                while (currentField != 0)
                {
                    FieldTypeConstants typeOfField = _axTXTextControl.get_FieldType(currentField);

                    if (typeOfField == (FieldTypeConstants)Enums.FieldTypeConstants.fieldPage)
                        IDsFieldsToRemove.Add(currentField);

                    currentField = _axTXTextControl.FieldNext(currentField, 0);
                }

                // Delete page fields.
                foreach (var idField in IDsFieldsToRemove)
                {
                    _axTXTextControl.FieldCurrent = idField;
                    _axTXTextControl.FieldDelete(true);
                }
            }

            // Deactivate all areas.
            _axTXTextControl.HeaderFooterActivate(HeaderFooterConstants.hfConstNone);
        }

        /// <summary>
        /// Ensures a footer exists, activates it and inserts a field there, then centers the
        /// paragraph and marks the field as a page number. Each call inserts one more field;
        /// PageNumbersRemove deletes all of them. The footer stays activated afterwards.
        /// </summary>
        public static void PageNumbersAdd(AxTXTextControl _axTXTextControl)
        {
            // Activate footer area.
            HeaderFooter(_axTXTextControl, HeaderFooterConstants.hfConstFooter);
            _axTXTextControl.HeaderFooterActivate(HeaderFooterConstants.hfConstFooter);

            // Add page field.
            if (_axTXTextControl.FieldInsert(""))
            {
                // Alignment and field type change only when FieldInsert returns true; the code
                // relies on FieldCurrent naming the field just inserted.
                _axTXTextControl.Alignment = (short)Enums.Align.Center;
                _axTXTextControl.set_FieldType(_axTXTextControl.FieldCurrent, (Tx4oleLib.FieldTypeConstants)Enums.FieldTypeConstants.fieldPage);
            }
        }

        /// <summary>
        /// Closes the controller's stream and the splash form, then loads the file with the given
        /// stream type. The stream is reopened on the path only when the flag is true;
        /// OpenFileShortcut passes updateDoc here, while OpenFile keeps the default of true.
        /// </summary>
        private static void LoadFile(AxTXTextControl _axTXTextControl, FileInfo file, Enums.StreamType _typeFile, bool FileShareReadWrite = true)
        {
            MainController.FileStreamClose();
            SplashForm.CloseSplash();

            // Load file.
            _axTXTextControl.Load(file.ToString(), 0, _typeFile, 0);

            if (FileShareReadWrite)
                MainController.FileStreamOpen(file.ToString());
        }

        /// <summary>
        /// Always reopens the controller's stream on the path just written, so after a save-as the
        /// stream follows the new file.
        /// </summary>
        private static void SaveFile(AxTXTextControl _axTXTextControl, FileInfo file, Enums.StreamType _typeFile)
        {
            MainController.FileStreamClose();
            _axTXTextControl.Save(file.ToString(), 0, _typeFile, 0);

            MainController.FileStreamOpen(file.ToString());
        }

        /// <summary>
        /// This and the following selection helpers do nothing when the input position is not in a
        /// table.
        /// </summary>
        public static void SelectCell (AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curCol = _axTXTextControl.TableColAtInputPos;
                var curRow = _axTXTextControl.TableRowAtInputPos;
                var curTable = _axTXTextControl.TableAtInputPos;

                _axTXTextControl.TableCellSelect(curTable, curRow, curCol);
            }
        }

        public static void SelectRow (AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curRow = _axTXTextControl.TableRowAtInputPos;
                var curTable = _axTXTextControl.TableAtInputPos;
                var numColumns = _axTXTextControl.get_TableColumns(curTable);

                // Selects the current row from column 0 through get_TableColumns; the start and
                // end are passed as row, column, row, column.
                _axTXTextControl.TableSelectCells(curTable, curRow, 0, curRow, numColumns);
            }
        }

        public static void SelectColumn(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curCol = _axTXTextControl.TableColAtInputPos;
                var curTable = _axTXTextControl.TableAtInputPos;
                var numRows = _axTXTextControl.get_TableRows(curTable);

                // Selects the current column from row 0 through get_TableRows, in the same
                // start/end argument order.
                _axTXTextControl.TableSelectCells(curTable, 0, curCol, numRows, curCol);
            }
        }

        public static void SelectTable(AxTXTextControl _axTXTextControl)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curTable = _axTXTextControl.TableAtInputPos;
                var numColumns = _axTXTextControl.get_TableColumns(curTable);
                var numRows = _axTXTextControl.get_TableRows(curTable);

                // Selects the whole table, from row 0, column 0 to its row and column counts.
                _axTXTextControl.TableSelectCells(curTable, 0, 0, numRows, numColumns);
            }
        }

        public static void ShowDialogTableProperties(AxTXTextControl _axTXTextControl)
        {
            int row1 = 0;
            int col1 = 0;
            // TableFromSelection fills col1 and row1 by ref, column first. The code treats a
            // nonzero result as a table, so the dialog opens when either the input position or the
            // selection lies in one.
            short tableFromSelection = _axTXTextControl.TableFromSelection(ref col1, ref row1);

            if (_axTXTextControl.TableAtInputPos != 0 || tableFromSelection != 0)
            {
                _axTXTextControl.TableAttrDialog();
            }
        }

        public static void SetAlignmentCellVertAlign(AxTXTextControl _axTXTextControl, Enums.CellAlignVert _align)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                var curCol = _axTXTextControl.TableColAtInputPos;
                var curRow = _axTXTextControl.TableRowAtInputPos;
                var curTable = _axTXTextControl.TableAtInputPos;

                // Writes the vertical position attribute for only the cell at the input position,
                // casting the enum to int.
                _axTXTextControl.set_TableCellAttribute(curTable, curRow, curCol, TableCellAttributeConstants.tcaVertPos, (int)_align);
            }
        }

        public static void SetAlignmentCellHorizontalPos(AxTXTextControl _axTXTextControl, Enums.Align _align)
        {
            if (_axTXTextControl.TableAtInputPos != 0)
            {
                // Sets paragraph alignment only when the input position is inside a table; outside
                // one, nothing changes.
                _axTXTextControl.Alignment = (short)_align;
            }
        }

        /// <summary>
        /// Paste special
        /// </summary>
        /// <param name="_axTXTextControl">Text control.</param>
        public static void PasteSpecial(AxTXTextControl _axTXTextControl)
        {
            // Runs only when CanPaste is true. The form receives the control's clipboard formats,
            // and the control pastes the format chosen there only if the form closes with OK.
            if (_axTXTextControl.CanPaste)
            {
                var pasteSpecialForm = new PasteSpecialForm(_axTXTextControl.ClipboardFormats);
                pasteSpecialForm.ShowDialog();
                if (pasteSpecialForm.DialogResult == DialogResult.OK)
                {
                    _axTXTextControl.Paste(pasteSpecialForm.selectClipboardFormats);
                }
            }
        }

        /// <summary>
        /// The caller owns _indentIndex and passes it by ref, so it persists across calls and
        /// DecreaseIndent steps back from the same value.
        /// </summary>
        public static void IncreaseIndent(AxTXTextControl _axTXTextControl, ref int _indentIndex)
        {
            // Increase by 1 cm, 57 twips per mm.
            _indentIndex += 10;

            // The usable text width is the page width minus both side margins; the indent must
            // stay strictly below it.
            var rectWidth = _axTXTextControl.PageWidth - _axTXTextControl.PageMarginR - _axTXTextControl.PageMarginL;
            // Example: an index of 150 becomes 160 and an indent of 9120. With a text width of
            // 9000 the test fails, the index goes back to 150 and IndentL keeps its old value.
            var curIndentVal = _indentIndex * 57;

            // Calculate maxim width for indent.
            if (rectWidth > curIndentVal)
            {
                _axTXTextControl.IndentL = (short)curIndentVal;
            }
            else
            {
                _indentIndex -= 10;
            }
        }

        /// <summary>
        /// Steps back by 10: an index of 20 becomes 10 with an indent of 570, and 10 becomes 0 with
        /// an indent of 0. For an index from 0 to 9, IndentL is set to 0 and the index is left
        /// unchanged.
        /// </summary>
        public static void DecreaseIndent(AxTXTextControl _axTXTextControl, ref int _indentIndex)
        {
            if (_indentIndex >= 10)
            {
                _indentIndex -= 10;
                _axTXTextControl.IndentL = (short)(_indentIndex * 57);
            }
            else
            {
                _axTXTextControl.IndentL = 0;
            }
        }
    }
}
