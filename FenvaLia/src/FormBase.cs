/*
 * Paints each form with a bitmap embedded in the assembly, drawn at the top-left corner, and
 * overlays the content text in large white extra-bold Arial. The IControlBackground property hands
 * out that same bitmap.
 */
using System.Windows.Forms;
using System.Drawing;
namespace FenvaLia
{
    public class FormBase : Form, IControlBackground
    {
        /// <summary>
        /// Read from the assembly's embedded resource stream whenever a form is constructed.
        /// </summary>
        public Bitmap background = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.bg.bmp"));
        public string content;
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(background, 0, 0);
            Microsoft.WindowsCE.Forms.LogFont lf = new Microsoft.WindowsCE.Forms.LogFont();
            lf.FaceName = "Arial";
            lf.ClipPrecision = Microsoft.WindowsCE.Forms.LogFontClipPrecision.Stroke;
            lf.Weight = Microsoft.WindowsCE.Forms.LogFontWeight.ExtraBold;
            lf.Height = 27;
            lf.Quality = Microsoft.WindowsCE.Forms.LogFontQuality.AntiAliased;
            // The text is drawn at x 37, y 7, in the font built above.
            e.Graphics.DrawString(content, lf.ToFont(), new SolidBrush(Color.White), 37, 5 + 2);
        }
        public System.Drawing.Image BackgroundImage
        {
            // Returns the same bitmap instance that OnPaint draws.
            get { return background; }
        }
    }
}
