/*
 * Shows a borderless, topmost warning box, centred on screen, with a message picked by the option
 * passed in. It then acts on the main form's state through two one-shot timers. Dotimer fires
 * right after load; for options 0 and 1 it resets drawing and stops playback if the playing item
 * is on the medium that option names. timer1 fires after three seconds, updates the selection or
 * list for options 0 and 1, clears main's sdwarn and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;
namespace FenvaLia
{
	public class SDWarningDlg : Form
	{
		private FenvaLia main;
		private int g_opt;
		private IContainer components;
		private PictureBox pb_bg;
		private Timer Dotimer;
		public Timer timer1;
		/// <summary>
		/// opt picks both the message and the behaviour: 0 and 1 are the SD and USB cases, and 2 to
		/// 4 only show text.
		/// </summary>
		public SDWarningDlg(FenvaLia main, int opt)
		{
			this.main = main;
			g_opt = opt;
			InitializeComponent();
		}
		private void SDWarningDlg_Load(object sender, EventArgs e)
		{
			// A 480-wide screen and a 388-wide form give Left = 240 - 194 = 46.
			Left = Screen.PrimaryScreen.Bounds.Width / 2 - Width / 2;
			Top = Screen.PrimaryScreen.Bounds.Height / 2 - Height / 2;
			Dotimer.Enabled = true;
			timer1.Enabled = true;
		}
		private void pb_bg_Paint(object sender, PaintEventArgs e)
		{
			string content = null;
			int fontsize = 0;
			int Ypos = 0;
			int Yrectsize = 0;
			StringAlignment horizon = StringAlignment.Center;
			StringAlignment vetical = StringAlignment.Center;
			// Any opt outside 0 to 4 leaves content null and fontsize 0.
			switch (g_opt)
			{
				case 0:
					content = "SD CARD가 빠졌습니다.";
					fontsize = 20;
					break;
				case 1:
					content = "USB DISK가 빠졌습니다.";
					fontsize = 20;
					break;
				case 2:
					content = "PIP를 지원하지 않는 파일입니다.";
					fontsize = 20;
					break;
				case 3:
					content = "현재 네비가 PIP를 지원하지 않는 모드입니다.";
					fontsize = 16;
					break;
				case 4:
					content = "현재 선택한 저장매체가 깨졌거나,\r\n파일 시스템을 인식할 수 없습니다.";
					fontsize = 20;
					// Ypos and Yrectsize become DrawContent's x and y, so this text starts at (25,
					// 80) in a 365-wide rectangle (390 - 25).
					Ypos = 25;
					Yrectsize = 80;
					horizon = StringAlignment.Near;
					vetical = StringAlignment.Near;
					break;
			}
			DrawContent(e.Graphics, content, fontsize, Color.LightGray, horizon, vetical, Ypos, Yrectsize, pb_bg.Width, pb_bg.Height);
		}
		private void ControlItem()
		{
			if (main.g_cur_selected_item != null)
			{
				main.ResetDraw();
				if (main.g_cur_playing_item != null)
				{
					INFOSTRUCT info = (INFOSTRUCT)main.g_cur_playing_item.Tag;
					// Characters 1 to 3 of the path name the medium, so "\SDMMC Disk\a.avi" gives
					// "SDM".
					string comp = info.path.Substring(1, 3);
					if ((g_opt == 0 && comp == "SDM") || (g_opt == 1 && comp == "USB"))
						main.GoStop();
				}
			}
		}
		public void DrawContent(Graphics g, string content, int fontsize, Color color, StringAlignment horizon, StringAlignment vetical,
			int x, int y, int width, int height)
		{
			LogFont logfont = new LogFont();
			logfont.FaceName = "굴림";
			logfont.ClipPrecision = LogFontClipPrecision.Stroke;
			logfont.Weight = LogFontWeight.ExtraBold;
			logfont.Height = fontsize;
			logfont.Quality = LogFontQuality.AntiAliased;

			// Width is reduced by x so the rectangle ends at the given right edge.
			Rectangle rect = new Rectangle(x, y, width - x, height);
			StringFormat sf = new StringFormat();
			sf.Alignment = horizon;
			sf.LineAlignment = vetical;
			using(Font font = logfont.ToFont())
			using(SolidBrush brush = new SolidBrush(Color.LightGray))
				g.DrawString(content, font, brush, rect, sf);
			sf.Dispose();
		}
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Each timer disables itself first, so it fires only once.
			timer1.Enabled = false;
			if (g_opt == 0 || g_opt == 1)//SD | USB
			{
				if (main.g_cur_selected_item != null)
				{
					INFOSTRUCT info = (INFOSTRUCT)main.g_cur_selected_item.Tag;
					string comp = info.path.Substring(1, 3);
					string rem = null;
					if (g_opt == 0)
						rem = "SDMMC Disk";
					else
						rem = "USB Disk";

					DirectoryInfo root = new DirectoryInfo(info.path);
					// Parent.Parent is null when the path is a medium root itself, such as "\USB
					// Disk"; in these cases the list is rebuilt and the removed medium's entry
					// dropped.
					if ((g_opt == 0 && comp == "SDM") || (g_opt == 1 && comp == "USB") || root.Parent.Parent == null)
					{
						main.ResetDraw();
						main.CheckRootPath();
						main.RemoveList(rem);
					}
					else
					{
						string rm_child_item = null;
						if (info.type == (int)TYPE.TP_FILE)
						{
							info.type = (int)TYPE.TP_DIR;
							info.status = (int)STATUS.ST_REOPEN;
							rm_child_item = info.name;
						}

						// Moves the selection one level up before searching again.
						root = new DirectoryInfo(info.path);
						info.name = root.Parent.Name;
						info.path = root.Parent.FullName;

						main.FindMovieFile(info, rm_child_item);
					}
				}
			}
			main.sdwarn = null;
			Close();
		}
		private void Dotimer_Tick(object sender, EventArgs e)
		{
			// With a 1 ms interval this runs just after load, long before timer1 closes the box.
			Dotimer.Enabled = false;
			if (g_opt == 0 || g_opt == 1)//SD | USB
				ControlItem();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SDWarningDlg));
			pb_bg = new PictureBox();
			timer1 = new Timer();
			Dotimer = new Timer();
			SuspendLayout();
			pb_bg.Image = (Image)resources.GetObject("pb_bg.Image");
			pb_bg.Location = new Point(0, 0);
			pb_bg.Name = "pb_bg";
			pb_bg.Size = new Size(390, 187);
			pb_bg.Paint += new PaintEventHandler(pb_bg_Paint);
			timer1.Interval = 3000;
			timer1.Tick += new EventHandler(timer1_Tick);
			Dotimer.Interval = 1;
			Dotimer.Tick += new EventHandler(Dotimer_Tick);
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(388, 162);
			ControlBox = false;
			Controls.Add(pb_bg);
			FormBorderStyle = FormBorderStyle.None;
			Name = "SDWarningDlg";
			Text = "SDWarningDlg";
			TopMost = true;
			Load += new EventHandler(SDWarningDlg_Load);
			ResumeLayout(false);
		}
	}
}
