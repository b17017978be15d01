// Stand-in for TX Text Control (the AxTx4oleLib ActiveX wrapper), a commercial control that no package
// registry serves and that cannot run here. It holds only the members PelvaTra-TEXT calls.
// Text, selection, character formatting and RTF are a Windows Forms RichTextBox; DOC, DOCX and PDF are
// converted by LibreOffice (soffice --headless --convert-to) through RTF in a temporary folder.
// What the RichTextBox does not keep (page settings, paragraph frames, headers, footers, fields, table cell
// attributes) is kept in memory and not laid out on pages or written to files.
// Superscript and subscript (BaseLine), indent (IndentL), line spacing, list type, columns and text direction are
// stored but not shown or saved; text direction does set the alignment.
// A table is a block of consecutive lines that contain tab characters: each line a row, its tab-separated
// fields the cells, tables numbered 1, 2, ... in document order.
// Select column selects one continuous range, from the column's first cell to its last.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tx4oleLib;

namespace AxTx4oleLib
{
    public class AxTXTextControl : RichTextBox
    {
        #region Privates Fields --------------------------------------------
        private const short m_streamTypeRTF = 5;
        private static readonly short[] m_streamTypesText = { 1, 2, 6, 7 };

        private Dictionary<int, short> m_frameStyles = new Dictionary<int, short>();
        private Dictionary<(short, short, short, TableCellAttributeConstants), int> m_cellAttributes = new Dictionary<(short, short, short, TableCellAttributeConstants), int>();
        private HeaderFooterConstants m_headerFooter = HeaderFooterConstants.hfConstNone;
        private HeaderFooterConstants m_activeArea = HeaderFooterConstants.hfConstNone;
        private List<Field> m_fields = new List<Field>();
        private short m_lastFieldId = 0;

        private class Field
        {
            public short Id;
            public HeaderFooterConstants Area;
            public FieldTypeConstants Type;
        }
        #endregion Privates Fields -----------------------------------------

        /// <summary>
        /// The window is made at once: Mono's RichTextBox gives its whole text the control's font when it is made.
        /// </summary>
        public AxTXTextControl()
        {
            CreateHandle();
        }

        #region Kept values ------------------------------------------------
        public short BaseLine { get; set; }
        public short IndentL { get; set; }
        public ListTypeConstants ListType { get; set; } = ListTypeConstants.txListNone;
        public short LineSpacing { get; set; } = 100;
        public TextDirectionConstants TextDirection { get; set; }
        public short Columns { get; set; } = 1;
        public short PageOrientation { get; set; }
        public int PageMarginT { get; set; }
        public int PageMarginB { get; set; }
        public int PageMarginL { get; set; }
        public int PageMarginR { get; set; }
        public short ViewMode { get; set; }
        public short FontSettings { get; set; }
        public bool FormatSelection { get; set; }
        public bool TableGridLines { get; set; }
        public short FrameDistance { get; set; }
        public short FieldCurrent { get; set; }

        /// <summary>
        /// Width of an A4 page in twips, following the orientation.
        /// </summary>
        public int PageWidth
        {
            get { return PageOrientation == 0 ? 11906 : 16838; }
        }
        #endregion Kept values ---------------------------------------------

        #region Content ----------------------------------------------------
        public void ResetContents()
        {
            Clear();
            m_frameStyles.Clear();
            m_cellAttributes.Clear();
            m_fields.Clear();
            m_headerFooter = m_activeArea = HeaderFooterConstants.hfConstNone;
        }

        public void Load(string fileName, int offset, object format, int option)
        {
            short streamType = Convert.ToInt16(format);
            if (m_streamTypesText.Contains(streamType))
                Text = File.ReadAllText(fileName);
            else if (streamType == m_streamTypeRTF)
                LoadFile(fileName, RichTextBoxStreamType.RichText);
            else
                InTempFolder(folder => LoadFile(ConvertFile(fileName, "rtf", folder), RichTextBoxStreamType.RichText));
        }

