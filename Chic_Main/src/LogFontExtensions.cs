using System.Drawing;
using Microsoft.WindowsCE.Forms;

/// <summary>
/// Font.FromLogFont takes only the desktop's LOGFONT, so both programs build the device's
/// LogFont as a font here: its face, its height in pixels and its weight.
/// </summary>
public static class LogFontExtensions
{
    public static Font ToFont(this LogFont lf)
    {
        return new Font(lf.FaceName, lf.Height, lf.Weight >= (LogFontWeight)600 ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
    }
}
