/*
 * Groups the numeric codes the editor uses for alignment, borders, lists, paste and stream formats
 * and dialog tabs as nested enums, so callers write Enums.StreamType and so on. Document keeps a
 * StreamType whose default is RTF. Most of these are plain value lists, while FrameStyle is a set
 * of bit values meant to be combined.
 */
namespace QuareRen.Utils
{
    class Enums
    {
        #region Enums
        public enum Align
        {
            Left = 0x0000,
            Right = 0x0001,
            Center = 0x0002,
            Jusity = 0x0003
        }


        public enum CellAlignVert
        {
            Top = 0x0000,
            Middle = 0x0001,
            Bottom = 0x0002
        }


        public enum CellAlignHorizontal
        {
            Left = 0x0000,
            Center = 0x0750,
            Right = 0x0ea0,
            Jusity = 0x14cd
        }


        public enum Clip
        {
            Cuts = 1,
            Copies = 2,
            Pastes = 3,
            Clears = 4
        }


        /// <summary>
        /// The first four values are single bits, and Outside is 0x000F, their bitwise OR, so it
        /// selects all four sides at once.
        /// </summary>
        public enum FrameStyle : short
        {
            Left = 0x0001,
            Right = 0x0002,
            Top = 0x0004,
            Bottom = 0x0008,
            Outside = 0x000F,
            ResetOutside = 0x0003,
            VerticalLine = 0x0010,
            SingleLine = 0x0020,
            DoubledLine = 0x0080,
            ConnectionBoxes = 0x00F0,
            ResetLeft = 0x0100,
            ResetRight = 0x0200,
            ResetTop = 0x0400,
            ResetBottom = 0x0800,
            ResetTabulator = 0x1000,
            /// <summary>
            /// The underlying type is short, whose range ends at 0x7FFF, so the top bit 0x8000 is
            /// written as its negative value -0x8000.
            /// </summary>
            ResetConnectionBoxes = -0x8000,
            FrameBackground = 0x2000
        }


        public enum FieldTypeConstants
        {
            fieldPage = 0x0001
        }


        public enum FindReplaceConstants
        {
            FindReplaceFind = 0x0001,
            FindReplaceRepl = 0x0002
        }


        /// <summary>
        /// The values are distinct powers of two, so a ListType value can be tested bit by bit.
        /// </summary>
        public enum ListType
        {
            txListNone = 0x0001,
            txListBulleted = 0x0002,
            txListNumbered = 0x0004,
            txListStructured = 0x0008
        }


        public enum Orientation : short
        {
            Portrait = 0x0000,
            Landscape = 0x0001,
            Different = 0x0002
        }


        public enum PasteFormat
        {
            TXTextControlFormat = 0x0002,
            RichTextFormat = 0x0003,
            Image = 0x0004,
            PlainText = 0x0005,
            OLEObject = 0x0006,
            TXTextControlTextframe = 0x0007,
            TXTextControlImage = 0x0008,
            HTMLFormat = 0x0009
        }


        public enum SectionFormatDialogTab : short
        {
            Margins = 0,
            Headers = 0x0001,
            Column = 0x0002,
            Borders = 0x0003
        }


        public enum SectionFormatDialogConstants
        {
            SectionFormatPageMargins = 0x0000
        }


        public enum SizeChange
        {
            Up = 0x0000,
            Down = 0x0001
        }


        /// <summary>
        /// Codes run from 1 to 14 with no zero member, so default(StreamType) is 0 and names no
        /// format; Document avoids it by starting at RTF.
        /// </summary>
        public enum StreamType
        {
            ANSItext = 1,
            TXtext = 2,
            TX = 3,
            HTML = 4,
            RTF = 5,
            Unicode = 6,
            TXtextUnicode = 7,
            TXUnicode = 8,
            MicrosoftWord972003 = 9,
            XML = 10,
            CSS = 11,
            AdobePDF = 12,
            MicrosoftWord = 13,
            AdobePDFA = 14
        }

        #endregion Enums
    }
}