        public void Save(string fileName, int offset, object format, int option)
        {
            short streamType = Convert.ToInt16(format);
            if (m_streamTypesText.Contains(streamType))
            {
                File.WriteAllText(fileName, Text);
            }
            else if (streamType == m_streamTypeRTF)
            {
                File.WriteAllText(fileName, WithoutLastPar(Rtf));
            }
            else
            {
                InTempFolder(folder =>
                {
                    string rtfFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + ".rtf");
                    File.WriteAllText(rtfFile, WithoutLastPar(Rtf));
                    File.Copy(ConvertFile(rtfFile, streamType == 9 ? "doc" : streamType == 13 ? "docx" : "pdf", folder), fileName, true);
                });
            }
        }

        public void RTFImport(string fileName)
        {
            LoadFile(fileName, RichTextBoxStreamType.RichText);
        }

        /// <summary>
        /// Mono's RichTextBox ends the RTF it writes or copies with a paragraph mark that the text does not hold.
        /// </summary>
        private static string WithoutLastPar(string _rtf)
        {
            return Regex.Replace(_rtf, @"\\par\s*}\s*$", "}");
        }

        /// <summary>
        /// Converts the file by LibreOffice into the folder and returns the converted file.
        /// </summary>
        private static string ConvertFile(string fileName, string extension, string folder)
        {
            using (Process soffice = Process.Start(new ProcessStartInfo("soffice", string.Format("--headless --convert-to {0} --outdir \"{1}\" \"{2}\"", extension, folder, fileName)) { UseShellExecute = false }))
            {
                soffice.WaitForExit();
            }

            string converted = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + "." + extension);
            if (!File.Exists(converted))
                throw new IOException("LibreOffice could not convert " + fileName);
            return converted;
        }

        private static void InTempFolder(Action<string> _action)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                _action(folder);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
        #endregion Content -------------------------------------------------

        #region Character and paragraph formatting -------------------------
        public short FontBold
        {
            get { return GetFontStyle(FontStyle.Bold); }
            set { SetFontStyle(FontStyle.Bold, value); }
        }

        public short FontItalic
        {
            get { return GetFontStyle(FontStyle.Italic); }
            set { SetFontStyle(FontStyle.Italic, value); }
        }

        public short FontUnderline
        {
            get { return GetFontStyle(FontStyle.Underline); }
            set { SetFontStyle(FontStyle.Underline, value); }
        }

        public short FontStrikethru
        {
            get { return GetFontStyle(FontStyle.Strikeout); }
            set { SetFontStyle(FontStyle.Strikeout, value); }
        }

        public string FontName
        {
            get { return CurrentFont.Name; }
            set { ChangeFont(font => new Font(value, font.SizeInPoints, font.Style)); }
        }

        public short FontSize
        {
            get { return (short)Math.Round(CurrentFont.SizeInPoints); }
            set { ChangeFont(font => new Font(font.FontFamily, value, font.Style)); }
        }

        public new Color ForeColor
        {
            get { return SelectionColor; }
            set { SelectionColor = value; }
        }

        public Color TextBkColor
        {
            get { return SelectionBackColor; }
            set { SelectionBackColor = value; }
        }

        /// <summary>
        /// 0 left, 1 right, 2 centre, 3 justified (shown left); only the main text is laid out.
        /// </summary>
        public short Alignment
        {
            get { return (short)SelectionAlignment; }
            set
            {
                if (m_activeArea == HeaderFooterConstants.hfConstNone)
                    SelectionAlignment = value == 3 ? HorizontalAlignment.Left : (HorizontalAlignment)value;
            }
        }

        /// <summary>
        /// Frame lines of the paragraph at the input position: a value with bits in its low byte adds those
        /// lines, a value shifted left by 8 removes them.
        /// </summary>
        public short FrameStyle
        {
            get
            {
                short frameStyle;
                return m_frameStyles.TryGetValue(LineAtInputPos, out frameStyle) ? frameStyle : (short)0;
            }
            set
            {
                int lines = value & 0xFF;
                int frameStyle = FrameStyle & 0xFF;
                m_frameStyles[LineAtInputPos] = (short)(lines != 0 ? frameStyle | lines : frameStyle & ~((value >> 8) & 0xFF));
            }
        }

        /// <summary>
        /// The font at the input position or of the selection's first character.
        /// </summary>
        private Font CurrentFont
        {
            get { return SelectionLength > 0 ? PartsInOneFont()[0].Font : SelectionFont ?? Font; }
        }

        private short GetFontStyle(FontStyle _style)
        {
            return (short)((CurrentFont.Style & _style) != 0 ? 1 : 0);
        }

        private void SetFontStyle(FontStyle _style, short _on)
        {
            ChangeFont(font => new Font(font, _on == 1 ? font.Style | _style : font.Style & ~_style));
        }

        /// <summary>
        /// Gives the input position, or each part of the selection that is in one font, its font changed by the
        /// function; the selection and the current area stay.
        /// </summary>
        private void ChangeFont(Func<Font, Font> _change)
        {
            int start = SelectionStart, length = SelectionLength;
            HeaderFooterConstants activeArea = m_activeArea;
            if (length == 0)
                SelectionFont = _change(CurrentFont);
            foreach ((int Start, int Length, Font Font) part in PartsInOneFont())
            {
                Select(part.Start, part.Length);
                SelectionFont = _change(part.Font);
            }
            Select(start, length);
            m_activeArea = activeArea;
        }

        /// <summary>
        /// Start, length and font of each part of the selection whose characters have one font. Mono's RichTextBox
        /// gives no sure SelectionFont for characters that differ in font, nor at the border of two fonts, so the
        /// characters are read one by one in a copy of the selection without a window, where that is sure and quick.
        /// </summary>
        private List<(int Start, int Length, Font Font)> PartsInOneFont()
        {
            List<(int Start, int Length, Font Font)> parts = new List<(int Start, int Length, Font Font)>();
            using (RichTextBox copy = new RichTextBox() { Rtf = SelectedRtf })
            {
                // A last character that ends no line is read wrong; after SelectAll, SelectionLength counts each line end twice.
                copy.AppendText("\n");
                Font[] fonts = Enumerable.Range(0, Math.Min(SelectionLength, TextLength - SelectionStart)).Select(i => { copy.Select(i, 1); return copy.SelectionFont; }).ToArray();
                for (int i = 0, partStart = 0; i < fonts.Length; i++)
                {
                    if (i == fonts.Length - 1 || !Equals(fonts[i + 1], fonts[partStart]))
                    {
                        parts.Add((SelectionStart + partStart, i + 1 - partStart, fonts[partStart]));
                        partStart = i + 1;
                    }
                }
            }
            return parts;
        }

        /// <summary>
        /// Moving the input position makes the main text current again, as clicking into it does.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            m_activeArea = HeaderFooterConstants.hfConstNone;
            base.OnSelectionChanged(e);
        }
        #endregion Character and paragraph formatting ----------------------

        #region Clipboard --------------------------------------------------
        public bool CanCopy
        {
            get { return SelectionLength > 0; }
        }

        public new bool CanPaste
        {
            get { return ClipboardFormats.Length > 0; }
        }

        /// <summary>
        /// Paste formats the clipboard holds: 3 RTF, 5 plain text.
        /// </summary>
        public short[] ClipboardFormats
        {
            get
            {
                List<short> formats = new List<short>();
                if (Clipboard.ContainsData(DataFormats.Rtf))
                    formats.Add(3);
                if (Clipboard.ContainsText())
                    formats.Add(5);
                return formats.ToArray();
            }
        }

        /// <summary>
        /// 1 cut, 2 copy, 3 paste, 4 clear.
        /// </summary>
        public void Clip(short action)
        {
            switch (action)
            {
                case 1: Cut(); break;
                case 2: Copy(); break;
                case 3: Paste(Clipboard.ContainsData(DataFormats.Rtf) ? (short)3 : (short)5); break;
                case 4: SelectedText = ""; break;
            }
        }

        public void Paste(short format)
        {
            if (format == 3 && Clipboard.ContainsData(DataFormats.Rtf))
            {
                string rtf = (string)Clipboard.GetData(DataFormats.Rtf);
                SelectedRtf = Clipboard.GetText().EndsWith("\n") ? rtf : WithoutLastPar(rtf);
            }
            else if (format == 5 && Clipboard.ContainsText())
                SelectedText = Clipboard.GetText();
        }
        #endregion Clipboard -----------------------------------------------

        #region Tables -----------------------------------------------------
        public short TableAtInputPos
        {
            get { return (short)TablesOfLines()[LineAtInputPos]; }
        }

        public short TableRowAtInputPos
        {
            get
            {
                int[] tables = TablesOfLines();
                int line = LineAtInputPos;
                return (short)(tables[line] == 0 ? 0 : line - Array.IndexOf(tables, tables[line]) + 1);
            }
        }

        public short TableColAtInputPos
        {
            get
            {
                if (TableAtInputPos == 0)
                    return 0;
                int lineStart = SelectionStart == 0 ? 0 : Text.LastIndexOf('\n', SelectionStart - 1) + 1;
                return (short)Text.Substring(lineStart, SelectionStart - lineStart).Split('\t').Length;
            }
        }

        public short get_TableRows(short table)
        {
            return (short)TablesOfLines().Count(lineTable => lineTable == table);
        }

        public short get_TableColumns(short table)
        {
            return (short)TableLines(table).Max(line => line.Split('\t').Length);
        }

        public short TableFromSelection(ref int col, ref int row)
        {
            col = TableColAtInputPos;
            row = TableRowAtInputPos;
            return TableAtInputPos;
        }

        public void TableCellSelect(short table, short row, short col)
        {
            TableSelectCells(table, row, col, row, col);
        }

        /// <summary>
        /// Selects from the first cell to the last; 0 stands for the first row or column.
        /// </summary>
        public void TableSelectCells(short table, short row1, short col1, short row2, short col2)
        {
            int start = CellOffset(table, Math.Max(row1, (short)1), Math.Max(col1, (short)1), false);
            Select(start, CellOffset(table, row2, col2, true) - start);
        }

        public int get_TableCellAttribute(short table, short row, short col, TableCellAttributeConstants attribute)
        {
            int value;
            return m_cellAttributes.TryGetValue((table, row, col, attribute), out value) ? value : 0;
        }

        public void set_TableCellAttribute(short table, short row, short col, TableCellAttributeConstants attribute, int value)
        {
            m_cellAttributes[(table, row, col, attribute)] = value;
        }

        private int LineAtInputPos
        {
            get { return Text.Substring(0, SelectionStart).Count(c => c == '\n'); }
        }

        /// <summary>
        /// The table number of each line, 0 for a line outside a table.
        /// </summary>
        private int[] TablesOfLines()
        {
            string[] lines = Text.Split('\n');
            int[] tables = new int[lines.Length];
            int table = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].IndexOf('\t') >= 0)
                    tables[i] = (i > 0 && tables[i - 1] != 0) ? table : ++table;
            }
            return tables;
        }

        private string[] TableLines(short table)
        {
            int[] tables = TablesOfLines();
            return Text.Split('\n').Where((line, i) => tables[i] == table).ToArray();
        }

        /// <summary>
        /// Offset in the text of the start or end of a cell; a column past the end of a row is its last cell.
        /// </summary>
        private int CellOffset(short table, int row, int col, bool end)
        {
            string[] lines = Text.Split('\n');
            int line = Array.IndexOf(TablesOfLines(), table) + row - 1;
            int offset = lines.Take(line).Sum(previous => previous.Length + 1);
            string[] cells = lines[line].Split('\t');
            col = Math.Min(col, cells.Length);
            offset += cells.Take(col - 1).Sum(cell => cell.Length + 1);
            return end ? offset + cells[col - 1].Length : offset;
        }
        #endregion Tables --------------------------------------------------

        #region Header, footer and fields ----------------------------------
        /// <summary>
        /// The areas the document has; an area removed loses its fields.
        /// </summary>
        public HeaderFooterConstants HeaderFooter
        {
            get { return m_headerFooter; }
            set
            {
                m_headerFooter = value;
                m_fields.RemoveAll(field => field.Area != HeaderFooterConstants.hfConstNone && (value & field.Area) == 0);
            }
        }

        public void HeaderFooterActivate(HeaderFooterConstants area)
        {
            m_activeArea = area;
        }

        public bool FieldInsert(string text)
        {
            m_fields.Add(new Field() { Id = ++m_lastFieldId, Area = m_activeArea });
            FieldCurrent = m_lastFieldId;
            return true;
        }

        /// <summary>
        /// The field after the one given (0: the first) in the current area; 0 after the last.
        /// </summary>
        public short FieldNext(short id, short group)
        {
            List<Field> fields = m_fields.FindAll(field => field.Area == m_activeArea);
            int index = fields.FindIndex(field => field.Id == id) + 1;
            return index < fields.Count ? fields[index].Id : (short)0;
        }

        public FieldTypeConstants get_FieldType(short id)
        {
            return m_fields.Find(field => field.Id == id).Type;
        }

        public void set_FieldType(short id, FieldTypeConstants type)
        {
            m_fields.Find(field => field.Id == id).Type = type;
        }

        public void FieldDelete(bool keepText)
        {
            m_fields.RemoveAll(field => field.Id == FieldCurrent);
        }
        #endregion Header, footer and fields -------------------------------

        #region Dialogs ----------------------------------------------------
        /// <summary>
        /// 1 a find box, 2 a find-and-replace box (replacing every occurrence).
        /// </summary>
        public void FindReplace(short action)
        {
            TextBox findBox = new TextBox();
            TextBox replaceBox = new TextBox();
            Control[] controls = action == 2
                ? new Control[] { new Label() { Text = "Find:" }, findBox, new Label() { Text = "Replace with:" }, replaceBox }
                : new Control[] { new Label() { Text = "Find:" }, findBox };
            if (ShowControlDialog(action == 2 ? "Replace" : "Find", controls) != DialogResult.OK || findBox.Text == "")
                return;

            // Find selects the next occurrence after the selection; replace goes through every one from the start.
            int found = Find(findBox.Text, action == 2 ? 0 : SelectionStart + SelectionLength, RichTextBoxFinds.None);
            while (found >= 0)
            {
                Select(found, findBox.Text.Length);
                if (action != 2)
                    return;
                SelectedText = replaceBox.Text;
                found = Find(findBox.Text, found + replaceBox.Text.Length, RichTextBoxFinds.None);
            }
        }

        /// <summary>
        /// The page setup dialog, whose margins go to PageMargin* (twips) and orientation to PageOrientation.
        /// </summary>
        public void SectionFormatDialog(short tab)
        {
            PageSettings pageSettings = new PageSettings();
            pageSettings.Margins = new Margins(ToHundredths(PageMarginL), ToHundredths(PageMarginR), ToHundredths(PageMarginT), ToHundredths(PageMarginB));
            pageSettings.Landscape = PageOrientation == 1;
            using (PageSetupDialog pageSetupDialog = new PageSetupDialog() { PageSettings = pageSettings })
            {
                if (pageSetupDialog.ShowDialog(this) == DialogResult.OK)
                {
                    PageMarginL = pageSettings.Margins.Left * 144 / 10;
                    PageMarginR = pageSettings.Margins.Right * 144 / 10;
                    PageMarginT = pageSettings.Margins.Top * 144 / 10;
                    PageMarginB = pageSettings.Margins.Bottom * 144 / 10;
                    PageOrientation = (short)(pageSettings.Landscape ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// The print dialog, then the text printed page by page.
        /// </summary>
        public void PrintDialog(string documentName)
        {
            PrintDocument printDocument = new PrintDocument() { DocumentName = documentName };
            using (PrintDialog printDialog = new PrintDialog() { Document = printDocument })
            {
                if (printDialog.ShowDialog(this) != DialogResult.OK)
                    return;
            }

            int printed = 0;
            printDocument.PrintPage += (sender, e) =>
            {
                int chars, lines;
                e.Graphics.MeasureString(Text.Substring(printed), Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
                e.Graphics.DrawString(Text.Substring(printed, chars), Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                printed += chars;
                e.HasMorePages = chars > 0 && printed < Text.Length;
            };
            printDocument.Print();
        }

        public void ListAttrDialog()
        {
            ComboBox listTypeBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
            listTypeBox.Items.AddRange(Enum.GetValues(typeof(ListTypeConstants)).Cast<object>().ToArray());
            listTypeBox.SelectedItem = ListType;
            if (ShowControlDialog("List", listTypeBox) == DialogResult.OK)
                ListType = (ListTypeConstants)listTypeBox.SelectedItem;
        }

        /// <summary>
        /// The frame lines and the vertical position of the cell at the input position.
        /// </summary>
        public void TableAttrDialog()
        {
            short table = TableAtInputPos, row = TableRowAtInputPos, col = TableColAtInputPos;
            TableCellAttributeConstants[] frames = { TableCellAttributeConstants.tcaFrameLeftStyle, TableCellAttributeConstants.tcaFrameRightStyle, TableCellAttributeConstants.tcaFrameTopStyle, TableCellAttributeConstants.tcaFrameBottomStyle };
            string[] frameNames = { "Left line", "Right line", "Top line", "Bottom line" };
            CheckBox[] frameBoxes = frames.Select((frame, i) => new CheckBox() { Text = frameNames[i], Checked = get_TableCellAttribute(table, row, col, frame) != 0 }).ToArray();
            ComboBox vertPosBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
            vertPosBox.Items.AddRange(new object[] { "Top", "Middle", "Bottom" });
            vertPosBox.SelectedIndex = get_TableCellAttribute(table, row, col, TableCellAttributeConstants.tcaVertPos);

            if (ShowControlDialog("Table properties", frameBoxes.Concat(new Control[] { vertPosBox }).ToArray()) == DialogResult.OK)
            {
                for (int i = 0; i < frames.Length; i++)
                    set_TableCellAttribute(table, row, col, frames[i], frameBoxes[i].Checked ? 15 : 0);
                set_TableCellAttribute(table, row, col, TableCellAttributeConstants.tcaVertPos, vertPosBox.SelectedIndex);
            }
        }

        private static int ToHundredths(int _twips)
        {
            return _twips * 10 / 144;
        }

        /// <summary>
        /// A modal dialog holding the controls, with OK and Cancel.
        /// </summary>
        private DialogResult ShowControlDialog(string _title, params Control[] _controls)
        {
            using (Form form = new Form() { Text = _title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };
                Button okButton = new Button() { Text = "OK", DialogResult = DialogResult.OK };
                Button cancelButton = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
                foreach (Control control in _controls)
                    control.Width = 240;
                panel.Controls.AddRange(_controls);
                panel.Controls.AddRange(new Control[] { okButton, cancelButton });
                form.Controls.Add(panel);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                DialogResult dialogResult = form.ShowDialog(this);
                Focus();
                return dialogResult;
            }
        }
        #endregion Dialogs -------------------------------------------------
    }
}
