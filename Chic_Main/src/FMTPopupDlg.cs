/*
 * Shows a borderless, topmost popup centered on the primary screen. It displays the FM transmitter
 * on/off state and the current frequency, then hides itself once timer1 fires after the last
 * update. LoadData rereads the settings before each update. SetFMT swaps the on/off button images,
 * and SetFreq steps the frequency, saves it and redraws it. Frequency drawing uses the off-screen
 * bitmap created in Load, so Load must run before SetFreq or any paint of pb_freq.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.WindowsCE.Forms;

namespace Chic_Main
{
	public class FMTPopupDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pb_bg;
		private System.Windows.Forms.PictureBox pb_on;
		private System.Windows.Forms.PictureBox pb_off;
		private System.Windows.Forms.PictureBox pb_freq;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private SettingInfo g_setinfo = null;
		System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
		private double g_cur_freq = 95.4;
		Color g_color = Color.FromArgb(253,185,19);	
		/// <summary>
		/// Off-screen buffer the same size as pb_freq. It is created in Load and disposed together
		/// with offFMTFreqDC in Dispose.
		/// </summary>
		private System.Drawing.Bitmap offFMTFreqBmp;
		private System.Drawing.Graphics offFMTFreqDC;

		public FMTPopupDlg()
		{

			g_setinfo = new SettingInfo();
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
		}
		#region Windows Form 디자이너에서 생성한 코드
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (offFMTFreqBmp != null)
				{
					offFMTFreqDC.Dispose();
					offFMTFreqBmp.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FMTPopupDlg));
			this.pb_bg = new System.Windows.Forms.PictureBox();
			this.pb_on = new System.Windows.Forms.PictureBox();
			this.pb_off = new System.Windows.Forms.PictureBox();
			this.pb_freq = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// pb_bg
			// 
			this.pb_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_bg.Image")));
			this.pb_bg.Location = new System.Drawing.Point(0, 0);
			this.pb_bg.Name = "pb_bg";
			this.pb_bg.Size = new System.Drawing.Size(425, 89);
			// 
			// pb_on
			// 
			this.pb_on.Location = new System.Drawing.Point(213, 1);
			this.pb_on.Name = "pb_on";
			this.pb_on.Size = new System.Drawing.Size(105, 87);
			// 
			// pb_off
			// 
			this.pb_off.Location = new System.Drawing.Point(319, 1);
			this.pb_off.Name = "pb_off";
			this.pb_off.Size = new System.Drawing.Size(105, 87);
			// 
			// pb_freq
			// 
			this.pb_freq.Image = ((System.Drawing.Image)(resources.GetObject("pb_freq.Image")));
			this.pb_freq.Location = new System.Drawing.Point(113, 22);
			this.pb_freq.Name = "pb_freq";
			this.pb_freq.Size = new System.Drawing.Size(93, 47);
			this.pb_freq.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_freq_Paint);
			// 
			// timer1
			// 
			this.timer1.Interval = 2000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FMTPopupDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(423, 64);
			this.ControlBox = false;
			this.Controls.Add(this.pb_freq);
			this.Controls.Add(this.pb_off);
			this.Controls.Add(this.pb_on);
			this.Controls.Add(this.pb_bg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FMTPopupDlg";
			this.Text = "FMTPopupDlg";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FMTPopupDlg_Load);
			this.Activated += new System.EventHandler(this.FMTPopupDlg_Activated);
			this.ResumeLayout(false);


		}
		#endregion
		private void LoadData()
		{
			g_setinfo = new SettingInfo();
			// The stored frequency is a string, so every step starts from the last value written
			// by SetFreq rather than from the in-memory double.
			g_cur_freq = System.Convert.ToDouble(g_setinfo.g_setting_info.FMT_freq);
		}
		public void SetFMT(int opt)
		{
			LoadData();
			// Disabling the timer here and enabling it at the end restarts the 2000 ms countdown,
			// so the popup stays up for two seconds after the latest change.
			this.timer1.Enabled =false;
			// Only pb_on is tested because this method always assigns both images together.
			if(this.pb_on.Image != null)
			{
				this.pb_on.Image.Dispose();
				this.pb_off.Image.Dispose();
			}
			// An opt of 1 shows the pressed "on" image; any other value shows the pressed "off"
			// image.
			if(opt == 1)
			{
				this.pb_on.Image = new Bitmap(this.asm.GetManifestResourceStream("Chic_Main.Resources.fmt_popon_push.bmp"));
				this.pb_off.Image = new Bitmap(this.asm.GetManifestResourceStream("Chic_Main.Resources.fmt_popoff_nor.bmp"));
			}
			else
			{
				this.pb_on.Image = new Bitmap(this.asm.GetManifestResourceStream("Chic_Main.Resources.fmt_popon_nor.bmp"));
				this.pb_off.Image = new Bitmap(this.asm.GetManifestResourceStream("Chic_Main.Resources.fmt_popoff_push.bmp"));
			}
			
			timer1.Enabled = true;
		}

		public void SetFreq()
		{
			LoadData();
			timer1.Enabled =false;
			g_cur_freq +=0.1;
			// Wraps around the band: a stored 107.9 plus 0.1 exceeds 107.9, so the value becomes
			// 87.5.
			if(g_cur_freq > 107.9)
			{
				g_cur_freq =87.5;
			}
			string conv = ConvFreq(g_cur_freq);

			g_setinfo.g_setting_info.FMT_freq  = conv;
			g_setinfo.WriteConf();
			// Draws immediately instead of waiting for a Paint event.
			Graphics g = this.pb_freq.CreateGraphics();
			// Draw
			DrawFreq( g, g_color,conv);
			g.Dispose();
			timer1.Enabled = true;

		}

		private string ConvFreq(double freq)
		{
			string tmp = freq.ToString();
			// A whole value such as 88 formats as "88", so ".0" is appended to give "88.0".
			if(tmp.IndexOf('.') == -1)
			{
				tmp +=".0";
			}

			return tmp;
		}
		private void FMTPopupDlg_Load(object sender, System.EventArgs e)
		{
			this.Left = Screen.PrimaryScreen.Bounds.Width/2-this.Width/2;
			this.Top = Screen.PrimaryScreen.Bounds.Height/2-this.Height/2;
			// Must exist before the first paint or SetFreq, because DrawFreq draws into it
			// unconditionally.
			offFMTFreqBmp = new System.Drawing.Bitmap(this.pb_freq.Width, this.pb_freq.Height);
			this.offFMTFreqDC = System.Drawing.Graphics.FromImage(this.offFMTFreqBmp);

			if(g_setinfo.g_setting_info.FMT == 1)			
			{
				SetFMT(1);
			}
			else
			{
				SetFMT(0);
			}
			
			this.g_cur_freq = Convert.ToDouble(g_setinfo.g_setting_info.FMT_freq);
		}
		private void DrawFreq(Graphics g, Color color, string content)
		{
			PictureBox pb = pb_freq;
			string path = "Chic_Main.Resources.fmt_popinfo.bmp";
			// A missing or empty setting falls back to the displayed default "95.4".
			if(content==null ||content == "")
			{
				content = "95.4";
			}
			// Keeps g_cur_freq in step with what is shown, so a later Paint redraws the same
			// value.
			g_cur_freq = Convert.ToDouble(content);
			
			// BackGround 이미지 그리기.      
			using(Bitmap bg = new Bitmap(asm.GetManifestResourceStream(path)))
				offFMTFreqDC.DrawImage(bg,0,0);
						
			LogFont logFont = new LogFont();
			logFont.FaceName = "Arial";
			logFont.ClipPrecision = LogFontClipPrecision.Stroke;
			logFont.Weight = LogFontWeight.ExtraBold;
			logFont.Height = 29;
			logFont.Quality = LogFontQuality.AntiAliased;

			// The four black copies, offset one pixel diagonally under the colored text at rect4,
			// form an outline around the digits.
			Rectangle rect = new Rectangle(-1,-1,pb.Width,pb.Height);
			Rectangle rect1 = new Rectangle(1,-1,pb.Width,pb.Height);
			Rectangle rect2 = new Rectangle(-1,1,pb.Width,pb.Height);
			Rectangle rect3 = new Rectangle(1,1,pb.Width,pb.Height);
			Rectangle rect4 = new Rectangle(0,0,pb.Width,pb.Height);

			StringFormat FrmtDrawString = new StringFormat();
			FrmtDrawString.Alignment = StringAlignment.Center;
			FrmtDrawString.LineAlignment = StringAlignment.Center;  
			using(Font font = logFont.ToFont())
			using(SolidBrush black = new SolidBrush(Color.Black))
			using(SolidBrush brush = new SolidBrush(color))
			{
				offFMTFreqDC.DrawString(content,font,black,rect,FrmtDrawString);
				offFMTFreqDC.DrawString(content,font,black,rect1,FrmtDrawString);
				offFMTFreqDC.DrawString(content,font,black,rect2,FrmtDrawString);
				offFMTFreqDC.DrawString(content,font,black,rect3,FrmtDrawString);
				offFMTFreqDC.DrawString(content,font,brush,rect4,FrmtDrawString);
			}

			// The finished buffer is copied in one call, so the target never shows a partly drawn
			// frame.
			g.DrawImage(offFMTFreqBmp,0,0);
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.timer1.Enabled =false;
			this.Hide();
		}

		private void pb_freq_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawFreq( g, this.g_color, this.ConvFreq(this.g_cur_freq));
		}

		private void FMTPopupDlg_Activated(object sender, System.EventArgs e)
		{
			LoadData();
			// Each activation reloads the settings and restarts the hide timer through SetFMT.
			SetFMT(g_setinfo.g_setting_info.FMT );
		}

	}
}
