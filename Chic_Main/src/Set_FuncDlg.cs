/*
 * Runs a full-screen 800x480 settings dialog that sets speaker volume, LCD backlight brightness,
 * audio mute and which program the shell starts, either by touch or through public remote-control
 * methods. Load reads the current volume from the wave device, opens the backlight driver, takes
 * brightness from the saved settings, and then draws the bars and buttons. The touch handlers and
 * the remote methods share g_vol_level, g_br_level and the SettingInfo object. Changes go to the
 * wave device, the backlight driver, the "Chic_Main_MsgWindow" window by SendMessage, and every
 * top-level window by PostMessage. Start-shell choices and brightness are saved through
 * SettingInfo.WriteConf, and Closing releases the driver handle that Load opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Chic_Main
{
	/// <summary>
	/// Every button loads its images by its Tag: menu_MouseDown and menu_MouseUp build
	/// "Chic_Main.Resources." + Tag + "_sel.bmp" or "_nor.bmp". A Tag must therefore match the
	/// names of embedded bitmaps, or the Bitmap constructor gets no stream and those handlers fail.
	/// </summary>
	public class Set_FuncDlg : System.Windows.Forms.Form
	{
		#region User variables..
		
		// BackLight Control Function
		internal const int INVALID_HANDLE_VALUE = -1;
		internal const uint OPEN_EXISTING = 3;
		internal const uint GENERIC_READ = 0x80000000;
		internal const uint GENERIC_WRITE = 0x40000000;

		internal const uint METHOD_BUFFERED = 0;	// (0x00000000)
		internal const uint FILE_WRITE_ACCESS = 2;	// (0x00000002)
		internal const uint FILE_DEVICE_VIDEO = 0x00000023;	// (35)  // video device
		internal const uint FILE_DEVICE_UNKNOWN = 0x00000022;				 
		internal const uint FILE_ANY_ACCESS = 0;
		private const uint LMEM_FIXED = 0x0000;
        private const uint LMEM_ZEROINIT	= 0x0040;		// (0x0040)
		/// <summary>
		/// LPTR asks LocalAlloc for a fixed, zero-filled block, so the pointer it returns can go
		/// straight to DeviceIoControl without locking.
		/// </summary>
		private const uint LPTR = (LMEM_FIXED | LMEM_ZEROINIT);

		[ DllImport( "coredll.dll" ) ]
		internal static extern IntPtr LocalAlloc( uint uFlags, uint uBytes );
		[ DllImport( "coredll.dll" ) ]
		internal static extern IntPtr LocalFree( IntPtr hMem );

		[ DllImport("coredll.dll", SetLastError = true ) ]
		private static extern IntPtr CreateFile( string lpFileName, uint dwDesiredAccess, 
			uint dwShareMode, IntPtr lpSecurityAttributes, 
			uint dwCreationDisposition, uint dwFlagsAndAttributes, 
			IntPtr hTemplateFile ); 
		[ DllImport("coredll.dll", SetLastError = true ) ]
		private static extern bool CloseHandle( IntPtr hObject );

		[DllImport( "coredll.dll", SetLastError = true )]
		public static extern int DeviceIoControl( IntPtr hDevice, uint dwIoControlCode,
				  IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize,
				  ref uint lpBytesReturned, IntPtr lpOverlapped );
		// -----------------------------------

		//volume control function
		[DllImport("coredll.dll")]
		protected static extern int waveOutGetVolume(
			IntPtr hwo,
			ref uint pdwVolume);
		[DllImport("coredll.dll")]
		protected static extern int waveOutSetVolume(
			IntPtr hwo,
			uint dwVolume);
		[DllImport("SysCtrl.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern uint SYS_GetBrightness();
		//set BrightScale Function
		[DllImport("SysCtrl.dll",CharSet=CharSet.Auto, SetLastError=true)]
		private static extern bool SYS_SetBrightness(uint uiBrightness);

        // FindWindow
        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        // SendMessage
        [DllImport("coredll.dll")]
        public static extern int SendMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);

        // SYS_GetAudioMute
        [DllImport("SysCtrl.dll", CharSet=CharSet.Auto, SetLastError=true)]
        private static extern uint SYS_GetAudioMute();

        /// <summary>
        /// Message window that is handed this dialog for remote control; it is created in the
        /// constructor and disposed in Closing.
        /// </summary>
        MsgWindow msg = null;
		Assembly asm = Assembly.GetExecutingAssembly();
		PictureBox[] g_startmenu = new PictureBox[4];
        public SettingInfo g_setinfo = null;
		/// <summary>
		/// Row the remote control acts on: 0 is volume, 1 is brightness and 2 is the start menu. It
		/// is set from outside; DrawRemoconCMD highlights nothing and RunRemoconCMD does nothing
		/// for any other value.
		/// </summary>
		public int	g_cur_fmenu = 0;
		private System.Media.SoundPlayer g_sound = new System.Media.SoundPlayer("\\windows\\startup.wav");
        /// <summary>
        /// Volume step from 0 to 10. ContVal turns it into the device value and SetVolScrollPos
        /// into the bar width. The 8 holds only until GetVolume reads the device.
        /// </summary>
        private int g_vol_level = 8;
		/// <summary>
		/// Brightness kept as one of 0, 10, 20, 30, 40, 50, 60, 65, 70, 75 or 80. It falls when
		/// brightness up is pressed, and the bar widens as it falls.
		/// </summary>
		private int g_br_level  = 70;
		/// <summary>
		/// True when SysCtrl reported mute at the last CheckMute call; SetMute and SetUnmute change
		/// only the button, not this flag.
		/// </summary>
		private bool g_mute = false;
		/// <summary>
		/// Directory of the running module, used to build the Chic_TDMBPlayer.exe and Chic_Main.exe
		/// start-shell paths.
		/// </summary>
		private string g_destination = null;
		const int WM_USER = 1024;
		/// <summary>
		/// Backlight driver handle: opened by GetBRDriver during Load, used by SetBrightness, and
		/// closed in Closing.
		/// </summary>
		IntPtr hDrv;
        internal uint access = GENERIC_READ | GENERIC_WRITE;

        /// <summary>
        /// Handle 0xFFFF addresses every top-level window, so SetVolUP and SetVolDown reach all of
        /// them with one PostMessage.
        /// </summary>
        IntPtr HWND_BROADCAST = new IntPtr( 0xffff );
        [DllImport("coredll.dll", EntryPoint="PostMessage")]
        public static extern int PostMessage(IntPtr hwnd, int msg, int wParam, int lParam);
        const int WM_KEYDOWN = 0x100;
        const int VK_VOLUME_UP = 0xaf;
        const int VK_VOLUME_DOWN = 0xae;

		#endregion
		private System.Windows.Forms.PictureBox pb_bg;
		private System.Windows.Forms.PictureBox pb_startmenu;
		private System.Windows.Forms.PictureBox pb_navi;
		private System.Windows.Forms.PictureBox pb_digital;
		private System.Windows.Forms.PictureBox pb_trip;
		private System.Windows.Forms.PictureBox pb_mainmenu;
		private System.Windows.Forms.PictureBox pb_vol_title;
		private System.Windows.Forms.PictureBox pb_br_title;
		private System.Windows.Forms.PictureBox pb_vol_down;
		private System.Windows.Forms.PictureBox pb_vol_up;
		private System.Windows.Forms.PictureBox pb_br_down;
		private System.Windows.Forms.PictureBox pb_br_up;
		private System.Windows.Forms.PictureBox pb_vol_level_bg;
		private System.Windows.Forms.PictureBox pb_br_level_bg;
		private System.Windows.Forms.PictureBox pb_vol_level;
		private System.Windows.Forms.PictureBox pb_br_level;
		private System.Windows.Forms.PictureBox pb_quick;
		private System.Windows.Forms.PictureBox pb_mute;
		private System.Windows.Forms.PictureBox pb_exit;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The MsgWindow is made before InitializeComponent. g_destination is the first module's
		/// full path with its file name removed.
		/// </summary>
		public Set_FuncDlg()
		{
			// To start MsgWindow for Remote Control
			msg = new MsgWindow( this );

			g_setinfo = new SettingInfo();
			g_destination = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			InitializeComponent();
		}
		#region Remocon Control
		//IR Remocon Control Handler externally..
		public void DrawRemoconCMD()
		{
			DrawDefault();
			switch( g_cur_fmenu )
			{
				case 0:
					pb_vol_title.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_voltitle_sel.bmp" ) );
					break;
				case 1:
					pb_br_title.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_brititle_sel.bmp" ) );
					break;
				case 2:
					pb_startmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_startmenu_sel.bmp" ) );
					break;
			}
		}
        /// <summary>
        /// Turns StartShellFlag into StartShellPath and saves it; this is the remote path used by
        /// RunRemoconCMD. For trip, CheckTrip picks the executable. When it finds none, an info
        /// dialog is shown and the method returns before WriteConf, so the caller's new flag stays
        /// only in memory. A flag outside 1 to 4 leaves the path as it was but still writes the
        /// settings.
        /// </summary>
        private void SetShellPath()
        {
            switch( g_setinfo.g_setting_info.StartShellFlag )
            {
                case 1://navi
                    g_setinfo.g_setting_info.StartShellPath = g_setinfo.g_setting_info.pathNavi;
                    break;
                case 2://tdmb
                    g_setinfo.g_setting_info.StartShellPath = g_destination + @"\Chic_TDMBPlayer.exe";
                    break;
                case 3://trip
                    string tripPath=null;
                    switch( CheckTrip() )
                    {
                        case 0://not Exist
                            InfoDlg infoDlg=new InfoDlg(4,null);
                            infoDlg.Show();
                            return;
                        case 1://Trip_select.exe
                            tripPath = g_setinfo.g_setting_info.SDpath + @"\trip\Trip_select.exe";
                            break;
                        case 2://TripExec.exe
                            tripPath = g_setinfo.g_setting_info.SDpath + @"\trip\TripExec.exe";
                            break;
                    }
                    g_setinfo.g_setting_info.StartShellPath = tripPath;
                    break;
                case 4://Mainmenu
                    g_setinfo.g_setting_info.StartShellPath = g_destination + @"\Chic_Main.exe";
                    break;
            }
            g_setinfo.WriteConf();
        }
		/// <summary>
		/// opt 0 steps the selected row down and any other value steps it up. On the start-menu row
		/// the flag wraps within 1 to 4: going down from 1 gives 0, which is reset to 4, and going
		/// up from 4 gives 5, which is reset to 1. RestoreMenu redraws the check marks before
		/// SetShellPath runs, so the new choice shows even when SetShellPath returns early.
		/// </summary>
		public void RunRemoconCMD(int opt)
		{
			if( opt == 0 ) // Postion Down
			{
				switch( g_cur_fmenu )
				{
					case 0:
						SetVolDown();
						break;
					case 1:
						SetBRDown();
						break;
					case 2:
						//set Startshell to next Menu;
                        g_setinfo.g_setting_info.StartShellFlag--;
						if( g_setinfo.g_setting_info.StartShellFlag < 1 )
						{
							g_setinfo.g_setting_info.StartShellFlag = 4;
						}
						RestoreMenu();
                        SetShellPath();
						break;
				}
			}
			else // Volume Up
			{
				switch( g_cur_fmenu )
				{
					case 0:
						SetVolUP();
						break;
					case 1:
						SetBRUP();
						break;
					case 2:
						g_setinfo.g_setting_info.StartShellFlag++;
						if( g_setinfo.g_setting_info.StartShellFlag > 4 )
						{
							g_setinfo.g_setting_info.StartShellFlag = 1;
						}
						RestoreMenu();
                        SetShellPath();
                        break;
				}
			}
		}
		#endregion
		
		#region Initial Drawing
		/// <summary>
		/// Resets the three row titles to their normal images; DrawRemoconCMD relies on this to
		/// clear the previous highlight before drawing a new one.
		/// </summary>
		private void DrawDefault()
		{			
			pb_vol_title.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_voltitle_nor.bmp" ) );
			pb_br_title.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_brititle_nor.bmp" ) );
			pb_startmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_startmenu_nor.bmp" ) );
		}

		/// <summary>
		/// Loads the fixed button images, then draws the titles and the start-menu check marks.
		/// Next it reads the volume, opens the driver, sizes the brightness bar and reads mute, in
		/// that order. If GetBRDriver throws, the brightness bar and the mute state are never set
		/// up.
		/// </summary>
		private void Set_FuncDlg_Load(object sender, System.EventArgs e)
		{
			pb_quick.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.sub_quick_nor.bmp" ) );
			pb_mute.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.sub_muteon_nor.bmp" ) );
			pb_exit.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.sub_close_nor.bmp" ) );

			pb_vol_down.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_vol_down_nor.bmp" ) );
			pb_vol_up.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_vol_up_nor.bmp" ) );
			
			pb_br_down.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_br_down_nor.bmp" ) );
			pb_br_up.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_br_up_nor.bmp" ) );

			DrawDefault();
			RestoreMenu();

			g_startmenu[0] = pb_navi;
			g_startmenu[1] = pb_digital;
			g_startmenu[2] = pb_trip;
			g_startmenu[3] = pb_mainmenu;

			GetVolume();			
			GetBRDriver();	
			GetSysBrightness();
			CheckMute();
		}

		/// <summary>
		/// Reads the system mute state and makes the mute button and g_mute agree with it. When
		/// muted, the button carries "sub_muteoff", so its next click unmutes.
		/// </summary>
		private void CheckMute()
		{
			if(SYS_GetAudioMute() == 1)
			{
				pb_mute.Image = new Bitmap( asm.GetManifestResourceStream( "Chic_Main.Resources.sub_muteoff_nor.bmp" ) );
				pb_mute.Tag = "sub_muteoff";
				g_mute = true;
			}
			else
			{
				pb_mute.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.sub_muteon_nor.bmp" ) );
				pb_mute.Tag = "sub_muteon";
				g_mute = false;
			}
		}
		#endregion

		#region LCD Brightness Control
		/// <summary>
		/// Opens "BKL1:" for reading and writing with no sharing and keeps the handle in hDrv. A
		/// failed open returns −1, and the method then throws.
		/// </summary>
		private void GetBRDriver()
		{
			string sCE_deviceName = "BKL1:";
			
			hDrv = CreateFile( sCE_deviceName, access, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero );             
			if ( hDrv.ToInt32() == INVALID_HANDLE_VALUE )
			{
				throw new Exception ("Can't open Backlight Driver");
			}
		}
		#endregion

		#region Mute Handler
		/// <summary>
		/// Swaps the mute button to its unmute image and Tag; nothing is sent and g_mute is left as
		/// it is.
		/// </summary>
		public void SetMute()
		{
			pb_mute.Image = new Bitmap( asm.GetManifestResourceStream( "Chic_Main.Resources.sub_muteoff_nor.bmp" ) );
			pb_mute.Tag = "sub_muteoff";
		}
		/// <summary>
		/// Swaps the mute button back to its mute image and Tag, again without sending anything.
		/// </summary>
		public void SetUnmute()
		{
			pb_mute.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.sub_muteon_nor.bmp" ) );
			pb_mute.Tag = "sub_muteon";
		}
		/// <summary>
		/// Stores a level given from outside as the saved brightness and redraws the bar.
		/// GetSysBrightness rounds the level, so 57 shows as 50. Nothing is sent to the driver or
		/// written to the file here.
		/// </summary>
		public void RSetBR(int br_level)
		{
			g_setinfo.g_setting_info.Brightness = br_level;
			GetSysBrightness();
			SetBRScrollPos();
		}
		#endregion

		#region Brightness Control Memu
		/// <summary>
		/// Lowers g_br_level by 5 between 80 and 60 and by 10 below 60, stopping at 0. From 80, six
		/// presses give 75, 70, 65, 60, 50 and 40. Each change goes to the driver and the settings
		/// file through SetBrightness.
		/// </summary>
		public void SetBRUP()
		{
			if( g_br_level <= 0 )
			{
				return;
			}
			else
			{
				switch (g_br_level)
				{
					case 80: g_br_level = 75;
							break;
					case 75: g_br_level = 70;
							break;
					case 70: g_br_level = 65;
							break;
					case 65: g_br_level = 60;
							break;
					default : g_br_level -= 10;
							break;
				}

				SetBrightness();				
			}
		}
		/// <summary>
		/// Raises g_br_level by 10 up to 60 and by 5 from 60 to 80, and does nothing at 80 or
		/// above. From 50, five presses give 60, 65, 70, 75 and 80.
		/// </summary>
		public void SetBRDown()
		{
			if( g_br_level >= 80 )
			{
				return;
			}
			else
			{
				switch (g_br_level)
				{
					case 60: g_br_level = 65;
						break;
					case 65: g_br_level = 70;
						break;
					case 70: g_br_level = 75;
						break;
					case 75: g_br_level = 80;
						break;
					default : g_br_level += 10;
						break;
				}

				SetBrightness();				
			}
		}
		#endregion

		#region MenuClick_Related Handler
		/// <summary>
		/// Dispatches on the sender's Tag and looks up the main message window on every click.
		/// Mute, unmute and quick-menu requests are sent only if that window exists, but the mute
		/// button image switches either way. Unmute is refused while the volume step is 0, so the
		/// button stays on "sub_muteoff".
		/// </summary>
		private void menu_Click(object sender, System.EventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			IntPtr hwnd = FindWindow( null, "Chic_Main_MsgWindow" );

			switch( pb.Tag.ToString() )
			{
				case "sub_close":
					Close();
					break;
				case "sub_muteon":
					// Forced mute on
					if( hwnd != IntPtr.Zero )
						SendMessage(hwnd, (int)MsgWindow.Msg.WM_MUTE_CMD, 0, 0);					
					SetMute();
					break;
				case "sub_muteoff":
					// Forced mute off		 			
					if( g_vol_level == 0 )
						return;
					
					if( hwnd != IntPtr.Zero )
						SendMessage(hwnd, (int)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
					
					SetUnmute();
					break;
				case "function_vol_up":
					SetVolUP();
					break;
				case "function_vol_down":
					SetVolDown();
					break;
				case "function_br_up":
					SetBRUP();
					break;
				case "function_br_down":
					SetBRDown();
					break;
				case "sub_quick":
					if( hwnd != IntPtr.Zero )
						SendMessage(hwnd, (int)MsgWindow.Msg.WM_QUICK_MENU_CMD, 0, 0);
					break;
			}
		}
				
		/// <summary>
		/// Refreshes g_mute first, so the unmute decision uses the current system state. At step 10
		/// the level stays and only a muted system is unmuted. Otherwise the step rises and is
		/// applied. Going from 0 to 1 always sends unmute, because RSetVolDown mutes on reaching 0;
		/// higher steps unmute only when muted. This method does not broadcast.
		/// </summary>
		public void RSetVolUP()
		{
			CheckMute();
			IntPtr hwnd = FindWindow( null, "Chic_Main_MsgWindow" );
			if ( g_vol_level >= 10 )
			{
				if( g_mute )
				{
					SendMessage(hwnd, (int)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
				}
			}
			else 
			{
				g_vol_level++;
				SetVolume();
				if( g_vol_level == 1 )
				{
					SendMessage(hwnd, (int)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
				}
				else
				{
					if( g_mute )
					{
						SendMessage(hwnd, (int)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing at step 0. Reaching 0 sends mute and shows the unmute button. Any higher
		/// step rereads the mute state and unmutes if the system was muted, so lowering the volume
		/// also ends mute.
		/// </summary>
		public void RSetVolDown()
		{
			if( g_vol_level <= 0 )
			{
				return;
			}
			else 
			{
				g_vol_level--;
				SetVolume();

				IntPtr hwnd = FindWindow( null, "Chic_Main_MsgWindow" );
				if( g_vol_level == 0 ) 
				{
					SendMessage(hwnd, (int)MsgWindow.Msg.WM_MUTE_CMD, 0, 0);
					SetMute();
				}
				else
				{
					CheckMute();

					if( g_mute )
					{
						SendMessage(hwnd, (int)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
					}
				}
			}
		}
		/// <summary>
		/// Applies the step through RSetVolUP, then posts the inter_comm volume-up message to every
		/// top-level window with this form's handle as wParam.
		/// </summary>
		private void SetVolUP()
		{
			RSetVolUP();
			PostMessage(HWND_BROADCAST, inter_comm.MSG_INTER_SETTING_VOLUMEUP, Handle.ToInt32(), 0);
		}
		/// <summary>
		/// Mirror of SetVolUP: applies the step through RSetVolDown, then broadcasts the
		/// volume-down message.
		/// </summary>
		private void SetVolDown()
		{
			RSetVolDown();
			PostMessage(HWND_BROADCAST, inter_comm.MSG_INTER_SETTING_VOLUMEDOWN, Handle.ToInt32(), 0);
		}
		#endregion

		#region Menu OnMove Handler
		/// <summary>
		/// Shows the pressed image. pb_mute's Tag follows the mute state, so it presses with the
		/// image that matches its current action.
		/// </summary>
		private void menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			pb.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources." + pb.Tag.ToString() + "_sel.bmp" ) );
		}

		private void menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			pb.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources." + pb.Tag.ToString() + "_nor.bmp" ) );
		}
		#endregion

		#region Volume and Brightness Control

		/// <summary>
		/// Packs an I/O control code: device type in bits 16 and up, access in bits 14–15, function
		/// in bits 2–13 and method in bits 0–1. For SetBrightness, type 0x22, function 2700, method
		/// 0 and access 0 give 0x220000 | (2700 &lt;&lt; 2) = 0x220000 | 0x2A30 = 0x222A30.
		/// </summary>
		public static uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
		{
			return ( (DeviceType << 16) | (Access << 14) | (Function << 2) | Method );
		}

		/// <summary>
		/// Takes the saved brightness and rounds it down to a multiple of 10 unless it is 65 or 75,
		/// so 63 becomes 60 and 77 becomes 70. It then sizes the bar; the driver is not read.
		/// </summary>
		private void GetSysBrightness()
		{
			g_br_level = g_setinfo.g_setting_info.Brightness;
			if ( (g_br_level != 75) && (g_br_level != 65) && ((g_br_level % 10) != 0) )
			{	
				g_br_level = g_br_level / 10 * 10;
			}

			SetBRScrollPos();
		}

		/// <summary>
		/// Reads the wave-out volume with handle zero and maps the left channel back to a step. On
		/// a nonzero result the step is kept, and the bar is redrawn in either case.
		/// </summary>
		private void GetVolume()
		{
			uint volume = 0;

			int ret = waveOutGetVolume(IntPtr.Zero, ref volume);

			if( ret == 0 )
			{
				// The low word is the left channel, which SetVolume sets to the level times 6553 as
				// the right. A value matching no case leaves g_vol_level as it was, which is 8 on
				// first load.
				switch(volume & 0xFFFF)
				{
					case 0: g_vol_level = 0;
						break;
					case 6553 : g_vol_level = 1;
						break;
					case 13106: g_vol_level = 2;
						break;
					case 19659: g_vol_level = 3;
						break;
					case 26212: g_vol_level = 4;
						break;
					case 32765: g_vol_level = 5;
						break;
					case 39318: g_vol_level = 6;
						break;
					case 45871: g_vol_level = 7;
						break;
					case 52424: g_vol_level = 8;
						break;
					case 58977: g_vol_level = 9;
						break;
					case 65530: g_vol_level = 10;
						break;
				}
			}
			SetVolScrollPos();
		}

		/// <summary>
		/// Builds the waveOutSetVolume value with both 16-bit channels set to step × 6553, which
		/// equals step × 6553 × 65537. Step 5 puts 32765 in each half: 32765 × 65537 = 2147319805.
		/// Steps outside 0 to 10 give 0.
		/// </summary>
		private uint ContVal()
		{
			uint speakerVolumeValue = 0;
			
			switch( g_vol_level )
			{
				case 0:
					speakerVolumeValue = 0;
					break;
				case 1:
					speakerVolumeValue = 429463961;
					break;
				case 2:
					speakerVolumeValue = 858927922;
					break;
				case 3:
					speakerVolumeValue = 1288391883;
					break;
				case 4: 
					speakerVolumeValue = 1717855844;
					break;
				case 5: 
					speakerVolumeValue = 2147319805;
					break;
				case 6: 
					speakerVolumeValue = 2576783766;
					break;
				case 7: 
					speakerVolumeValue = 3006247727;
					break;
				case 8: 
					speakerVolumeValue = 3435711688;
					break;
				case 9: 
					speakerVolumeValue = 3865175649;
					break;
				case 10: 
					speakerVolumeValue = 4294639610;
					break;
			}
			return speakerVolumeValue;
		}
		private void SetVolume()
		{
			waveOutSetVolume( IntPtr.Zero, ContVal() );
			SetVolScrollPos();
		}
				
		/// <summary>
		/// Puts the level in the first byte of a zero-filled 4-byte native buffer and passes it to
		/// the backlight driver with control code 0x222A30, then frees the buffer. It then rereads
		/// the settings file before setting Brightness and writing, so the write keeps whatever
		/// ReadConf loaded for the other fields.
		/// </summary>
		private void SetBrightness()
		{
			Byte[] temp_val = new Byte[4];
			temp_val[0] = Convert.ToByte(g_br_level); 

			// Alloc & Copy
			IntPtr pInBuf = LocalAlloc(LPTR, (uint)temp_val.Length);
			System.Runtime.InteropServices.Marshal.Copy( temp_val, 0, pInBuf, temp_val.Length );

			uint IOControl=CTL_CODE( FILE_DEVICE_UNKNOWN, 2700, METHOD_BUFFERED, FILE_ANY_ACCESS );
            uint BytesReturned=0;
              
			DeviceIoControl(hDrv, IOControl, pInBuf, (uint)temp_val.Length, IntPtr.Zero, 0, ref BytesReturned, IntPtr.Zero);

			// Free
			LocalFree(pInBuf);
            
			SetBRScrollPos();

            // Save setting info
			g_setinfo.ReadConf();
			g_setinfo.g_setting_info.Brightness = g_br_level;
			g_setinfo.WriteConf();
		}
		#endregion
		#region Set Volume&Brightness Level for Remote-control
		/// <summary>
		/// Changes only the displayed step, leaving the device alone. opt 1 raises it and opt 0
		/// lowers it, both within 0 to 10; any other opt rereads the device through GetVolume.
		/// </summary>
		public void SetRVolScrollPos( int opt )
		{
			if( opt == 1 )
			{
				if( g_vol_level >= 10 )
				{
					return;
				}
				g_vol_level++;
			}
			else if( opt == 0 )
			{
				if( g_vol_level <= 0 )
				{
					return;
				}
				g_vol_level--;
			}
			else
			{
				GetVolume();
			}
			SetVolScrollPos();
		}
		/// <summary>
		/// The bar is 50 pixels wide at step 1, plus 34 for each further step, and step 10 fills
		/// the 373-pixel background. Step 9 gives 50 + 8 × 34 = 322 and step 0 gives 16. Narrowing
		/// the picture box cuts the bar image off at its right edge.
		/// </summary>
		private void SetVolScrollPos()
		{
			switch( g_vol_level )
			{
				case 1:
					pb_vol_level.Width = 50;
					break;
				case 10:
					pb_vol_level.Width = pb_vol_level_bg.Width;
					break;
				default :
					pb_vol_level.Width = ( 50 + ( g_vol_level - 1 ) * 34 );
					break;
			}
		}

		/// <summary>
		/// Width grows as g_br_level falls: 80 gives 0, 75 gives 50, 70 gives 84 and 65 gives 118.
		/// Values on the 10-step grid use 50 + ((100 − level)/10 − 1) × 34, so 60 gives 152 and 10
		/// gives 322, while 0 fills the background.
		/// </summary>
		private void SetBRScrollPos()
		{
			switch( g_br_level )
			{
				case 80:
					pb_br_level.Width = 0; 
					break;
				case 75:
					pb_br_level.Width = 50; 
					break;
				case 70:
					pb_br_level.Width = 84; 
					break;
				case 65:
					pb_br_level.Width = 118;
					break;
				case 0:
					pb_br_level.Width = pb_br_level_bg.Width;
					break;
				default :
					pb_br_level.Width = ( 50 + ( ((100-g_br_level)/10 - 1 ) * 34 ) );
					break;
			}
		}
		#endregion

		#region Start up Menu Handler
		/// <summary>
		/// Draws all four start buttons from StartShellFlag with only the chosen one checked. Any
		/// flag outside 1 to 3 shows main menu checked, the same as 4.
		/// </summary>
		private void RestoreMenu()
		{
			switch( g_setinfo.g_setting_info.StartShellFlag  )
			{
				case 1:
					pb_navi.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_navi_check.bmp" ) );
					pb_digital.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_digital_nor.bmp" ) );
					pb_trip.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_trip_nor.bmp" ) );
					pb_mainmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_mainmenu_nor.bmp" ) );
					break;
				case 2:
					pb_navi.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_navi_nor.bmp" ) );
					pb_digital.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_digital_check.bmp" ) );
					pb_trip.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_trip_nor.bmp" ) );
					pb_mainmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_mainmenu_nor.bmp" ) );
					break;
				case 3:
					pb_navi.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_navi_nor.bmp" ) );
					pb_digital.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_digital_nor.bmp" ) );
					pb_trip.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_trip_check.bmp" ) );
					pb_mainmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_mainmenu_nor.bmp" ) );
					break;
				case 4:
					pb_navi.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_navi_nor.bmp" ) );
					pb_digital.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_digital_nor.bmp" ) );
					pb_trip.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_trip_nor.bmp" ) );
					pb_mainmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_mainmenu_check.bmp" ) );
					break;
				default :
					pb_navi.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_navi_nor.bmp" ) );
					pb_digital.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_digital_nor.bmp" ) );
					pb_trip.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_trip_nor.bmp" ) );
					pb_mainmenu.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.function_mainmenu_check.bmp" ) );
					break;
			}
		}
		/// <summary>
		/// Shows the pressed image of a start button. Releasing it redraws all four from the
		/// current flag, which brings the check mark back.
		/// </summary>
		private void start_menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			pb.Image = new Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources." + pb.Tag.ToString() + "_sel.bmp" ) );
		}

		private void start_menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RestoreMenu();
		}

		/// <summary>
		/// Sets both the flag and the path for the tapped button, then saves them. For trip, a
		/// missing program shows the info dialog and returns before anything changes or is written.
		/// </summary>
		private void start_menu_Click(object sender, System.EventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			string tripPath=null;
            InfoDlg infoDlg;

			switch( pb.Tag.ToString() )
			{
				case "function_navi":
                    g_setinfo.g_setting_info.StartShellFlag = 1;//navi
					g_setinfo.g_setting_info.StartShellPath = g_setinfo.g_setting_info.pathNavi;
					break;
				case "function_digital":
                    g_setinfo.g_setting_info.StartShellFlag = 2;//tdmb
					g_setinfo.g_setting_info.StartShellPath = g_destination + @"\Chic_TDMBPlayer.exe";
					break;
				case "function_trip":
                    switch( CheckTrip() )
                    {
                        case 0://not Exist
                            infoDlg=new InfoDlg(4,null);
                            infoDlg.Show();
                            return;
                        case 1://Trip_select.exe
                            tripPath = g_setinfo.g_setting_info.SDpath + @"\trip\Trip_select.exe";
                            break;
                        case 2://TripExec.exe
                            tripPath = g_setinfo.g_setting_info.SDpath + @"\trip\TripExec.exe";
                            break;
                    }
                    g_setinfo.g_setting_info.StartShellFlag = 3;//trip
					g_setinfo.g_setting_info.StartShellPath = tripPath;
					break;
				case "function_mainmenu":
                    g_setinfo.g_setting_info.StartShellFlag = 4;//Main
					g_setinfo.g_setting_info.StartShellPath = g_destination + @"\Chic_Main.exe";
					break;
			}
			g_setinfo.WriteConf();
		}
        #region Check Trip Exist
        /// <summary>
        /// Returns 0 when no trip program is found, 1 for Trip_select.exe and 2 for TripExec.exe.
        /// Without Trip_Car_Shell.dat in the flash path, the answer is 1 only if Trip_select.exe
        /// exists under the SD path. With that file present, its first character decides: zero
        /// gives 1 and anything else gives 2.
        /// </summary>
        private int CheckTrip()
        {
            int rtn=0;
            string FilePath=g_setinfo.g_setting_info.Flashpath + @"\Trip_Car_Shell.dat";
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(FilePath);
            if( !fileInfo.Exists ) 
            {
                FilePath = g_setinfo.g_setting_info.SDpath + @"\trip\Trip_select.exe";
                fileInfo = new System.IO.FileInfo(FilePath);
                if( !fileInfo.Exists )
                {
                    rtn = 0;
                }
                else
                {
                    rtn = 1;
                }
            }
            else
            { 
                System.IO.FileStream fs=new System.IO.FileStream(FilePath,System.IO.FileMode.Open);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                // BinaryReader.Read returns the next character as an int, or −1 at end of stream,
                // so an empty file also gives 2.
                int filedata = br.Read();

                if( filedata != 0 ) 
                {
                    FilePath = g_setinfo.g_setting_info.SDpath + @"\trip\TripExec.exe";
                    rtn = 2;
                }
                else 
                {
                    rtn = 1;
                }

                br.Close();
                fs.Close();
            }	

            return rtn;
        }
        #endregion
        #endregion

		/// <summary>
		/// Tells the main message window, if one exists, to destroy the quick menu (wParam 1), then
		/// disposes the message window.
		/// </summary>
		private void Set_FuncDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			IntPtr hwnd = FindWindow( null, "Chic_Main_MsgWindow" );
			if( hwnd != IntPtr.Zero )
				SendMessage(hwnd, (int)MsgWindow.Msg.WM_QUICK_MENU_DESTROY, 1, 0);
			msg.Dispose();
			// The backlight driver is opened for this dialog alone; the next one opens it again.
			CloseHandle(hDrv);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Disposes the designer component container only when disposing is true; the backlight
		/// handle is released in Closing, not here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Creates the picture boxes, places them on the 800x480 screen and wires their handlers.
		/// Controls added first sit on top, so each level bar covers its same-sized background and
		/// pb_bg, added last, stays behind everything. pb_startmenu and both row titles get no
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Set_FuncDlg));
			this.pb_bg = new System.Windows.Forms.PictureBox();
			this.pb_startmenu = new System.Windows.Forms.PictureBox();
			this.pb_navi = new System.Windows.Forms.PictureBox();
			this.pb_digital = new System.Windows.Forms.PictureBox();
			this.pb_trip = new System.Windows.Forms.PictureBox();
			this.pb_mainmenu = new System.Windows.Forms.PictureBox();
			this.pb_vol_title = new System.Windows.Forms.PictureBox();
			this.pb_br_title = new System.Windows.Forms.PictureBox();
			this.pb_vol_down = new System.Windows.Forms.PictureBox();
			this.pb_vol_up = new System.Windows.Forms.PictureBox();
			this.pb_br_down = new System.Windows.Forms.PictureBox();
			this.pb_br_up = new System.Windows.Forms.PictureBox();
			this.pb_vol_level_bg = new System.Windows.Forms.PictureBox();
			this.pb_br_level_bg = new System.Windows.Forms.PictureBox();
			this.pb_vol_level = new System.Windows.Forms.PictureBox();
			this.pb_br_level = new System.Windows.Forms.PictureBox();
			this.pb_quick = new System.Windows.Forms.PictureBox();
			this.pb_mute = new System.Windows.Forms.PictureBox();
			this.pb_exit = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pb_bg
			// 
			this.pb_bg.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream( "Chic_Main.Resources.bg.bmp" ) );
			this.pb_bg.Location = new System.Drawing.Point(0, 0);
			this.pb_bg.Name = "pb_bg";
			this.pb_bg.Size = new System.Drawing.Size(800, 480);
			// 
			// pb_startmenu
			// 
			this.pb_startmenu.Location = new System.Drawing.Point(4, 400);
			this.pb_startmenu.Name = "pb_startmenu";
			this.pb_startmenu.Size = new System.Drawing.Size(157, 73);
			this.pb_startmenu.Tag = "function_startmenu";
			// 
			// pb_navi
			// 
			this.pb_navi.Location = new System.Drawing.Point(163, 400);
			this.pb_navi.Name = "pb_navi";
			this.pb_navi.Size = new System.Drawing.Size(157, 73);
			this.pb_navi.Tag = "function_navi";
			this.pb_navi.Click += new System.EventHandler(this.start_menu_Click);
			this.pb_navi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseDown);
			this.pb_navi.MouseUp += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseUp);
			// 
			// pb_digital
			// 
			this.pb_digital.Location = new System.Drawing.Point(322, 400);
			this.pb_digital.Name = "pb_digital";
			this.pb_digital.Size = new System.Drawing.Size(157, 73);
			this.pb_digital.Tag = "function_digital";
			this.pb_digital.Click += new System.EventHandler(this.start_menu_Click);
			this.pb_digital.MouseDown += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseDown);
			this.pb_digital.MouseUp += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseUp);
			// 
			// pb_trip
			// 
			this.pb_trip.Location = new System.Drawing.Point(481, 400);
			this.pb_trip.Name = "pb_trip";
			this.pb_trip.Size = new System.Drawing.Size(157, 73);
			this.pb_trip.Tag = "function_trip";
			this.pb_trip.Click += new System.EventHandler(this.start_menu_Click);
			this.pb_trip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseDown);
			this.pb_trip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseUp);
			// 
			// pb_mainmenu
			// 
			this.pb_mainmenu.Location = new System.Drawing.Point(640, 400);
			this.pb_mainmenu.Name = "pb_mainmenu";
			this.pb_mainmenu.Size = new System.Drawing.Size(157, 73);
			this.pb_mainmenu.Tag = "function_mainmenu";
			this.pb_mainmenu.Click += new System.EventHandler(this.start_menu_Click);
			this.pb_mainmenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseDown);
			this.pb_mainmenu.MouseUp += new System.Windows.Forms.MouseEventHandler(this.start_menu_MouseUp);
			// 
			// pb_vol_title
			// 
			this.pb_vol_title.Location = new System.Drawing.Point(182, 90);
			this.pb_vol_title.Name = "pb_vol_title";
			this.pb_vol_title.Size = new System.Drawing.Size(433, 30);
			this.pb_vol_title.Tag = "function_voltitle";
			// 
			// pb_br_title
			// 
			this.pb_br_title.Location = new System.Drawing.Point(182, 244);
			this.pb_br_title.Name = "pb_br_title";
			this.pb_br_title.Size = new System.Drawing.Size(433, 30);
			this.pb_br_title.Tag = "function_brititle";
			// 
			// pb_vol_down
			// 
			this.pb_vol_down.Location = new System.Drawing.Point(134, 139);
			this.pb_vol_down.Name = "pb_vol_down";
			this.pb_vol_down.Size = new System.Drawing.Size(71, 70);
			this.pb_vol_down.Tag = "function_vol_down";
			this.pb_vol_down.Click += new System.EventHandler(this.menu_Click);
			this.pb_vol_down.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_vol_down.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_vol_up
			// 
			this.pb_vol_up.Location = new System.Drawing.Point(594, 139);
			this.pb_vol_up.Name = "pb_vol_up";
			this.pb_vol_up.Size = new System.Drawing.Size(71, 70);
			this.pb_vol_up.Tag = "function_vol_up";
			this.pb_vol_up.Click += new System.EventHandler(this.menu_Click);
			this.pb_vol_up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_vol_up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_br_down
			// 
			this.pb_br_down.Location = new System.Drawing.Point(134, 293);
			this.pb_br_down.Name = "pb_br_down";
			this.pb_br_down.Size = new System.Drawing.Size(71, 70);
			this.pb_br_down.Tag = "function_br_down";
			this.pb_br_down.Click += new System.EventHandler(this.menu_Click);
			this.pb_br_down.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_br_down.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_br_up
			// 
			this.pb_br_up.Location = new System.Drawing.Point(594, 293);
			this.pb_br_up.Name = "pb_br_up";
			this.pb_br_up.Size = new System.Drawing.Size(71, 70);
			this.pb_br_up.Tag = "function_br_up";
			this.pb_br_up.Click += new System.EventHandler(this.menu_Click);
			this.pb_br_up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_br_up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_vol_level_bg
			// 
			this.pb_vol_level_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_vol_level_bg.Image")));
			this.pb_vol_level_bg.Location = new System.Drawing.Point(213, 138);
			this.pb_vol_level_bg.Name = "pb_vol_level_bg";
			this.pb_vol_level_bg.Size = new System.Drawing.Size(373, 71);
			// 
			// pb_br_level_bg
			// 
			this.pb_br_level_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_br_level_bg.Image")));
			this.pb_br_level_bg.Location = new System.Drawing.Point(213, 292);
			this.pb_br_level_bg.Name = "pb_br_level_bg";
			this.pb_br_level_bg.Size = new System.Drawing.Size(373, 71);
			// 
			// pb_vol_level
			// 
			this.pb_vol_level.Image = ((System.Drawing.Image)(resources.GetObject("pb_vol_level.Image")));
			this.pb_vol_level.Location = new System.Drawing.Point(213, 138);
			this.pb_vol_level.Name = "pb_vol_level";
			this.pb_vol_level.Size = new System.Drawing.Size(373, 71);
			// 
			// pb_br_level
			// 
			this.pb_br_level.Image = ((System.Drawing.Image)(resources.GetObject("pb_br_level.Image")));
			this.pb_br_level.Location = new System.Drawing.Point(213, 292);
			this.pb_br_level.Name = "pb_br_level";
			this.pb_br_level.Size = new System.Drawing.Size(373, 71);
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
			// Set_FuncDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.pb_exit);
			this.Controls.Add(this.pb_mute);
			this.Controls.Add(this.pb_quick);
			this.Controls.Add(this.pb_br_level);
			this.Controls.Add(this.pb_vol_level);
			this.Controls.Add(this.pb_br_level_bg);
			this.Controls.Add(this.pb_vol_level_bg);
			this.Controls.Add(this.pb_br_up);
			this.Controls.Add(this.pb_br_down);
			this.Controls.Add(this.pb_vol_up);
			this.Controls.Add(this.pb_vol_down);
			this.Controls.Add(this.pb_br_title);
			this.Controls.Add(this.pb_vol_title);
			this.Controls.Add(this.pb_mainmenu);
			this.Controls.Add(this.pb_trip);
			this.Controls.Add(this.pb_digital);
			this.Controls.Add(this.pb_navi);
			this.Controls.Add(this.pb_startmenu);
			this.Controls.Add(this.pb_bg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Set_FuncDlg";
			this.Text = "Set_FuncDlg";
			this.Load += new System.EventHandler(this.Set_FuncDlg_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Set_FuncDlg_Closing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
