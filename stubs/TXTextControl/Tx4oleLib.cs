// Stand-in for the enums of TX Text Control's type library (Tx4oleLib), which no package registry serves.
// Only the types and members that PelvaTra-TEXT uses; the numbers agree with the application's Enums.
using System;

namespace Tx4oleLib
{
    /// <summary>
    /// Type of a field: PelvaTra-TEXT casts its own Enums.FieldTypeConstants to it.
    /// </summary>
    public enum FieldTypeConstants
    {
    }

    [Flags]
    public enum HeaderFooterConstants
    {
        hfConstNone = 0x0000,
        hfConstHeader = 0x0001,
        hfConstFooter = 0x0002
    }

    public enum TableCellAttributeConstants
    {
        tcaFrameLeftStyle = 1,
        tcaFrameRightStyle = 2,
        tcaFrameTopStyle = 3,
        tcaFrameBottomStyle = 4,
        tcaVertPos = 5
    }

    public enum ListTypeConstants
    {
        txListNone = 0x0001,
        txListBulleted = 0x0002,
        txListNumbered = 0x0004,
        txListStructured = 0x0008
    }

    public enum TextDirectionConstants
    {
        tdLeftToRight = 0,
        tdRightToLeft = 1
    }
}
