/*
 * A borderless, always-on-top dialog for editing three caption settings: whether captions are
 * shown, a font size in points, and one of three language options. The constructor copies the
 * current values from the owning FenvaLia into private working fields. The arrow image boxes
 * change only those copies, and the three middle boxes redraw their text from them. OK passes the
 * copies to main.SetCaptionSet and closes; the exit box closes without passing them on. Each click
 * pauses main.fullscreen_timer while it is handled, and the Closing handler clears main.capdlg on
 * every close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.WindowsCE.Forms;

namespace FenvaLia
{
	public class CaptionCtlDlg : System.Windows.Forms.Form
	{

		public const int SRCCOPY = 13369376; // (DWORD) dest = source

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		static internal extern IntPtr GetWindowDC(IntPtr hWnd);

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern IntPtr CreateDIBSection(IntPtr hdc, IntPtr hdr, uint colors, ref IntPtr pBits, IntPtr hFile, uint offset);

		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint="BitBlt")]
		public static extern bool BitBlt(IntPtr hdcDest,  // handle to DC
			int nXDest,  // x-coord of destination upper-left corner
			int nYDest,  // y-coord of destination upper-left corner
			int nWidth,  // width of destination rectangle
			int nHeight, // height of destination rectangle
			IntPtr hdcSrc, // handle to source DC
			int nXSrc,   // x-coordinate of source upper-left corner
			int nYSrc,   // y-coordinate of source upper-left corner
			uint dwROP  // raster operation code
			);

		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern int DeleteDC(IntPtr hdc);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		static internal extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern IntPtr DeleteObject(IntPtr hObject);



		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pb_caption_left;
		private System.Windows.Forms.PictureBox pb_caption_value;
		private System.Windows.Forms.PictureBox pb_caption_right;
		private System.Windows.Forms.PictureBox pb_fontsize_right;
		private System.Windows.Forms.PictureBox pb_fontsize_value;
		private System.Windows.Forms.PictureBox pb_fontsize_left;
		private System.Windows.Forms.PictureBox pb_language_right;
		private System.Windows.Forms.PictureBox pb_language_value;
		private System.Windows.Forms.PictureBox pb_language_left;
		private System.Windows.Forms.PictureBox pb_ok;
		private System.Windows.Forms.PictureBox pb_exit;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.PictureBox pb_bg;
		/// <summary>
		/// The owning form. This dialog reads its settings, fullscreen_timer and capdlg, and hands
		/// results back through SetCaptionSet.
		/// </summary>
		public FenvaLia main;
		/// <summary>
		/// Working copies of the owner's settings. A caption value of 1 means shown and anything
		/// else means hidden. None of these reach main until OK is clicked.
		/// </summary>
		private int g_caption;
		private int g_fontsize;
		private int g_language;

		/// <summary>
		/// 사용 중인 모든 자원을 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The bitmaps Load gave the boxes go with them.
				foreach(PictureBox pb in new PictureBox[] { pb_caption_left, pb_caption_value, pb_caption_right, pb_fontsize_left, pb_fontsize_value, pb_fontsize_right, pb_language_left, pb_language_value, pb_language_right, pb_ok, pb_exit })
					if(pb.Image != null) pb.Image.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaptionCtlDlg));
			this.pb_caption_left = new System.Windows.Forms.PictureBox();
			this.pb_caption_value = new System.Windows.Forms.PictureBox();
			this.pb_caption_right = new System.Windows.Forms.PictureBox();
			this.pb_fontsize_right = new System.Windows.Forms.PictureBox();
			this.pb_fontsize_value = new System.Windows.Forms.PictureBox();
			this.pb_fontsize_left = new System.Windows.Forms.PictureBox();
			this.pb_language_right = new System.Windows.Forms.PictureBox();
			this.pb_language_value = new System.Windows.Forms.PictureBox();
			this.pb_language_left = new System.Windows.Forms.PictureBox();
			this.pb_ok = new System.Windows.Forms.PictureBox();
			this.pb_exit = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer();
			this.pb_bg = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pb_caption_left
			// 
			this.pb_caption_left.Location = new System.Drawing.Point(164, 61);
			this.pb_caption_left.Name = "pb_caption_left";
			this.pb_caption_left.Size = new System.Drawing.Size(71, 60);
			this.pb_caption_left.Tag = "movie_popadw";
			this.pb_caption_left.Click += new System.EventHandler(this.menu_Click);
			this.pb_caption_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_caption_left.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_caption_value
			// 
			this.pb_caption_value.Location = new System.Drawing.Point(236, 61);
			this.pb_caption_value.Name = "pb_caption_value";
			this.pb_caption_value.Size = new System.Drawing.Size(119, 60);
			this.pb_caption_value.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_caption_value_Paint);
			// 
			// pb_caption_right
			// 
			this.pb_caption_right.Location = new System.Drawing.Point(356, 61);
			this.pb_caption_right.Name = "pb_caption_right";
			this.pb_caption_right.Size = new System.Drawing.Size(71, 60);
			this.pb_caption_right.Tag = "movie_popaup";
			this.pb_caption_right.Click += new System.EventHandler(this.menu_Click);
			this.pb_caption_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_caption_right.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_fontsize_right
			// 
			this.pb_fontsize_right.Location = new System.Drawing.Point(357, 132);
			this.pb_fontsize_right.Name = "pb_fontsize_right";
			this.pb_fontsize_right.Size = new System.Drawing.Size(71, 60);
			this.pb_fontsize_right.Tag = "movie_popbup";
			this.pb_fontsize_right.Click += new System.EventHandler(this.menu_Click);
			this.pb_fontsize_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_fontsize_right.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_fontsize_value
			// 
			this.pb_fontsize_value.Location = new System.Drawing.Point(237, 132);
			this.pb_fontsize_value.Name = "pb_fontsize_value";
			this.pb_fontsize_value.Size = new System.Drawing.Size(119, 60);
			this.pb_fontsize_value.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_fontsize_value_Paint);
			// 
			// pb_fontsize_left
			// 
			this.pb_fontsize_left.Location = new System.Drawing.Point(165, 132);
			this.pb_fontsize_left.Name = "pb_fontsize_left";
			this.pb_fontsize_left.Size = new System.Drawing.Size(71, 60);
			this.pb_fontsize_left.Tag = "movie_popbdw";
			this.pb_fontsize_left.Click += new System.EventHandler(this.menu_Click);
			this.pb_fontsize_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_fontsize_left.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_language_right
			// 
			this.pb_language_right.Location = new System.Drawing.Point(357, 200);
			this.pb_language_right.Name = "pb_language_right";
			this.pb_language_right.Size = new System.Drawing.Size(71, 60);
			this.pb_language_right.Tag = "movie_popcup";
			this.pb_language_right.Click += new System.EventHandler(this.menu_Click);
			this.pb_language_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_language_right.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_language_value
			// 
			this.pb_language_value.Location = new System.Drawing.Point(237, 200);
			this.pb_language_value.Name = "pb_language_value";
			this.pb_language_value.Size = new System.Drawing.Size(119, 60);
			this.pb_language_value.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_language_value_Paint);
			// 
			// pb_language_left
			// 
			this.pb_language_left.Location = new System.Drawing.Point(165, 200);
			this.pb_language_left.Name = "pb_language_left";
			this.pb_language_left.Size = new System.Drawing.Size(71, 60);
			this.pb_language_left.Tag = "movie_popcdw";
			this.pb_language_left.Click += new System.EventHandler(this.menu_Click);
			this.pb_language_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_language_left.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_ok
			// 
			this.pb_ok.Location = new System.Drawing.Point(111, 278);
			this.pb_ok.Name = "pb_ok";
			this.pb_ok.Size = new System.Drawing.Size(109, 50);
			this.pb_ok.Tag = "movie_popok";
			this.pb_ok.Click += new System.EventHandler(this.menu_Click);
			this.pb_ok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_ok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_exit
			// 
			this.pb_exit.Location = new System.Drawing.Point(274, 278);
			this.pb_exit.Name = "pb_exit";
			this.pb_exit.Size = new System.Drawing.Size(109, 50);
			this.pb_exit.Tag = "movie_popend";
			this.pb_exit.Click += new System.EventHandler(this.menu_Click);
			this.pb_exit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// timer1
			// 
			this.timer1.Interval = 1;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// pb_bg
			// 
			this.pb_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_bg.Image")));
			this.pb_bg.Location = new System.Drawing.Point(0, 0);
			this.pb_bg.Name = "pb_bg";
			this.pb_bg.Size = new System.Drawing.Size(491, 343);
			// 
			// CaptionCtlDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(489, 318);
			this.ControlBox = false;
			this.Controls.Add(this.pb_exit);
			this.Controls.Add(this.pb_ok);
			this.Controls.Add(this.pb_language_right);
			this.Controls.Add(this.pb_language_value);
			this.Controls.Add(this.pb_language_left);
			this.Controls.Add(this.pb_fontsize_right);
			this.Controls.Add(this.pb_fontsize_value);
			this.Controls.Add(this.pb_fontsize_left);
			this.Controls.Add(this.pb_caption_right);
			this.Controls.Add(this.pb_caption_value);
			this.Controls.Add(this.pb_caption_left);
			this.Controls.Add(this.pb_bg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CaptionCtlDlg";
			this.Text = "CaptionCtlDlg";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.CaptionCtlDlg_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CaptionCtlDlg_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Source of every embedded bitmap stream. Each draw and each press opens a fresh Bitmap
		/// from it, rather than caching one.
		/// </summary>
		Assembly asm = Assembly.GetExecutingAssembly();

		public CaptionCtlDlg(FenvaLia main)
		{
			this.main = main;

			g_caption = main.g_caption;
			g_fontsize = main.g_fontsize;
			g_language = main.g_language;

			// The values -1, 0 and 1 read from main are shifted up by one to 0, 1 and 2, so
			// ChangeLanguage can wrap within 0..2. Any other value is left unchanged. The shifted
			// value, not the original, is what OK later sends to SetCaptionSet.
			switch(g_language)
			{
				case -1:
					g_language = 0;
					break;
				case 0:
					g_language = 1;
					break;
				case 1:
					g_language = 2;
					break;
			}

			InitializeComponent();
		}

		private void CaptionCtlDlg_Load(object sender, System.EventArgs e)
		{
			// Centers the form on the primary screen with integer division. For example, a screen
			// 800 wide and a form 489 wide give Left = 400 - 244 = 156.
			this.Left = Screen.PrimaryScreen.Bounds.Width/2-this.Width/2;
			this.Top = Screen.PrimaryScreen.Bounds.Height/2-this.Height/2;

			// Each arrow and button box starts with its "_nor" bitmap, and the three value boxes
			// share the Setting_Btn background. Dispose frees these images.
			pb_caption_left.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popadw_nor.bmp"));
			pb_caption_value.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"));
			pb_caption_right.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popaup_nor.bmp"));

			pb_fontsize_left.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popbdw_nor.bmp"));
			pb_fontsize_value.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"));
			pb_fontsize_right.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popbup_nor.bmp"));

			pb_language_left.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popcdw_nor.bmp"));
			pb_language_value.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"));
			pb_language_right.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popcup_nor.bmp"));

			pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popok_nor.bmp"));
			pb_exit.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.movie_popend_nor.bmp"));

			// Started last so the first tick finds the images already loaded. The tick turns
			// itself off, so the text is drawn once, about a millisecond after Load.
			timer1.Enabled = true;
		}

		private void ToggleCaptionInfo()
		{
			if(this.g_caption == 1) {
				this.g_caption = 0;
			}else {
				this.g_caption = 1;
			}
			// Drawing through CreateGraphics updates the box at once instead of waiting for a
			// Paint. The Graphics is disposed right after.
			Graphics g = pb_caption_value.CreateGraphics();
			DrawCaptionInfo(g);
			g.Dispose();
		}


		private void DrawCaptionInfo(Graphics g) 
		{
			String caption = null;
			if(this.g_caption == 1) {
				caption = "자막보임";
			}else {
				caption = "자막숨김";
			}
			// The background is drawn first so it covers the previous text before the new text
			// goes on top.
			using(Bitmap bg = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"))) g.DrawImage(bg,0,0);
			DrawContent(g,caption,16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
		}

		private void ChangeFontSize(int opt)
		{
			// The sum is stored before it is clamped to 20..60. For example, 60 + 1 = 61 becomes
			// 60, and 20 - 1 = 19 becomes 20. A value copied from main is not clamped until the
			// first change.
			int fontsize = g_fontsize = g_fontsize+opt;

			if(fontsize < 20) {
				fontsize = 20;
			}if(fontsize > 60) {
				fontsize = 60;
			}
			g_fontsize = fontsize;
			Graphics g = pb_fontsize_value.CreateGraphics();
			DrawFontSize(g);
			g.Dispose();
		}

		private void DrawFontSize(Graphics g) 
		{
			using(Bitmap bg = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"))) g.DrawImage(bg,0,0);
			// All three value boxes are 119 by 60, so the caption box's size also fits this box.
			DrawContent(g,g_fontsize.ToString()+"pt",16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
		}

		private void ChangeLanguage(int opt)
		{
			// Wraps around the three options. For example, 2 + 1 = 3 becomes 0, and 0 - 1 = -1
			// becomes 2.
			g_language += opt;

			if(g_language < 0) {
				g_language = 2;
			}
			if(g_language > 2) {
				g_language = 0;
			}

			Graphics g = pb_language_value.CreateGraphics();
			DrawLanguage(g);
			g.Dispose();
		}

		private void DrawLanguage(Graphics g)
		{
			string language = null;
			// The %3 maps an in-range value to itself. It also sends a larger positive value such
			// as 5 to the 2 case.
			switch(g_language%3)
			{
				case 0:
					language = "없음";
					break;
				case 1:
					language = "한국어";
					break;
				case 2:
					language = "외국어";
					break;
			}
			using(Bitmap bg = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.Setting_Btn.bmp"))) g.DrawImage(bg,0,0);
			DrawContent(g,language,16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
		}

		private void menu_Click(object sender, System.EventArgs e)
		{
			// The owner's timer is held off while the dialog changes state or closes, and turned
			// back on afterwards.
			main.fullscreen_timer.Enabled = false;
			PictureBox pb = (PictureBox)sender;
			// The Tag set in InitializeComponent picks the action. Both caption arrows toggle,
			// because the caption setting has only two states.
			switch(pb.Tag.ToString())
			{
				case "movie_popadw":
					ToggleCaptionInfo();
					break;
				case "movie_popaup":
					ToggleCaptionInfo();
					break;
				case "movie_popbdw":
					ChangeFontSize(-1);
					break;
				case "movie_popbup":
					ChangeFontSize(1);
					break;
				case "movie_popcdw":
					this.ChangeLanguage(-1);
					break;
				case "movie_popcup":
					this.ChangeLanguage(1);
					break;
				case "movie_popok":
					// The changes are applied only here. Exit discards them by closing without
					// calling SetCaptionSet.
					main.SetCaptionSet(g_caption,g_fontsize,g_language);
					main.capdlg = null;
					this.Close();
					break;
				case "movie_popend":
					main.capdlg = null;
					this.Close();
					break;
			}
			// This runs even after OK or exit has closed the dialog, so the owner's timer is
			// always turned back on.
			main.fullscreen_timer.Enabled = true;
		}

		private void menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox) sender;
			// The resource name is built from the Tag. For example, "movie_popok" becomes
			// "FenvaLia.Resources.movie_popok_sel.bmp". Every tagged box therefore needs
			// both a "_sel" and a "_nor" bitmap under that name.
			if(pb.Image != null) pb.Image.Dispose();
			pb.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources."+pb.Tag.ToString()+"_sel.bmp"));
		}

		private void menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			// The pressed image is disposed before the normal one replaces it, so each press and
			// release leaves only one live bitmap in the box.
			if(pb.Image != null) pb.Image.Dispose();
			pb.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources."+pb.Tag.ToString()+"_nor.bmp"));
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Turned off first so this body runs only once per Enabled = true.
			timer1.Enabled = false;
			string str_caption = "자막보임";
			// Only text is drawn here, with no Setting_Btn background. It lands on whatever the
			// box currently shows.
			Graphics g = pb_caption_value.CreateGraphics();
			if(g_caption == 0) {
				str_caption = "자막숨김";
			}
			DrawContent(g,str_caption,16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
			g.Dispose();

			g = pb_fontsize_value.CreateGraphics();
			DrawContent(g,g_fontsize.ToString()+"pt",16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
			g.Dispose();

			switch(g_language)
			{
				case 0:
					str_caption = "없음";
					break;
				case 1:
					str_caption = "한국어";
					break;
				case 2:
					str_caption = "외국어";
					break;
			}
			g = pb_language_value.CreateGraphics();
			DrawContent(g,str_caption,16,Color.LightGray,StringAlignment.Center,StringAlignment.Center,0,0,pb_caption_value.Width,pb_caption_value.Height);
			g.Dispose();
		}

		public void DrawContent(Graphics g, String content, int fontsize, Color color, StringAlignment horizon, StringAlignment vetical, int x, int y, int width, int height)
		{
			// Every call uses the same bold, anti-aliased face 16 units high. The font and brush
			// are disposed once the string is drawn.
			LogFont lf = new LogFont();
			lf.FaceName = "굴림";
			lf.ClipPrecision = LogFontClipPrecision.Stroke;
			lf.Weight = LogFontWeight.ExtraBold;
			lf.Height = 16;
			lf.Quality = LogFontQuality.AntiAliased;
			// The width is width minus x. With the callers' x = 0 and a 119 by 60 box, the text is
			// centered in (0, 0, 119, 60).
			Rectangle r = new Rectangle(x,y,width-x,height);
			StringFormat sf = new StringFormat();
			sf.Alignment = horizon;
			sf.LineAlignment = vetical;
			using(Font font = lf.ToFont())
			using(SolidBrush brush = new SolidBrush(Color.LightGray))
				g.DrawString(content, font, brush, r, sf);
			sf.Dispose();
		}

		private void pb_caption_value_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A Paint redraws both the background and the text, so the value survives the box
			// being covered and uncovered.
			Graphics g = e.Graphics;
			DrawCaptionInfo(g);
		}

		private void pb_fontsize_value_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawFontSize(g);
		}

		private void pb_language_value_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawLanguage(g);
		}

		private void CaptionCtlDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, including ones not started by the OK or exit boxes, so the
			// owner never keeps a reference to a closed dialog.
			main.capdlg = null;
		}

	}
}
