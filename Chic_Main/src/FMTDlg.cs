/*
 * Runs a full-screen 800x480 dialog where the user switches the FM transmitter on or off and steps
 * its frequency between 87.5 and 107.9 in 0.1 steps; nothing reaches the hardware until RunOK.
 * Picture boxes act as buttons. Their Tag strings pick the action in menu_Click and name the
 * pressed and normal bitmaps swapped in on mouse down and up. g_fmt_func and g_cur_freq hold the
 * pending choice, and g_cur_fmenu tracks which row remote commands act on. DrawFreq renders both
 * value boxes through two off-screen bitmaps that Load must create before any drawing. RunOK
 * applies and saves the choice, notifies the Chic_Main_MsgWindow window (and, when turning off,
 * the owning Chic_Main), broadcasts the result and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.WindowsCE.Forms;

namespace Chic_Main
{
	/// <summary>
	/// Summary description for FMTDlg.
	/// </summary>
	public class FMTDlg : System.Windows.Forms.Form
	{
		#region Message
		private const int WM_USER = 0x0400;
		/// <summary>
		/// Message numbers sent with SendMessage to the window titled Chic_Main_MsgWindow, except
		/// WM_REMOCON_FMT, which RunOK posts to every top-level window.
		/// </summary>
		private const uint WM_SHOWALL = 0x0801;
		private const uint WM_QUICK_FORM = 0x0801;
		private const uint WM_MUTE_SET_MUTE = 0x0802;
		private const uint WM_MUTE_SET_UNMUTE = 0x0803;
		private const uint WM_FMT_SET_ON = 0x0805;
		private const uint WM_REMOCON_FMT = 0x0806;
		#endregion

		#region Components
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Assembly asm = Assembly.GetExecutingAssembly();
		private System.Windows.Forms.PictureBox pb_bg;
		private System.Windows.Forms.PictureBox pb_exit;
		private System.Windows.Forms.PictureBox pb_mute;
		private System.Windows.Forms.PictureBox pb_quick;
		private System.Windows.Forms.PictureBox pb_vol_title;
		private System.Windows.Forms.PictureBox pb_FMT_txt;
		private System.Windows.Forms.PictureBox pb_freq_txt;
		private System.Windows.Forms.PictureBox pb_set_fmt_left;
		private System.Windows.Forms.PictureBox pb_set_fmt_right;
		private System.Windows.Forms.PictureBox pb_set_fmt_value;
		private System.Windows.Forms.PictureBox pb_set_freq_left;
		private System.Windows.Forms.PictureBox pb_set_freq_right;
		private System.Windows.Forms.PictureBox pb_set_freq_value;
		private System.Windows.Forms.PictureBox pb_ok;
		private MsgWindow msg = null;
		private Chic_Main main = null;
		#endregion

		#region member variants
        /// <summary>
        /// Off-screen buffer for the ON/OFF box. Load creates it and its Graphics at that box's
        /// size, and DrawFreq composes into it before copying to the screen.
        /// </summary>
        private Bitmap offFMTValueBmp = null;
		private Graphics offFMTValueDC;

        /// <summary>
        /// Off-screen buffer for the frequency box, created and used the same way.
        /// </summary>
        private Bitmap offFMTFreqBmp = null;
		private Graphics offFMTFreqDC;

		/// <summary>
		/// Frequency range as shown on screen; stepping past either end wraps to the other. Load
		/// replaces g_cur_freq with the saved frequency.
		/// </summary>
		private double g_min_freq = 87.5;
		private double g_max_freq = 107.9;
		private double g_cur_freq = 95.4;

		/// <summary>
		/// Text colours for the normal row, the highlighted row, and the frequency while the
		/// transmitter is set off.
		/// </summary>
		private Color g_nor_color = Color.FromArgb(253, 185, 19);
		private Color g_sel_color = Color.FromArgb(0, 185, 242);
		private Color g_disable_color = Color.Gray;

		/// <summary>
		/// Pending on/off choice; it changes only the display until RunOK applies it.
		/// </summary>
		public bool g_fmt_func = false;
		private uint g_uiMonoOut = 0;
		private uint g_uiLineOut = 0;
		/// <summary>
		/// Row that remote commands act on: 0 is the on/off row, 1 is the frequency row.
		/// </summary>
		public int g_cur_fmenu = 0;

		/// <summary>
		/// The Windows broadcast handle, so PostMessage delivers to every top-level window.
		/// </summary>
		private IntPtr HWND_BROADCAST = (IntPtr) 0xFFFF;

		/// <summary>
		/// Saved settings. The constructor creates them, every activation and SetRemocFMTValue
		/// replace them, and RunOK writes them back.
		/// </summary>
		private SettingInfo g_setinfo;

		#endregion

		#region SysCtrl
		/// <summary>
		/// coredll.dll is the Windows CE system library that supplies FindWindow and the two
		/// message calls.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("coredll.dll")]
		public static extern int SendMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);
		[DllImport("coredll.dll")]
		public static extern int PostMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_FMTxPwrUp();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_FMTxPwrDn();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_FMTxGetFreq();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_FMTxSetFreq(UInt32 uiFreq);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_FMTxGetPower();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_FMTxSetPower(UInt32 uiVoltage);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_FMTxGetGain();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_FMTxSetGain(UInt32 uiGain);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_WavGetMonoOutMute();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_WavGetLineOutMute();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_WavSetLineOutMute(UInt32 uiGain);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_WavSetMonoOutMute(UInt32 uiGain);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_WavSetHpOutMute(UInt32 uiGain);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_GetAudioMute();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_WavGetFmtMute();

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern bool SYS_WavSetFmtMute(UInt32 uiGain);

		[DllImport("SysCtrl.dll", SetLastError = true)]
		private static extern UInt32 SYS_GetVolume();
		#endregion

		#region Create & Destroy

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
				// Load creates all four buffer objects together, so one null test covers them; the
				// test fails when Load never ran.
				if ( offFMTValueBmp != null )
				{
					offFMTValueDC.Dispose();
					offFMTValueBmp.Dispose();
					offFMTFreqDC.Dispose();
					offFMTFreqBmp.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion 

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FMTDlg));
			this.pb_bg = new System.Windows.Forms.PictureBox();
			this.pb_exit = new System.Windows.Forms.PictureBox();
			this.pb_mute = new System.Windows.Forms.PictureBox();
			this.pb_quick = new System.Windows.Forms.PictureBox();
			this.pb_vol_title = new System.Windows.Forms.PictureBox();
			this.pb_FMT_txt = new System.Windows.Forms.PictureBox();
			this.pb_freq_txt = new System.Windows.Forms.PictureBox();
			this.pb_set_fmt_left = new System.Windows.Forms.PictureBox();
			this.pb_set_fmt_right = new System.Windows.Forms.PictureBox();
			this.pb_set_fmt_value = new System.Windows.Forms.PictureBox();
			this.pb_set_freq_left = new System.Windows.Forms.PictureBox();
			this.pb_set_freq_right = new System.Windows.Forms.PictureBox();
			this.pb_set_freq_value = new System.Windows.Forms.PictureBox();
			this.pb_ok = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pb_bg
			// 
			this.pb_bg.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.bg.bmp"));
			this.pb_bg.Location = new System.Drawing.Point(0, 0);
			this.pb_bg.Name = "pb_bg";
			this.pb_bg.Size = new System.Drawing.Size(800, 480);
			// 
			// pb_exit
			// 
			this.pb_exit.Location = new System.Drawing.Point(730, 0);
			this.pb_exit.Name = "pb_exit";
			this.pb_exit.Size = new System.Drawing.Size(70, 48);
			this.pb_exit.Tag = "sub_close";
			this.pb_exit.Click += new System.EventHandler(this.menu_Click);
			this.pb_exit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_mute
			// 
			this.pb_mute.Location = new System.Drawing.Point(173, 0);
			this.pb_mute.Name = "pb_mute";
			this.pb_mute.Size = new System.Drawing.Size(70, 48);
			this.pb_mute.Tag = "sub_muteon";
			this.pb_mute.Click += new System.EventHandler(this.menu_Click);
			this.pb_mute.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_mute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_quick
			// 
			this.pb_quick.Location = new System.Drawing.Point(0, 0);
			this.pb_quick.Name = "pb_quick";
			this.pb_quick.Size = new System.Drawing.Size(70, 48);
			this.pb_quick.Tag = "sub_quick";
			this.pb_quick.Click += new System.EventHandler(this.menu_Click);
			this.pb_quick.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_quick.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_vol_title
			// 
			this.pb_vol_title.Image = ((System.Drawing.Image)(resources.GetObject("pb_vol_title.Image")));
			this.pb_vol_title.Location = new System.Drawing.Point(182, 90);
			this.pb_vol_title.Name = "pb_vol_title";
			this.pb_vol_title.Size = new System.Drawing.Size(433, 30);
			// 
			// pb_FMT_txt
			// 
			this.pb_FMT_txt.Image = ((System.Drawing.Image)(resources.GetObject("pb_FMT_txt.Image")));
			this.pb_FMT_txt.Location = new System.Drawing.Point(107, 162);
			this.pb_FMT_txt.Name = "pb_FMT_txt";
			this.pb_FMT_txt.Size = new System.Drawing.Size(157, 70);
			// 
			// pb_freq_txt
			// 
			this.pb_freq_txt.Image = ((System.Drawing.Image)(resources.GetObject("pb_freq_txt.Image")));
			this.pb_freq_txt.Location = new System.Drawing.Point(107, 253);
			this.pb_freq_txt.Name = "pb_freq_txt";
			this.pb_freq_txt.Size = new System.Drawing.Size(157, 70);
			// 
			// pb_set_fmt_left
			// 
			this.pb_set_fmt_left.Location = new System.Drawing.Point(291, 162);
			this.pb_set_fmt_left.Name = "pb_set_fmt_left";
			this.pb_set_fmt_left.Size = new System.Drawing.Size(71, 70);
			this.pb_set_fmt_left.Tag = "fmt_onoffleft";
			this.pb_set_fmt_left.Click += new System.EventHandler(this.menu_Click);
			this.pb_set_fmt_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_set_fmt_left.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_set_fmt_right
			// 
			this.pb_set_fmt_right.Location = new System.Drawing.Point(595, 162);
			this.pb_set_fmt_right.Name = "pb_set_fmt_right";
			this.pb_set_fmt_right.Size = new System.Drawing.Size(71, 70);
			this.pb_set_fmt_right.Tag = "fmt_onoffright";
			this.pb_set_fmt_right.Click += new System.EventHandler(this.menu_Click);
			this.pb_set_fmt_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_set_fmt_right.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_set_fmt_value
			// 
			this.pb_set_fmt_value.Location = new System.Drawing.Point(372, 161);
			this.pb_set_fmt_value.Name = "pb_set_fmt_value";
			this.pb_set_fmt_value.Size = new System.Drawing.Size(213, 71);
			this.pb_set_fmt_value.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_set_fmt_value_Paint);
			// 
			// pb_set_freq_left
			// 
			this.pb_set_freq_left.Location = new System.Drawing.Point(291, 253);
			this.pb_set_freq_left.Name = "pb_set_freq_left";
			this.pb_set_freq_left.Size = new System.Drawing.Size(71, 70);
			this.pb_set_freq_left.Tag = "fmt_audioleft";
			this.pb_set_freq_left.Click += new System.EventHandler(this.menu_Click);
			this.pb_set_freq_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_set_freq_left.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_set_freq_right
			// 
			this.pb_set_freq_right.Location = new System.Drawing.Point(595, 253);
			this.pb_set_freq_right.Name = "pb_set_freq_right";
			this.pb_set_freq_right.Size = new System.Drawing.Size(71, 70);
			this.pb_set_freq_right.Tag = "fmt_audioright";
			this.pb_set_freq_right.Click += new System.EventHandler(this.menu_Click);
			this.pb_set_freq_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_set_freq_right.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_set_freq_value
			// 
			this.pb_set_freq_value.Location = new System.Drawing.Point(372, 252);
			this.pb_set_freq_value.Name = "pb_set_freq_value";
			this.pb_set_freq_value.Size = new System.Drawing.Size(213, 71);
			this.pb_set_freq_value.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_set_freq_value_Paint);
			// 
			// pb_ok
			// 
			this.pb_ok.Location = new System.Drawing.Point(361, 342);
			this.pb_ok.Name = "pb_ok";
			this.pb_ok.Size = new System.Drawing.Size(78, 78);
			this.pb_ok.Tag = "fmt_ok";
			this.pb_ok.Click += new System.EventHandler(this.menu_Click);
			this.pb_ok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_ok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// FMTDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.pb_ok);
			this.Controls.Add(this.pb_set_freq_value);
			this.Controls.Add(this.pb_set_freq_right);
			this.Controls.Add(this.pb_set_freq_left);
			this.Controls.Add(this.pb_set_fmt_value);
			this.Controls.Add(this.pb_set_fmt_right);
			this.Controls.Add(this.pb_set_fmt_left);
			this.Controls.Add(this.pb_freq_txt);
			this.Controls.Add(this.pb_FMT_txt);
			this.Controls.Add(this.pb_vol_title);
			this.Controls.Add(this.pb_exit);
			this.Controls.Add(this.pb_mute);
			this.Controls.Add(this.pb_quick);
			this.Controls.Add(this.pb_bg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FMTDlg";
			this.Text = "FMTDlg";
			this.Load += new System.EventHandler(this.FMTDlg_Load);
			this.Activated += new System.EventHandler(this.FMTDlg_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FMTDlg_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	
		/// <summary>
		/// The message window and saved settings are created before InitializeComponent, so both
		/// exist by the time Load reads the settings.
		/// </summary>
		public FMTDlg(Chic_Main main)
		{
			this.main = main;
			this.msg = new MsgWindow(this);
			this.g_setinfo	= new SettingInfo();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Shows the muted look and sets the tag to sub_muteoff, so the next click unmutes and the
		/// press images follow that tag.
		/// </summary>
		public void SetMute()
		{
			this.pb_mute.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_muteoff_nor.bmp"));
			this.pb_mute.Tag = "sub_muteoff";
		}
		public void SetUnmute()
		{
			this.pb_mute.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));
			this.pb_mute.Tag = "sub_muteon";
		}

		/// <summary>
		/// Dispatches on the clicked box's Tag. The message window is looked up on every click;
		/// when it is not found, messages are skipped but the local state still changes.
		/// </summary>
		private void menu_Click(object sender, System.EventArgs e)
		{
			uint uiVol = 0;
			
			IntPtr winHwnd = FindWindow(null, "Chic_Main_MsgWindow");
			
			PictureBox pb = (PictureBox)sender;
			switch(pb.Tag.ToString())
			{
				case "sub_close":
					this.Close();
					break;
				case "sub_quick":
					if(IntPtr.Zero != winHwnd)
					{
						SendMessage(winHwnd, WM_SHOWALL, 0, 0);
					}
					break;
				case "sub_muteon":
					if(winHwnd != IntPtr.Zero)
					{
						SendMessage(winHwnd, WM_MUTE_SET_MUTE, 0, 0);
					}
					this.SetMute();
					break;
				case "sub_muteoff":
					uiVol = SYS_GetVolume();

					// Unmuting is refused while the volume is zero: the button keeps its muted
					// look and no message is sent.
					if(0 == uiVol)
						return;

					if(winHwnd != IntPtr.Zero)
					{
						SendMessage(winHwnd, WM_MUTE_SET_UNMUTE, 0, 0);
					}
					this.SetUnmute();
					break;
				// Both on/off arrows just toggle, so their direction does not matter.
				case "fmt_onoffright":
					this.Set_FMT_Func();
					break;
				case "fmt_onoffleft":
					this.Set_FMT_Func();
					break;
				case "fmt_audioright":
					this.FreqUP();
					break;
				case "fmt_audioleft":
					this.FreqDown();
					break;
				case "fmt_ok":
					this.RunOK();
					break;
			}
		}

		/// <summary>
		/// Does nothing while the transmitter is set off. The value is rounded to one decimal first
		/// so repeated steps do not drift: 95.4 becomes 95.5, and 107.9 steps to 108.0, which wraps
		/// to 87.5. The frequency row is then selected and drawn highlighted over a normal redraw.
		/// </summary>
		private void FreqUP()
		{
			double tmp_freq = System.Math.Round(g_cur_freq, 1);

			if(g_fmt_func == false)
				return;

			g_cur_fmenu = 1;
			g_cur_freq = tmp_freq + 0.1;

			if(g_cur_freq > g_max_freq)
				g_cur_freq = 87.5;

			DrawDefault();

			using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_sel_color, ConvFreq(g_cur_freq));
		}

		/// <summary>
		/// Mirror of FreqUP: 95.4 becomes 95.3, and 87.5 steps to 87.4, which wraps to 107.9.
		/// </summary>
		private void FreqDown()
		{
			double tmp_freq = System.Math.Round(g_cur_freq, 1);
			
			if(g_fmt_func == false)
				return;

			g_cur_fmenu = 1;
			g_cur_freq = tmp_freq - 0.1;

			if(g_cur_freq < g_min_freq)
				g_cur_freq = 107.9;

			DrawDefault();

			using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_sel_color, ConvFreq(g_cur_freq));		
		}

		/// <summary>
		/// Remote key handler. opt 0 steps down and any other value steps up, but on the on/off row
		/// both directions toggle.
		/// </summary>
		public void RunRemoconCMD(int opt)
		{
			if(opt == 0)
			{
				switch(g_cur_fmenu)
				{
					case 0:
						Set_FMT_Func();
						break;
					case 1:
						FreqDown();
						break;
				}
			}
			else
			{
				switch(g_cur_fmenu)
				{
					case 0:
						Set_FMT_Func();
						break;
					case 1:
						FreqUP();
						break;
				}
			}
		}

		/// <summary>
		/// Redraws both boxes normally, then highlights the current row. Row 1 cannot be
		/// highlighted while the transmitter is off. In that case the row falls back to 0 and the
		/// method runs once more, ending in case 0.
		/// </summary>
		public void DrawRemoconCMD()
		{
			DrawDefault();

			Graphics pb_g = null;
			string	 cur_fmtOut = string.Empty;
			
			switch(g_cur_fmenu)
			{
				case 0:
					pb_g			= this.pb_set_fmt_value.CreateGraphics();
					cur_fmtOut		= string.Empty;
					
					if(g_fmt_func == true)
						cur_fmtOut = "ON";
					else
						cur_fmtOut = "OFF";

					DrawFreq(0, pb_g, g_sel_color, cur_fmtOut);
					pb_g.Dispose();
					break;
				case 1:
					if(g_fmt_func == false)
					{
						g_cur_fmenu = 0;
						DrawRemoconCMD();
						return;
					}

					pb_g		= this.pb_set_freq_value.CreateGraphics();
					DrawFreq(1, pb_g, g_sel_color, ConvFreq(g_cur_freq));
					pb_g.Dispose();
					break;
			}
		}

		/// <summary>
		/// Clears any highlight by drawing both boxes in their unhighlighted colours.
		/// </summary>
		private void DrawDefault()
		{
			if(this.g_fmt_func == true)
			{
				using (Graphics g = this.pb_set_fmt_value.CreateGraphics()) DrawFreq(0, g, g_nor_color, "ON");
				using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_nor_color, ConvFreq(g_cur_freq));
			}
			else
			{
				using (Graphics g = this.pb_set_fmt_value.CreateGraphics()) DrawFreq(0, g, g_nor_color, "OFF");
				using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_disable_color, ConvFreq(g_cur_freq));
			}
		}

		/// <summary>
		/// Turning on unmutes the FM output, then sets power 115 and the frequency in hundredths.
		/// Because of the &amp;&amp;, the frequency is sent only if the power call succeeds. The
		/// setting is saved and the message window told only when both succeed. Turning off saves
		/// first, then cuts power, mutes the FM output and updates Chic_Main.
		/// </summary>
		public void RunOK()
		{
			uint fmtState = 0;

			if(this.g_fmt_func == true)
			{
				SYS_WavSetFmtMute(0);
				
				// Round yields the nearest whole hundredth even when the product is not exact in
				// binary: 95.4 gives 9540.
				uint freq   = (uint)System.Convert.ToInt32(System.Math.Round(g_cur_freq*100));
				uint power  = 115;

				if(SYS_FMTxSetPower(power) && SYS_FMTxSetFreq(freq))
				{
					// Saved text always has a decimal point, so 96 is stored as 96.0, following
					// the same rule as ConvFreq.
					string tmpcur_freq = g_cur_freq.ToString();
					if(tmpcur_freq.IndexOf('.') == -1)
						tmpcur_freq = tmpcur_freq + ".0";

					this.g_setinfo.g_setting_info.FMT		 = 1;
					this.g_setinfo.g_setting_info.FMT_freq   = tmpcur_freq;
					this.g_setinfo.WriteConf();

					IntPtr winHwnd = FindWindow(null, "Chic_Main_MsgWindow");
					if(winHwnd != IntPtr.Zero)
					{
						SendMessage(winHwnd, WM_FMT_SET_ON, 1, 0);
					}
				}
				
				// The broadcast state follows the choice, not the result of the hardware calls.
				fmtState = 1;
			}
			else
			{
				this.g_setinfo.g_setting_info.FMT = 0;
				this.g_setinfo.WriteConf();

				SYS_FMTxSetPower(0);
				SYS_WavSetFmtMute(1);

				main.g_fmt = false;
				main.CheckMute();

				IntPtr winHwnd = FindWindow(null, "Chic_Main_MsgWindow");
				if(winHwnd != IntPtr.Zero)
				{
					SendMessage(winHwnd, WM_FMT_SET_ON, 0, 0);
				}

				fmtState = 0;
			}
			
			// PostMessage returns without waiting for receivers, so the dialog closes at once.
			// lParam carries this form's handle.
			PostMessage(HWND_BROADCAST, WM_REMOCON_FMT, fmtState, (uint)this.Handle);
			this.Close();
		}

		private void GetDefaultValue()
		{
			g_uiMonoOut = SYS_WavGetMonoOutMute();
			g_uiLineOut = SYS_WavGetLineOutMute();
		}

		/// <summary>
		/// Formats a frequency with a decimal point always present: 96 gives "96.0", and 95.4 stays
		/// "95.4".
		/// </summary>
		private string ConvFreq(double freq)
		{
			string rtn_val = freq.ToString();
			if(rtn_val.IndexOf('.') == -1)
				rtn_val = rtn_val + ".0";

			return rtn_val;
		}
	
		/// <summary>
		/// Reloads the saved settings, then toggles the on/off state and selects that row.
		/// </summary>
		public void SetRemocFMTValue()
		{
			this.g_setinfo = new SettingInfo();
			
			this.Set_FMT_Func();
		}

		/// <summary>
		/// Remote step up; it does nothing while the transmitter is set off.
		/// </summary>
		public void SetRemocFMTFreq()
		{
			this.FreqUP();
		}

		/// <summary>
		/// Toggles the pending state without touching hardware. It selects row 0, clears highlights
		/// and draws the new state highlighted, then updates the frequency arrows and colour to
		/// match.
		/// </summary>
		private void Set_FMT_Func()
		{
			g_cur_fmenu = 0;
			DrawDefault();

			Graphics pb_g = this.pb_set_fmt_value.CreateGraphics();

			if(g_fmt_func == true)
			{
				DrawFreq(0, pb_g, g_sel_color, "OFF");
				g_fmt_func = false;
			}
			else
			{
				DrawFreq(0, pb_g, g_sel_color, "ON");
				g_fmt_func = true;
			}
			pb_g.Dispose();

			DrawFreqBtn();
		}

		/// <summary>
		/// Shows the pressed image named from the Tag, so fmt_ok loads fmt_ok_sel.bmp. While the
		/// transmitter is off, the frequency arrows are left alone and keep their _non images.
		/// </summary>
		private void menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;

			switch(pb.Tag.ToString())
			{
				case "fmt_audioright":
					if(!g_fmt_func)
						return;
					break;
				case "fmt_audioleft":
					if(!g_fmt_func)
						return;
					break;
			}

			pb.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources."+pb.Tag.ToString()+"_sel.bmp"));		
		}

		/// <summary>
		/// Restores the _nor image named from the Tag; for the mute button this follows whichever
		/// tag it currently holds.
		/// </summary>
		private void menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;

			switch(pb.Tag.ToString())
			{
				case "fmt_audioright":
					if(!g_fmt_func)
						return;
					break;
				case "fmt_audioleft":
					if(!g_fmt_func)
						return;
					break;
			}
			
			pb.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources."+pb.Tag.ToString()+"_nor.bmp"));		
		}

		/// <summary>
		/// Builds the two buffers first, because every DrawFreq call draws into them. Then it loads
		/// the button images and the saved state.
		/// </summary>
		private void FMTDlg_Load(object sender, System.EventArgs e)
		{
		    offFMTValueBmp       = new Bitmap(pb_set_fmt_value.Width, pb_set_fmt_value.Height);
			offFMTValueDC        = Graphics.FromImage(offFMTValueBmp);

		    offFMTFreqBmp = new Bitmap(pb_set_freq_value.Width, pb_set_freq_value.Height);
		    offFMTFreqDC  = Graphics.FromImage(offFMTFreqBmp);


			this.pb_quick.Image        = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_quick_nor.bmp"));		
			this.pb_mute.Image         = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));		
			this.pb_exit.Image         = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_close_nor.bmp"));		
			this.pb_ok.Image           = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_ok_nor.bmp"));

			this.pb_set_fmt_left.Image   = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_onoffleft_nor.bmp"));	
			this.pb_set_fmt_right.Image  = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_onoffright_nor.bmp"));
			this.pb_set_fmt_value.Image  = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_onoffcen.bmp"));
			// The saved state and frequency are what the dialog starts from; the arrows and the
			// frequency are drawn to match.
			g_fmt_func = g_setinfo.g_setting_info.FMT == 1;
			g_cur_freq = System.Convert.ToDouble(g_setinfo.g_setting_info.FMT_freq);
			DrawFreqBtn();
		
			this.pb_set_freq_value.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_audiocen.bmp"));

			// Matches the mute button to the system mute state.
			CheckMute();
		}

		/// <summary>
		/// Shows the frequency arrows enabled (_nor) or dimmed (_non) by the pending state, and
		/// redraws the frequency in the matching colour.
		/// </summary>
		private void DrawFreqBtn()
		{
			if(g_fmt_func == true)
			{
				this.pb_set_freq_left.Image  = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_audioleft_nor.bmp"));
				this.pb_set_freq_right.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_audioright_nor.bmp"));

				using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_nor_color, ConvFreq(g_cur_freq));
			}
			else
			{
				this.pb_set_freq_left.Image  = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_audioleft_non.bmp"));
				this.pb_set_freq_right.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.fmt_audioright_non.bmp"));
				using (Graphics g = this.pb_set_freq_value.CreateGraphics()) DrawFreq(1, g, g_disable_color, ConvFreq(g_cur_freq));
			}
		}

		/// <summary>
		/// A system mute flag of 1 gives the muted look and tag sub_muteoff; any other value gives
		/// tag sub_muteon.
		/// </summary>
		private void CheckMute()
		{
			if( SYS_GetAudioMute() == 1 )
			{
				this.pb_mute.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_muteoff_nor.bmp"));
				this.pb_mute.Tag = "sub_muteoff";
			}
			else
			{
				this.pb_mute.Image = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));
				this.pb_mute.Tag = "sub_muteon";
			}
		}

		/// <summary>
		/// Renders one value box: opt 0 is the ON/OFF box and any other value is the frequency box.
		/// Each call repaints that box's buffer from its background bitmap, draws the text and
		/// copies the buffer to g, so it serves both paint events and CreateGraphics. Both boxes
		/// are 213x71, so the frequency box's size fits either text area.
		/// </summary>
		private void DrawFreq(int opt, Graphics g, Color color, string content)
		{
			PictureBox pb = this.pb_set_freq_value;
			Bitmap bmp;
			Graphics dc;

			string bg_res = null;
			if(opt == 0)
			{
				bg_res = "Chic_Main.Resources.fmt_onoffcen.bmp";
				dc     = this.offFMTValueDC;
				bmp    = offFMTValueBmp;
			}
			else
			{
				bg_res = "Chic_Main.Resources.fmt_audiocen.bmp";
				dc     = this.offFMTFreqDC;
				bmp    = offFMTFreqBmp;

				// Empty frequency text falls back to 95.4. The text is then parsed back into
				// g_cur_freq, so the stored value matches what is shown.
				if(content == null || content == "")
					content = "95.4";

				g_cur_freq = System.Convert.ToDouble(content);
			}
			
			using (Bitmap bg = new Bitmap(this.GetType().Assembly.GetManifestResourceStream(bg_res))) dc.DrawImage(bg, 0, 0);

			LogFont lf = new LogFont();

			lf.FaceName			= "Arial";
			lf.ClipPrecision	= LogFontClipPrecision.Stroke;
			lf.Weight			= LogFontWeight.ExtraBold;
			lf.Height			= 29;
			lf.Quality			= LogFontQuality.AntiAliased;

			// Black text drawn one pixel off in each diagonal direction, then the coloured text
			// centred over it, gives the characters a dark outline.
			Rectangle stringRect = new Rectangle(-1, -1, pb.Width, pb.Height);
			Rectangle stringRect1 = new Rectangle(1, -1, pb.Width, pb.Height);
			Rectangle stringRect2 = new Rectangle(-1, 1, pb.Width, pb.Height);
			Rectangle stringRect3 = new Rectangle(1, 1, pb.Width, pb.Height);

			Rectangle stringRect4 = new Rectangle(0, 0, pb.Width, pb.Height);

			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;

			using (Font font = lf.ToFont())
			using (SolidBrush black = new SolidBrush(Color.Black))
			using (SolidBrush brush = new SolidBrush(color))
			{
				dc.DrawString(content, font, black, stringRect, fmt);
				dc.DrawString(content, font, black, stringRect1, fmt);
				dc.DrawString(content, font, black, stringRect2, fmt);
				dc.DrawString(content, font, black, stringRect3, fmt);

				dc.DrawString(content, font, brush, stringRect4, fmt);
			}

			g.DrawImage(bmp, 0, 0);
		}

		/// <summary>
		/// Sends WM_QUICK_FORM with wParam 1 to the message window, then disposes the message
		/// window created in the constructor.
		/// </summary>
		private void FMTDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			IntPtr winHwnd = FindWindow(null, "Chic_Main_MsgWindow");
			if(winHwnd != IntPtr.Zero)
			{
				SendMessage(winHwnd, WM_QUICK_FORM, 1, 0);
			}
			msg.Dispose(); 
		}

		private void pb_set_freq_value_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
			// The frequency is drawn grey while the transmitter is set off.
			Color color;
			if( g_fmt_func == true )
				color = g_nor_color;
			else
				color = g_disable_color;

			// Draws the current frequency, which the user may have stepped since it was loaded.
			DrawFreq(1, g, color, ConvFreq(g_cur_freq));
		}

		private void FMTDlg_Activated(object sender, System.EventArgs e)
		{
			// Reloads the settings each time the dialog becomes active, so RunOK writes them back
			// with the other tools' changes kept.
			this.g_setinfo = new SettingInfo();
			// Also picks up any change in the system mute state.
			CheckMute();
		}

		private void pb_set_fmt_value_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
			string fmt_val = null;
			// The box shows the state the dialog holds, which Load read from the saved setting and
			// the user may since have toggled; the frequency arrows are redrawn to match.
			if( g_fmt_func == true )
			{
				fmt_val = "ON";
			}
			else
			{
				fmt_val = "OFF";
			}
			
			DrawFreqBtn();
			// The box is drawn in the normal colour, so a repaint replaces any highlight on this
			// row.
			DrawFreq(0, g, g_nor_color, fmt_val);
		}
	}
}
