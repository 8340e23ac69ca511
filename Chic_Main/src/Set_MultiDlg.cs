/*
 * Runs a full-screen 800x480 dialog in one of three modes chosen by opt: touch-screen calibration
 * (0), system upgrade from the SD card (1) and settings reset (2). Clicks on the picture-box
 * buttons go through menu_Click to RunCurSel, which dispatches on each box's Tag string; the same
 * Tag also names that button's normal and pressed bitmaps. An upgrade starts in StartUpgrade. The
 * bootloader and kernel stages hand their image to an external helper executable. The application
 * stage wipes the flash folder and copies the SD Source tree itself, while shared size and
 * progress counters drive the progress bar and the double-buffered status text. Native calls into
 * SysCtrl.dll and coredll.dll handle volume, brightness, version strings, window messages and
 * reboot, and tap sequences on the background open hidden functions.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;

using Microsoft.WindowsCE.Forms;

namespace Chic_Main
{
	public class Set_MultiDlg : Form
	{
		#region 멤버 변수 및 DLL 정의
		/// <summary>
		/// Source of every embedded bitmap and of the data files Reset writes back; resource names
		/// take the form Chic_Main.Resources.&lt;name&gt;.
		/// </summary>
		System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
		
		/// <summary>
		/// Resolves to 0x0400 + 11 = 0x040B; AppUpgrade and Reset send it with wParam 4 to another
		/// window found by title.
		/// </summary>
		const int WM_USER_CLOSE = WM_USER + 11;
		
		// P2000(SysCtrl) API 구문 선언
		// Get
		[DllImport("SysCtrl.dll", EntryPoint = "SYS_GetVolume", SetLastError = true)]
		private static extern UInt32 SYS_GetVolume();

		/// <summary>
		/// CheckMute reads a return of 1 as muted and any other value as unmuted.
		/// </summary>
		[DllImport("SysCtrl.dll", EntryPoint = "SYS_GetAudioMute", SetLastError = true)]
		private static extern UInt32 SYS_GetAudioMute();

		/// <summary>
		/// Each version or date call fills a caller-sized StringBuilder; GetVersion passes capacity
		/// 40.
		/// </summary>
		[DllImport("SysCtrl.dll", EntryPoint = "SYS_TcBootVersion", SetLastError = true)]
		private static extern bool SYS_TcBootVersion(StringBuilder sbVersion);

		[DllImport("SysCtrl.dll", EntryPoint = "SYS_TcBootDate", SetLastError = true)]
		private static extern bool SYS_TcBootDate(StringBuilder sbDate);

		[DllImport("SysCtrl.dll", EntryPoint = "SYS_NKVersion", SetLastError = true)]
		private static extern bool SYS_NKVersion(StringBuilder sbVersion);

		[DllImport("SysCtrl.dll", EntryPoint = "SYS_NKDate", SetLastError = true)]
		private static extern bool SYS_NKDate(StringBuilder sbDate);

		// Set
		[DllImport("SysCtrl.dll", EntryPoint = "SYS_SetVolume", SetLastError = true)]
		private static extern bool SYS_SetVolume(UInt32 uiVolume);

		[DllImport("SysCtrl.dll", EntryPoint = "SYS_SetBrightness", SetLastError = true)]
		private static extern bool SYS_SetBrightness(UInt32 uiBrightness);

		// CoreDll API 구문 선언
		[DllImport("coredll.dll", EntryPoint = "TouchCalibrate")]
		static extern bool TouchCalibrate();

		/// <summary>
		/// Used only by Reboot, with no input or output buffers.
		/// </summary>
		[DllImport("Coredll.dll", EntryPoint = "KernelIoControl")]
		public static extern UInt32 KernelIoControl(
			UInt32 dwIoControlCode, IntPtr lpInBuf, UInt32 nInBufSize, IntPtr lpOutBuf,
			UInt32 nOutBufSize, ref UInt32 lpBytesReturned);

		/// <summary>
		/// Inputs to CTL_CODE; with function number 15 they form the reboot control code.
		/// </summary>
		public const UInt32 FILE_DEVICE_HAL = 0x00000101;
		public const UInt32 METHOD_BUFFERED = 0;
		public const UInt32 FILE_ANY_ACCESS = 0;

		[DllImport("coredll.dll", EntryPoint = "LocalAlloc")]
		internal static extern IntPtr LocalAlloc(UInt32 uFlags, UInt32 uBytes);

		[DllImport("coredll.dll", EntryPoint = "LocalFree")]
		internal static extern IntPtr LocalFree(IntPtr hMem);

		[DllImport("coredll.dll", EntryPoint = "CreateFile", SetLastError = true)]
		static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
			IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		[DllImport("coredll.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
		public static extern int DeviceIoControl(IntPtr hDevice, uint dwIoControlCode,
			IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer,
			uint nOutBufferSize, ref uint lpBytesReturned,
			IntPtr lpOverlapped);

		[DllImport("coredll.dll", EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("coredll.dll", EntryPoint = "SendMessage")]
		public static extern int SendMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);

		[DllImport("coredll.dll", EntryPoint = "PostMessage")]
		public static extern int PostMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);

		[DllImport("coredll.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		const uint WM_CLOSE = 0x0010;
		const int WM_USER = 0x0400;
		const int WM_KEYDOWN = 0x0100;
		const int VK_ESCAPE = 0x1B;

		/// <summary>
		/// 0xFFFF is the Win32 broadcast handle, so a message posted to it reaches every top-level
		/// window.
		/// </summary>
		IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

		// 수정!!! - 20110930 : 텍스트 출력 방식 변경
		Color g_color = Color.FromArgb(246, 244, 202);

		/// <summary>
		/// Dialog mode set by the constructor: 0 touch calibration, 1 upgrade, 2 reset; Load,
		/// RunCurSel, DrawVersionInfo and the background tap handler branch on it.
		/// </summary>
		public int g_opt;
		SettingInfo g_setinfo;
		/// <summary>
		/// Set at the start of each upgrade stage and cleared by BlockUpgrade and Popup_Upgrade;
		/// while set, the close and quick-menu buttons do nothing and the version text is not
		/// drawn.
		/// </summary>
		public bool g_upgrading;

		public long g_tot_size;
		public long g_bootloader_size;

		MsgWindow msg;
		/// <summary>
		/// Surface of pb_progress_contents, created in Load only in mode 1; DrawContent's final
		/// blit goes here.
		/// </summary>
		public Graphics g_content_graphic;

		/// <summary>
		/// Reused for each settings file that Reset and FactoryReset delete.
		/// </summary>
		FileInfo g_reset_fin;

		public PopupDlg popup;

		/// <summary>
		/// Folder of the running module; Chic_FWUG.exe is launched from here.
		/// </summary>
		string g_destination;
		public string g_sd_path;
		string g_flash_path;

		/// <summary>
		/// Step of the four-corner gesture in pb_bg_MouseDown: 1 after top-left, 2 after
		/// bottom-right, 3 after bottom-left.
		/// </summary>
		int g_correct_count;
		/// <summary>
		/// Count of top-right taps in a row; 5 prompts a factory reset in mode 2 and 10 opens
		/// HiddenVerDlg in mode 1.
		/// </summary>
		int g_hidden_correct_count;

		/// <summary>
		/// Set by StartUpgrade for each part found on the card; UpgradeDone reads them to chain to
		/// the next stage.
		/// </summary>
		bool g_up_bootloader;
		bool g_up_kernel;
		bool g_up_apps;

		#region 텍스트 테두리 만들기(By Double Buffering)
		// 수정!!! - 20110930 : 텍스트 출력 방식 변경
		public Bitmap offProgContentBmp;
		/// <summary>
		/// Off-screen buffer sized to pb_progress_contents in Load; DrawContent composes background
		/// and text here and blits once, so earlier text never shows through.
		/// </summary>
		public Graphics offProgContentDC;
		#endregion

		/// <summary>
		/// FileDel keeps this file during the flash wipe, and FactoryReset deletes it.
		/// </summary>
		string g_timecheck_file = "timecheck.dat";
		/// <summary>
		/// Names of running processes, refilled by CheckProcess; FileDel skips files with these
		/// names and File_copy writes them under another name.
		/// </summary>
		List<string> g_process_list = new List<string>();

		/// <summary>
		/// 0 means the stage succeeded or did not run. BlockUpgrade sets firmware to 1 and OS to 3
		/// or 5, Go_copy sets the application status to 1, and AllDone turns these values into its
		/// message.
		/// </summary>
		int g_firmware_up_status;
		int g_OS_up_status;
		int g_App_up_status;

		// 처리 속도 기록용
		long g_total_size;
		/// <summary>
		/// Bytes handled so far against g_total_size; g_tot_prog = read * 100 / total, e.g. 3 MB of
		/// 12 MB gives 25.
		/// </summary>
		long g_total_read_size;

		/// <summary>
		/// Total files found by Get_Total_Size and files copied so far, shown as current/total by
		/// Ref_log.
		/// </summary>
		int g_tot_file_count;
		int g_cur_file_count;

		int g_cur_prog;
		/// <summary>
		/// Whole-job percentage that Ref_FileProg turns into bar width.
		/// </summary>
		int g_tot_prog;

		/// <summary>
		/// Last paths given to File_copy; Ref_log displays g_source.
		/// </summary>
		string g_source;
		string g_target;

		Process[] g_processes;

		string g_firmware_ver;
		string g_OS_ver;

		/// <summary>
		/// Signatures used to run Ref_FileProg and Ref_log through Invoke.
		/// </summary>
		delegate void RefreshFileProg();
		delegate void RefreshLog();

		Chic_Main main;
		#endregion

		/// <summary>
		/// Storage paths are read before MsgWindow and the designer controls are created; no
		/// drawing surfaces exist until Load runs.
		/// </summary>
		public Set_MultiDlg(int opt, Chic_Main main)
		{
			this.main = main;

			g_opt = opt;
			g_setinfo = new SettingInfo();

			g_destination = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

			ReadStoragePath();

			msg = new MsgWindow(this);
            
			InitializeComponent();
		}
		#region 레지스트리 읽기 : ReadStoragePath()
		/// <summary>
		/// Reads the Folder value of the NAND and SDMemory storage profiles; g_sd_path prefixes
		/// every Upgrade path and g_flash_path names the folder that copies go to.
		/// </summary>
		void ReadStoragePath()
		{
			string flashpath = @"HKEY_LOCAL_MACHINE\System\StorageManager\Profiles\NAND";
			string sdpath = @"HKEY_LOCAL_MACHINE\System\StorageManager\Profiles\SDMemory";

			object folder_flash = Registry.GetValue(flashpath, "Folder", null);
			object folder_sd = Registry.GetValue(sdpath, "Folder", null);

			g_flash_path = folder_flash.ToString();
			g_sd_path = folder_sd.ToString();
		}
		#endregion

		#region MultiDlg Methods
		#region CTL_CODE() : 컨트롤 코드 만들기
		/// <summary>
		/// Packs the fields in the Windows CE control-code layout; for the reboot code, (0x101
		/// &lt;&lt; 16) | (0 &lt;&lt; 14) | (15 &lt;&lt; 2) | 0 = 0x0101003C.
		/// </summary>
		public uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
		{
			return (((DeviceType) << 16) | ((Access) << 14) | ((Function) << 2) | (Method));
		}
		#endregion

		#region Reboot() : 시스템 재부팅 진행
		/// <summary>
		/// Returns KernelIoControl's result; the callers in this class ignore it.
		/// </summary>
		private UInt32 Reboot()
		{
			UInt32 dword = 0;

			UInt32 IOCTL_HAL_REBOOT = CTL_CODE(FILE_DEVICE_HAL, 15, METHOD_BUFFERED, FILE_ANY_ACCESS);

			return KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, IntPtr.Zero, 0, ref dword);
		}
		#endregion

		#region Mute 상태에 따른 이미지 변환 처리
		/// <summary>
		/// Image and Tag change together: after muting, the button shows mute-off, and its next
		/// click runs the sub_muteoff case.
		/// </summary>
		public void SetMute()
		{
			pb_mute.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_muteoff_nor.bmp"));
			pb_mute.Tag = "sub_muteoff";
		}

		public void SetUnmute()
		{
			pb_mute.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));
			pb_mute.Tag = "sub_muteon";
		}
		#endregion

		#region RunCurSel(PictureBox obj) : 현재 가리키는 항목을 실제 실행시키는 기능
		/// <summary>
		/// Dispatches on the clicked box's Tag. Load, SetMute, SetUnmute and Popup_Upgrade rewrite
		/// Tags, so the same pb_ok box can act as screenset_ok, upg1_ok or upg3_ok.
		/// </summary>
		private void RunCurSel(PictureBox obj)
		{
			// 트립프로그램 윈도우 찾기
			IntPtr hwnd = FindWindow(null, "Chic_Main_MsgWindow");

            switch (obj.Tag.ToString())
            {
                case "sub_close":       // 종료
                    if (!g_upgrading)
                    {
                        this.Close();
                    }
                    break;

                case "sub_muteon":      // Mute On
                    if (hwnd != IntPtr.Zero)
                    {
                        SendMessage(hwnd, (uint)MsgWindow.Msg.WM_MUTE_CMD, 0, 0);
                    }
                    SetMute();
                    break;

                case "sub_muteoff":     // Mute Off
                    // At volume 0 the unmute is refused and the button stays in its muted state.
                    if (SYS_GetVolume() != 0)
                    {
                        if (hwnd != IntPtr.Zero)
                        {
                            SendMessage(hwnd, (uint)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
                        }
                        SetUnmute();
                    }
                    break;

                case "screenset_ok":    // 초기화면 OK버튼
                    switch (g_opt)
                    {
                        case 0:
                            // 터치 스크린 조정 화면 호출
                            TouchCalibrate();
                            this.Close();
                            break;

                        // In mode 1 Load retags pb_ok as upg1_ok, so pb_ok does not reach this
                        // case there.
                        case 1:
                            break;

                        case 2:
                            Reset();
                            break;
                    }
                    break;

                case "upg1_ok":         // 시스템 - OK버튼
                    if (g_opt == 1)
                    {
                        if (!g_upgrading)
                        {
                            SystemUpgrade();
                        }
                    }
                    break;

                // Reboots at once; the timer started in Popup_Upgrade also reboots three seconds
                // after this button appears.
                case "upg3_ok":         // 시스템 - OS 업그레이드 되었습니다! - OK버튼
                    Reboot();
                    this.Close();
                    break;

                case "sub_quick":       // 메인 이동
                    if (!g_upgrading)
                    {
                        if (hwnd != IntPtr.Zero)
                        {
                            SendMessage(hwnd, (uint)MsgWindow.Msg.WM_QUICK_MENU_CMD, 0, 0);
                        }
                    }
                    break;

                case "upg1_cancel":     // 시스템 - Cancel 버튼
                    this.Close();
                    break;

                case "screenset_cancel":    // Cancel버튼
                    this.Close();
                    break;
            }
		}
		#endregion
		#endregion

		#region Events

		/// <summary>
		/// The four buttons share this handler; the cast expects a PictureBox sender.
		/// </summary>
		private void menu_Click(object sender, EventArgs e)
		{
			PictureBox obj = (PictureBox)sender;

			RunCurSel(obj);
		}
		
		#region Run_OK() : 버튼에 대한 이벤트처리
		/// <summary>
		/// Lets other code press OK as if pb_ok were clicked; the action follows whatever Tag pb_ok
		/// holds at that moment.
		/// </summary>
		public void Run_OK()
		{
			RunCurSel(pb_ok);
		}
		#endregion
		#endregion

		#region SystemUpgrade() : 업그레이드 기능들
		/// <summary>
		/// Paints the plain background over the version text from DrawVersionInfo, switches to the
		/// in-progress text box and hides both buttons before work starts on the UI thread.
		/// </summary>
		private void SystemUpgrade()
		{
			using (Graphics g = pb_bg.CreateGraphics())
			using (Bitmap bg = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.bg.bmp")))
				g.DrawImage(bg, 0, 0);
			pb_contents.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg2_textbox.bmp"));
			pb_ok.Hide();
			pb_cancel.Hide();

			StartUpgrade();
		}
		#endregion

		#region 업그레이드 중지 처리에 대한 기능들
		/// <summary>
		/// Maps a failure status to a stored stage status and an InfoDlg notice: 1 gives notice 7,
		/// 3 gives 8 and 5 gives 9. Any other value leaves the notice at 0 and the statuses
		/// unchanged. The dialog is modal, so the form closes only after it is dismissed.
		/// </summary>
		public void BlockUpgrade(int status)
		{
			g_upgrading = false;
			int notice = 0;

			switch (status)
			{
				case 1:
					g_firmware_up_status = 1;
					notice = 7;
					break;

				case 3:
					g_OS_up_status = 3;
					notice = 8;
					break;

				case 5:
					g_OS_up_status = 5;
					notice = 9;
					break;
			}

			InfoDlg dlg = new InfoDlg(notice, "modecabg.bmp");
			dlg.ShowDialog();

			this.Close();
		}
		#endregion


		#region 업그레이드 완료시 확인창
		/// <summary>
		/// Shows PopupDlg modally first, and the rest runs after it closes. The progress boxes are
		/// hidden and moved to x = -1000 so they cannot cover the OK button placed at x = 633.
		/// </summary>
		public void Popup_Upgrade()
		{
			g_upgrading = false;

			popup = new PopupDlg(this);
			popup.ShowDialog();

			pb_progress.Hide();
			pb_progress_bg.Hide();

			pb_progress_contents.Left = -1000;
			pb_progress.Left = -1000;
			pb_progress_bg.Left = -1000;

			pb_contents.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg3_textbox.bmp"));
			pb_ok.Left = 633;
			pb_ok.Tag = "upg3_ok";
			pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg3_ok_nor.bmp"));
			pb_ok.Visible = true;

			// A local timer kept alive by its Tick subscription; boot_timer_Tick reboots after
			// 3000 ms.
			System.Windows.Forms.Timer boot_timer = new System.Windows.Forms.Timer();
			boot_timer.Tick += new EventHandler(boot_timer_Tick);
			boot_timer.Interval = 3000;
			boot_timer.Enabled = true;
		}

		/// <summary>
		/// Disables the timer before rebooting, so a delayed reboot cannot trigger a second tick.
		/// </summary>
		private void boot_timer_Tick(object sender, EventArgs e)
		{
			System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
			timer.Enabled = false;

			Reboot();
		}
		#endregion

		#region 업그레이드 완료에 따른 알림창
		/// <summary>
		/// Chains stages in the order bootloader, kernel, applications: opt 0 follows a bootloader
		/// stage, 1 follows a kernel stage, and any other value ends the run. Example: with kernel
		/// and apps present, opt 0 starts KernelUpgrade and a later opt 1 starts AppUpgrade.
		/// Go_copy passes 2.
		/// </summary>
		public void UpgradeDone(int opt)
		{
			switch (opt)
			{
				case 0:
					if (g_up_kernel)
					{
						KernelUpgrade();
					}
					else if (g_up_apps)
					{
						AppUpgrade();
					}
					else
					{
						AllDone();
					}
					break;

				case 1:
					if (g_up_apps)
					{
						AppUpgrade();
					}
					else
					{
						AllDone();
					}
					break;

				default:
					AllDone();
					break;
			}
		}

		/// <summary>
		/// With all three statuses at 0 it shows a busy cursor for two seconds and moves on to the
		/// completion popup. Otherwise it joins one sentence per failed stage, draws them with a
		/// closing line, waits a second and closes.
		/// </summary>
		private void AllDone()
		{
			// 625 is pb_progress_bg's full width, so the bar shows as full.
			pb_progress.Width = 625;

			if (g_firmware_up_status == 0 && g_OS_up_status == 0 && g_App_up_status == 0)
			{
				Cursor.Current = Cursors.WaitCursor;
				Cursor.Show();

				// DoEvents lets the cursor change paint before the blocking sleep.
				Application.DoEvents();
				Thread.Sleep(2000);

				Cursor.Current = Cursors.Default;
				Cursor.Hide();

				Popup_Upgrade();
			}
			else
			{
				String log = String.Empty;

				if (g_firmware_up_status == 1)
				{
					log = "펌웨어 업그레이드를 실패했습니다. ";
				}

				if (g_OS_up_status == 3)
				{
					log += "정상적이지 않은 OS 파일입니다.";
				}
				else if (g_OS_up_status == 5)
				{
					log += "\r\nOS 업그레이를 실패했습니다. ";
				}

				if (g_App_up_status == 1)
				{
					log += "어플리케이션 업그레이를 실패했습니다.";
				}

				// 수정!!! - 20110930 : 텍스트 출력 방식 변경
				DrawContent(g_content_graphic, 18, log + "\r\n관리자에게 문의하시기 바랍니다.", 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);

				System.Threading.Thread.Sleep(1000);
				this.Close();
			}
		}
		#endregion

		#region 우수 슬롯 텍스트 콘텐츠 그리기
		// 수정!!! - 20110930 : 텍스트 출력 방식 변경
		public void DrawContent(Graphics g, int fontsize, String content, int x, int y, int width, int height)
		{
			// 클래스 멤버의 텍스트 출력 방식 변경
			pb_progress_contents.BringToFront();
			// Each call starts again from the stored background bitmap, so new text replaces old
			// text instead of overlapping it; this needs the buffer that Load creates.
			using (Bitmap bg = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.progress_contents_bg.bmp")))
				offProgContentDC.DrawImage(bg, 0, 0);

			LogFont lf = new LogFont();
			lf.FaceName = "Arial";
			lf.ClipPrecision = LogFontClipPrecision.Stroke;
			lf.Weight = LogFontWeight.ExtraBold;
			// The font height comes straight from fontsize; callers in this class pass 18 to 25.
			lf.Height = fontsize;
			lf.Quality = LogFontQuality.AntiAliased;

			// The rectangle is in pb_progress_contents coordinates, which is why callers pass 0, 0
			// and that box's own size.
			Rectangle r = new Rectangle(x, y, width, height);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;

			using (Font font = lf.ToFont())
			using (SolidBrush brush = new SolidBrush(g_color))
				offProgContentDC.DrawString(content, font, brush, r, sf);
			// One blit of the finished buffer onto the target surface.
			g.DrawImage(offProgContentBmp, 0, 0);
		}
		#endregion

		#region 업그레이드 시작!
		/// <summary>
		/// Finds the three parts on the card: tcBoot.rom for the bootloader, nk.rom for the kernel
		/// and a non-empty Upgrade\Source folder for applications. It starts only the first part
		/// present; later stages are reached through UpgradeDone.
		/// </summary>
		private void StartUpgrade()
		{
			DirectoryInfo[] dri_source = null;
			FileInfo[] fri_source = null;

			FileInfo fri_bootloader = new FileInfo(g_sd_path + @"\Upgrade\Firmware\tcBoot.rom");
			FileInfo fri_kernel = new FileInfo(g_sd_path + @"\Upgrade\OS\nk.rom");

			DirectoryInfo dri = new DirectoryInfo(g_sd_path + @"\Upgrade\Source");

			// dri_source and fri_source stay null when the folder is missing, so the later length
			// test sits under the same Exists check.
			if (dri.Exists)
			{
				dri_source = dri.GetDirectories();
				fri_source = dri.GetFiles();
			}

			if (fri_bootloader.Exists)
			{
				g_up_bootloader = true;
			}

			if (fri_kernel.Exists)
			{
				g_up_kernel = true;
			}

			if (dri.Exists)
			{
				if (dri_source.Length != 0 || fri_source.Length != 0)
				{
					g_up_apps = true;
				}
			}

			// With nothing found it shows a notice for two seconds and closes; all three flags are
			// false here, so the branch below starts no stage.
			if (!g_up_bootloader && !g_up_kernel && !g_up_apps)
			{
				DrawContent(g_content_graphic, 25, "업그레이드 파일이 SD 카드 내에 없습니다.", 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);
				Thread.Sleep(2000);
				this.Close();
			}

			if (g_up_bootloader)
			{
				BootloaderUpgrade();
			}
			else
			{
				if (g_up_kernel)
				{
					KernelUpgrade();
				}
				else if (g_up_apps)
				{
					AppUpgrade();
				}
			}
		}
		#endregion

		#region 부트로더 업그레이드
		/// <summary>
		/// Launches Chic_FWUG.exe from g_destination with /b and returns without waiting;
		/// g_upgrading stays set while the helper runs.
		/// </summary>
		private void BootloaderUpgrade()
		{
			g_upgrading = true;
			pb_progress_bg.Show();

			DrawContent(g_content_graphic, 25, "업그레이드 파일들을 점검하고 있습니다...", 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);

			ProcessStartInfo psi = new ProcessStartInfo(g_destination + @"\Chic_FWUG.exe", "/b");
			System.Diagnostics.Process p = new System.Diagnostics.Process();
			p.StartInfo = psi;
			p.Start();
		}
		#endregion

		#region 커널 업그레이드
		/// <summary>
		/// Same hand-off as BootloaderUpgrade, passing /k for the kernel image.
		/// </summary>
		private void KernelUpgrade()
		{
			g_upgrading = true;
			pb_progress_bg.Show();

			DrawContent(g_content_graphic, 25, "업그레이드 파일들을 점검하고 있습니다...", 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);

			ProcessStartInfo psi = new ProcessStartInfo(g_destination + @"\Chic_FWUG.exe", "/k");
			System.Diagnostics.Process p = new System.Diagnostics.Process();
			p.StartInfo = psi;
			p.Start();
		}
		#endregion

		#region 어플리케이션 업그레이드
		/// <summary>
		/// Runs on the UI thread. It asks another window to close, broadcasts Escape, waits a
		/// second, wipes the flash folder and then copies the SD Source tree. The bar is reset to 0
		/// before each phase and filled between them.
		/// </summary>
		private void AppUpgrade()
		{
			g_upgrading = true;
			pb_progress_bg.Show();

			String str_log = "Application 업그레이드를 위해 실행중인 \r\n실행중인 프로그램 들을 종료합니다.";

			DrawContent(g_content_graphic, 22, str_log, 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);
			pb_progress.Width = 0;

			IntPtr hwnd = FindWindow(null, "GiNi");
			if (hwnd != IntPtr.Zero)
			{
				msg.SendMsg2GiNi(hwnd, WM_USER_CLOSE, 4, 0);
			}

			// 다른 프로그램 종료
			PostMessage(HWND_BROADCAST, WM_KEYDOWN, VK_ESCAPE, (uint)Handle);

			// DoEvents and the one-second sleep give the closing programs time to exit before
			// their files are deleted.
			Application.DoEvents();
			Thread.Sleep(1000);

			// 프로그램 파일(*.exe, *.dll) 지우기
			str_log = "Application 복사를 위해 NAND 안의 파일들을 지웁니다.";
			DrawContent(g_content_graphic, 22, str_log, 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);

			Go_Del();

			// 100%로 진행바 채우기
			pb_progress.Width = 625;

			// 프로그램 파일(*.exe, *.dll) 복사 시작
			str_log = "파일 삭제가 성공적으로 완료되었습니다.\r\nApplication 복사를 시작합니다.";
			DrawContent(g_content_graphic, 22, str_log, 0, 0, pb_progress_contents.Width, pb_progress_contents.Height);

			System.Threading.Thread.Sleep(1000);

			pb_progress.Width = 0;

			Go_copy(g_sd_path + @"\Upgrade\Source");
		}
		#endregion

		#region 파일 및 폴더 지우기 : Go_Del()
		/// <summary>
		/// Deletes the files under the configured flash path: files at the top level first, then
		/// the files in each subfolder recursively, leaving the folders in place. Totals are
		/// counted first so the bar can advance. Every counter is zeroed at the end because
		/// Get_Total_Size adds to them, which lets Go_copy start from zero.
		/// </summary>
		private void Go_Del()
		{
			pb_progress.Show();

			// 현재폴더의 정보 가져오기
			DirectoryInfo dir = new DirectoryInfo(g_setinfo.g_setting_info.Flashpath);

			// 해당 폴더 하위에 있는 Folder/File 가져오기
			DirectoryInfo[] dirs = dir.GetDirectories();
			FileInfo[] fris = dir.GetFiles();

			// 용량 체크 및 카운트
			Get_Total_Size(dirs, fris);

			// 프로세스 이름 목록 가져오기
			CheckProcess();

			if (fris.Length > 0)
			{
				foreach (FileInfo file in fris)
				{
					FileDel(file);
				}
			}

			if (dirs.Length > 0)
			{
				foreach (DirectoryInfo dirinfo in dirs)
				{
					FolderDel(dirinfo);
				}
			}

			g_total_read_size = 0;
			g_tot_prog = 0;
			g_total_size = 0;
			g_tot_file_count = 0;
		}

		/// <summary>
		/// Adds every file's size to the progress even when the file is skipped, so the bar still
		/// reaches 100. Files named like a running process, the timecheck file and the helper
		/// executable are kept, and delete failures are ignored.
		/// </summary>
		private void FileDel(FileInfo fin)
		{
			bool p_exist = false;

			foreach (string s in g_process_list)
			{
				if (s == fin.Name)
				{
					p_exist = true;
					break;
				}
			}

			g_total_read_size = g_total_read_size + fin.Length;

			try
			{
				if (!p_exist)
				{
					if (fin.Name != g_timecheck_file && fin.Name != "Chic_FWUG.exe")
					{
						fin.Delete();
					}
				}
			}
			catch
			{
			}

			// Example: after 6 MB of a 24 MB total this gives 25.
			g_tot_prog = (int)(g_total_read_size * 100 / g_total_size);

			// msg 핸들러 보내기
			this.Invoke(new RefreshFileProg(Ref_FileProg));
		}

		/// <summary>
		/// Handles this level's files before recursing into subfolders; it deletes files only,
		/// never folders.
		/// </summary>
		private void FolderDel(DirectoryInfo dri)
		{
			DirectoryInfo[] dirs = dri.GetDirectories();
			FileInfo[] fris = dri.GetFiles();

			if (fris.Length > 0)
			{
				foreach (FileInfo file in fris)
				{
					FileDel(file);
				}
			}

			if (dirs.Length > 0)
			{
				foreach (DirectoryInfo dirinfo in dirs)
				{
					FolderDel(dirinfo);
				}
			}
		}

		/// <summary>
		/// Clears the list before refilling it, so names from an earlier call do not remain.
		/// </summary>
		private void CheckProcess()
		{
			g_process_list.Clear();
			g_processes = Process.GetProcesses();

			foreach (Process p in g_processes)
			{
				g_process_list.Add(p.ProcessName);
			}
		}
		#endregion

		#region 파일 및 폴더 복사 : Go_copy(string path)
		/// <summary>
		/// Copies the top-level files, then each top-level folder, into the flash folder with a
		/// leading backslash; a Folder value NAND gives \NAND\name. The first failure shows notice
		/// 6, sets the application status to 1 and closes the form. An exception shows the same
		/// notice and closes. Success reports stage 2 to UpgradeDone.
		/// </summary>
		public void Go_copy(string path)
		{
			try
			{
				bool result = true;

				pb_progress.Show();

				CheckProcess();

				DirectoryInfo dir = new DirectoryInfo(path);
				DirectoryInfo[] dirs = dir.GetDirectories();
				FileInfo[] fris = dir.GetFiles();

				Get_Total_Size(dirs, fris);

				if (fris.Length > 0)
				{
					foreach (FileInfo file in fris)
					{
						if (!File_copy(file.FullName, @"\" + g_flash_path + @"\" + file.Name))
						{
							result = false;
							break;
						}
					}
				}

				// A failed file stops the job before any folder is copied.
				if (!result)
				{
					InfoDlg dlg = new InfoDlg(6, "modecabg.bmp");
					dlg.ShowDialog();

					g_App_up_status = 1;
					this.Close();
					return;
				}

				if (dirs.Length > 0)
				{
					foreach (DirectoryInfo dirinfo in dirs)
					{
						if (!Folder_copy(dirinfo, @"\" + g_flash_path + @"\" + dirinfo.Name))
						{
							result = false;
							break;
						}
					}
				}

				if (!result)
				{
					InfoDlg dlg = new InfoDlg(6, "modecabg.bmp");
					dlg.ShowDialog ();

					g_App_up_status = 1;
					this.Close();
				}

				if (result)
				{
					UpgradeDone(2);
				}
			}
			catch
			{
                InfoDlg idlg = new InfoDlg(6, "modecabg.bmp");
				idlg.ShowDialog();
				this.Close();
			}
		}

		/// <summary>
		/// Creates the target folder outside the try, so a failure there reaches Go_copy's catch;
		/// otherwise it returns false at the first failing file or subfolder. Replace collapses
		/// doubled separators, e.g. \NAND\\Bin becomes \NAND\Bin.
		/// </summary>
		private bool Folder_copy(DirectoryInfo dri, string target)
		{
			bool result = true;

			// Target Dirctory 정보
			DirectoryInfo d = new DirectoryInfo(target);

			// 타겟 폴더가 존재 하지 않으면 폴더를 생성
			// 대상 경로를 생성
			if (!d.Exists)
			{
				d.Create();
			}

			// 현재 경로 밑의 폴더들의 정보 획득
			try
			{
				DirectoryInfo[] dirs = dri.GetDirectories();
				FileInfo[] fris = dri.GetFiles();

				// FileIn이 존재 하면 폴더를 전체 파일을 대상 경로로 copy
				if (fris.Length > 0)
				{
					foreach (FileInfo file in fris)
					{
						if (!File_copy(file.FullName, (target + "\\" + file.Name).Replace("\\\\", "\\")))
						{
							result = false;
							break;
						}
					}
				}

				// Sub Folder가 있으면 다시 Recursive 콜
				if (dirs.Length > 0)
				{
					foreach (DirectoryInfo dirinfo in dirs)
					{
						if (!Folder_copy(dirinfo, (target + "\\" + dirinfo.Name).Replace("\\\\", "\\")))
						{
							result = false;
							break;
						}
					}
				}
			}
			catch
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Copies in 4096-byte chunks and returns true only after both streams are closed; an
		/// exception closes whatever was opened and returns false. The outer loop always ends after
		/// one pass, so each file gets one attempt.
		/// </summary>
		private bool File_copy(string source, string target)
		{
			bool result = false;

			// Splits the target at its last backslash: \NAND\App.exe gives the path \NAND\ and the
			// name App.exe, and the name without extension is cut at the first dot, giving App.
			string targetfilename = target.Substring(target.LastIndexOf("\\") + 1);
			string targetpath = target.Substring(0, target.LastIndexOf("\\") + 1);
			string targetfilename_wo_ext = targetfilename.IndexOf(".") < 0 ? targetfilename : targetfilename.Substring(0, targetfilename.IndexOf("."));

			// A target named like a running process is written as <name>_.exe instead (App.exe
			// becomes App_.exe), and an empty upgraded.inf is created in the flash path; Reset and
			// FactoryReset delete that marker.
			foreach (string s in g_process_list)
			{
				if (s == targetfilename)
				{
					target = targetpath + targetfilename_wo_ext + "_.exe";

					FileInfo fi = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\upgraded.inf");
					if (!fi.Exists)
					{
						fi.Create().Close();
					}

					break;
				}
			}

			// The helper executable is always written the same way, as Chic_FWUG_.exe.
			if (targetfilename == "Chic_FWUG.exe")
			{
				target = targetpath + targetfilename_wo_ext + "_.exe";
			}

			g_source = source;
			g_target = target;

			int buffsize = 4096;
			byte[] binbuf = new byte[buffsize];

			long readsofar = 0;
			int c = 0;
			int ratio = 1;
			FileStream file1 = null;
			FileStream file2 = null;

			while (true)
			{
				try
				{
					FileInfo fi = new FileInfo(source);

					// Read-only is cleared on the source and on any existing target;
					// FileMode.Create then truncates the target.
					if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						fi.Attributes = FileAttributes.Normal;
						fi.Refresh();
					}
					fi = null;

					// The source is only read, so a write-protected card serves as well.
					file1 = new FileStream(source, FileMode.Open, FileAccess.Read);
					long filesize = file1.Length;

					fi = new FileInfo(target);
					if (fi.Exists)
					{
						if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							fi.Attributes = FileAttributes.Normal;
							fi.Refresh();
						}
					}
					fi = null;

					file2 = new FileStream(target, FileMode.Create, FileAccess.Write);

					// Files over 680 KiB (696,320 bytes) refresh the progress only on every tenth
					// chunk: a 1 MiB file has 256 chunks and gets 25 refreshes instead of 256.
					if (filesize > 680 * 1024)
					{
						ratio = 10;
					}

					while (true)
					{
						c++;

						// A zero-byte read still goes through Write with count 0 before the loop
						// stops; a read shorter than the buffer is taken as end of file and also
						// stops it.
						int readsize = file1.Read(binbuf, 0, buffsize);
						file2.Write(binbuf, 0, readsize);

						readsofar = readsofar + readsize;
						g_total_read_size = g_total_read_size + readsize;

						if (readsize == 0)
						{
							break;
						}

						if (c % ratio == 0)
						{
							// g_cur_prog is this file's own percentage; only g_tot_prog sets the
							// bar width.
							g_cur_prog = (int)(readsofar * 100 / filesize);
							g_tot_prog = (int)(g_total_read_size * 100 / g_total_size);

							// msg 핸들러 보내기
							this.Invoke(new RefreshFileProg(Ref_FileProg));
						}

						if (readsize < buffsize)
						{
							break;
						}
					}

					file1.Close();
					file2.Close();

					// Counts the file and redraws the current/total text only after both streams
					// are closed.
					g_cur_file_count++;

					// 수정!!! - 20110930 : 텍스트 출력 방식 변경
					this.Invoke(new RefreshLog(Ref_log));

					result = true;
				}
				catch (Exception)
				{
					// A failed copy leaves neither file open.
					if (file1 != null) file1.Close();
					if (file2 != null) file2.Close();
				}

				break;
			}

			return result;
		}

		/// <summary>
		/// Shows the running count and the source path with the card's Upgrade\Source prefix
		/// removed; with g_sd_path SD, \SD\Upgrade\Source\Bin\a.dll is shown as \Bin\a.dll.
		/// </summary>
		private void Ref_log()
		{
			DrawContent(g_content_graphic, 22, "현재 " + g_cur_file_count + "/" + g_tot_file_count 
				+ " 복사 중...\r\n복사 파일 : " 
				+ g_source.Replace(@"\" + g_sd_path + @"\Upgrade\Source", ""), 0, 0, 
				pb_progress_contents.Width, pb_progress_contents.Height);
		}

		/// <summary>
		/// Scales g_tot_prog to the background width: 40 percent of 625 is 250 pixels. DoEvents
		/// lets the form repaint during the long delete and copy loops.
		/// </summary>
		private void Ref_FileProg()
		{
			Application.DoEvents();

			int progress_width = pb_progress_bg.Width * g_tot_prog / 100;

			pb_progress.Width = progress_width;
		}

		/// <summary>
		/// Adds to g_total_size and g_tot_file_count rather than setting them, and recurses through
		/// every subfolder, so callers must zero both between jobs.
		/// </summary>
		private void Get_Total_Size(System.IO.DirectoryInfo[] dri, System.IO.FileInfo[] fri)
		{
			if (fri.Length > 0)
			{
				foreach (FileInfo f in fri)
				{
					g_total_size = g_total_size + f.Length;
					g_tot_file_count++;
				}
			}

			if (dri.Length > 0)
			{
				foreach (DirectoryInfo d in dri)
				{
					DirectoryInfo[] dirs = d.GetDirectories();
					FileInfo[] fris = d.GetFiles();
					Get_Total_Size(dirs, fris);
				}
			}
		}


		#endregion

		/// <summary>
		/// Matches the button to the hardware mute state: when muted it shows mute-off, which
		/// unmutes on the next click.
		/// </summary>
		void CheckMute()
		{
			if (SYS_GetAudioMute() == 1)
			{
				pb_mute.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_muteoff_nor.bmp"));
				pb_mute.Tag = "sub_muteoff";
			}
			else
			{
				pb_mute.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));
				pb_mute.Tag = "sub_muteon";
			}
		}

		/// <summary>
		/// Runs from the OK button in mode 2. It asks other programs to close, calls
		/// main.SetFMT(0), unmutes, waits, deletes saved settings and the SD SysData folder, resets
		/// the configuration and writes embedded channel data back. It then shows notice 2,
		/// restores volume 7 and brightness 20, brings the main window forward and closes.
		/// </summary>
		void Reset()
		{
			Cursor.Current = Cursors.WaitCursor;
			Cursor.Show();

			// 네비 GiNi 윈도우 찾기
			IntPtr hwnd = FindWindow(null, "GiNi");
			if (hwnd != IntPtr.Zero)
			{
				msg.SendMsg2GiNi(hwnd, WM_USER_CLOSE, 4, 0);
			}

			PostMessage(HWND_BROADCAST, WM_KEYDOWN, VK_ESCAPE, (uint)Handle);

			// 트립 윈도우 찾기
			hwnd = FindWindow(null, "TRIP");
			if (hwnd != IntPtr.Zero)
			{
				PostMessage(hwnd, WM_CLOSE, 0, 0);
			}

			main.SetFMT(0);

			// 트립프로그램 윈도우 찾기
			hwnd = FindWindow(null, "Chic_Main_MsgWindow");
			if (hwnd != IntPtr.Zero)
			{
				SendMessage(hwnd, (uint)MsgWindow.Msg.WM_UNMUTE_CMD, 0, 0);
			}

			// Two seconds for the closed programs to release their files before deletion.
			System.Threading.Thread.Sleep(2000);

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\Trip_Car_Shell.dat");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\Ensemble.txt");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			DirectoryInfo di = new DirectoryInfo(g_setinfo.g_setting_info.SDpath + @"\SysData");
			if (di.Exists)
			{
				di.Delete(true);
			}

			g_setinfo.ResetConf();

			#region 채널데이터 리셋
			String filename = null;
			String filepath = null;
			String destination = g_setinfo.g_setting_info.SDpath + @"\SysData";

			System.IO.Stream stream = null;
			FileStream fstream = null;
			BinaryWriter bwr = null;
			byte[] binBuf = null;

			di = new DirectoryInfo(destination);

			// Runs only if SysData exists again after ResetConf, since it was deleted above;
			// Ensemble.txt goes to the flash path and the two .dat files go into SysData.
			if (di.Exists)
			{
				filename = "Ensemble.txt";
				filepath = g_setinfo.g_setting_info.Flashpath + @"\" + filename;

				stream = asm.GetManifestResourceStream("Chic_Main.Resources." + filename);

				fstream = new FileStream(filepath, FileMode.Create);
				bwr = new BinaryWriter(fstream);

				// Each resource is read whole into a buffer of its own length and written through
				// FileMode.Create, which replaces any existing file.
				binBuf = new byte[stream.Length];
				stream.Position = 0;
				stream.Read(binBuf, 0, (int)stream.Length);
				bwr.Write(binBuf);
				bwr.Flush();
				bwr.Close();
				fstream.Close();

				filename = "TDMBScan.dat";
				filepath = g_setinfo.g_setting_info.SDpath + @"\SysData" + @"\" + filename;

				stream = asm.GetManifestResourceStream("Chic_Main.Resources." + filename);

				filepath = g_setinfo.g_setting_info.SDpath + @"\SysData" + @"\" + filename;

				fstream = new FileStream(filepath, FileMode.Create);
				bwr = new BinaryWriter(fstream);

				binBuf = new byte[stream.Length];
				stream.Position = 0;
				stream.Read(binBuf, 0, (int)stream.Length);
				bwr.Write(binBuf);
				bwr.Flush();
				bwr.Close();
				fstream.Close();

				filename = "Chic_TDMBPlayer.dat";
				filepath = g_setinfo.g_setting_info.SDpath + @"\SysData" + @"\" + filename;

				stream = asm.GetManifestResourceStream("Chic_Main.Resources." + filename);

				filepath = g_setinfo.g_setting_info.SDpath + @"\SysData" + @"\" + filename;

				fstream = new FileStream(filepath, FileMode.Create);
				bwr = new BinaryWriter(fstream);

				binBuf = new byte[stream.Length];
				stream.Position = 0;
				stream.Read(binBuf, 0, (int)stream.Length);
				bwr.Write(binBuf);
				bwr.Flush();
				bwr.Close();
				fstream.Close();
			}
			#endregion

			FileInfo fininfo = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\upgraded.inf");
			if (fininfo.Exists)
			{
				fininfo.Delete();
			}

			Cursor.Current = Cursors.Default;
			Cursor.Hide();

			InfoDlg dlg = new InfoDlg(2, "modecabg.bmp");
			dlg.ShowDialog();

			#region 초기화 후 바탕화면
			SYS_SetVolume(7);
			SYS_SetBrightness(20);

			// 메인 윈도우 핸들 찾기
            IntPtr mainHwnd = FindWindow(null, "Chic_Main");

			// 메인 윈도우 활성화
			SetForegroundWindow(mainHwnd);
			#endregion

			this.Close();
		}

		/// <summary>
		/// Unlike Reset, it also deletes the channel files and the timecheck file from the flash
		/// path. It writes no resource data back, closes no other programs and leaves this form
		/// open. It is reached through the hidden tap count in mode 2.
		/// </summary>
		void FactoryReset()
		{
			#region 유저 설정 불러오기 실패후 설정 리셋
			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\Trip_Car_Shell.dat");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\Ensemble.txt");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\TDMBScan.dat");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\Chic_TDMBPlayer.dat");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			DirectoryInfo di = new DirectoryInfo(g_setinfo.g_setting_info.SDpath + @"\SysData");
			if (di.Exists)
			{
				di.Delete(true);
			}

			g_reset_fin = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\timecheck.dat");
			if (g_reset_fin.Exists)
			{
				g_reset_fin.Delete();
			}

			g_setinfo.ResetConf();

			// 20110929, 수정
			FileInfo fininfo = new FileInfo(g_setinfo.g_setting_info.Flashpath + @"\upgraded.inf");
			if (fininfo.Exists)
			{
				fininfo.Delete();
			}
			#endregion

			#region 초기화 후 바탕화면
			SYS_SetVolume(7);
			SYS_SetBrightness(20);
			#endregion

			MessageBox.Show("성공적으로 공장초기화를 했습니다.", "Chic 공장 초기화", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}

		#region Form Events
		/// <summary>
		/// Creates the off-screen buffer before anything can call DrawContent, then sets images,
		/// Tags and positions for the mode. Only mode 1 shows the text strip, moves OK and Cancel
		/// to 519 and 633, creates g_content_graphic and sets the version timer to 1 ms.
		/// </summary>
		private void Set_MultiDlg_Load(object sender, EventArgs e)
		{
			offProgContentBmp = new Bitmap(pb_progress_contents.Width, pb_progress_contents.Height);
			offProgContentDC = Graphics.FromImage(offProgContentBmp);

			pb_quick.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_quick_nor.bmp"));
			pb_mute.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_muteon_nor.bmp"));
			pb_exit.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sub_close_nor.bmp"));

			pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.screenset_ok_nor.bmp"));
			pb_cancel.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.screenset_cancel_nor.bmp"));

			switch (g_opt)
			{
				case 0:
					pb_title.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.screenset_title.bmp"));
					pb_contents.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.screenset_textbox.bmp"));
					break;

				case 1:
					pb_title.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg_title.bmp"));
					pb_contents.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg1_textbox.bmp"));
					pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg1_ok_nor.bmp"));
					pb_cancel.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.upg1_cancel_nor.bmp"));
					pb_progress_contents.Visible = true;
					pb_ok.Tag = "upg1_ok";
					pb_cancel.Tag = "upg1_cancel";

					pb_ok.Left = 519;
					pb_cancel.Left = 633;

					g_content_graphic = pb_progress_contents.CreateGraphics();

					timer1.Interval = 1;
					break;

				case 2:
					pb_title.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sys_title.bmp"));
					pb_contents.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.sys_textbox.bmp"));
					break;
			}

			// Replaces the default mute image set above with the actual hardware state.
			CheckMute();
		}

		/// <summary>
		/// Tells the message window the quick menu is gone, with wParam 1, then disposes this
		/// form's MsgWindow.
		/// </summary>
		private void Set_MultiDlg_Closing(object sender, CancelEventArgs e)
		{
			// 트립프로그램 윈도우 찾기
			IntPtr hwnd = FindWindow(null, "Chic_Main_MsgWindow");
			if (hwnd != IntPtr.Zero)
			{
				SendMessage(hwnd, (uint)MsgWindow.Msg.WM_QUICK_MENU_DESTROY, 1, 0);
			}
			
			msg.Dispose();
		}
		#endregion

		/// <summary>
		/// Builds each string as "&lt;version&gt; (&lt;date part&gt;)", where the date part is the
		/// text up to three characters before the first colon; "abc 12:34" gives "abc".
		/// </summary>
		private void GetVersion()
		{
			StringBuilder sbVer = new StringBuilder(40);

			SYS_TcBootVersion(sbVer);
			g_firmware_ver = sbVer.ToString();
			sbVer = null;

			StringBuilder sbDate = new StringBuilder(40);

			SYS_TcBootDate(sbDate);
			g_firmware_ver = g_firmware_ver + " (" + sbDate.ToString().Substring(0, sbDate.ToString().IndexOf(":") - 3) + ")";
			sbDate = null;

			StringBuilder sbNKVer = new StringBuilder(40);

			SYS_NKVersion(sbNKVer);
			g_OS_ver = sbNKVer.ToString();
			sbNKVer = null;

			StringBuilder sbNKDate = new StringBuilder(40);

			SYS_NKDate(sbNKDate);
			g_OS_ver = g_OS_ver + " (" + sbNKDate.ToString().Substring(0, sbNKDate.ToString().IndexOf(":") - 3) + ")";
			sbNKDate = null;
		}

		/// <summary>
		/// Reads the MODELID value from a machine-wide software key and returns its string form.
		/// </summary>
		private string GetModelName()
		{
			string Model = null;
			
			// 모델 정보가 저장되는 시스템 레지스트리 위치
			string key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\DradaVex\\Chic";

			object o = Registry.GetValue(key, "MODELID", null);
			Model = o.ToString();
			
			return Model;
		}

		/// <summary>
		/// Fires once per paint: pb_bg_Paint enables the timer, and the tick disables it and draws
		/// the version text over the freshly painted background.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			if (!this.IsDisposed)
			{
				timer1.Enabled = false;
				DrawVersionInfo();
			}
		}

		// 수정!!! - 20110930 : 텍스트 출력 방식 변경
		private void DrawVersionInfo()
		{
			if (g_opt == 1 && !g_upgrading)
			{
                GetVersion();
				string Model = GetModelName();
				Graphics g = pb_bg.CreateGraphics();

				string Version = "모델명 : " + Model + "\r\n" + "OS 버전 : " + g_OS_ver + "\r\n" 
					+ "Firmware 버전 : " + g_firmware_ver + "\r\n"
					+ "Program 버전 : " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

				LogFont lf = new LogFont();
				lf.FaceName = "굴림";
				lf.ClipPrecision = LogFontClipPrecision.Stroke;
				lf.Weight = LogFontWeight.ExtraBold;
				lf.Height = 20;
				lf.Quality = LogFontQuality.AntiAliased;

				// The text sits in the button row, two thirds as wide as the content box and 15
				// pixels taller than OK.
				Rectangle r = new Rectangle(pb_contents.Left, pb_ok.Top, pb_contents.Width * 2 / 3, pb_ok.Height + 15);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				using (Font font = lf.ToFont())
				using (SolidBrush brush = new SolidBrush(g_color))
					g.DrawString(Version, font, brush, r, sf);
				g.Dispose();
			}
		}

		/// <summary>
		/// Tracks two hidden tap sequences in form coordinates. Top-left (0 to 100, 48 to 148)
		/// starts the corner gesture; bottom-right and then bottom-left must follow to reach 3, and
		/// any other tap resets it. Taps in the top-right box (Width - 100 to Width, 48 to 148) add
		/// to the hidden counter without touching the gesture, and every other tap zeroes that
		/// counter.
		/// </summary>
		private void pb_bg_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.X >= 0 && e.X <= 100 && e.Y >= 48 && e.Y <= 148)
			{
				g_correct_count = 1;
				g_hidden_correct_count = 0;
			}
			else if (e.X >= this.Width - 100 && e.X <= this.Width  && e.Y >= 48 && e.Y <= 148)
			{
				g_hidden_correct_count++;
			}
			else if (g_correct_count == 1 && e.X >= this.Width - 100 && e.X <= this.Width && e.Y >= this.Height - 100 && e.Y <= this.Height)
			{
				g_correct_count = 2;
				g_hidden_correct_count = 0;
			}
			else if (g_correct_count == 2 && e.X >= 0 && e.X <= 100 && e.Y >= this.Height - 100 && e.Y <= this.Height)
			{
				g_correct_count = 3;
				g_hidden_correct_count = 0;
			}
			else
			{
				g_correct_count = 0;
				g_hidden_correct_count = 0;
			}

			if (g_correct_count == 3)
			{
				// If no HHTaskBar window exists, explorer.exe is started once first; it is started
				// again after one second either way.
				if (FindWindow("HHTaskBar", null) == IntPtr.Zero)
				{
					// taskbar.exe가 실행중이 아님
					ProcessStartInfo psi = new ProcessStartInfo("windows\\explorer.exe", null);
					System.Diagnostics.Process proc = new System.Diagnostics.Process();
					proc.StartInfo = psi;
					proc.Start();
				}

				System.Threading.Thread.Sleep(1000);

				ProcessStartInfo psi2 = new ProcessStartInfo("windows\\explorer.exe", null);
				System.Diagnostics.Process proc2 = new System.Diagnostics.Process();
				proc2.StartInfo = psi2;
				proc2.Start();
				g_correct_count = 0;
			}

			// 수정 : 리셋 실행하는 방식
			if (g_opt == 2)
			{
				// Five top-right taps in a row are needed, and the count restarts whether or not
				// the user confirms.
				if (g_hidden_correct_count == 5)
				{
					g_hidden_correct_count = 0;

					if (DialogResult.Yes == MessageBox.Show("공장 초기화를 실행하시겠습니까?", "공장 초기화", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
					{
						FactoryReset();
					}
				}
			}

			if (g_opt == 1)
			{
				// Ten taps in a row open a modeless HiddenVerDlg, and the count restarts.
				if (g_hidden_correct_count == 10)
				{
					g_hidden_correct_count = 0;
					HiddenVerDlg dlg = new HiddenVerDlg();
					dlg.StartPosition = FormStartPosition.Manual;
					dlg.Show();
				}
			}
		}

		/// <summary>
		/// Each background repaint erases the version text, so the timer is re-armed to redraw it.
		/// </summary>
		private void pb_bg_Paint(object sender, PaintEventArgs e)
		{
			timer1.Enabled = true;
		}

		#region 포커스 잡기 위한 기능들
		/// <summary>
		/// Shows the pressed bitmap named after the Tag, e.g. Tag sub_close loads
		/// Chic_Main.Resources.sub_close_sel.bmp; every Tag used needs both _sel and _nor
		/// resources.
		/// </summary>
		private void menu_MouseDown(object sender, MouseEventArgs e)
		{
			PictureBox obj = (PictureBox)sender;

			obj.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + obj.Tag.ToString() + "_sel.bmp"));
		}

		private void menu_MouseUp(object sender, MouseEventArgs e)
		{
			PictureBox obj = (PictureBox)sender;

			obj.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + obj.Tag.ToString() + "_nor.bmp"));
		}
		#endregion

		#region 디자이너 코드
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.PictureBox pb_bg;
		private System.Windows.Forms.PictureBox pb_exit;
		private System.Windows.Forms.PictureBox pb_mute;
		private System.Windows.Forms.PictureBox pb_quick;
		private System.Windows.Forms.PictureBox pb_title;
		private System.Windows.Forms.PictureBox pb_ok;
		private System.Windows.Forms.PictureBox pb_cancel;
		private System.Windows.Forms.PictureBox pb_progress_bg;
		private System.Windows.Forms.PictureBox pb_contents;
		public System.Windows.Forms.PictureBox pb_progress_contents;
		public System.Windows.Forms.PictureBox pb_progress;
		private System.Windows.Forms.Timer timer1;

		/// <summary>
		/// Disposes the designer container only when disposing; the base Form disposes the
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls added earlier sit higher in the z-order, so pb_bg, added last, stays behind
		/// everything. pb_progress is added before pb_progress_bg at the same place, so it covers
		/// that background as the filled part of the bar.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Set_MultiDlg));
			this.pb_bg = new System.Windows.Forms.PictureBox();
			this.pb_exit = new System.Windows.Forms.PictureBox();
			this.pb_mute = new System.Windows.Forms.PictureBox();
			this.pb_quick = new System.Windows.Forms.PictureBox();
			this.pb_title = new System.Windows.Forms.PictureBox();
			this.pb_contents = new System.Windows.Forms.PictureBox();
			this.pb_ok = new System.Windows.Forms.PictureBox();
			this.pb_cancel = new System.Windows.Forms.PictureBox();
			this.pb_progress_bg = new System.Windows.Forms.PictureBox();
			this.pb_progress = new System.Windows.Forms.PictureBox();
			this.pb_progress_contents = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// pb_bg
			// 
			this.pb_bg.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.bg.bmp"));
			this.pb_bg.Location = new System.Drawing.Point(0, 0);
			this.pb_bg.Name = "pb_bg";
			this.pb_bg.Size = new System.Drawing.Size(800, 480);
			this.pb_bg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_bg_MouseDown);
			this.pb_bg.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_bg_Paint);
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
			// pb_title
			// 
			this.pb_title.Location = new System.Drawing.Point(183, 104);
			this.pb_title.Name = "pb_title";
			this.pb_title.Size = new System.Drawing.Size(433, 30);
			// 
			// pb_contents
			// 
			this.pb_contents.Location = new System.Drawing.Point(89, 150);
			this.pb_contents.Name = "pb_contents";
			this.pb_contents.Size = new System.Drawing.Size(622, 183);
			// 
			// pb_ok
			// 
			this.pb_ok.Location = new System.Drawing.Point(294, 349);
			this.pb_ok.Name = "pb_ok";
			this.pb_ok.Size = new System.Drawing.Size(78, 78);
			this.pb_ok.Tag = "screenset_ok";
			this.pb_ok.Click += new System.EventHandler(this.menu_Click);
			this.pb_ok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_ok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_cancel
			// 
			this.pb_cancel.Location = new System.Drawing.Point(408, 349);
			this.pb_cancel.Name = "pb_cancel";
			this.pb_cancel.Size = new System.Drawing.Size(78, 78);
			this.pb_cancel.Tag = "screenset_cancel";
			this.pb_cancel.Click += new System.EventHandler(this.menu_Click);
			this.pb_cancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.pb_cancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// pb_progress_bg
			// 
			this.pb_progress_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_progress_bg.Image")));
			this.pb_progress_bg.Location = new System.Drawing.Point(87, 356);
			this.pb_progress_bg.Name = "pb_progress_bg";
			this.pb_progress_bg.Size = new System.Drawing.Size(625, 71);
			this.pb_progress_bg.Visible = false;
			// 
			// pb_progress
			// 
			this.pb_progress.Image = ((System.Drawing.Image)(resources.GetObject("pb_progress.Image")));
			this.pb_progress.Location = new System.Drawing.Point(87, 356);
			this.pb_progress.Name = "pb_progress";
			this.pb_progress.Size = new System.Drawing.Size(625, 71);
			this.pb_progress.Visible = false;
			// 
			// pb_progress_contents
			// 
			this.pb_progress_contents.Image = ((System.Drawing.Image)(resources.GetObject("pb_progress_contents.Image")));
			this.pb_progress_contents.Location = new System.Drawing.Point(140, 260);
			this.pb_progress_contents.Name = "pb_progress_contents";
			this.pb_progress_contents.Size = new System.Drawing.Size(520, 50);
			this.pb_progress_contents.Visible = false;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Set_MultiDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.pb_progress_contents);
			this.Controls.Add(this.pb_progress);
			this.Controls.Add(this.pb_progress_bg);
			this.Controls.Add(this.pb_cancel);
			this.Controls.Add(this.pb_ok);
			this.Controls.Add(this.pb_contents);
			this.Controls.Add(this.pb_title);
			this.Controls.Add(this.pb_exit);
			this.Controls.Add(this.pb_mute);
			this.Controls.Add(this.pb_quick);
			this.Controls.Add(this.pb_bg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Set_MultiDlg";
			this.Text = "Set_MultiDlg";
			this.Load += new System.EventHandler(this.Set_MultiDlg_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Set_MultiDlg_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
