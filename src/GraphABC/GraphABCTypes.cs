/*
 * Style enumerations for brushes and fonts.
 */
namespace GraphABC
{
    public enum BrushStyleType
    {
        bsSolid = 0,
        bsClear = 1,
        bsHatch = 2,
        bsGradient = 3,
        bsNone = 4,
    }

    /// <summary>
    /// Font values combine as bits (bold 1, italic 2, underline 4), so fsBoldItalicUnderline is
    /// 1+2+4 = 7.
    /// </summary>
    public enum FontStyleType
    {
        fsNormal = 0,
        fsBold = 1,
        fsItalic = 2,
        fsBoldItalic = 3,
        fsUnderline = 4,
        fsBoldUnderline = 5,
        fsItalicUnderline = 6,
        fsBoldItalicUnderline = 7,
    }
}
