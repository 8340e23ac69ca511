/*
 * Draws a bitmap with its magenta pixels keyed out at the control's origin. When both caption
 * strings are given, it overlays a subject line and a content line as white text with a black
 * outline. The constructor only stores the image, size, layout option and strings. All drawing
 * happens in OnPaint, which picks the font size and offsets from the option and calls SetText once
 * per string, subject first. When there is no background, painting instead fills a cached
 * off-screen bitmap with the parent's color.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;

namespace FenvaLia
{
    public class TransparentPictureBox : TransparentControlBase
    {

        /// <summary>
        /// Created on the first paint without a background, at the client size of that moment, and
        /// reused afterwards, so later size changes do not reallocate it.
        /// </summary>
        Bitmap off_screen;
        public Bitmap object_img;

        /// <summary>
        /// width and height give both the source crop taken from object_img and the destination
        /// size; opt picks the subject text layout in OnPaint.
        /// </summary>
        int width, height, opt;
        string subject, content;

        Assembly asm = Assembly.GetExecutingAssembly();

        public TransparentPictureBox(Bitmap c_object_img, int opt, int width, int height, string subject, string content)
        {   
            this.object_img = c_object_img;
            this.width = width;
            this.height = height;

            this.opt = opt;
            this.subject = subject;
            this.content = content;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (HasBackground == false)
            {
                if (off_screen == null)
                {
                    off_screen = new Bitmap(ClientSize.Width, ClientSize.Height);
                }

                using (Graphics g = Graphics.FromImage(off_screen))
                {
                    using (SolidBrush backBrush = new SolidBrush(Parent.BackColor))
                    {
                        // Clearing to BackColor first and then filling the whole client area with
                        // the parent's color leaves the bitmap entirely in the parent color.
                        g.Clear(BackColor);
                        g.FillRectangle(backBrush, ClientRectangle);
                    }
                }
            }
            else
            {

                ImageAttributes imageAttr = new ImageAttributes();
                // Only pure magenta, given as a range from Magenta to Magenta, is skipped, so the
                // parent shows through those pixels.
                imageAttr.SetColorKey(Color.Magenta, Color.Magenta);

                Graphics g = e.Graphics;
                Rectangle destRect = new Rectangle(0, 0, this.width, this.height);
                // Copies the top-left width×height pixels unscaled into a same-size rectangle at
                // 0,0.
                g.DrawImage(object_img, destRect, 0, 0, this.width, this.height, GraphicsUnit.Pixel, imageAttr);

                if (subject != null && content != null)
                {
                    int font_size = 10, offx1 = 0, offy1 = 0, offx2 = 0, offy2 = 0;

                    // Any opt other than 1 and 2 keeps font size 10 and zero offsets.
                    switch (opt)
                    {
                        case 1:
                            font_size = 24;
                            offx1 = -120;
                            offy1 = -88;

                            offx2 = -120;
                            offy2 = -25;
                            break;
                        case 2:
                            font_size = 20;
                            offx1 = -105;
                            offy1 = -67;

                            offx2 = -90;
                            offy2 = -20;
                            break;
                    }

                    SetText(this.width, this.height, font_size, e.Graphics, subject, offx1, offy1);
                    // The content line always uses size 18, whatever opt is.
                    SetText(this.width, this.height, 18, e.Graphics, content, offx2, offy2);
                }
            }
        }

        public void SetText(int width, int height, int font_size, Graphics g, string content, int offsetX, int offsetY)
        {
            Microsoft.WindowsCE.Forms.LogFont lfnt = new Microsoft.WindowsCE.Forms.LogFont();
            lfnt.FaceName = "Arial"; // 폰트 이름
            lfnt.ClipPrecision = Microsoft.WindowsCE.Forms.LogFontClipPrecision.Stroke;
            lfnt.Weight = Microsoft.WindowsCE.Forms.LogFontWeight.ExtraBold;
            lfnt.Height = font_size; // 폰트크기
            lfnt.Quality = Microsoft.WindowsCE.Forms.LogFontQuality.AntiAliased;

            // Each box starts at half the size, shifted by -15 and -10, plus the offset. For
            // example, width 300, height 200 and opt 1 give a subject box at x = 150-15-120 = 15,
            // y = 100-10-88 = 2, with size 260×160. The four outline boxes sit one pixel off
            // diagonally in each direction.
            Rectangle drawrect_outline = new Rectangle(width / 2 - 15 + offsetX - 1, height / 2 - 10 + offsetY - 1, width - 40, height - 40);
            Rectangle drawrect_outline2 = new Rectangle(width / 2 - 15 + offsetX + 1, height / 2 - 10 + offsetY - 1, width - 40, height - 40);
            Rectangle drawrect_outline3 = new Rectangle(width / 2 - 15 + offsetX - 1, height / 2 - 10 + offsetY + 1, width - 40, height - 40);
            Rectangle drawrect_outline4 = new Rectangle(width / 2 - 15 + offsetX + 1, height / 2 - 10 + offsetY + 1, width - 40, height - 40);
            Rectangle drawrect = new Rectangle(width / 2 - 15 + offsetX, height / 2 - 10 + offsetY, width - 40, height - 40);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;

            using (Font font = System.Drawing.Font.FromLogFont(lfnt))
            using (SolidBrush black = new SolidBrush(Color.Black))
            using (SolidBrush white = new SolidBrush(Color.White))
            {
                // The four black passes come before the white one, so the white text lands on top
                // and only a one-pixel black fringe stays visible as an outline.
                g.DrawString(content, font, black, drawrect_outline, drawFormat);
                g.DrawString(content, font, black, drawrect_outline2, drawFormat);
                g.DrawString(content, font, black, drawrect_outline3, drawFormat);
                g.DrawString(content, font, black, drawrect_outline4, drawFormat);
                g.DrawString(content, font, white, drawrect, drawFormat);
            }
        }
    }
}
