/*
 * Runs a touch-screen movie player form that lists folders and movie files from SD and USB storage
 * as a scrolling column of PictureBox rows, plays the chosen file through a native decoder DLL and
 * polls its position each second to draw times and a progress bar. g_fileList,
 * g_cur_selected_item, g_cur_playing_item and g_playing (0 stopped, 1 playing, 2 paused) are
 * shared by the list, playback and layout code. The form switches between a normal layout, full
 * screen and two PIP layouts negotiated by window messages. Load calls Init before init_timer
 * builds the list and resumes the saved file, and the resume point is saved while playing and on
 * close.
 */
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Reflection;
using System.Resources;
using System.Threading;
using Timer = System.Windows.Forms.Timer;


namespace FenvaLia
{
    /// <summary>
    /// Every handler and timer here runs on the form's UI thread. Most state is held in fields that
    /// several methods rewrite, so the order of calls inside a handler matters. For example,
    /// StopMovie must run before g_playing_time is zeroed, or the saved position is lost.
    /// </summary>
    public class FenvaLia : FormBase
    {

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        [DllImport("coredll.dll")]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// The SysCtrl calls read and set the system audio. SYS_GetAudioMute is compared with 1 for
        /// muted, and SYS_GetVolume/SYS_SetVolume work on the same 0..10 level held in g_vol_level.
        /// </summary>
        [DllImport("SysCtrl.dll", SetLastError = true)]
        static extern UInt32 SYS_GetAudioMute();
        [DllImport("SysCtrl.dll", SetLastError = true)]
        static extern bool SYS_SetVolume(UInt32 uiVolume);
        [DllImport("SysCtrl.dll", SetLastError = true)]
        static extern UInt32 SYS_GetVolume();
        /// <summary>
        /// Hands the decoder the screen box's window and DC, its bounds, the panel size and the
        /// three caption values. Load calls it once, just before enabling init_timer, which is what
        /// first leads to PlayFile.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void Init(IntPtr hWnd, IntPtr hdc, int screen_left, int screen_top, int screen_width, int screen_height, int LCD_Width, int LCD_Height, int caption, int fontsize, int g_language);
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void SetFullScreen(int opt);
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void SetNormalScreen(int opt);
        /// <summary>
        /// The path goes in a StringBuilder buffer, PlayTime is the start position in seconds, and
        /// language is the decoder value (-1, 0 or 1). CheckNPlayPause treats a result of 0 or -1
        /// as an unplayable file.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int PlayFile(StringBuilder path, double PlayTime, int language);
        /// <summary>
        /// One entry point serves both directions: CheckNPlayPause and CtlPlay pass
        /// DLL_MSG.MsgPause to pause and DLL_MSG.MsgPlay to resume.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void PauseFile(int opt);
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void StopFile();
        /// <summary>
        /// Position in whole seconds. DrawPlayTime compares it with g_tot_time to detect the end of
        /// the file.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int GetPlayTime();
        /// <summary>
        /// Seeks to the given second. JumpUp, SetTimeBarPos and the time bar thumb's MouseUp call
        /// it with a time already clamped to 0..g_tot_time.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int MovingFile(int playtime);
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int GetCaptionSetting();
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int GetFontSize();
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int GetLanguage();
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void SetCaptionInfo(int caption, int fontsize, int language);
        /// <summary>
        /// opt is 0 while playing and 1 while paused. The left edge passed is the form's Left (400
        /// in the half layout, 200 enlarged), followed by the panel's full width and height.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern void SetPIPScreen(int opt, int m_left, int m_top, int m_width, int m_height);
        [DllImport("FenvaLiaDLL.dll", SetLastError = true)]
        private static extern int GetPIPPossible();
        [DllImport("coredll.dll")]
        static extern int GetTickCount();



        private const int WM_USER = 0x400; // 0x400 ~ 0x7FFF	
        private const int WM_KEYDOWN = 0x100;
        private const int WM_CLOSE = 0x0010;


        private const int KEY_NAVI = 0xC1;
	    /// <summary>
	    /// 0xFFFF is the Windows broadcast handle; messages sent to it reach every top-level
	    /// window.
	    /// </summary>
	    IntPtr HWND_BROADCAST = new System.IntPtr(0xFFFF);

        /// <summary>
        /// CopyBG uses GetDC, CreateCompatibleDC, CreateCompatibleBitmap, SelectObject, BitBlt,
        /// DeleteDC, ReleaseDC and DeleteObject to turn the window's current pixels into a managed
        /// Bitmap.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("coredll.dll")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("Coredll.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateDIBSection(IntPtr hdc, IntPtr hdr, uint colors, ref IntPtr pBits, IntPtr hFile, uint offset);
        [DllImport("coredll.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwROP);
        [DllImport("coredll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
        [DllImport("coredll")]
        public static extern int DeleteDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        internal static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("coredll")]
        public static extern IntPtr DeleteObject(IntPtr hObject);

        /// <summary>
        /// Persisted settings: caption, font size, language, SD path, the last played entry and its
        /// time. Every change is saved with WriteConf, from SaveLastMemoriedData and
        /// SaveCaptionValue.
        /// </summary>
        public SettingInfo g_setinfo;

        public const int SRCCOPY = 0x00CC0020; /* dest = source                   */
        /// <summary>
        /// Range of the list scrollbar thumb's Top. Each scroll position is the minimum plus a
        /// fixed step times g_cur_sel_index.
        /// </summary>
        private int g_scroll_min_value = 140;
        /// <summary>
        /// SearchNSetPos clamps the thumb to this value, but DrawScrollUP and DrawScrollDN set Top
        /// directly from the step arithmetic.
        /// </summary>
        private int g_scroll_max_value = 310;
        /// <summary>
        /// Time bar geometry in form pixels. The thumb Left runs from 108 to 379, which is 108 +
        /// 289 minus the 18 px thumb width.
        /// </summary>
        private int g_timebar_width = 289;
        private int g_min_timebar_scroll_pos = 108;
        private int g_max_timebar_scroll_pos = 379;
        /// <summary>
        /// Message window used to reach the main program (SendMsg to g_chic_main), to broadcast FMT
        /// and volume changes, and to send PIP requests with SendPIPMsg. RunPIP also reads its
        /// g_GiNiInitStatus. OnClosing disposes it last.
        /// </summary>
        private MsgWindow msg;//메시지 윈도우
        /// <summary>
        /// Handle of the main program's message window, looked up by title in the constructor. The
        /// mute and quick-recall messages go to it.
        /// </summary>
        private IntPtr g_chic_main;
        /// <summary>
        /// Non-null while the caption dialog exists. The "movie_set" click opens one only while
        /// this is null. GoExit, SetHide and the full-screen switch close it, and most input
        /// handlers ignore touches while it is visible.
        /// </summary>
        public CaptionCtlDlg capdlg;
        /// <summary>
        /// Warning dialog for the current warning. This class creates it with code 2 (PIP refused),
        /// 3 (PIP status) or 4 (folder read error), and it blocks input like capdlg while visible.
        /// </summary>
        public SDWarningDlg sdwarn;
        /// <summary>
        /// Snapshot of the whole form taken by CopyBG in init_timer_Tick and refreshed by
        /// FreeFlickling. pb_antiFlicker shows it over the form while the layout changes, and
        /// SetNormalScreen paints it into the screen box.
        /// </summary>
        public Bitmap g_BG;
        public int g_playing = 0;//0:stop 1:playing 2:Pause
        public bool g_fullscreen = false;//true: Fulll false:normal
        /// <summary>
        /// Set false when PlayFile fails and true when it succeeds. Seeking, the time bar, StopFile
        /// and full screen all check it first.
        /// </summary>
        public bool g_valid_file = true;//재생가능 파일
        /// <summary>
        /// One INFOSTRUCT buffer, refilled before each MakeSDRoot, MakeUSBRoot and MakeList call,
        /// which stores it in the new row's Tag.
        /// </summary>
        private INFOSTRUCT content = new INFOSTRUCT ();
        /// <summary>
        /// One PictureBox per list entry, in list order. Each Tag holds its INFOSTRUCT, and after
        /// DrawItems its index equals its position here.
        /// </summary>
        List<PictureBox> g_fileList = new List<PictureBox>();
        /// <summary>
        /// Row backgrounds for the seven visible rows, top to bottom.
        /// </summary>
        List<Bitmap> g_fileimgList = new List<Bitmap>();
        /// <summary>
        /// Folder names read from the storage profiles, without a leading backslash. CheckRootPath
        /// and the root entries add "\\" when building paths.
        /// </summary>
        private string g_SD_path;
        private string g_USB_path;
        /// <summary>
        /// Entry count after the last folder listing; list scrolling is off below 7.
        /// </summary>
        private int g_cur_totcount = 0;
        /// <summary>
        /// Rows scrolled past the top of the visible list.
        /// </summary>
        private int g_cur_sel_index = 0;
        /// <summary>
        /// The highlighted row. It is null before the first listing and while the no-storage notice
        /// shows, and the selection-based actions (play, prev, next, PIP) return early while it is
        /// null.
        /// </summary>
        public PictureBox g_cur_selected_item;
        /// <summary>
        /// Set when PlayFile succeeds and cleared by StopMovie and at the end of a file.
        /// timer1_Tick and OnClosing save the resume point only while it is set.
        /// </summary>
        public PictureBox g_cur_playing_item;
        /// <summary>
        /// System volume level, kept within 0..10 by the volume buttons and drawn by DrawVolLevel.
        /// </summary>
        public int g_vol_level = 2;
        /// <summary>
        /// True between MouseDown and MouseUp on the list thumb. While it is set, MouseMove drags
        /// the thumb only, and the list follows on MouseUp.
        /// </summary>
        private bool g_scroll_down = false;
        /// <summary>
        /// Total length in seconds.
        /// </summary>
        private int g_tot_time = 0;
        /// <summary>
        /// Polled position in seconds, also used as PlayFile's start position.
        /// </summary>
        private int g_playing_time = 0;
        /// <summary>
        /// Duration parts read by DrawTotTime and zeroed by ResetPlayTime. The class only reads or
        /// zeroes them, so they must be set elsewhere before the total is drawn.
        /// </summary>
        public int g_mHour;
        public int g_mMinute;
        public int g_mSecond;
        /// <summary>
        /// Off-screen buffers for the title, current time and total time boxes. Each is the size of
        /// its box, and each draw composes background and text here before one blit.
        /// </summary>
        private Bitmap offTitleBmp;
        private Graphics offTitleDC;
        private Bitmap offPlayTimeBmp;
        private Graphics offPlayTimeDC;
        private Bitmap offTotTimeBmp;
        private Graphics offTotTimeDC;
        /// <summary>
        /// Last entry record from the settings, in SaveLastMemoriedData's "|" format. CheckLastData
        /// loads it and StartLastPlay parses it.
        /// </summary>
        private string g_last_path = null;
        private int g_last_time = 0;
        /// <summary>
        /// Button images come in _nor/_sel pairs. menu_MouseDown swaps in the _sel image and
        /// menu_MouseUp puts the _nor image back, both chosen by the button's Tag.
        /// </summary>
        private Bitmap b_sub_close_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_close_nor.bmp"));
        private Bitmap b_sub_close_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_close_sel.bmp"));
        private Bitmap b_sub_quick_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_quick_nor.bmp"));
        private Bitmap b_sub_quick_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_quick_sel.bmp"));
        private Bitmap b_sub_muteon_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_muteon_nor.bmp"));
        private Bitmap b_sub_muteon_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_muteon_sel.bmp"));
        private Bitmap b_sub_muteoff_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_muteoff_nor.bmp"));
        private Bitmap b_sub_muteoff_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_muteoff_sel.bmp"));
        private Bitmap b_sub_fmtoff_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fmtoff_nor.bmp"));
        private Bitmap b_sub_fmt_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fmt_sel.bmp"));
        private Bitmap b_sub_fmton_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fmton_nor.bmp"));
        private Bitmap b_sub_volup_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_volup_nor.bmp"));
        private Bitmap b_sub_volup_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_volup_sel.bmp"));
        private Bitmap b_sub_voldw_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_voldw_nor.bmp"));
        private Bitmap b_sub_voldw_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_voldw_sel.bmp"));
        private Bitmap b_sub_scrollup_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_scrollup_nor.bmp"));
        private Bitmap b_sub_scrollup_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_scrollup_sel.bmp"));
        private Bitmap b_sub_scrolldw_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_scrolldw_nor.bmp"));
        private Bitmap b_sub_scrolldw_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_scrolldw_sel.bmp"));
        private Bitmap b_sub_play_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_play_nor.bmp"));
        private Bitmap b_sub_play_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_play_sel.bmp"));
        private Bitmap b_sub_pause_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_pause_nor.bmp"));
        private Bitmap b_sub_pause_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_pause_sel.bmp"));
        private Bitmap b_sub_stop_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_stop_nor.bmp"));
        private Bitmap b_sub_stop_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_stop_sel.bmp"));
        private Bitmap b_movie_screenleft_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_screenleft_nor.bmp"));
        private Bitmap b_movie_screenleft_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_screenleft_sel.bmp"));
        private Bitmap b_movie_screenright_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_screenright_nor.bmp"));
        private Bitmap b_movie_screenright_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_screenright_sel.bmp"));
        private Bitmap b_sub_rew_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_rew_nor.bmp"));
        private Bitmap b_sub_rew_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_rew_sel.bmp"));
        private Bitmap b_sub_fast_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fast_nor.bmp"));
        private Bitmap b_sub_fast_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fast_sel.bmp"));
        private Bitmap b_sub_move_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_move_nor.bmp"));
        private Bitmap b_sub_move_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_move_sel.bmp"));
        private Bitmap b_movie_set_nor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_set_nor.bmp"));        
        private Bitmap b_movie_set_sel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_set_sel.bmp"));
        /// <summary>
        /// Highlight bar drawn behind the selected or pressed row, instead of that row's normal
        /// background.
        /// </summary>
        private Bitmap g_filelist_bar = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_filelist_bar.bmp"));
        private Bitmap g_fileinf_btm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_fileinfo.bmp"));
        private Bitmap g_cur_time_btm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.cur_time.bmp"));
        private Bitmap g_tottime_btm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.total_time.bmp"));
        /// <summary>
        /// Row icons: folder and movie, each in normal, pushed and selected forms. DrawMovieList
        /// picks one by the entry's type and status.
        /// </summary>
        private Bitmap b_sub_fdiconnor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fdiconnor.bmp"));
        private Bitmap b_sub_fdiconpush = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fdiconpush.bmp"));
        private Bitmap b_sub_fdiconsel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.sub_fdiconsel.bmp"));
        private Bitmap b_movie_playnor = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_playnor.bmp"));
        private Bitmap b_movie_playpush = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_playpush.bmp"));
        private Bitmap b_movie_playsel = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenvaLia.Resources.movie_playsel.bmp"));
        /// <summary>
        /// Shared by every DrawContent call and refilled each time, so callers need not set font or
        /// alignment themselves.
        /// </summary>
        private LogFont lf = new LogFont();
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// Same color as pb_screen.BackColor in the designer (16, 0, 16). The screen area is filled
        /// with it before playback and on every repaint.
        /// </summary>
        private Color CHROMAKEY_COLOR = Color.FromArgb(0x10, 0x00, 0x10);
        private Assembly asm = Assembly.GetExecutingAssembly();

        /// <summary>
        /// SetPIPHarf sets 1 and EnlargePIP changes 1 to 2. PIP_large_timer_Tick and
        /// DrawPIPMovieTitle branch on it.
        /// </summary>
        public int g_PIP_status = 0; //0:stop 1: PIP 2:FULL
        private ImageAttributes imgattr = new ImageAttributes();
        /// <summary>
        /// Dialog passed in by the creator. OnClosing calls its Exit when it is not null.
        /// </summary>
        private WarningDlg warndlg;
        /// <summary>
        /// Path of the program that owns the PIP partner window. RunPIP reads it from the main
        /// program's settings and starts it when that window is missing.
        /// </summary>
        private string g_NAVI_path;
        /// <summary>
        /// Cleared on each successful PlayFile. In PIP, a true value makes DrawPlayTime end
        /// playback and move to the next entry as if the file had finished.
        /// </summary>
        private bool g_GoNext = false;

        /// <summary>
        /// When true, SetReleasePIP keeps this window shown instead of hiding it and bringing the
        /// partner window forward. It is reset to false on each release.
        /// </summary>
        public bool g_MENU = false;
        private string g_destination;
        /// <summary>
        /// True when play or pause came from a user click, and false for the pause SetHide makes
        /// when the player is hidden.
        /// </summary>
        public bool g_ManualCtl;

        /// <summary>
        /// True while one of the PIP layouts is active. The full-screen timer is never re-armed
        /// while it is set, and touching the screen shows the PIP menu instead of going full
        /// screen.
        /// </summary>
        public bool g_PIP = false;
        /// <summary>
        /// Marks a pause made by CtlPlay(1), so that only CtlPlay(0) resumes it.
        /// </summary>
        private bool g_RearCAMCtl = false;
        public string g_modelID;


        /// <summary>
        /// 0 moves forward and 1 backward when a file ends. GoNext and GoPrev set it.
        /// </summary>
        public int g_direction;

        /// <summary>
        /// One-shot timers, each created anew when its action is requested. They defer the work
        /// until the current handler has returned.
        /// </summary>
        private Timer PIP_small_timer;
        private Timer PIP_large_timer;
        private Timer PIP_close_timer;
        private Timer CaptionShow_timer;
        private Timer DeleyHide_timer;
        /// <summary>
        /// True from RunPIP until the first half layout is built. SetPIP picks its branch by it,
        /// and DrawAntiFlicker does nothing while it is set.
        /// </summary>
        public bool g_PIP_init = false;
        private Timer PIP_init_timer;
        private Timer PIP_smallDo_timer;
        /// <summary>
        /// True while a PIP-related warning is being shown. FenvaLia_GotFocus then skips the
        /// anti-flicker cover.
        /// </summary>
        public bool g_PIP_warn = false;
        /// <summary>
        /// Caption settings. g_language holds the decoder value -1, 0 or 1, not the dialog index.
        /// </summary>
        public int g_caption = 0;
        public int g_fontsize = 0;
        public int g_language = 0;
        private bool g_PIP_self_release = false;
        /// <summary>
        /// The "no storage" notice control, or null. NonStorage creates it once and GoRedraw
        /// removes it.
        /// </summary>
        private PictureBox g_non_info;
        /// <summary>
        /// Storage folder GoRedraw is waiting for, polled by t_waiting_storage_Tick until it
        /// exists.
        /// </summary>
        private String g_cur_input_storage;
        private Timer t_waiting_storage;
        public FenvaLia(WarningDlg warndlg)
        {
            // The main program's message window is looked up once here; later messages go to that
            // handle.
            this.warndlg = warndlg;
            // The message window is created before the settings and the main program's handle, and
            // holds a reference back to this form.
            msg = new MsgWindow(this);
            g_setinfo = new SettingInfo();
            // The movie caution flag is set to 1 each time the player is constructed.
            g_setinfo.g_setting_info.StartCaution_Movie = 1;
            g_chic_main = FindWindow(null, "Chic_Main_MsgWindow");
            // Folder of this executable, used to find the companion program.
            g_destination = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            //
            // Windows Form 디자이너 지원에 필요합니다.
            //
            InitializeComponent();
            // The form stays hidden after construction until it is shown explicitly.
            this.Visible = false;
        }


        private void FenvaLia_Load(object sender, System.EventArgs e)
        {
            // The designer's client size is 1205 wide, with the PIP menu panel at Left 801.
            // Shrinking to 800x480 leaves that panel off the form until SetPIPHarf moves it to
            // Left 0.
            this.Width = 800;
            this.Height = 480;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FenvaLia));

            // Button images are set here, not in the designer, so they come from the same bitmap
            // fields that the press handlers swap.
            this.pb_bg.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.bg.bmp"));              
            this.pb_quick.Image = b_sub_quick_nor;
            this.pb_voldown.Image = b_sub_voldw_nor;
            this.pb_volup.Image = b_sub_volup_nor;
            this.pb_exit.Image = b_sub_close_nor;
            this.pb_prev.Image = b_movie_screenleft_nor;
            this.pb_next.Image = b_movie_screenright_nor;
            this.pb_scrollup.Image = b_sub_scrollup_nor;
            this.pb_scrolldown.Image = b_sub_scrolldw_nor;
            this.pb_fw.Image = b_sub_rew_nor;
            this.pb_play_pause.Image = b_sub_play_nor;
            this.pb_stop.Image = b_sub_stop_nor;
            this.pb_ff.Image = b_sub_fast_nor;
            this.pb_setting.Image = b_movie_set_nor;
            this.pb_back.Image = b_sub_move_nor;
            this.pb_pip.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.sub_pip_nor.bmp"));
            this.pb_fileinfo.Image = g_fileinf_btm;
            this.pb_curtime.Image = g_cur_time_btm;
            this.pb_tottime.Image = g_tottime_btm;


            // Exactly seven row backgrounds. Their count (g_fileimgList.Count) is used throughout
            // as the number of visible rows, so adding or removing one changes paging, scrolling
            // and hiding.
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list1_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list2_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list3_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list4_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list5_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list6_nor.bmp")));
            g_fileimgList.Add(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.list7_nor.bmp")));
            /* Blank Image */

            Graphics g = this.pb_screen.CreateGraphics();

            // The fill leaves a 1 px border, and the same inset fill is repeated before each play
            // and resume.
            g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 1, 1, pb_screen.Width - 2, pb_screen.Height - 2);


            // These buffers are created here in Load, before the first paint, because the Paint
            // handlers for the three boxes draw into them.
            offTitleBmp = new Bitmap(pb_fileinfo.Width, pb_fileinfo.Height);
            offTitleDC = Graphics.FromImage(offTitleBmp);
            offPlayTimeBmp = new Bitmap(pb_curtime.Width, pb_curtime.Height);
            offPlayTimeDC = Graphics.FromImage(offPlayTimeBmp);
            offTotTimeBmp = new Bitmap(pb_tottime.Width, pb_tottime.Height);
            offTotTimeDC = Graphics.FromImage(offTotTimeBmp);
            // Storage paths, audio state and caption settings are read before Init below, which
            // receives the caption values.
            CheckStoragePath();
            CheckMute();
            CheckFMT();
            CheckVolume();
            CheckCaptionInfo();
            CheckModelID();
            
            // GoRedraw enables this timer. It is created here so that a storage event can start
            // polling at any later time.
            t_waiting_storage = new Timer();
            t_waiting_storage.Interval = 500;
            t_waiting_storage.Tick += new EventHandler(t_waiting_storage_Tick);
            this.BringToFront();

            // The native decoder gets the screen PictureBox's handle, a DC from it, its bounds,
            // the panel size and the caption settings.
            IntPtr hdc = g.GetHdc();
            Init(this.pb_screen.Handle, hdc, pb_screen.Left, pb_screen.Top, pb_screen.Width, pb_screen.Height,Screen.PrimaryScreen.Bounds.Width ,Screen.PrimaryScreen.Bounds.Height ,
                g_caption, g_fontsize, g_language);
            g.ReleaseHdc(hdc);
            init_timer.Enabled = true;
        }

        /// <summary>
        /// Model ID from the registry; RunPIP compares it upper-cased.
        /// </summary>
        private void CheckModelID()
        {
            string key_path = "HKEY_LOCAL_MACHINE\\SOFTWARE\\DradaVex\\Chic";

            Object res = Registry.GetValue(key_path, "MODELID", null);
			g_modelID = res.ToString();

        }

        /// <summary>
        /// Reads the SD and USB folder names from the storage profiles. USB is optional: g_USB_path
        /// stays null when its profile or Folder value is missing.
        /// </summary>
        private void CheckStoragePath()
        {
            String sd_path = "System\\StorageManager\\Profiles\\SDMemory";
            String usb_path = "System\\StorageManager\\Profiles\\USBHDProfile";
            RegistryKey prfkSD = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sd_path, true);
			Object res = prfkSD.GetValue("Folder");
			g_SD_path = res.ToString();
            prfkSD.Close();
			RegistryKey prfkUSB = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(usb_path, true);
            
			if (prfkUSB == null)
			{
			    return;
			}
			res = prfkUSB.GetValue("Folder");
			if (res != null)
			{
			    g_USB_path = res.ToString();
			}
			prfkUSB.Close();

        }
        /// <summary>
        /// Copies the stored caption values unchanged. Language is stored in the decoder form (-1,
        /// 0 or 1) by SaveCaptionValue, so it can go straight to Init.
        /// </summary>
        private void CheckCaptionInfo()
        {
            g_caption = g_setinfo.g_setting_info.Caption;
            g_fontsize = g_setinfo.g_setting_info.FontSize;
            g_language = g_setinfo.g_setting_info.Language;
        }

        /// <summary>
        /// g_tot_time is computed only here, from g_mHour, g_mMinute and g_mSecond; other places
        /// only zero it. Those fields must be set before the total is used for seeking or end
        /// detection. Example: 1 h 5 min 0 s gives 3900 and "01:05:00".
        /// </summary>
        public void DrawTotTime()
        {
            g_tot_time = g_mHour * 3600 + g_mMinute * 60 + g_mSecond;
            
            string h, m, s;

            // Each part is padded to two digits. Example: 9 minutes gives "09", and 100 hours
            // stays "100" because only single digits are padded.
            if(g_mHour == 0 )
            {
                h = "00";
            }else{
                h = g_mHour.ToString();
                if (h.Length == 1)
                {
                    h = "0" + h;
                }                
            }
            if (g_mMinute == 0)
            {
                m = "00";
            }
            else
            {
                m = g_mMinute.ToString();
                if (m.Length == 1)
                {
                    m = "0" + m;
                }
            }
            if (g_mSecond == 0)
            {
                s = "00";
            }
            else
            {
                s = g_mSecond.ToString();
                if (s.Length == 1)
                {
                    s = "0" + s;
                }
            }
            
            string data = h + ":" + m + ":" + s;

            // Graphics of the box itself. The text goes to the off-screen buffer first, and this
            // object receives only the finished image.
            Graphics g1= pb_tottime.CreateGraphics();

            offTotTimeDC.DrawImage(g_tottime_btm, 0, 0);
            DrawContent(offTotTimeDC, data, 14, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 8, 0, pb_tottime.Width, pb_tottime.Height);
            // Drawn through an off-screen bitmap, so background and text reach the screen in one
            // blit.
            g1.DrawImage(offTotTimeBmp, 0, 0);
        }

        /// <summary>
        /// Builds the storage list. SD comes first and is selected when present; USB is selected
        /// only without SD. With neither, the no-storage notice is shown.
        /// </summary>
        public void CheckRootPath()
        {
            DirectoryInfo root = new DirectoryInfo("\\"+g_SD_path);
            DirectoryInfo usb_root = null ;
            
            if (g_USB_path != null)
            {
                usb_root = new DirectoryInfo("\\"+g_USB_path);
            }
            // DrawItems checks only whether its argument is null. A non-null argument highlights
            // the entry already marked with status 2, and the string itself is not compared.
            if (root.Exists)
            {
                MakeSDRoot();
                DrawItems("SDMMC Disk");
            }
            // When both storages exist, DrawItems runs again over the whole list: SD stays row 0
            // with the highlight and USB becomes row 1. Controls.Add is repeated for the SD row.
            if (usb_root != null && usb_root.Exists)
            {
                if (root.Exists)
                {
                    // Status 0 here, because SD was already selected and DrawItems highlights
                    // whatever has status 2.
                    MakeUSBRoot(0);
                }
                else
                {
                    MakeUSBRoot(1);
                }
                DrawItems("USB Disk");
            }
            //모든 Storage 저장 장치가 연결되어 있지 않을 경우 경고 메세지 출력
            if (!root.Exists)
            {
                if (usb_root == null || !(usb_root.Exists))
                {
                    NonStorage();
                }
            }
            root = null;
            usb_root = null;
        }

        
        /// <summary>
        /// Only one notice exists at a time; GoRedraw removes it when storage arrives.
        /// </summary>
        private void NonStorage()
        {
            if (g_non_info != null)
            {
                return;
            }
            g_non_info = new PictureBox();
            g_non_info.Left = 507;
            g_non_info.Top = 223;
            g_non_info.Width = 231;
            g_non_info.Height = 31;
            g_non_info.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.non_info.bmp"));
            
            this.Controls.Add(g_non_info);
            g_non_info.Show();
            g_non_info.BringToFront();
            // Clearing the selection makes play, prev, next, run and PIP do nothing until storage
            // appears.
            g_cur_selected_item = null;

        }
        
        private void MakeSDRoot()
        {

            DirectoryInfo root = new DirectoryInfo(g_SD_path);

            if (!root.Exists)
            {
                return;
            }
            // Status 2 makes DrawItems give this entry the highlight bar. The path gets the
            // leading backslash that the registry value lacks.
            content.type = (int)TYPE.TP_DIR;
            // 0:no run 1:run 2:select
            content.status = (int)STATUS.ST_SELECT;
            
            content.name = "SDMMC Disk";
            content.path = "\\" + g_SD_path;

            // 231 x 31 matches the row background and bar bitmaps, and DrawMovieList draws text up
            // to x 231.
            PictureBox ch_pic = new PictureBox();
            ch_pic.Width = 231;
            ch_pic.Height = 31;
            ch_pic.Tag = content;

            // Each row gets the same three handlers: press shows the pushed icon, release restores
            // the row image, and click selects or runs the entry.
            ch_pic.Click += new System.EventHandler(this.pb_filelist_Click);
            ch_pic.MouseDown += new MouseEventHandler(this.pb_filelist_MouseDown);
            ch_pic.MouseUp += new MouseEventHandler(this.pb_filelist_MouseUp);
            g_fileList.Add(ch_pic);
            root = null;
            
        }

        /// <summary>
        /// opt 1 marks USB as the selection, which CheckRootPath asks for only when there is no SD.
        /// </summary>
        private void MakeUSBRoot(int opt)
        {
            if (g_USB_path == null)
            {
                return;
            }
            int status = (int)STATUS.ST_NONE;
            if (opt == 1)
            {
                status = (int)STATUS.ST_SELECT;
            }
            DirectoryInfo root = new DirectoryInfo(g_USB_path);

            if (!root.Exists)
            {
                return;
            }
            content.type = (int)TYPE.TP_DIR;
            // 0:no run 1:run 2:select
            content.status = status;

            content.name = "USB Disk";
            content.path = "\\" + g_USB_path;

            PictureBox ch_pic = new PictureBox();
            ch_pic.Width = 231;
            ch_pic.Height = 31;
            ch_pic.Tag = content;

            ch_pic.Click += new System.EventHandler(this.pb_filelist_Click);
            ch_pic.MouseDown += new MouseEventHandler(this.pb_filelist_MouseDown);
            ch_pic.MouseUp += new MouseEventHandler(this.pb_filelist_MouseUp);

            g_fileList.Add(ch_pic);
        }

        /// <summary>
        /// Entries are appended in call order, so their order here is their list position, and
        /// DrawItems numbers them from it.
        /// </summary>
        private void MakeList(INFOSTRUCT content)
        {
            
            PictureBox ch_pic = new PictureBox();
            ch_pic.Width = 231;
            ch_pic.Height = 31;
            ch_pic.Tag = content;

            ch_pic.Click += new System.EventHandler(this.pb_filelist_Click);
            ch_pic.MouseDown += new MouseEventHandler(this.pb_filelist_MouseDown);
            ch_pic.MouseUp += new MouseEventHandler(this.pb_filelist_MouseUp);
            g_fileList.Add(ch_pic);

        }

        private void DrawItems(String selected_item)
        {            
            for (int i = 0; i < g_fileList.Count; i++)
            {
                // All rows share Left 507. Only Top changes when scrolling.
                g_fileList[i].Left = 507;
                // Rows are laid out 43 px apart from Top 94. The eighth entry onward lands below
                // 352 and stays hidden until scrolled into view.
                g_fileList[i].Top = 94 + i * 43;

                // The Tag is copied out, changed below and written back at the end of the loop, so
                // the new index and img_name are stored.
                INFOSTRUCT item = (INFOSTRUCT)g_fileList[i].Tag;
                
                if (selected_item == null )
                {
                    // With no item named, the second entry (the one after ".." or the first
                    // storage root) is selected, or the only entry when there is just one.
                    if (i == 1 || g_fileList.Count == 1)
                    {
                        
                        g_fileList[i].Image = g_filelist_bar;
                        g_cur_selected_item = g_fileList[i];
                        item.status = (int)STATUS.ST_SELECT;
                    }
                    else
                    {
                        // i % 7 repeats the seven backgrounds for entries past the first page.
                        // DrawFileList replaces them once those rows scroll into view.
                        g_fileList[i].Image = g_fileimgList[i % 7];
                    }
                }
                else
                {
                    // Otherwise the entry already marked with status 2 gets the highlight bar.
                    if (item.status == (int)STATUS.ST_SELECT)
                    {
                        g_fileList[i].Image = g_filelist_bar;
                        g_cur_selected_item = g_fileList[i];
                    }
                    else
                    {
                        g_fileList[i].Image = g_fileimgList[i % 7];
                    }
                }
                // Names past the seventh row ("list8" onward) are replaced by DrawFileList once
                // the row scrolls into view.
                item.img_name = "list" + (i + 1).ToString();
                item.index = i;
                
                g_fileList[i].Tag = item;
                DrawMovieList(g_fileList[i]);
                // Added even when already present, because CheckRootPath can call DrawItems twice
                // over the same controls.
                this.Controls.Add(g_fileList[i]);

                // In full screen the rows are not raised, so they cannot cover the video.
                // SetNormalScreen raises them again later.
                if (!g_fullscreen)
                {
                    g_fileList[i].BringToFront();
                }
                // Entries from index 7 on start hidden. Index 7 is the first row past the seven
                // backgrounds.
                if (i >= g_fileimgList.Count)
                {
                    g_fileList[i].Hide();
                }
            }
        }

        /// <summary>
        /// x is a left margin: the text rectangle runs from x to width, so x 8 and width 83 give
        /// 8..83. The LogFont is shared and refilled on every call, fontsize its height.
        /// </summary>
        public void DrawContent(Graphics g, String content, int fontsize, Color color, StringAlignment horizon, StringAlignment vetical, int x, int y, int width, int height)
        {
            lf.FaceName = "굴림";
            lf.ClipPrecision = LogFontClipPrecision.Stroke;
            lf.Weight = LogFontWeight.ExtraBold;
            lf.Height = fontsize;
            lf.Quality = LogFontQuality.AntiAliased;
            // Example: the time boxes pass x 8 and width 83, giving a rectangle 75 px wide that
            // starts 8 px in.
            Rectangle rect = new Rectangle(x, y, width - x, height);
            sf.Alignment = horizon;
            sf.LineAlignment = vetical;

            // A new Font and brush are made on every call, so a change to lf between calls takes
            // effect at once.
            g.DrawString(content, lf.ToFont(), new SolidBrush(color), rect, sf);
        }

        /// <summary>
        /// Removes every row control and resets the scroll state. Exceptions are swallowed, so a
        /// partial reset still returns.
        /// </summary>
        public void ResetDraw()
        {
            try
            {
                // The thumb goes back to the top because g_cur_sel_index is reset to 0 below.
                pb_scrollbar.Top = g_scroll_min_value;

                for (int i = 0; i < g_fileList.Count; i++)
                {
                    g_fileList[i].Hide();
                    // Each row is hidden and moved off the list area before removal, so it cannot
                    // show during the removal.
                    g_fileList[i].Top = -100;
                    this.Controls.Remove(g_fileList[i]);
                    g_fileList[i] = null;
                }

                g_fileList.Clear();
                g_cur_totcount = 0;
                g_cur_sel_index = 0;
                GC.Collect();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops the storage entry named s_name. A removed first entry hands its slot and row image
        /// to the next entry. An empty list shows the no-storage notice.
        /// </summary>
        public void RemoveList(String s_name)
        {
            // Removing an entry changes the layout, so the thumb returns to the top before
            // DrawItems rebuilds the rows.
            pb_scrollbar.Top = g_scroll_min_value;
            for (int i = 0; i < g_fileList.Count; i++)
            {
                if (s_name != null)
                {
                    if (((INFOSTRUCT)g_fileList[i].Tag).name == s_name)
                    {
                        if( i == 0 && g_fileList.Count > 1 )
                        {
                            g_fileList[i + 1].Top = g_fileList[i].Top;
                            g_fileList[i + 1].Image = g_fileimgList[i];
                        }
                        g_fileList[i].Hide();
                        g_fileList[i].Top = -100;
                        g_fileList.RemoveAt(i);
                        break;
                    }
                }
            }
            if (g_fileList.Count == 0)
            {
                NonStorage();
                return;
            }
            // DrawItems(null) re-lays the remaining rows from Top 94 and selects the second entry,
            // or the only one.
            DrawItems(null);
        }

        /// <summary>
        /// Lists param's folder, or its parent when param is "..". Entry 0 is always "..", pointing
        /// at the folder shown. A folder appears only if it or a folder below it holds a movie. The
        /// file named selected_item starts selected (status 2). Reaching the storage root shows the
        /// storage list instead.
        /// </summary>
        public void FindMovieFile(INFOSTRUCT param, String selected_item)
        {
            String path = null;

            if (param.name == "..")
            {
                DirectoryInfo tmproot = new DirectoryInfo(param.path);
                // Example: the ".." entry of "\X\Y" stores "\X\Y", so this lists "\X". From the
                // ".." entry of "\X", the parent is "\", whose Parent is null, and the storage
                // list is shown.
                path = tmproot.Parent.FullName;
                tmproot = null;
            }
            else
            {
                path = param.path;
            }
            
            DirectoryInfo root = new DirectoryInfo(path);

            //파일 최상단 폴더가 루트폴더 인 경우
            if (root.Parent == null)
            {
                ResetDraw();
                CheckRootPath();
                root = null;
                return;
            }
            ResetDraw();
            // DoEvents lets the cleared list repaint before the possibly slow folder scan below.
            Application.DoEvents();

            // The ".." entry always goes first, so index 0 in a folder listing is never a file.
            // GoFirst relies on this.
            content.type = (int)TYPE.TP_DIR;
            content.status = (int)STATUS.ST_NONE;
            // ".." stores the folder being shown; clicking it opens that folder's parent.
            content.name = "..";
            content.path = root.FullName;
            MakeList(content);

            root = new DirectoryInfo(path);

            if (root.Exists)
            {
                // This GetDirectories call is outside any try, so a read error here reaches the
                // caller. Only the IsMovieFolder checks below are caught.
                DirectoryInfo[] cur_dirs = root.GetDirectories();
                // 해당 경로에 안의 디렉토리가 있을 경우
                if (cur_dirs.Length > 0)
                {
                    foreach (DirectoryInfo subDir in cur_dirs)
                    {
                        try
                        {
                            // 다시 서브 디렉토리의 서브 디렉토리가 있는가를 체크함
                            if (IsMovieFolder(subDir))
                            {
                                content.type = (int)TYPE.TP_DIR;
                                content.status = (int)STATUS.ST_NONE;
                                content.name = subDir.Name;
                                content.path = subDir.FullName;
                                MakeList(content);
                            }
                        }
                        catch
                        {
                            // A read error shows warning 4 and returns before DrawItems, so the
                            // entries built so far are never shown.
                            sdwarn = new SDWarningDlg(this, 4);
                            this.sdwarn.Show();
                            return;
                        }
                    }
                }
                cur_dirs = null;
                
                FileInfo[] cur_files = null ;
                try
                {
                    cur_files = root.GetFiles();
                }
                catch (Exception)
                {
                    sdwarn = new SDWarningDlg(this,4);
                    this.sdwarn.Show();
                    return;
                }
                // Files are added after all folders, so folders come first in the list, each group
                // in the order the file system returns it.
                if (cur_files.Length > 0)
                {
                    // 하위 디렉토리가 없을 경우
                    foreach (FileInfo subFile in cur_files)
                    {
                        //파일의 확장자가 특정이미지를 체크함
                        String extention = subFile.Extension.ToUpper();
                        
                        // Extensions are compared upper-cased, and this list must match the one in
                        // IsMovieFolder.
                        if ( (extention == ".AVI")||
                             (extention == ".WMV")||
                             (extention == ".MPG")||
                             (extention == ".MP4")||
                             (extention == ".MOV")||
                             (extention == ".ASF")||
                             (extention == ".DIVX")||
                             (extention == ".MPEG"))
                        {
                            // Only the file whose name equals selected_item gets status 2. With no
                            // match, nothing is marked, and DrawItems highlights nothing unless
                            // selected_item is null.
                            if (subFile.Name == selected_item)
                            {
                                content.type = (int)TYPE.TP_FILE;
                                content.status = (int)STATUS.ST_SELECT;
                                content.name = subFile.Name;
                                content.path = subFile.FullName;
                                MakeList(content);
                            }
                            else
                            {
                                content.type = (int)TYPE.TP_FILE;
                                content.status = (int)STATUS.ST_NONE;
                                content.name = subFile.Name;
                                content.path = subFile.FullName;
                                MakeList(content);
                            }
                        }
                    }
                }
                cur_files = null;
            }
            root = null;

            // Status-based selection applies when selected_item is given. With null, DrawItems
            // selects the second entry, the first real item after "..".
            DrawItems(selected_item);
            // Only folder listings set this count. The storage list leaves it at 0, so the scroll
            // buttons and bar do nothing there.
            g_cur_totcount = g_fileList.Count;
            GC.Collect();
        }
        /// <summary>
        /// Recursive: returns true as soon as dir, or any folder below it, holds a file with a
        /// listed extension. Subfolders are searched before dir's own files. Read errors reach the
        /// caller.
        /// </summary>
        private bool IsMovieFolder(DirectoryInfo dir)
        {
            bool result = false;
            // Subfolders are searched depth first, so a deep tree is walked completely before this
            // folder's own files are checked.
            DirectoryInfo[] subdirs = dir.GetDirectories();
            
            if (subdirs.Length > 0)
            {
                foreach (DirectoryInfo tmpdirs in subdirs)
                {
                    if (IsMovieFolder(tmpdirs))
                    {
                        result = true;
                        return result;
                    }
                }
            }
            subdirs = null;

            FileInfo[] subfiles = dir.GetFiles();
            if (subfiles.Length > 0)
            {
                foreach (FileInfo tmpfiles in subfiles)
                {
                    String extention = tmpfiles.Extension.ToUpper();

                    // Same eight extensions as FindMovieFile, compared upper-cased, so ".avi" and
                    // ".AVI" both match.
                    if ((extention == ".AVI") ||
                         (extention == ".WMV") ||
                         (extention == ".MPG") ||
                         (extention == ".MP4") ||
                         (extention == ".MOV") ||
                         (extention == ".ASF") ||
                         (extention == ".DIVX") ||
                         (extention == ".MPEG"))
                    {
                        result = true;
                        return result;
                    }
                }
            }
            subfiles = null;
            return result;
        }
		
		private void CheckMute()
		{
			// SYS_GetAudioMute returns 1 when muted, and any other value is treated as not muted.
			if(SYS_GetAudioMute() == 1)
			{
				DrawMuteStatus(1);
			}
			else
			{
				DrawMuteStatus(0);
			}
		}
        
		
		/// <summary>
		/// config.dat on the SD path holds one length-prefixed string (BinaryReader.ReadString) of
		/// "key:value" lines split by '\r'. Any non-zero FMT value shows the transmitter as on, and
		/// a missing file shows it as off. Example: "FMT:1" shows on.
		/// </summary>
		private void CheckFMT()
		{
			int val = 0;
			// The path comes from the settings' SDpath, not from g_SD_path read from the registry.
			FileInfo file = new FileInfo(g_setinfo.g_setting_info.SDpath + "\\SysData\\config.dat");
			if (file.Exists)
			{
                // FileShare.None opens the file exclusively, so the read fails if another process
                // has it open.
                FileStream fs		 = System.IO.File.Open(g_setinfo.g_setting_info.SDpath + "\\SysData\\config.dat", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None );
				BinaryReader binReader = new BinaryReader(fs, System.Text.Encoding.ASCII);
                String str_data = binReader.ReadString();
                binReader.Close();
                fs.Close();
                // Lines are split on '\r' only. A following '\n' stays at the start of the next
                // line and is removed by Trim on the key.
                String[] lines = str_data.Split('\r');
                foreach (String line in lines)
                {
                    String[] strs = line.Split(':');
                    if (strs[0].Trim() == "FMT")
                    {
                        // The first FMT line wins because of the break. Example: "FMT: 0" trims to
                        // "0" and shows the transmitter off.
                        val = Convert.ToInt32(strs[1].Trim());
                        break;
                    }
                }
                binReader.Close();
                fs.Close();
            }
            if(val == 0)
            {    			
    			DrawFMTStatus(0);
            }
            else
            {
    			DrawFMTStatus(1);
            }

		}

		public void CheckVolume()
		{
			// The level read here becomes the starting point for the volume buttons' ±1 steps.
			g_vol_level = (int)SYS_GetVolume();
			DrawVolLevel();

		}

		public void DrawVolLevel()
		{
			int x = 0;
			// Maps level 0..10 to the bar width in pixels, full at 140. Any other level leaves the
			// width at 0.
			switch(g_vol_level)
			{
			case 0:
				x = 0;
				break;
			case 1:
				x = 14;
				break;
			case 2:
				x = 28;
				break;
			case 3:
				x= 42;
				break;
			case 4:
				x = 58;
				break;
			case 5:
				x = 72;
				break;
			case 6:
				x = 86;
				break;
			case 7:
				x = 100;
				break;
			case 8:
				x = 114;
				break;
			case 9:
				x = 128;
				break;
			case 10:
				x = 140;
				break;
			default:
				break;
			}

			pb_vol_level.Width = x;
		}

		

		public void DrawMuteStatus(int opt)
		{
			// opt 1 (muted) shows the mute-off image. The Tag follows the image, so the next click
			// calls MuteProcess(0) and unmutes.
			if(opt == 1)
			{
				pb_mute.Image = b_sub_muteoff_nor;
				pb_mute.Tag = "sub_muteoff";
			}
			else
			{
				pb_mute.Image = b_sub_muteon_nor;
				pb_mute.Tag = "sub_muteon";
			}

		}
		
		public void DrawFMTStatus(int opt)
		{
			// Same pattern as DrawMuteStatus: the Tag names the state shown, and menu_Click sends
			// the opposite value.
			if(opt == 1)
			{
				pb_fmt.Image = b_sub_fmton_nor;
				pb_fmt.Tag = "sub_fmton";
			}
			else
			{
				pb_fmt.Image = b_sub_fmtoff_nor;
				pb_fmt.Tag = "sub_fmtoff";
			}
		}


        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if( (capdlg != null && capdlg.Visible ) || ((sdwarn != null && sdwarn.Visible )))
            {
                return;
            }
            PictureBox tmp = (PictureBox)sender;
            // The switch runs on the sender's Tag. PIP menu buttons ("ji_" tags) and "sub_pip"
            // fall to default, so they never show a pressed image here.
            switch (tmp.Tag.ToString())
            {
                case "sub_close":
                    pb_exit.Image = b_sub_close_sel;
                    break;
                case "sub_quick":
                    pb_quick.Image = b_sub_quick_sel;
                    break;
                case "sub_muteoff":
                    pb_mute.Image = b_sub_muteoff_sel;
                    break;
                case "sub_muteon":
                    pb_mute.Image = b_sub_muteon_sel;
                    break;
                // Both FMT states share one pressed image, and MouseUp restores the image matching
                // the Tag.
                case "sub_fmtoff":
                    pb_fmt.Image = b_sub_fmt_sel;
                    break;
                case "sub_fmton":
                    pb_fmt.Image = b_sub_fmt_sel;
                    break;
                case "sub_volup":
                    pb_volup.Image = b_sub_volup_sel;
                    break;
                case "sub_voldw":
                    pb_voldown.Image = b_sub_voldw_sel;
                    break;
                case "sub_scrollup":
                    pb_scrollup.Image = b_sub_scrollup_sel;
                    break;
                case "sub_scrolldw":
                    pb_scrolldown.Image = b_sub_scrolldw_sel;
                    break;
                case "sub_play":
                    pb_play_pause.Image = b_sub_play_sel;
                    break;
                case "sub_pause":
                    pb_play_pause.Image = b_sub_pause_sel;
                    break;
                case "sub_stop":
                    pb_stop.Image = b_sub_stop_sel;
                    break;
                case "movie_screenleft":
                    pb_prev.Image = b_movie_screenleft_sel;
                    break;
                case "movie_screenright":
                    pb_next.Image = b_movie_screenright_sel;
                    break;
                case "sub_rew":
                    pb_fw.Image = b_sub_rew_sel;
                    break;
                case "sub_fast":
                    pb_ff.Image = b_sub_fast_sel;
                    break;
                case "sub_move":
                    pb_back.Image = b_sub_move_sel;
                    break;
                case "movie_set":
                    pb_setting.Image = b_movie_set_sel;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike MouseDown, this runs even while a dialog is open.
        /// </summary>
        private void menu_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox tmp = (PictureBox)sender;
            switch (tmp.Tag.ToString())
            {
                case "sub_close":
                    pb_exit.Image = b_sub_close_nor;
                    break;
                case "sub_quick":
                    pb_quick.Image = b_sub_quick_nor;
                    break;
                // The mute and FMT buttons get back the normal image for the state their Tag
                // names. A click between the press and the release may already have changed that
                // Tag.
                case "sub_muteoff":
                    pb_mute.Image = b_sub_muteoff_nor;
                    break;
                case "sub_muteon":
                    pb_mute.Image = b_sub_muteon_nor;
                    break;
                case "sub_fmtoff":
                    pb_fmt.Image = b_sub_fmtoff_nor;
                    break;
                case "sub_fmton":
                    pb_fmt.Image = b_sub_fmton_nor;
                    break;
                case "sub_volup":
                    pb_volup.Image = b_sub_volup_nor;
                    break;
                case "sub_voldw":
                    pb_voldown.Image = b_sub_voldw_nor;
                    break;
                case "sub_scrollup":
                    pb_scrollup.Image = b_sub_scrollup_nor;
                    break;
                case "sub_scrolldw":
                    pb_scrolldown.Image = b_sub_scrolldw_nor;
                    break;
                case "sub_play":
                    pb_play_pause.Image = b_sub_play_nor;
                    break;
                case "sub_pause":
                    pb_play_pause.Image = b_sub_pause_nor;
                    break;
                case "sub_stop":
                    pb_stop.Image = b_sub_stop_nor;
                    break;
                case "movie_screenleft":
                    pb_prev.Image = b_movie_screenleft_nor;
                    break;
                case "movie_screenright":
                    pb_next.Image = b_movie_screenright_nor;
                    break;
                case "sub_rew":
                    pb_fw.Image = b_sub_rew_nor;
                    break;
                case "sub_fast":
                    pb_ff.Image = b_sub_fast_nor;
                    break;
                case "sub_move":
                    pb_back.Image = b_sub_move_nor;
                    break;
                case "movie_set":
                    pb_setting.Image = b_movie_set_nor;
                    break;
                default:
                    break;
            }

        }

		private void MuteProcess(int opt)
		{
			if(opt == 0)
			{
				// Unmuting is refused at volume 0, so sound is never switched on at zero volume.
				if(g_vol_level == 0)
				{
					return;
				}
			}
			int msgid = 0 ;
			// opt 1 mutes and opt 0 unmutes. The button image follows through DrawMuteStatus after
			// the message is sent.
			if(opt == 1)
			{
				msgid = Chic_Main.inter_comm.MSG_INTER_SETTING_SENDMUTEON;
			}
			else
			{
				msgid = Chic_Main.inter_comm.MSG_INTER_SETTING_SENDMUTEOFF;
			}
            // Mute itself is not set here. A message asks the main program to do it, and only the
            // button image changes locally.
            msg.SendMsg(g_chic_main, msgid, 0, 0);
			DrawMuteStatus(opt);
		}
        
        private void menu_Click(object sender, System.EventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            // Every click cancels the pending switch to full screen. The end of this method
            // re-arms it while playing outside PIP; the early returns skip the re-arm.
            fullscreen_timer.Enabled = false;

            PictureBox tmp = (PictureBox)sender;


            switch (tmp.Tag.ToString())
            {
                case "sub_close":
                    // Polling stops before Close, so no tick runs while OnClosing stops the file
                    // and saves its position.
                    timer1.Enabled = false;

                    this.Close();
                    break;
                case "sub_quick":      
                    //Quick 으로 돌아감                    
                    msg.SendMsg(g_chic_main, Chic_Main.inter_comm.MSG_INTER_SETTING_QUICKRECALL, 0, 0);
                    break;
                case "sub_muteoff":
					MuteProcess(0);
                    break;
                case "sub_muteon":
					MuteProcess(1);
                    break;
                // The Tag holds the current state, so clicking in the off state broadcasts 1 and
                // clicking in the on state broadcasts 0.
                case "sub_fmtoff":
                    //Broadcast 발생
                    msg.SendMsg(HWND_BROADCAST, Chic_Main.inter_comm.MSG_INTER_SETTING_SETFMT, 1,0);

                    DrawFMTStatus(1);
                    break;

                case "sub_fmton":
                    //Broadcast 발생
                    msg.SendMsg(HWND_BROADCAST, Chic_Main.inter_comm.MSG_INTER_SETTING_SETFMT, 0,0);
                    DrawFMTStatus(0);
                    break;
                case "sub_volup":
					// At level 10, or at 0 for volume down, the click returns before SetVolume, so
					// no message is broadcast.
					if(g_vol_level < 10)
					{
						SetVolume(1);
					}
					else
					{
						return;
					}
                    break;
                case "sub_voldw":
					if(g_vol_level > 0)
					{
						SetVolume(0);						
					}
					else
					{
						return;
					}
                    break;
                case "sub_scrollup":
                    // With fewer than 7 entries everything already fits and the buttons do
                    // nothing. The storage list also counts as 0 here.
                    if (g_cur_totcount < 7)
                    {
                        return;
                    }
                    DrawScrollUP();
                    break;
                case "sub_scrolldw":
                    if (g_cur_totcount < 7)
                    {
                        return;
                    }
                    DrawScrollDN();
                    break;
                case "sub_play":
                    // Marks the play or pause as chosen by the user, as opposed to the automatic
                    // pause in SetHide.
                    g_ManualCtl = true;
                    CheckNPlayPause();
                    break;
                case "sub_pause":
                    g_ManualCtl = true;
                    CheckNPlayPause();
                    break;
                case "sub_stop":
                    // GoStop also leaves full screen, and re-arms the full-screen timer outside
                    // PIP.
                    GoStop();
                    break;
                case "movie_screenleft":
                    GoPrev();
                    break;
                case "movie_screenright":
                    GoNext();
                    break;
                case "sub_rew":
                    // Invoke on the UI thread runs JumpUp at once.
                    this.Invoke(new JumpDelegate(this.JumpUp), 0);
                    break;
                case "sub_fast":
                    this.Invoke(new JumpDelegate(this.JumpUp), 1);
                    break;
                case "sub_move":
                    // opt 1 hides the player and pauses it. The timer is re-armed so that it acts
                    // again once playback resumes.
                    SetHide(1);
                    fullscreen_timer.Enabled = true;
                    break;
                case "movie_set":
                    if (capdlg == null)
                    {
                        // Deferred through a 10 ms one-shot timer, so the dialog opens after this
                        // click handler has returned.
                        CaptionShow_timer = new Timer();
                        CaptionShow_timer.Interval = 10;
                        CaptionShow_timer.Tick += new EventHandler(CaptionShow_timer_Tick);
                        CaptionShow_timer.Enabled = true;

                    }
                    else
                    {
                        return;
                    }
                    break;
                case "sub_pip":
                    RunPIP();
                    break;
                // PIP exit in the half layout: the screen is raised, the menu hidden, and the
                // release is sent and the form closed after this handler returns.
                case "ji_sub_out":
                    pb_screen.BringToFront();
                    pn_pip_menu.Hide();
                    PIP_close_timer = new Timer();
                    PIP_close_timer.Interval = 10;
                    PIP_close_timer.Tick += new EventHandler(PIP_close_timer_Tick);
                    PIP_close_timer.Enabled = true;
                    break;
                // Exit in the enlarged layout (its Tag is set by SetLargeHarf) closes at once.
                // OnClosing sends the PIP release when a file is playing.
                case "ji_sub_lout":
                    pn_pip_menu.Hide();

                    this.Close();
                    break;
                case "ji_movie_pre":
                    // The menu's hide timer is stopped during each PIP action and restarted
                    // afterwards, so the menu stays for 5 s after the last touch.
                    PIP_Menu_timer.Enabled = false;
                    pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_play_nor.bmp"));
                    pb_pip_play.Tag = "ji_movie_play";
                    GoPrev();
                    PIP_Menu_timer.Enabled = true;
                    break;
                case "ji_movie_stop":
                    PIP_Menu_timer.Enabled = false;
                    GoStop();
                    pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_play_nor.bmp"));
                    pb_pip_play.Tag = "ji_movie_play";
                    PIP_Menu_timer.Enabled = true;
                    break;
                // The PIP play button toggles by its Tag: "ji_movie_play" and "ji_movie_pause"
                // both call GoPlayPause, and each swaps to the other image and Tag.
                case "ji_movie_play":
                    PIP_Menu_timer.Enabled = false;
                    GoPlayPause();
                    pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_pause_nor.bmp"));
                    pb_pip_play.Tag = "ji_movie_pause";
                    PIP_Menu_timer.Enabled = true;
                    break;
                case "ji_movie_pause":
                    PIP_Menu_timer.Enabled = false;
                    GoPlayPause();
                    pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_play_nor.bmp"));
                    pb_pip_play.Tag = "ji_movie_play";
                    PIP_Menu_timer.Enabled = true;
                    break;
                case "ji_movie_next":
                    PIP_Menu_timer.Enabled = false;
                    pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_play_nor.bmp"));
                    pb_pip_play.Tag = "ji_movie_play";
                    GoNext();
                    PIP_Menu_timer.Enabled = true;
                    break;
                // Enlarge goes through a 10 ms timer. PIP_large_timer_Tick then releases the half
                // layout or takes the full width, by g_PIP_status.
                case "ji_sub_full":
                    PIP_Menu_timer.Enabled = false;
                    pb_screen.BringToFront();
                    pn_pip_menu.Hide();
                    PIP_large_timer = new Timer();
                    PIP_large_timer.Interval = 10;
                    PIP_large_timer.Tick += new EventHandler(PIP_large_timer_Tick);
                    PIP_large_timer.Enabled = true;
                    break;
                // Shrinking back to half goes through a 10 ms timer to SetRunPIPHarf, which asks
                // for the half layout again.
                case "ji_sub_cut":
                    PIP_Menu_timer.Enabled = false;
                    pb_screen.BringToFront();
                    pn_pip_menu.Hide();
                    PIP_small_timer = new Timer();
                    PIP_small_timer.Interval = 10;
                    PIP_small_timer.Tick += new EventHandler(PIP_small_timer_Tick);
                    PIP_small_timer.Enabled = true;
                    break;
                case "ji_sub_voldw":
                    PIP_Menu_timer.Enabled = false;
                    // At volume 0 (or 10 for volume up), the click returns without restarting the
                    // hide timer.
                    if (g_vol_level > 0)
                    {
                        SetVolume(0);
                        PIP_Menu_timer.Enabled = true;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case "ji_sub_volup":
                    PIP_Menu_timer.Enabled = false;
                    if (g_vol_level < 10)
                    {
                        SetVolume(1);
                        PIP_Menu_timer.Enabled = true;
                    }
                    else
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }
            if (g_playing == 1 && !g_PIP)
            {
                fullscreen_timer.Enabled = true;
            }
        }

        public void RunHide()
        {
            // Same deferral: the hide runs after the current handler returns.
            DeleyHide_timer = new Timer();
            DeleyHide_timer.Interval = 10;
            DeleyHide_timer.Tick += new EventHandler(DeleyHide_timer_Tick);
            DeleyHide_timer.Enabled = true;
        }

        void DeleyHide_timer_Tick(object sender, System.EventArgs e)
        {
            // The timer is disabled on its first tick, so each RunHide call runs SetHide(0) once.
            DeleyHide_timer.Enabled = false;
            // SetHide(0) only redraws the button and refreshes the snapshot in the normal layout.
            // It does not hide the form.
            SetHide(0);
        }

        void CaptionShow_timer_Tick(object sender, System.EventArgs e)
        {
            CaptionShow_timer.Enabled = false;

            // The snapshot is taken before the dialog exists, so g_BG never contains the dialog.
            FreeFlickling();
            capdlg = new CaptionCtlDlg(this);
            this.capdlg.Show();
        }

        void PIP_close_timer_Tick(object sender, System.EventArgs e)
        {
            // This tick closes the form, so this timer does not fire again.
            msg.SendPIPMsg((int)RUN_PIP_STATUS.RELEASE_PIP_STATUS);
            this.Close();
        }

        void PIP_large_timer_Tick(object sender, System.EventArgs e)
        {
            PIP_large_timer.Enabled = false;
            // From the half layout a release is requested; from the enlarged one, the player takes
            // the full width itself.
            if (g_PIP_status == 1)
            {
                msg.SendPIPMsg((int)RUN_PIP_STATUS.RELEASE_HALF_PIP_STATUS);
            }
            else if (g_PIP_status == 2)
            {
                this.PIP_Menu_timer.Enabled = false;
                SetPIPFull();
            }
        }

        /// <summary>
        /// Leaves PIP for the full-width player. An unplayable file gets the background snapshot
        /// and the normal layout instead of full screen.
        /// </summary>
        public void SetPIPFull()
        {
            this.Left = 0;
            this.Width = Screen.PrimaryScreen.Bounds.Width;
            if (g_valid_file)
            {
                // This is the bool overload. false skips the snapshot refresh, because the form
                // still has the PIP layout.
                SetFullScreen(false);
            }
            else
            {
                DrawAntiFlicker();
                SetNormalScreen();
            }
            // The flag is set before the release is sent. SetReleasePIP clears it again.
            g_PIP_self_release = true;
            pn_pip_menu.Hide();
            g_PIP = false;
            this.TopMost = false;
            msg.SendPIPMsg((int)RUN_PIP_STATUS.RELEASE_PIP_STATUS);
        }

        void PIP_small_timer_Tick(object sender, System.EventArgs e)
        {
            PIP_small_timer.Enabled = false;
            SetRunPIPHarf();
        }

        public void SetRunPIPHarf()
        {
            // The partner window is found by its title and brought forward before the half layout
            // is requested.
            IntPtr h = FindWindow(null, "GiNi");
            SetForegroundWindow(h);
            msg.SendPIPMsg((int)RUN_PIP_STATUS.RUN_HALF_PIP_STATUS); 
        }
        [DllImport("coredll.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Needs a file selection. While playing, a value above 3145728 (3 * 1024 * 1024) from
        /// GetPIPPossible shows warning 2 and stops here.
        /// </summary>
        public void RunPIP()
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            if (((INFOSTRUCT)g_cur_selected_item.Tag).type == (int)TYPE.TP_DIR)
            {
                return;
            }

            if (g_playing != 0 )
            {
                //3 M BYTE 이상 객체 보유
                if (GetPIPPossible() > 3145728)
                {
                    g_PIP_warn = true;
                    SDWarningDlg warndlg = new SDWarningDlg(this, 2);
                    warndlg.Show();
                    if (!this.IsDisposed)
                    {
                        g_PIP_warn = false;
                    }
                    return;
                }
            }

            Graphics g = this.pb_pip.CreateGraphics();
            // Redraws the PIP button in its normal image directly on its surface.
            g.DrawImage(new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.sub_pip_nor.bmp")), 0, 0);

            // The snapshot is refreshed only when this window is in front.
            if (this.Handle == GetForegroundWindow())
            {
                FreeFlickling();
            }

            // Marks a PIP start from this form. SetPIP's NORMAL case then takes the shorter path
            // through PIP_init_timer.
            g_PIP_init = true;
            IntPtr h = FindWindow(null, "GiNi");

            // When the window found by title is missing, it is started from g_NAVI_path. For the
            // model ID compared below, a companion executable beside this one is started too.
            if (h == IntPtr.Zero)
            {
                // A new SettingInfo from the main program is read each time, for the program path
                // only.
                g_NAVI_path = new Chic_Main.SettingInfo().g_setting_info.pathNavi;
                FileInfo navi_file = new FileInfo(g_NAVI_path);
                if (navi_file.Exists)
                {
					ProcessStartInfo start = new ProcessStartInfo(this.g_NAVI_path, null);
					Process start_process = new Process();
					start_process.StartInfo = start;
					start_process.Start();
                    if (g_modelID.ToUpper() == "CHIC-T")
                    {
                        FileInfo tpeg_file = new FileInfo(g_destination + "\\Chic_TPEG_Pusher.exe");

                        if (tpeg_file.Exists)
                        {
                            ProcessStartInfo start1 = new ProcessStartInfo(g_destination + "\\Chic_TPEG_Pusher.exe", null);
                            Process start_process1 = new Process();
                            start_process1.StartInfo = start1;
                            start_process1.Start();
                        }
                    }
                }
            }
            else
            {
                // With the partner window present, its status picks the path: PIP_NO_ERROR leads
                // to SetNormalStatus (warning 3, layout unchanged), and any other status leads to
                // GoInitPIP.
                if (msg.g_GiNiInitStatus == (int)PIP_STATUS.PIP_NO_ERROR)//Error가 발생하지 않았을때
                {
                    SetNormalStatus();
                }
                else
                {                   
                    GoInitPIP();
                }
            }
        }

        /// <summary>
        /// Covers the whole screen in black and keeps this window on top, then waits 300 ms before
        /// requesting the half layout.
        /// </summary>
        public void GoInitPIP()
        {
            pb_antiFlicker.Image = null;
            Graphics g = pb_antiFlicker.CreateGraphics();
            g.Clear(Color.Black);

            pb_antiFlicker.Left = 0;
            pb_antiFlicker.Top = 0;
            pb_antiFlicker.Width = Screen.PrimaryScreen.Bounds.Width;
            pb_antiFlicker.Height = Screen.PrimaryScreen.Bounds.Height;
            pb_antiFlicker.BringToFront();
            pb_antiFlicker.Show();
            this.TopMost = true;
            SetForegroundWindow(this.Handle);
            this.Show();
            this.g_PIP = true;
            // Blocks the UI thread for 300 ms with the black cover up before the half layout is
            // requested.
            Thread.Sleep(300);
            msg.SendPIPMsg((int)RUN_PIP_STATUS.RUN_HALF_PIP_STATUS);

        }

        private void SetNormalStatus()
        {
            // TopMost is dropped and the black cover hidden before warning 3 is shown over the
            // normal layout.
            this.TopMost = false;

            pb_antiFlicker.Hide();

            this.Show();
            g_PIP_warn = true;
            this.sdwarn = new SDWarningDlg(this, 3);
            sdwarn.Show();

            // After the dialog is shown, and while the form still exists, all PIP flags are
            // cleared and this window is brought forward again.
            if (!IsDisposed)
            {
                sdwarn = null;
                g_PIP_warn = false;
                g_PIP = false;
                g_PIP_init = false;
                SetForegroundWindow(this.Handle);
            }
        }


        /// <summary>
        /// Handles PIP requests; -1 restores the normal state.
        /// </summary>
        public void SetPIP(int opt)
        {
            switch (opt)
            {
                // 반 크기로 실행
                case (int)RUN_PIP.NORMAL:
                    // g_PIP_init is set by RunPIP. Both branches bring the other window forward
                    // and defer SetPIPHarf through a 1 ms timer; without RunPIP the screen is
                    // first covered in black.
                    if (g_PIP_init)
                    {
                        IntPtr h = FindWindow(null, "GiNi");
                        SetForegroundWindow(h);
                        PIP_init_timer = new Timer();
                        PIP_init_timer.Interval = 1;
                        PIP_init_timer.Tick += new EventHandler(PIP_init_timer_Tick);
                        PIP_init_timer.Enabled = true;
                    }
                    else
                    {
                        IntPtr h = FindWindow(null, "GiNi");
                        SetForegroundWindow(h);
                        pb_antiFlicker.Image = null;
                        Graphics g = pb_antiFlicker.CreateGraphics();
                        g.Clear(Color.Black);

                        pb_antiFlicker.Left = 0;
                        pb_antiFlicker.Top = 0;
                        pb_antiFlicker.Width = Screen.PrimaryScreen.Bounds.Width;
                        pb_antiFlicker.Height = Screen.PrimaryScreen.Bounds.Height;
                        pb_antiFlicker.BringToFront();
                        pb_antiFlicker.Show();
                        PIP_smallDo_timer = new Timer();
                        PIP_smallDo_timer.Interval = 1;
                        PIP_smallDo_timer.Tick += new EventHandler(PIP_smallDo_timer_Tick);
                        PIP_smallDo_timer.Enabled = true;
                    }
                    break;
                // 최대 크기로 실행
                case (int)RUN_PIP.ENLARGE:
                    // EnlargePIP acts only from the half layout (status 1).
                    EnlargePIP();

                    break;
                // Navi 종료
                case (int)RUN_PIP.RELEASE:
                    // A release is ignored unless PIP is active.
                    if (g_PIP)
                    {
                        SetReleasePIP();
                    }
                    break;
                case -1:
                    SetNormalStatus();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// g_PIP_init is cleared only after the half layout is built, so DrawAntiFlicker stays off
        /// until then.
        /// </summary>
        void PIP_init_timer_Tick(object sender, System.EventArgs e)
        {
            PIP_init_timer.Enabled = false;
            SetPIPHarf();
            g_PIP_init = false;

            pb_antiFlicker.Hide();

            SetForegroundWindow(this.Handle);
        }

        void PIP_smallDo_timer_Tick(object sender, System.EventArgs e)
        {
            PIP_smallDo_timer.Enabled = false;
            SetPIPHarf();

            pb_antiFlicker.Hide();

            SetForegroundWindow(this.Handle);
            this.BringToFront();
            // The half layout ends with this window in front and kept on top.
            this.TopMost = true;
        }

        
        private void SetReleasePIP()
        {
            // Releasing PIP stops the menu timer and restores full width before the black cover is
            // shown.
            this.PIP_Menu_timer.Enabled = false;
            this.Left = 0;
            this.Width = Screen.PrimaryScreen.Bounds.Width;
            pb_antiFlicker.Image = null;
            Graphics g = pb_antiFlicker.CreateGraphics();
            g.Clear(Color.Black);

            pb_antiFlicker.Left = 0;
            pb_antiFlicker.Top = 0;
            pb_antiFlicker.Width = Screen.PrimaryScreen.Bounds.Width;
            pb_antiFlicker.Height = Screen.PrimaryScreen.Bounds.Height;
            pb_antiFlicker.BringToFront();
            pb_antiFlicker.Show();
            this.TopMost = false;
            // Unless g_MENU is set, the partner window comes forward and this form hides. The flag
            // is reset further down either way.
            if (!g_MENU)
            {
                IntPtr h = FindWindow(null, "GiNi");
                SetForegroundWindow(h);
                this.Hide();
            }
            // Blocks the UI thread for 500 ms with the cover shown, before the normal layout is
            // restored.
            Thread.Sleep(500);

            this.g_PIP = false;
            this.pn_pip_menu.Hide();
            g_PIP_self_release = false;
            // The cover keeps g_BG as its image for the next time it is shown.
            pb_antiFlicker.Image = g_BG;

            g_MENU = false;
            // g_PIP_self_release was cleared two lines above, so SetNormalScreen runs on every
            // release that reaches here.
            if (!this.g_PIP_self_release)
            {
                SetNormalScreen();
            }
        }
        private void EnlargePIP()
        {
            //Half->Full
            if (g_PIP_status == 1)
            {
                SetLargeHarf();
                g_PIP_status = 2;
            }
        }

        /// <summary>
        /// Half layout: the form takes the right 400 px (Left 400). The decoder gets status 1 when
        /// paused and 0 otherwise.
        /// </summary>
        private void SetPIPHarf()
        {
            g_PIP = true;
            g_PIP_status = 1;
            this.g_fullscreen = false;
            fullscreen_timer.Enabled = false;
            pb_pip_prev.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_pre_nor.bmp"));
            pb_pip_stop.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_stop_nor.bmp"));
            if (g_playing != 1)
            {
                pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_play_nor.bmp"));
                pb_pip_play.Tag = "ji_movie_play";
            }
            else
            {
                pb_pip_play.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_pause_nor.bmp"));
                pb_pip_play.Tag = "ji_movie_pause";
            }
            pb_pip_menu_bg.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.pb_pip_smenu.bmp"));
            pb_pip_next.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_movie_next_nor.bmp"));
            pb_pip_enlarge.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_full_nor.bmp"));
            pb_pip_vol_down.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_voldw_nor.bmp"));
            pb_pip_vol_up.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_volup_nor.bmp"));
            pb_pip_exit.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_out_nor.bmp"));
            pb_pip_exit.Tag = "ji_sub_out";
            // Two rows of four 100 px slots at Left 1, 101, 201 and 301. Exit goes back to the
            // bottom row at Top 86 with height 54, which undoes the enlarged layout.
            pb_pip_prev.Left = 1;
            pb_pip_stop.Left = 101;
            pb_pip_play.Left = 201;
            pb_pip_next.Left = 301;
            pb_pip_enlarge.Left = 1;
            pb_pip_vol_down.Left = 101;
            pb_pip_vol_up.Left = 201;
            pb_pip_exit.Left = 301;
            pb_pip_exit.Top = 86;
            pb_pip_exit.Height = 54;
            // The shrink button exists only in the enlarged layout.
            this.pb_pip_small.Hide();
            this.Left = 400;
            this.Width = 400;
            this.Height = 480;
            pb_pip_menu_bg.Width = 400;
            pn_pip_menu.Left = 0;
            // The panel sits at the bottom: 480 - 141 = 339.
            pn_pip_menu.Top = this.Height - pn_pip_menu.Height;
            pn_pip_menu.Width = 400;
            // The panel starts hidden, and a touch on the screen shows it.
            pn_pip_menu.Hide();

            Graphics g = pb_screen.CreateGraphics();
            // Cleared to black before resizing, so the old normal layout does not stay visible in
            // the screen box.
            g.Clear(Color.Black);

            this.pb_screen.Left = 0;
            this.pb_screen.Top = 0;
            this.pb_screen.Width = 400;
            this.pb_screen.Height = 480;
            this.pb_screen.Image = null;

            this.pb_screen.BringToFront();
            int status = 0;
            if (g_playing == 1)
            {
                status = 0;
            }
            else if (g_playing == 2)
            {
                status = 1;
            }

            // The form's Left (400) tells the decoder where the half-width picture starts on the
            // panel.
            SetPIPScreen(status, this.Left, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
	

        }

        /// <summary>
        /// Enlarged layout: Left 200, width 600. The upper buttons shift 51 px and the lower ones
        /// 151 px, and exit moves up 56 px into the top row. It is reached only from the half
        /// layout, through EnlargePIP.
        /// </summary>
        private void SetLargeHarf()
        {
            g_fullscreen = false;
            pb_pip_menu_bg.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.pb_pip_lmenu.bmp"));
            pb_pip_small.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_cut_nor.bmp"));
            pb_pip_exit.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.ji_sub_lout_nor.bmp"));
            pb_pip_exit.Tag = "ji_sub_lout";
            pb_pip_exit.Width = 98;
            pb_pip_exit.Height = 110;
            pb_pip_prev.Left += 51;
            pb_pip_stop.Left += 51;
            pb_pip_play.Left += 51;
            pb_pip_next.Left += 51;
            pb_pip_enlarge.Left += 51;
            // The shrink button goes right after enlarge: (1 + 51) + 98 + 1 = 151.
            pb_pip_small.Left = pb_pip_enlarge.Left + pb_pip_enlarge.Width + 1;
            pb_pip_small.Top = pb_pip_enlarge.Top;

            pb_pip_small.BringToFront();
            pb_pip_small.Show();
            pb_pip_vol_down.Left += 151;
            pb_pip_vol_up.Left += 151;
            // Exit ends at Left 301 + 151 = 452 and Top 86 - 56 = 30. With height 110 it spans
            // both button rows.
            pb_pip_exit.Left += 151;
            pb_pip_exit.Top -= 56;

            this.Left = 200;
            this.Width = 600;
            this.Height = 480;
            pb_pip_menu_bg.Width = 600;
            pn_pip_menu.Left = 0;
            // Same bottom alignment as the half layout, 480 - 141 = 339, in a 600 px wide panel.
            pn_pip_menu.Top = this.Height - pn_pip_menu.Height;
            pn_pip_menu.Width = 600;
            pn_pip_menu.Hide();

            this.pb_screen.Left = 0;
            this.pb_screen.Top = 0;
            this.pb_screen.Width = 600;
            this.pb_screen.Height = 480;
            this.pb_screen.BringToFront();

            int status = 0;
            if (g_playing == 1)
            {
                status = 0;
            }
            else if (g_playing == 2)
            {
                status = 1;
            }
            SetPIPScreen(status, this.Left, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);

        }
        void PIP_Menu_timer_Tick(object sender, System.EventArgs e)
        {
            // Hides the PIP menu and gives the screen box the full form height again.
            pn_pip_menu.Hide();
            pb_screen.Height = this.Height;
        }
        

        /// <summary>
        /// opt 0 waits for SD, any other value for USB. With no known path nothing is done.
        /// Otherwise the folder is polled every 500 ms under a wait cursor until it exists. While
        /// that cursor shows, OnClosing returns at once.
        /// </summary>
        public void GoRedraw(int opt)
        {
            // The no-storage notice is removed before waiting, even if no path for that storage is
            // known.
            if (g_non_info != null)
            {
                g_non_info.Hide();
                g_non_info = null;
            }
            if (opt == 0)
            {
                g_cur_input_storage = g_SD_path;
            }
            else
            {
                g_cur_input_storage = g_USB_path;
            }
            if (g_cur_input_storage == null)
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
            t_waiting_storage.Enabled = true;
        }

        void t_waiting_storage_Tick(object sender, System.EventArgs e)
        {
            // Polled every 500 ms. Nothing else changes until the folder exists, so the wait
            // cursor stays up.
            DirectoryInfo tmproot = new DirectoryInfo(g_cur_input_storage);
            if (tmproot.Exists)
            {
                t_waiting_storage.Enabled = false;
                Cursor.Current = Cursors.Default;
                Cursor.Hide();
                ResetDraw();

                // With a previous selection its folder is reopened; without one, the saved file
                // resumes.
                if (g_cur_selected_item != null)
                {
                    INFOSTRUCT item = (INFOSTRUCT)g_cur_selected_item.Tag;
                    DirectoryInfo tmpdir = new DirectoryInfo(item.path);

                    //파일 최상단 폴더가 루트폴더 인 경우
                    if (tmpdir.Parent.Parent == null)
                    {
                        CheckRootPath();
                    }
                    else
                    {
                        // opt 0 reopens the listing without playing.
                        AutoDrawNRun(item, 0);
                    }
                }
                else
                {
                    StartLastPlay();
                }
            }
            tmproot = null;
            // Each tick pumps pending messages so the wait cursor and the list repaint.
            Application.DoEvents();
        }

        public void GoPlayPause()
        {
            CheckNPlayPause();
        }

        /// <summary>
        /// Reopens the playing file's folder with that file selected; needs a playing item.
        /// </summary>
        public void GoPlayPath()
        {
            INFOSTRUCT info = (INFOSTRUCT)g_cur_playing_item.Tag;

            DirectoryInfo dir = new DirectoryInfo(info.path);
            String tmp = info.name;
            // The file entry is turned into a description of its folder. FindMovieFile then lists
            // that folder with the file name tmp marked as selected.
            info.name = dir.Parent.Name;
            info.path = dir.Parent.FullName;

            FindMovieFile(info, tmp);
        }

        /// <summary>
        /// Leaving full screen on stop re-arms the timer, which acts only if playback starts again.
        /// </summary>
        public void GoStop()
        {
            timer1.Enabled = false;
            // Only the Tag is reset here. StopMovie's ResetPlayTime also sets the play image when
            // something was playing.
            pb_play_pause.Tag = "sub_play";

            if (g_playing == 1 || g_playing == 2)
            {
                fullscreen_timer.Enabled = false;
                StopMovie();
                if (g_fullscreen)
                {
                    SetNormalScreen();
                    if (!g_PIP)
                    {
                        fullscreen_timer.Enabled = true;
                    }
                }
            }
        }

        public void GoExit()
        {
            // With the caption dialog open, the first exit request closes only that dialog.
            if (capdlg != null)
            {
                capdlg.Close();
                capdlg = null;
                return;
            }
            timer1.Enabled = false;
            this.Close();
        }

        public void GoFR()
        {
            // Remote rewind and fast-forward use the same 10 s JumpUp steps as the on-screen
            // buttons.
            this.Invoke(new JumpDelegate(this.JumpUp), 0);
        }

        public void GoFF()
        {
            this.Invoke(new JumpDelegate(this.JumpUp), 1);
        }

        /// <summary>
        /// Remote selection moves are ignored in full screen.
        /// </summary>
        public void GoUp()
        {
            if (g_fullscreen)
            {
                return;
            }
            SearchPrevFile( false, true );
        }

        public void GoDown()
        {
            if (g_fullscreen)
            {
                return;
            }
            SearchNextFile( false, true );
        }

        /// <summary>
        /// Works only from a file selection, and sets the direction used when a file ends.
        /// </summary>
        public void GoPrev()
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            if (((INFOSTRUCT)g_cur_selected_item.Tag).type == (int)TYPE.TP_DIR)
            {
                return;
            }
            g_direction = 1;
            SearchPrevFile( true, false );
        }

        public void GoNext()
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            if (((INFOSTRUCT)g_cur_selected_item.Tag).type == (int)TYPE.TP_DIR)
            {
                return;
            }
            // 0 makes the end of a file advance forward in DrawPlayTime.
            g_direction = 0;
            SearchNextFile( true, false );
        }

        public void GoRun()
        {
            // opt true: a file is played and a folder opened. The row is redrawn so its icon shows
            // the new status.
            if (g_cur_selected_item != null)
            {
                RunCurSel(g_cur_selected_item,true);
                DrawMovieList(g_cur_selected_item);
            }
        }

        public void SetHide(int opt)
        {
            // In PIP, hiding means asking for a PIP release instead.
            if (g_PIP)
            {
                msg.SendPIPMsg((int)RUN_PIP_STATUS.RELEASE_PIP_STATUS);
                return;
            }

            Graphics g = pb_back.CreateGraphics();
            // Restores the hide button's normal image before the form may be hidden.
            g.DrawImage(b_sub_move_nor, 0, 0);
            // The snapshot is refreshed only in the normal layout with no dialog open.
            if (!g_fullscreen && sdwarn == null && capdlg == null )
           {
               FreeFlickling();
           }
           // opt 1 hides the player: it covers the window with the snapshot, closes any dialog and
           // pauses playback. g_ManualCtl false marks that pause as not chosen by the user.
           if (opt == 1)
           {
               SetAntiFriker();
               if (sdwarn != null && sdwarn.Visible)
               {
                   this.sdwarn.Hide();
                   this.sdwarn.Close();
                   this.sdwarn = null;
               }
               if (capdlg != null && capdlg.Visible)
               {
                   capdlg.Hide();
                   capdlg.Close();
                   capdlg = null;
               }
               if (g_playing == 1)
               {
                   g_ManualCtl = false;
                   this.GoPlayPause();
               }
               this.Hide();
           }
        }

        public void SetAntiFriker()
        {
            pb_antiFlicker.Left = 0;
            pb_antiFlicker.Top = 0;
            pb_antiFlicker.Width = Screen.PrimaryScreen.Bounds.Width;
            pb_antiFlicker.Height = Screen.PrimaryScreen.Bounds.Height;
            // Covers the whole panel with the last snapshot, so the form's rearrangement does not
            // show.
            pb_antiFlicker.Image = g_BG;
            pb_antiFlicker.BringToFront();
            pb_antiFlicker.Show();
        }

        /// <summary>
        /// Same steps as JumpUp with opt 0.
        /// </summary>
        private void JumpREW()
        {
            if (g_playing == 0)
            {
                return;
            }
            if (!g_valid_file)
            {
                return;
            }
            int c_time = g_playing_time = g_playing_time - 10;
            if (c_time < 0)
            {
                c_time = 0;
            }
            MovingFile(c_time);
        }

        /// <summary>
        /// Same steps as JumpUp with opt 1.
        /// </summary>
        private void JumpFF()
        {
            if (g_playing == 0)
            {
                return;
            }
            if (!g_valid_file)
            {
                return;
            }
            int c_time = g_playing_time = g_playing_time + 10;
            if (c_time > g_tot_time)
            {
                c_time = g_tot_time;
            }
            MovingFile(c_time);
        }

        /// <summary>
        /// Moves 10 s back (opt 0) or forward (opt 1). The seek time is clamped to 0..total, while
        /// g_playing_time keeps the unclamped value until the next poll. Example: at 5 s, rewind
        /// seeks to 0.
        /// </summary>
        private void JumpUp(int opt)
        {
            if (g_playing == 0)
            {
                return;
            }
            if (!g_valid_file)
            {
                return;
            }
            int c_time = 0;
            if (opt == 0)
            {
                c_time = g_playing_time = g_playing_time - 10;
                if (c_time < 0)
                {
                    c_time = 0;
                }
            }
            else
            {
                c_time = g_playing_time = g_playing_time + 10;
                if (c_time > g_tot_time)
                {
                    c_time = g_tot_time;
                }
            }
            MovingFile(c_time);
        }

        private void ResetPlayTime()
        {

            Graphics g = pb_curtime.CreateGraphics();
            offPlayTimeDC.DrawImage(g_cur_time_btm, 0, 0);
            DrawContent(offPlayTimeDC, "00:00:00", 14, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 8, 0, pb_curtime.Width, pb_curtime.Height);
            g.DrawImage(offPlayTimeBmp, 0, 0);


            Graphics g1 = pb_tottime.CreateGraphics();

            offTotTimeDC.DrawImage(g_tottime_btm, 0, 0);
            DrawContent(offTotTimeDC, "00:00:00", 14, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 8, 0, pb_tottime.Width, pb_tottime.Height);
            g1.DrawImage(offTotTimeBmp, 0, 0);

            // Only the size is used, and with the box's own handle CopyBG captures the box as just
            // drawn. That capture becomes its Image.
            Rectangle rect = new Rectangle(pb_tottime.Left, pb_tottime.Top, pb_tottime.Width, pb_tottime.Height);
            pb_tottime.Image = null;
            pb_tottime.Image = CopyBG(pb_tottime.Handle, rect);

            pb_fileinfo.Image = g_fileinf_btm;
            // The thumb goes back to the start and the filled part of the bar to 0 width.
            pb_timebar_scroll.Left = g_min_timebar_scroll_pos;
            pb_timebar.Width = 0;

            // All times are zeroed. A DrawTotTime before the duration fields are set again shows
            // "00:00:00" and total 0.
            g_playing_time = 0;
            g_tot_time = 0;
            g_mHour = 0;
            g_mMinute = 0;
            g_mSecond = 0;
            g = null;
            g1 = null;
            pb_play_pause.Image = b_sub_play_nor;
            pb_play_pause.Tag = "sub_play";
        }

        private void CheckNPlayPause()
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
            // A folder selection never starts playback; the button is reset to play.
            if (g_playing == 0)
            {
                if (info.type == (int)TYPE.TP_DIR)
                {
                    pb_play_pause.Image = b_sub_play_nor;
                    pb_play_pause.Tag = "sub_play";
                    return;
                }
            }

            String tmp = null;

            
            // 0 starts the selected file, 1 pauses and 2 resumes. The button Tag always names the
            // image shown, so menu_MouseDown can pick its pressed form.
            switch (g_playing)
            {
                case 0:
                    String path = info.path;
                    StringBuilder str = new StringBuilder(path);

                    // Polling starts before PlayFile. A failure in PIP stops it again further
                    // down.
                    timer1.Enabled = true;
                    // The title is drawn from the selected entry before playback starts.
                    SetFileTitle();

                    Graphics g = this.pb_screen.CreateGraphics();
                    // Refills the screen area with CHROMAKEY_COLOR before the decoder starts
                    // drawing.
                    g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 1, 1, pb_screen.Width - 2, pb_screen.Height - 2);
                    Cursor.Current = Cursors.WaitCursor;
                    Cursor.Show();

                    // PlayFile starts at g_playing_time seconds. A time restored by CheckLastData
                    // therefore resumes the saved file, while PlayMovie zeroes it first so a newly
                    // chosen file starts at 0. A result of 0 or -1 marks the file unplayable.
                    // g_valid_file then stays false, and StopFile, seeking and full screen are
                    // skipped until another file plays.
                    int result = PlayFile(str, g_playing_time,g_language);
                    str = null;
                    if (result == 0 || result == -1)
                    {
                        g_valid_file = false;
                        g_cur_playing_item = null;

                        Cursor.Current = Cursors.Default;
                        Cursor.Hide();
                        DrawContent(g, "재생할 수 없는 파일입니다.", 14, Color.LightGray, StringAlignment.Center, StringAlignment.Center, 0, 0, pb_screen.Width, pb_screen.Height);
                        // The message stays up for one second before returning. In PIP the time
                        // polling stops, since nothing plays.
                        Thread.Sleep(1000);
                        if (g_PIP)
                        {
                            this.timer1.Enabled = false;
                        }
                        return;
                    }
                    Cursor.Current = Cursors.Default;
                    Cursor.Hide();

                    g_valid_file = true;
                    g_GoNext = false;
                    if (!g_PIP)
                    {
                        fullscreen_timer.Enabled = true;
                    }
                    pb_play_pause.Image = b_sub_pause_nor;
                    tmp = "sub_pause";
                    g_playing = 1;
                    g_cur_playing_item = g_cur_selected_item;
                    //경로 설정

                    info = (INFOSTRUCT)g_cur_playing_item.Tag;

                    // Saved at once, with g_playing_time still the start position, so a restart
                    // resumes there.
                    SaveLastMemoriedData(info.type);
                    break;
                case 1:
                    // timer1 keeps running while paused, so the position is still polled and
                    // drawn.
                    PauseFile((int)DLL_MSG.MsgPause);
                    pb_play_pause.Image = b_sub_play_nor;
                    tmp = "sub_play";
                    g_playing = 2;
                    break;
                case 2:
                    timer1.Enabled = true;
                    Graphics h = this.pb_screen.CreateGraphics();
                    h.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 1, 1, pb_screen.Width - 2, pb_screen.Height - 2);
                    PauseFile((int)DLL_MSG.MsgPlay);
                    pb_play_pause.Image = b_sub_pause_nor;
                    tmp = "sub_pause";
                    g_playing = 1;
                    break;
                default:
                    break;
            }
            pb_play_pause.Tag = tmp;

            // GC.Collect runs after every play, pause and resume.
            GC.Collect();
        }

        public void CtlPlay(int opt)
        {
            if (g_playing == 0)
            {
                return;
            }
            String tmp = null;
            
            // opt 1 pauses only running playback and remembers that it did so. opt 0 resumes only
            // a pause made here, so a pause chosen by the user is kept.
            if (opt == 1)
            {
                if (g_playing == 1)
                {
                    PauseFile((int)DLL_MSG.MsgPause);
                    pb_play_pause.Image = b_sub_play_nor;
                    tmp = "sub_play";
                    pb_play_pause.Tag = tmp;
                    g_playing = 2;

                    g_RearCAMCtl = true;
                }
            }
            else if (opt == 0)
            {
                if ((g_playing == 2) && (g_RearCAMCtl == true))
                {
                    timer1.Enabled = true;
                    Graphics g = this.pb_screen.CreateGraphics();
                    g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 1, 1, pb_screen.Width - 2, pb_screen.Height - 2);
                    PauseFile((int)DLL_MSG.MsgPlay);
                    pb_play_pause.Image = b_sub_pause_nor;
                    tmp = "sub_pause";
                    pb_play_pause.Tag = tmp;
                    g_playing = 1;
                    g_RearCAMCtl = false;
                }
            }

        }
        public void SetRefreshScreen()
        {
            if (!g_fullscreen)
            {
                // Asks the decoder to redraw in the current layout, normal or full screen.
                SetNormalScreen((int)DLL_MSG.MsgNormalRefreshScreen);
            }
            else
            {
                SetFullScreen((int)DLL_MSG.MsgFullRefreshScreen);
            }
        }

        private void DrawScrollUP()
        {
            // g_cur_sel_index counts rows scrolled past the top and never goes below 0.
            if (g_cur_sel_index <= 0)
            {
                return;
            }
            // Thumb step per scrolled row is (310 - 140) / (count - 7), rounded. Example: 12
            // entries give 170 / 5 = 34, so after 3 rows the thumb Top is 140 + 102 = 242.
            double tmp = Convert.ToDouble(g_scroll_max_value - g_scroll_min_value) / Convert.ToDouble(g_fileList.Count - g_fileimgList.Count);
            int pos = (int)Math.Round(tmp);
            g_cur_sel_index = g_cur_sel_index - 1;
            // +43 moves every row except entry 0 down one row.
            DrawFileList(43);

            int tmp_val = g_scroll_min_value + pos * g_cur_sel_index;

            pb_scrollbar.Top = tmp_val;

        }
        private void DrawScrollDN()
        {

            // Stops once the last entry is on the bottom row, that is, when the 7 visible rows
            // plus the rows already scrolled past cover the whole list.
            if (g_fileimgList.Count + g_cur_sel_index >= g_fileList.Count)
            {
                return;
            }
            double tmp = Convert.ToDouble(g_scroll_max_value - g_scroll_min_value) / Convert.ToDouble(g_fileList.Count - g_fileimgList.Count);
            int pos = (int)Math.Round(tmp);
            g_cur_sel_index = g_cur_sel_index + 1;
            // -43 moves the rows up one row. DrawFileList re-hides the rows that leave the 94..352
            // window.
            DrawFileList(-43);

            pb_scrollbar.Top = g_scroll_min_value + pos * g_cur_sel_index;

        }

        private void DrawFileList(int val)
        {
            // Starts at 1, so entry 0 is never moved by scrolling.
            for (int i = 1; i < g_fileList.Count; i++)
            {
                g_fileList[i].Top = g_fileList[i].Top + val;

                // The seven rows sit 43 px apart, from Top 94 to 352, and anything outside is
                // hidden. The exact Top picks the row image and the listN name, which paging and
                // deselection use later.
                if ((g_fileList[i].Top < 94) || (g_fileList[i].Top > 352))
                {
                    g_fileList[i].Hide();                    
                }
                else
                {
                    INFOSTRUCT tmp = (INFOSTRUCT)g_fileList[i].Tag;
                    String img_name = null;

                    // Only the seven exact Tops are matched. A Top between them leaves the image
                    // unchanged and img_name null.
                    switch (g_fileList[i].Top)
                    {
                        case 94 :
                            g_fileList[i].Image = g_fileimgList[0];
                            img_name = "list1";
                            break;
                        case 137:
                            g_fileList[i].Image = g_fileimgList[1];
                            img_name = "list2";
                            break;
                        case 180:
                            g_fileList[i].Image = g_fileimgList[2];
                            img_name = "list3";
                            break;
                        case 223:
                            g_fileList[i].Image = g_fileimgList[3];
                            img_name = "list4";
                            break;
                        case 266:
                            g_fileList[i].Image = g_fileimgList[4];
                            img_name = "list5";
                            break;
                        case 309:
                            g_fileList[i].Image = g_fileimgList[5];
                            img_name = "list6";
                            break;
                        case 352:
                            g_fileList[i].Image = g_fileimgList[6];
                            img_name = "list7";
                            break;
                        default:
                            break;
                    }

                    // The selected entry keeps the highlight bar on whatever row it lands.
                    if (g_cur_selected_item == g_fileList[i])
                    {
                        g_fileList[i].Image = g_filelist_bar;                        

                    }
                    tmp.img_name = img_name;

                    g_fileList[i].Tag = tmp;

                    DrawMovieList(g_fileList[i]);
                    g_fileList[i].Show();
                }
            }
        }

        private void SetVolume(int opt)
		{
			int msgid = 0;
			if(opt == 1)
			{
				
				// No bounds check here. The callers check 0 and 10 before calling.
				g_vol_level = g_vol_level + 1;
				msgid = Chic_Main.inter_comm.MSG_INTER_SETTING_VOLUMEUP;
			}
			else
			{
				g_vol_level = g_vol_level - 1;
				msgid = Chic_Main.inter_comm.MSG_INTER_SETTING_VOLUMEDOWN;
			}

			// The level stays within 0..10 through the checks in menu_Click. Reaching 0 mutes, and
			// a non-zero level while muted unmutes.
			SYS_SetVolume((uint)g_vol_level);
			DrawVolLevel();
            // Broadcast with this window's handle as the first parameter.
            msg.SendMsg(HWND_BROADCAST, msgid, this.Handle.ToInt32(), 0);
			
			if(g_vol_level == 0)
			{
				MuteProcess(1);
			}

			if(SYS_GetAudioMute() == 1)
			{
				if(g_vol_level != 0)
				{
					MuteProcess(0);
				}
			}
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // 종료 필터링
            if (Cursor.Current == Cursors.WaitCursor)
            {
                // Any wait cursor (storage wait, selection or seek) keeps the player open: the close
                // is cancelled before stopping or saving.
                e.Cancel = true;
                return;
            }
            // The form hides first, then waits 500 ms before stopping the decoder.
            Hide();
            Thread.Sleep(500);
            if (g_playing == 1 || g_playing == 2)
            {
                if (g_valid_file)
                {
                    // StopFile is called directly instead of StopMovie. StopMovie would zero
                    // g_playing_time and clear g_cur_playing_item before the position below is
                    // saved.
                    StopFile();
                }
                if (g_PIP)
                {
                    msg.SendPIPMsg((int)RUN_PIP_STATUS.RELEASE_PIP_STATUS);
		            
                }
            }
            if (g_cur_playing_item != null)
            {
                INFOSTRUCT info = (INFOSTRUCT)g_cur_playing_item.Tag;
                SaveLastMemoriedData(info.type);
            }
            // msg is disposed only after the PIP release above, which is sent through it.
            msg.Dispose();
            if (this.warndlg != null)
            {
                this.warndlg.Exit();
            }
            base.OnClosing(e);
        }

        // 실행 파일 정보 저장
        private void SaveLastMemoriedData(int opt)
        {
            // An unplayable file saves nothing, so the record of the last playable file is kept.
            if (opt == (int)TYPE.TP_FILE)
            {
                if (!g_valid_file)
                {
                    return;
                }
            }
            if (g_cur_playing_item == null)
            {
                return;
            }

            INFOSTRUCT info = (INFOSTRUCT)g_cur_playing_item.Tag;
            String path;

            // The field order is img_name|index|type|status|name|path and must match the Split in
            // StartLastPlay. Example: "list3|2|1|2|a.avi|\Storage\Movie\a.avi".
            path = info.img_name + "|" + info.index.ToString() + "|" + info.type.ToString() + "|" + info.status + "|" + info.name + "|" + info.path;
            g_setinfo.g_setting_info.LastPath = path;
            // Seconds, as polled. PlayFile uses this as the start position on the next resume.
            g_setinfo.g_setting_info.LastPlayedTime = g_playing_time;
            g_setinfo.WriteConf();
        }

        private void pb_screen_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            SetScreenColor();
        }
        public void SetScreenColor()
        {
            Graphics g = pb_screen.CreateGraphics();

            // In the normal layout only the box is filled. Full screen fills the panel size, and
            // PIP fills the form size.
            if (!g_PIP)
            {
                if (!g_fullscreen)
                {
                    g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 0, 0, pb_screen.Width, pb_screen.Height);
                }
                else
                {
                    g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR), 0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                }
            }
            else
            {
                g.FillRectangle(new SolidBrush(CHROMAKEY_COLOR),0,0,this.Width, this.Height);
            }
        }

        private void pb_screen_Click(object sender, System.EventArgs e)
        {
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            // In PIP a touch shows or hides the menu panel instead. PIP_Menu_timer (5000 ms) hides
            // it after 5 s.
            if (this.g_PIP)
            {
                if (!pn_pip_menu.Visible)
                {
                    pn_pip_menu.BringToFront();
                    pn_pip_menu.Show();
                    PIP_Menu_timer.Enabled = true;
                }
                else
                {
                    PIP_Menu_timer.Enabled = false;
                    pn_pip_menu.Hide();
                }
                return;
            }
            fullscreen_timer.Enabled = false;
            // Touching the screen toggles full screen. Going back to the normal layout re-arms the
            // 10 s timer.
            if (!g_fullscreen)
            {
                SetFullScreen(true);
            }
            else
            {
                SetNormalScreen();
                if (!g_PIP)
                {
                    fullscreen_timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// This bool overload is the form's own; the int calls inside it go to the native
        /// SetFullScreen. Nothing happens for an unplayable file, or when nothing plays outside
        /// PIP. With opt true the background snapshot is refreshed first, but only while this
        /// window is in front.
        /// </summary>
        private void SetFullScreen(bool opt)
        {
            if (!g_valid_file)
            {
                return;
            }
            if (g_playing == 0 && !g_PIP)
            {
                return;
            }
            if (opt)
            {
                if ((this.Visible) && (this.Handle == GetForegroundWindow()))
                {
                    FreeFlickling();
                }
            }

            // The caption dialog is closed because the screen box is about to cover the form.
            if (this.capdlg != null)
            {
                this.capdlg.Close();
                this.capdlg = null;
            }
            // The screen box fills the whole panel, raised above all other controls.
            this.pb_screen.BringToFront();
            this.pb_screen.Left = 0;
            this.pb_screen.Top = 0;
            this.pb_screen.Width = Screen.PrimaryScreen.Bounds.Width;
            this.pb_screen.Height = Screen.PrimaryScreen.Bounds.Height;

            g_fullscreen = true;
            // The decoder gets MsgPlay while playing and MsgPause otherwise.
            if (g_playing == 1)
            {
                SetFullScreen((int)DLL_MSG.MsgPlay);
            }
            else
            {
                SetFullScreen((int)DLL_MSG.MsgPause);
            }
        }

        /// <summary>
        /// This overload is the form's own; the int calls go to the native SetNormalScreen. It
        /// restores the designer bounds of pb_screen (67, 93, 376 x 205). A stopped player sends
        /// MsgPlay like a running one. The file rows are raised again over the screen area.
        /// </summary>
        private void SetNormalScreen()
        {
            if (g_BG != null)
            {
                Graphics g = pb_screen.CreateGraphics();
                // The snapshot's top-left part is drawn into the screen box at its own origin.
                g.DrawImage(g_BG, 0, 0);
            }

            this.pb_screen.Left = 67;
            this.pb_screen.Top = 93;
            this.pb_screen.Width = 376;
            this.pb_screen.Height = 205;

            g_fullscreen = false;
            if (g_playing == 1 || g_playing == 0)
            {
                SetNormalScreen((int)DLL_MSG.MsgPlay);
            }
            else if (g_playing == 2)
            {
                SetNormalScreen((int)DLL_MSG.MsgPause);
            }

            foreach (PictureBox tmp in g_fileList)
            {
                tmp.BringToFront();
            }
            GC.Collect();
            if (g_playing == 1 && !g_PIP)
            {
                fullscreen_timer.Enabled = true;
            }
        }
        private void FreeFlickling()
        {
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }

            // Skipped while a dialog is visible, so the dialog is not captured into g_BG.
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            g_BG = CopyBG(this.Handle, rect);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            DrawPlayTime();
            // Saves the resume point every 10 s of playback from 10 s on. A tick whose polled time
            // is not a multiple of 10 saves nothing.
            if (g_playing_time >= 10)
            {
                if (g_playing_time % 10 == 0)
                {
                    if (g_cur_playing_item != null)
                    {
                        INFOSTRUCT info = (INFOSTRUCT)g_cur_playing_item.Tag;

                        SaveLastMemoriedData(info.type);
                    }
                }
            }
        }

        /// <summary>
        /// opt true plays the entry found and stops at a folder; opt false only moves the
        /// selection. is_remocon true allows folders and never wraps.
        /// </summary>
        private void SearchPrevFile( bool opt, bool is_remocon )
        {
            if (g_cur_selected_item == null)
            {
                return;
            }

            INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
            int cur_index = info.index;

            // The first entry has no previous entry, so nothing happens there.
            int prev_index = cur_index - 1;
            if (prev_index < 0)
            {
                return;
            }
            
            // Scroll controls stay disabled while the selection moves, and each return below
            // re-enables them.
            FreezeControl();
            INFOSTRUCT tmp1 = (INFOSTRUCT)g_fileList[prev_index].Tag;
            // When a step back that is not from the remote reaches a folder entry, it wraps to the
            // last entry of the list.
            if (!is_remocon && tmp1.type == (int)TYPE.TP_DIR)
            {
                GoLast( opt );
                ReleaseControl();
                return;
            }

            // On the top visible row the list first scrolls up one row, so the new selection stays
            // in view.
            if (info.img_name == "list1")
            {
                
                // The entry is found by its stored index, not by its position in g_fileList.
                PictureBox tmp = GetSearchItem(prev_index);
                if (tmp != null)
                {

                    DrawScrollUP();
                    INFOSTRUCT tmp_item = (INFOSTRUCT)tmp.Tag;
                    if (opt == true)
                    {
                        if (tmp_item.type == (int)TYPE.TP_DIR)
                        {
                            ReleaseControl();
                            return;
                        }
                    }
                    RunCurSel(tmp, opt);
                    
                    DrawMovieList(g_cur_selected_item);
                }
            }
            else
            {
                PictureBox tmp = GetSearchItem(prev_index);
                if (tmp != null)
                {
                    INFOSTRUCT tmp_item = (INFOSTRUCT)tmp.Tag;

                    if (opt == true)
                    {
                        if (tmp_item.type == (int)TYPE.TP_DIR)
                        {
                            ReleaseControl();
                            return;
                        }
                    }
                    RunCurSel(tmp, opt);
                    
                    DrawMovieList(g_cur_selected_item);
                }
            }
            ReleaseControl();
        }

        private void FreezeControl()
        {
            this.pb_scrollup.Enabled = false;
            this.pb_scrolldown.Enabled = false;
            this.pb_scrollbar.Enabled = false;
            this.pb_scrollbar_bg.Enabled = false;
        }

        private void ReleaseControl()
        {
            this.pb_scrollup.Enabled = true;
            this.pb_scrolldown.Enabled = true;
            this.pb_scrollbar.Enabled = true;
            this.pb_scrollbar_bg.Enabled = true;
        }

        /// <summary>
        /// Clears the old selection's status. It then selects entry 0 (remote) or the first file,
        /// scrolls it into view and runs it according to opt.
        /// </summary>
        private void GoFirst( bool opt, bool is_remocon )
        {
            if (g_cur_selected_item == null)
            {
                return;
            }


            int selindex = 0;
            INFOSTRUCT tmp_item1 = (INFOSTRUCT)g_cur_selected_item.Tag;
            tmp_item1.status = (int)STATUS.ST_NONE;
            g_cur_selected_item.Tag = tmp_item1;
            if (is_remocon)
            {
                selindex = 0;
                // Remote wrap goes to entry 0, which is ".." or the first storage root.
                g_cur_selected_item = g_fileList[0];
            }
            else
            {
                for (int i = 0; i < g_fileList.Count; i++)
                {
                    PictureBox tmpsel = g_fileList[i];

                    if (((INFOSTRUCT)tmpsel.Tag).type == (int)TYPE.TP_FILE)
                    {
                        selindex = i;
                        g_cur_selected_item = tmpsel;
                        break;
                    }
                }
                // Index 0 is always ".." or a storage root, never a file, so 0 here means the list
                // has no file. Time polling stops.
                if (selindex == 0)
                {
                    this.timer1.Enabled = false;
                    return;
                }
            }
            // Scrolls the new selection into view before it runs.
            SearchNSetPos();

            if (g_cur_sel_index < 0)
            {
                g_cur_sel_index = 0;
            }

            RunCurSel(g_cur_selected_item, opt);

            DrawMovieList(g_cur_selected_item);

        }
        /// <summary>
        /// Clears the old selection, then selects the list's last entry and scrolls it into view.
        /// </summary>
        private void GoLast( bool opt )
        {
            if (g_cur_selected_item == null)
            {
                return;
            }

            INFOSTRUCT tmp_item1 = (INFOSTRUCT)g_cur_selected_item.Tag;
            tmp_item1.status = (int)STATUS.ST_NONE;
            g_cur_selected_item.Tag = tmp_item1;
            // The last entry in list order, which is a file when the folder has files.
            g_cur_selected_item = g_fileList[g_fileList.Count - 1];
            SearchNSetPos();

            RunCurSel(g_cur_selected_item, opt);

            DrawMovieList(g_cur_selected_item);
        }

        /// <summary>
        /// Same rules as SearchPrevFile. Remote steps stop at the last entry; other calls wrap to
        /// the first file through GoFirst.
        /// </summary>
        public void SearchNextFile( bool opt, bool is_remocon )
        {
            if (g_cur_selected_item == null)
            {
                return;
            }

            INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
            int cur_index = info.index;

            int next_index = cur_index + 1;

            // A remote step at the end returns before freezing anything. Other calls wrap through
            // GoFirst below.
            if (is_remocon)
            {
                if (g_fileList.Count <= next_index)
                {
                    return;
                }
            }
           
            FreezeControl();

            if (g_fileList.Count <= next_index)
            {
                GoFirst( opt, is_remocon );
                ReleaseControl();
                return;
            }

            // On the bottom visible row the list first scrolls down one row.
            if (info.img_name == "list7")
            {
                PictureBox tmp = GetSearchItem(next_index);
                if (tmp != null)
                {

                    DrawScrollDN();
                    INFOSTRUCT tmp_item = (INFOSTRUCT)tmp.Tag;
                    if (opt == true)
                    {
                        if (tmp_item.type == (int)TYPE.TP_DIR)
                        {
                            ReleaseControl();
                            return;
                        }
                    }
                    RunCurSel(tmp, opt);

                    DrawMovieList(g_cur_selected_item);
                }
            }
            else
            {
                PictureBox tmp = GetSearchItem(next_index);
                if (tmp != null)
                {
                    INFOSTRUCT tmp_item = (INFOSTRUCT)tmp.Tag;
                    if (opt == true)
                    {
                        if (tmp_item.type == (int)TYPE.TP_DIR)
                        {
                            ReleaseControl();
                            return;
                        }
                    }

                    RunCurSel(tmp, opt);

                    DrawMovieList(g_cur_selected_item);
                }
            }
            ReleaseControl();
        }

        private PictureBox GetSearchItem(int index)
        {
            PictureBox ret = null;
            // Linear search over all rows. It returns null when no row has that index.
            foreach (PictureBox tmp in g_fileList)
            {
                INFOSTRUCT item_tmp = (INFOSTRUCT)tmp.Tag;
                if (item_tmp.index == index)
                {
                    ret = tmp;
                    break;
                }
            }
            return ret;
        }

        private void DrawPlayTime()
        {
            // End of file is detected when the polled time equals the total. Playback then stops
            // and moves on in the last chosen direction: g_direction 0 (set by GoNext) goes
            // forward, 1 (set by GoPrev) goes back.
            if (g_tot_time == g_playing_time || (g_PIP && g_GoNext))
            {               
				pb_timebar_scroll.Left = g_max_timebar_scroll_pos;
                timer1.Enabled = false;
                g_playing = 0;
                StopMovie();

                if (g_fullscreen)
                {
                    SetNormalScreen();
                }

                g_cur_playing_item = null;
                if (g_direction == 0)
                {
                    SearchNextFile( true, false );
                }
                else
                {
                    SearchPrevFile( true, false );
                }

                return;
            }

            // In full screen and PIP only the position is polled. The time boxes are hidden, so
            // nothing is drawn.
            if (g_fullscreen || g_PIP)
            {
                g_playing_time = GetPlayTime();

                GC.Collect();
            }
            else
            {
                String res = "00:00:00";
                String hour = "00";
                String minute = "00";
                String second = "00";
                int tmp = GetPlayTime();
                g_playing_time = tmp;
                int hourval = 0;
                int minval = 0;
                int secval = 0;
                // A negative position leaves the "00:00:00" defaults.
                if (g_playing_time >= 0)
                {
                    // Example: 3725 s gives 1 h, leaving 125 s, which gives 2 min and 5 s, drawn
                    // as "01:02:05".
                    hourval = tmp / 3600;
                    tmp = tmp % 3600;

                    minval = tmp / 60;
                    tmp = tmp % 60;

                    secval = tmp;
                    hour = hourval.ToString();
                    if (hour.Length == 1)
                    {
                        hour = "0" + hour;
                    }

                    minute = minval.ToString();

                    if (minute.Length == 1)
                    {
                        minute = "0" + minute;
                    }

                    second = secval.ToString();
                    if (second.Length == 1)
                    {
                        second = "0" + second;
                    }
                }
                res = hour + ":" + minute + ":" + second;

                Graphics g = pb_curtime.CreateGraphics();

                offPlayTimeDC.DrawImage(g_cur_time_btm, 0, 0);

                DrawContent(offPlayTimeDC, res, 14, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 8, 0, pb_curtime.Width, pb_curtime.Height);
                g.DrawImage(offPlayTimeBmp, 0, 0);
                // This Graphics is disposed each tick, unlike the ones in DrawTotTime and
                // ResetPlayTime.
                g.Dispose();


                if (g_tot_time != 0)
                {
                    // Thumb travel is 289 - 18 = 271 px. At 60 s of 120 s, x = 135 and the thumb
                    // Left becomes 108 + 135 = 243. The multiplication comes before the integer
                    // divide, so no precision is lost to early truncation.
                    int x = (g_timebar_width - pb_timebar_scroll.Width) * g_playing_time / g_tot_time;

                    pb_timebar_scroll.Left = g_min_timebar_scroll_pos + x;
                    pb_timebar.Width = pb_timebar_scroll.Left - g_min_timebar_scroll_pos;
                }
            }
        }

        /// <summary>
        /// Draws onto a copy of obj.Image, so the shared row bitmaps in g_fileimgList and
        /// g_filelist_bar stay untouched. The icon is a folder for type 0 and a movie otherwise;
        /// status 0 is normal, 1 pressed and 2 selected. Magenta in the icon is transparent.
        /// </summary>
        private void DrawMovieList(PictureBox obj)
        {
            // The copy is made even when Tag is null, but it is assigned back only when there is a
            // Tag.
            Bitmap bmp = new Bitmap(obj.Image);
            Graphics g = Graphics.FromImage(bmp);

            if (obj.Tag != null)
            {

                Bitmap back_img = null;
                INFOSTRUCT item = (INFOSTRUCT)obj.Tag;

                if (item.type == (int)TYPE.TP_DIR)
                {
                    switch (item.status)
                    {
                        case (int)STATUS.ST_NONE :
                            back_img = b_sub_fdiconnor;
                            break;
                        case (int)STATUS.ST_PUSH:
                            back_img = b_sub_fdiconpush;
                            break;
                        case (int)STATUS.ST_SELECT:
                            back_img = b_sub_fdiconsel;
                            break;
                    }
                }
                else
                {
                    switch (item.status)
                    {
                        case (int)STATUS.ST_NONE:
                            back_img = b_movie_playnor;
                            break;
                        case (int)STATUS.ST_PUSH:
                            back_img = b_movie_playpush;
                            break;
                        case (int)STATUS.ST_SELECT:
                            back_img = b_movie_playsel;
                            break;
                    }
                }

                // Icon box 21 x 21 at (5, 5). The text starts at x 31, and vertical centring uses
                // the 31 px row height.
                Rectangle rect = new Rectangle(5, 5, 21, 21);
                imgattr.SetColorKey(Color.Magenta, Color.Magenta);
                g.DrawImage(back_img, rect, 0, 0, 21, 21, GraphicsUnit.Pixel, imgattr);
                DrawContent(g, item.name, 10, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 31, 0, 231, 31);
                // The row now shows the new composite. Its old Image is replaced, not drawn over.
                obj.Image = bmp;
                bmp = null;
                g = null;
                GC.Collect();
            }
        }

        private void pb_filelist_MouseDown(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            PictureBox tmp = (PictureBox)sender;

            if (tmp.Tag != null)
            {
                INFOSTRUCT item = (INFOSTRUCT)tmp.Tag;

                // Status 1 shows the pressed icon until MouseUp.
                item.status = (int)STATUS.ST_PUSH;
                tmp.Tag = item;
                // The bar appears at once on press, before the click runs.
                tmp.Image = g_filelist_bar;
                DrawMovieList(tmp);
            }
        }

        private void pb_filelist_MouseUp(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            PictureBox tmp = (PictureBox)sender;

            if (tmp.Tag != null)
            {
                INFOSTRUCT item = (INFOSTRUCT)tmp.Tag;
                // Reloads the row image from resources by img_name (for example "list3_nor.bmp"),
                // or the bar when this entry is the selection.
                String img = item.img_name + "_nor.bmp";
                int val = (int)STATUS.ST_NONE;
                if (g_cur_selected_item == tmp)
                {
                    val = (int)STATUS.ST_SELECT;
                    img = "sub_filelist_bar.bmp";
                }
                item.status = val;
                tmp.Tag = item;
                // Loads a fresh copy from resources each release. A null img_name would form the
                // name "_nor.bmp".
                tmp.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources."+img));
                DrawMovieList(tmp);
            }
        }

        private void pb_filelist_Click(object sender, System.EventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            PictureBox tmp = (PictureBox)sender;

            // A touch always uses opt true: a folder opens, a file plays.
            RunCurSel(tmp, true);
        }

        /// <summary>
        /// Makes obj the selection, showing a wait cursor meanwhile. With opt true a folder is
        /// opened and a file played; with opt false the entry is only selected. The previous
        /// selection gets its row image back.
        /// </summary>
        private void RunCurSel(PictureBox obj, bool opt)
        {
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
            // The full-screen timer stops during selection and is re-armed at the end only while
            // playing outside PIP.
            fullscreen_timer.Enabled = false;
            
            if (obj.Tag != null)
            {
                if (g_cur_selected_item != null)
                {
                    if (g_cur_selected_item != obj)
                    {
                        INFOSTRUCT item = (INFOSTRUCT)g_cur_selected_item.Tag;

                        // img_name is "listN". The digit at position 4 picks the row image to
                        // restore; for example, "list3" restores g_fileimgList[2].
                        int img = Convert.ToInt32(item.img_name.Substring(4, 1));
                        INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
                        info.status = (int)STATUS.ST_NONE;
                        g_cur_selected_item.Tag = info;
                        g_cur_selected_item.Image = null;
                        g_cur_selected_item.Image = g_fileimgList[img - 1];
                        DrawMovieList(g_cur_selected_item);
                    }
                }

                INFOSTRUCT tmp_info = (INFOSTRUCT)obj.Tag;
                tmp_info.status = (int)STATUS.ST_SELECT;
                obj.Tag = tmp_info;

                if (opt == true)
                {
                    if (tmp_info.type == (int)TYPE.TP_DIR)
                    {
                        // FindMovieFile rebuilds the list, and its DrawItems picks the new
                        // selection.
                        FindMovieFile((INFOSTRUCT)obj.Tag, null);
                    }
                    else
                    {
                        // The selection is set before PlayMovie, because CheckNPlayPause plays
                        // g_cur_selected_item.
                        g_cur_selected_item = obj;
                        PlayMovie();
                    }
                }
                else
                {
                    g_cur_selected_item = obj;
                }
            }
            obj.Image = g_filelist_bar;
            if (opt == true)
            {
                if (g_playing == 1)
                {
                    if (!g_PIP)
                    {
                        fullscreen_timer.Enabled = true;
                    }
                }
            }
            Cursor.Current = Cursors.Default;
            Cursor.Hide();
        }

        private void PlayMovie()
        {
            // A running file is stopped and its time zeroed, so the new file starts at 0 instead
            // of at the old position.
            if (g_playing == 1 || g_playing == 2)
            {
                StopMovie();
                g_playing = 0;
                g_playing_time = 0;
                g_tot_time = 0;
                timer1.Enabled = false;
            }
            //재생	
            CheckNPlayPause();
            // The pause image and Tag are set even when PlayFile failed and nothing plays.
            pb_play_pause.Image = b_sub_pause_nor;
            pb_play_pause.Tag = "sub_pause";
        }
        /// <summary>
        /// StopFile is called only for a file that played. Time and buttons are reset and the
        /// resume item is cleared. Exceptions are swallowed.
        /// </summary>
        public void StopMovie()
        {
            try
            {
                if (g_valid_file)
                {
                    StopFile();
                }
                g_playing = 0;
                ResetPlayTime();
                fullscreen_timer.Enabled = false;
                g_cur_playing_item = null;
                GC.Collect();
            }
            catch
            {
            }
        }

        private void pb_scrollbar_bg_MouseDown(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            fullscreen_timer.Enabled = false;

            if (g_cur_totcount < 7)
            {
                return;
            }
            // e.Y is relative to the bar background. SetScrollPos turns it into a thumb position
            // and a row offset.
            SetScrollPos(e.Y);
            if (g_playing == 1 && !g_PIP)
            {
                fullscreen_timer.Enabled = true;
            }
        }


        private void SetScrollPos(int Y)
        {
            int set_pos = 0;
            int tmp_pos = 0;
            // Beyond 10 px the thumb is centred on the touch. Near the top it is aligned by its
            // top edge. Example: bar Top 139 and Y 80 give 139 + 80 - 13 = 206.
            if (Y > 10)
            {
                set_pos = pb_scrollbar_bg.Location.Y + Y - pb_scrollbar.Height / 2;
            }
            else
            {
                set_pos = pb_scrollbar_bg.Location.Y + Y;

            }

            pb_scrollbar.Top = set_pos;

            double tmpval = Convert.ToDouble(g_scroll_max_value - g_scroll_min_value) / Convert.ToDouble(g_fileList.Count - g_fileimgList.Count);
            int pos = (int)Math.Round(tmpval);

            if (pb_scrollbar.Top == pb_scrollbar_bg.Top)
            {
                tmp_pos = pb_scrollbar.Top - g_scroll_min_value;
            }
            else
            {

                tmp_pos = pb_scrollbar.Top + pb_scrollbar.Height / 2 - g_scroll_min_value;
            }


            // tmp_pos / pos is integer division, so the index is truncated. Example: 12 entries
            // (step 34) and thumb Top 208 with height 27 give 208 + 13 - 140 = 81, so the index is
            // 2.
            int sel_index = tmp_pos / pos;

            if (sel_index != g_cur_sel_index)
            {
                int val = 0;
                if (sel_index < g_cur_sel_index)
                {
                    // Rows move 43 px per row of difference: down when scrolling back up, up when
                    // scrolling further down.
                    val = 43 * (g_cur_sel_index - sel_index);
                }
                else
                {
                    val = -43 * (sel_index - g_cur_sel_index);
                }

                for (int i = 1; i < g_fileList.Count; i++)
                {
                    g_fileList[i].Top = g_fileList[i].Top + val;

                    if ((g_fileList[i].Top < 94) || (g_fileList[i].Top > 352))
                    {
                        g_fileList[i].Hide();
                    }
                    else
                    {
                        INFOSTRUCT tmp = (INFOSTRUCT)g_fileList[i].Tag;
                        String img_name = null;

                        switch (g_fileList[i].Top)
                        {
                            case 94:
                                g_fileList[i].Image = g_fileimgList[0];
                                img_name = "list1";
                                break;
                            case 137:
                                g_fileList[i].Image = g_fileimgList[1];
                                img_name = "list2";
                                break;
                            case 180:
                                g_fileList[i].Image = g_fileimgList[2];
                                img_name = "list3";
                                break;
                            case 223:
                                g_fileList[i].Image = g_fileimgList[3];
                                img_name = "list4";
                                break;
                            case 266:
                                g_fileList[i].Image = g_fileimgList[4];
                                img_name = "list5";
                                break;
                            case 309:
                                g_fileList[i].Image = g_fileimgList[5];
                                img_name = "list6";
                                break;
                            case 352:
                                g_fileList[i].Image = g_fileimgList[6];
                                img_name = "list7";
                                break;
                            default:
                                break;
                        }
                        if (g_cur_selected_item == g_fileList[i])
                        {
                            g_fileList[i].Image = g_filelist_bar;
                        }
                        tmp.img_name = img_name;

                        g_fileList[i].Tag = tmp;

                        DrawMovieList(g_fileList[i]);
                        g_fileList[i].Show();
                    }
                    g_cur_sel_index = sel_index;
                }

            }

            // Keeps the thumb inside the scrollbar background whatever position was computed.
            if (pb_scrollbar.Top < pb_scrollbar_bg.Location.Y)
            {
                pb_scrollbar.Top = pb_scrollbar_bg.Location.Y;
            }
            if ((pb_scrollbar.Top + pb_scrollbar.Height) > (pb_scrollbar_bg.Location.Y + pb_scrollbar_bg.Height))
            {
                pb_scrollbar.Top = (pb_scrollbar_bg.Location.Y + pb_scrollbar_bg.Height) - pb_scrollbar.Height;
            }
        }

        private void pb_scrollbar_MouseDown(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            g_scroll_down = true;
            fullscreen_timer.Enabled = false;
        }

        private void pb_scrollbar_MouseUp(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            g_scroll_down = false;
            if (g_playing == 1 && !g_PIP)
            {
                fullscreen_timer.Enabled = true;
            }
            // Passes the thumb centre relative to the bar, so the list snaps to wherever the drag
            // left the thumb.
            SetScrollPos((pb_scrollbar.Top - pb_scrollbar_bg.Top) + pb_scrollbar.Height / 2);
        }

        private void pb_scrollbar_MouseMove(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            if (g_cur_totcount < 7)
            {
                return;
            }
            { 
                if (g_scroll_down)
                {
                    // The thumb follows the pointer's centre and is clamped inside the bar. The
                    // list is not moved until MouseUp.
                    int move_pos = pb_scrollbar.Top + e.Y - pb_scrollbar.Height / 2;
                    
                    if (move_pos < pb_scrollbar_bg.Top + pb_scrollbar.Height/2)
                    {
                        move_pos = pb_scrollbar_bg.Top;
                    }
                    if (move_pos > (pb_scrollbar_bg.Top + pb_scrollbar_bg.Height - pb_scrollbar.Height))
                    {
                        move_pos = (pb_scrollbar_bg.Top + pb_scrollbar_bg.Height - pb_scrollbar.Height);
                    }
                    pb_scrollbar.Top = move_pos;
                }
            }          
        }

        private void SetFileTitle()
        {

            if (g_cur_selected_item != null)
            {
                INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
                // Only files get a title. Selecting a folder leaves the old title.
                if (info.type != (int)TYPE.TP_FILE)
                {
                    return;
                }
                Graphics g = pb_fileinfo.CreateGraphics();

                offTitleDC.DrawImage(g_fileinf_btm, 0, 0);
                DrawContent(offTitleDC, info.name, 16, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 5, 0, offTitleBmp.Width, offTitleBmp.Height);

                g.DrawImage(offTitleBmp, 0, 0);
            }
        }

        private void pb_tottime_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Each repaint recomputes g_tot_time from the duration fields before drawing.
            DrawTotTime();
            e.Graphics.DrawImage(offTotTimeBmp, 0, 0);
        }

        private void pb_curtime_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // While something plays, a repaint polls the decoder and redraws the time, as a timer
            // tick would.
            if (g_playing != 0)
            {
                DrawPlayTime();
            }
            else
            {
                Graphics g = e.Graphics;
                offPlayTimeDC.DrawImage(g_cur_time_btm, 0, 0);
                DrawContent(offPlayTimeDC, "00:00:00", 14, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 8, 0, pb_curtime.Width, pb_curtime.Height);
                g.DrawImage(offPlayTimeBmp, 0, 0);
            }

        }

        private void init_timer_Tick(object sender, System.EventArgs e)
        {
            init_timer.Enabled = false;

            // init_timer (Interval 1) runs this once after Load has returned. The background
            // snapshot and the list are built here.
            Rectangle rect = new Rectangle(0, 0, this.Width , this.Height );
            // The first snapshot is taken once the form has been drawn, before any list rows
            // exist.
            g_BG = CopyBG(this.Handle, rect);

            if (!CheckLastData())
            {
                CheckRootPath();
            }
            else
            {
                StartLastPlay();
            }
        }

        /// <summary>
        /// Also loads the saved time into g_playing_time, which the next PlayFile uses as its start
        /// position.
        /// </summary>
        private bool CheckLastData()
        {
            bool ret = false;

            g_last_path = g_setinfo.g_setting_info.LastPath;
            g_playing_time = g_setinfo.g_setting_info.LastPlayedTime;

            // An empty or missing record means no resume, and the storage list is shown instead.
            if (g_last_path != null )
            {
                if (g_last_path != "")
                {
                    ret = true;
                }
            }

            return ret;
        }

        private void StartLastPlay()
        {
            if (g_last_path != null && g_last_path != "")
            {
                // Fields are split on '|', so a file name containing '|' would move the later
                // fields.
                String[] tmpstr = g_last_path.Split('|');
                //img_name,index,tpye,status,name,path
                INFOSTRUCT info = new INFOSTRUCT();

                info.img_name = tmpstr[0];
                info.index = Convert.ToInt32(tmpstr[1]);
                info.type = Convert.ToInt32(tmpstr[2]);
                info.status = Convert.ToInt32(tmpstr[3]);
                info.name = tmpstr[4];
                info.path = tmpstr[5];
                // Because type is 1 here, AutoDrawNRun opens the file's folder with the file
                // selected, and opt 1 then starts it at the saved time.
                AutoDrawNRun(info, 1);
            }
            else
            {
                CheckRootPath();
            }
        }

        /// <summary>
        /// For a file entry, its folder is listed with the file selected and, with opt 1, played
        /// from g_playing_time. A missing file zeroes the resume time and shows the storage list.
        /// For a folder entry, its parent folder is listed. Errors are swallowed.
        /// </summary>
        private void AutoDrawNRun(INFOSTRUCT param, int opt)
        {
            try
            {
                if (param.type == (int)TYPE.TP_FILE)
                {
                    FileInfo f_info = new FileInfo(param.path);
                    if (f_info.Exists)
                    {
                        // The file entry is turned into its folder's description. Its name becomes
                        // the file to select in the listing.
                        param.type = (int)TYPE.TP_DIR;
                        param.status = (int)STATUS.ST_SELECT;
                        param.name = f_info.Name;
                        param.path = f_info.DirectoryName;
                        FindMovieFile(param, param.name);
                        // With more than seven entries the selection is scrolled into view.
                        if (g_fileList.Count > 7)
                        {
                            SearchNSetPos();
                        }
                        if (opt == 1)
                        {
                            CheckNPlayPause();
                        }
                    }
                    else
                    {
                        g_playing_time = 0;
                        CheckRootPath();
                    }
                    f_info = null;
                }
                else
                {
                    // A folder entry lists its parent folder. A parent that is the root gives the
                    // storage list instead.
                    DirectoryInfo tmpdir = new DirectoryInfo(param.path);

                    if (tmpdir.Parent.Exists)
                    {
                        String name = null;
                        String path = null;

                        //파일 최상단 폴더가 루트폴더 인 경우
                        if (tmpdir.Parent.Parent == null)
                        {
                            CheckRootPath();
                            return;
                        }
                        else
                        {
                            name = tmpdir.Parent.Name;
                            path = tmpdir.Parent.FullName;
                        }
                        param.name = name;
                        param.path = path;
                        FindMovieFile(param, null);
                    }
                    else
                    {
                        CheckRootPath();
                    }
                    tmpdir = null;
                }
            }
            catch
            {
            }
        }
        private void SearchNSetPos()
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;


            int new_top = 0;
            // Target row for the selection. An entry past the first page and among the last seven
            // goes to the bottom row (352); any other entry uses row index % 7. Example with 12
            // entries: index 9 sits at 94 + 9 * 43 = 481 and moves to 352. The list shifts by -129
            // px, g_cur_sel_index becomes 3 and the thumb goes to 140 + 34 * 3 = 242.
            if ((g_fileList.Count > 7) && (info.index / 7 != 0 && info.index > g_fileList.Count - 7))
            {
                new_top = 352;
            }
            else
            {
                switch (info.index % 7)
                {
                    case 0:
                        new_top = 94;
                        break;
                    case 1:
                        new_top = 137;
                        break;
                    case 2:
                        new_top = 180;
                        break;
                    case 3:
                        new_top = 223;
                        break;
                    case 4:
                        new_top = 266;
                        break;
                    case 5:
                        new_top = 309;
                        break;
                    case 6:
                        new_top = 352;
                        break;
                    default:
                        break;
                }
            }
            // Vertical distance from the selection's current Top to the target row. A negative
            // value moves the rows up.
            int tmptop = (new_top - g_cur_selected_item.Top);


            double tmpval = Convert.ToDouble(g_scroll_max_value - g_scroll_min_value) / Convert.ToDouble(g_fileList.Count - g_fileimgList.Count);
            int pos = (int)Math.Round(tmpval);


            // Rows scrolled past the top equal the shift in whole 43 px rows, negated because
            // scrolling down moves rows up.
            g_cur_sel_index = - (int)Math.Round(Convert.ToDouble(tmptop) / 43);

            DrawFileList(tmptop);

            pb_scrollbar.Top = g_scroll_min_value + pos * g_cur_sel_index;
            if (pb_scrollbar.Top >= g_scroll_max_value)
            {
                pb_scrollbar.Top = g_scroll_max_value;
            }
            if (pb_scrollbar.Top <= g_scroll_min_value)
            {
                pb_scrollbar.Top = g_scroll_min_value;
            }
        }

        /// <summary>
        /// True while the time bar thumb is dragged. MouseMove only moves the thumb while it is
        /// set.
        /// </summary>
        bool g_timebar_scroll_down = false;

        private void pb_timebar_bg_MouseDown(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            if (g_playing == 0)
            {
                return;
            }
            if (!g_valid_file)
            {
                return;
            }
            // A touch on the bar jumps straight to the time under the finger.
            SetTimeBarPos(e.X);
        }

        private void SetTimeBarPos(int X)
        {
            // Centres the thumb on the touch point; the bar's fill follows the thumb's left edge.
            int c_pos = pb_timebar_bg.Location.X + X - pb_timebar_scroll.Width / 2;
            pb_timebar_scroll.Left = c_pos;
            pb_timebar.Width = pb_timebar_scroll.Left - g_min_timebar_scroll_pos;

            if (pb_timebar_scroll.Left < g_min_timebar_scroll_pos)
            {
                pb_timebar_scroll.Left = g_min_timebar_scroll_pos;
            }

            if (pb_timebar_scroll.Left > g_max_timebar_scroll_pos)
            {
                pb_timebar_scroll.Left = g_max_timebar_scroll_pos;
            }
            //MovingFile 확인
            int jump_time = CalcPlayTime();

            // The seek runs synchronously through Invoke, with the time bar disabled and a wait
            // cursor shown.
            BlockJump();

            // MovingFile runs synchronously through Invoke while the bar is blocked, then
            // ReleaseJump re-enables the bar.
            this.Invoke(new MoveDelegate(MovingFile), jump_time);


            ReleaseJump();
            

        }
        public void SeCursorDefault()
        {
            Cursor.Current = Cursors.Default;
            Cursor.Hide();
        }

        private void BlockJump()
        {
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
            // The bar and its thumb are disabled so a second touch cannot start another seek.
            pb_timebar_bg.Enabled = false;
            pb_timebar_scroll.Enabled = false;
        }
        private void ReleaseJump()
        {
            Cursor.Current = Cursors.Default;
            Cursor.Hide();
            pb_timebar_bg.Enabled = true;
            pb_timebar_scroll.Enabled = true;
        }
        private int CalcPlayTime()
        {
            // Maps the thumb centre to seconds: tot * (Left + 9 - 108) / (379 + 9 - 108). Example:
            // 600 s total with Left 239 gives 600 * 140 / 280 = 300 s. The result is capped at the
            // total.
            int tmp_val = g_tot_time * (pb_timebar_scroll.Left + pb_timebar_scroll.Width / 2 - g_min_timebar_scroll_pos) / 
                                (g_max_timebar_scroll_pos + pb_timebar_scroll.Width / 2 - g_min_timebar_scroll_pos);

            if (tmp_val > g_tot_time)
            {

                tmp_val = g_tot_time;
            }
            return tmp_val;
        }
        
        /// <summary>
        /// Snapshot of the window's pixels, used as g_BG to cover the window while it is
        /// rearranged. Only rect's size is used; copying starts at the window's (0,0). Returns null
        /// when the bitmap cannot be created.
        /// </summary>
        public Bitmap CopyBG(IntPtr hWnd, Rectangle rect)
        {
            IntPtr bitmap;

            // The window's own DC, so the copy starts at the window's client origin.
            IntPtr hdc = GetDC(hWnd);

            IntPtr memDC = CreateCompatibleDC(hdc);
            bitmap = CreateCompatibleBitmap(hdc, rect.Width, rect.Height);
            if (bitmap != IntPtr.Zero)
            {
                IntPtr oldBmp = SelectObject(memDC, bitmap);
                BitBlt(memDC, 0, 0, rect.Width, rect.Height, hdc, 0, 0, SRCCOPY);

                SelectObject(memDC, oldBmp);
                DeleteDC(memDC);
                ReleaseDC(hWnd, hdc);

                // The managed Bitmap is built from the handle before DeleteObject frees the GDI
                // bitmap.
                Bitmap bmp = System.Drawing.Image.FromHbitmap(bitmap);
                DeleteObject(bitmap);
                return bmp;
            }
            return null;
        }

	    private void pb_fileinfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (g_cur_selected_item == null)
            {
                return;
            }
            
            // Unlike SetFileTitle, this paint also draws a folder's name.
            INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;
            Graphics g = e.Graphics;
                
            offTitleDC.DrawImage(g_fileinf_btm, 0, 0);
            DrawContent(offTitleDC, info.name, 16, Color.LightGray, StringAlignment.Near, StringAlignment.Center, 5, 0, offTitleBmp.Width, offTitleBmp.Height);
                
            g.DrawImage(offTitleBmp, 0, 0);

        }

        /// <summary>
        /// Fires 10 s (Interval 10000) after the last re-arm. Only running playback goes full
        /// screen, so re-arming while stopped or paused has no effect.
        /// </summary>
        private void fullscreen_timer_Tick(object sender, System.EventArgs e)
        {
            if (g_playing == 1)
            {
                fullscreen_timer.Enabled = false;
                SetFullScreen(true);
            }
        }

        /// <summary>
        /// Time polling stops while the thumb is dragged, so a tick cannot move it. MouseUp seeks
        /// and restarts the polling.
        /// </summary>
        private void pb_timebar_scroll_MouseDown(object sender, MouseEventArgs e)
        {
            if (g_playing == 0)
            {
                return;
            }
            if (!g_valid_file)
            {
                return;
            }
            g_timebar_scroll_down = true;
            fullscreen_timer.Enabled = false;
            timer1.Enabled = false;
        }

        private void pb_timebar_scroll_MouseMove(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            if (g_playing == 0)
            {
                return;
            }
            if (g_timebar_scroll_down)
            {
                // The thumb follows the pointer's centre.
                int move_pos = pb_timebar_scroll.Left + e.X - pb_timebar_scroll.Width / 2;

                SetScrollPos((pb_scrollbar.Top - pb_scrollbar_bg.Top) + pb_scrollbar.Height / 2);

                // The thumb is kept between the bar start and its 379 px maximum.
                if (move_pos < pb_timebar.Left + pb_timebar_scroll.Width/2)
                {
                    move_pos = pb_timebar.Left;
                }
                if (move_pos > g_max_timebar_scroll_pos)
                {
                    move_pos = g_max_timebar_scroll_pos;
                }
                    pb_timebar_scroll.Left = move_pos;
                pb_timebar.Width = pb_timebar_scroll.Left - g_min_timebar_scroll_pos;
            }
        }

        private void pb_timebar_scroll_MouseUp(object sender, MouseEventArgs e)
        {
            //Caption Dialog 로 오버랩 되어 있는 경우
            if ((capdlg != null && capdlg.Visible) || ((sdwarn != null && sdwarn.Visible)))
            {
                return;
            }
            if (g_playing == 0)
            {
                return;
            }
            // The seek uses the thumb's final position, then polling restarts and the full-screen
            // timer is re-armed outside PIP.
            int move_time = CalcPlayTime();

            MovingFile(move_time);

            g_timebar_scroll_down = false;
            if (g_playing == 1)
            {
                if (!g_PIP)
                {
                    fullscreen_timer.Enabled = true;
                }
            }
            timer1.Enabled = true;
        }

        public void DrawAntiFlicker()
        {
            if (this.IsDisposed)
            {
                return;
            }
            // No cover is shown while RunPIP's black-screen hand-over is in progress.
            if (g_PIP_init)
            {
                return;
            }
            // The cover is shown only in the normal layout, and only until antiFlicker_timer
            // (Interval 1) ticks and hides it.
            if ((!g_fullscreen) && (g_BG != null) )
            {
                pb_antiFlicker.Left = 0;
                pb_antiFlicker.Top = 0;
                pb_antiFlicker.Width = Screen.PrimaryScreen.Bounds.Width;
                pb_antiFlicker.Height = Screen.PrimaryScreen.Bounds.Height;
                pb_antiFlicker.Image = g_BG;
                pb_antiFlicker.Show();
                antiFlicker_timer.Enabled = true;
            }
            else
            {
                pb_antiFlicker.Hide();
            }
            GC.Collect();
        }

		private void FenvaLia_GotFocus(object sender, System.EventArgs e)
		{
            // Skipped while the PIP warning dialog is up.
            if (this.g_PIP_warn)
            {
                return;
            }
            DrawAntiFlicker();
		}

        private void antiFlicker_timer_Tick(object sender, System.EventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }
			// One tick after DrawAntiFlicker showed the cover, it is hidden again.
			antiFlicker_timer.Enabled = false;
            pb_antiFlicker.Hide();
	        GC.Collect();
        }

        /// <summary>
        /// The caption dialog's language index 0, 1 or 2 is stored as -1, 0 or 1 for the decoder.
        /// Any other index keeps the current language. The mapped value is the one saved.
        /// </summary>
        public void SetCaptionSet(int caption, int fontsize, int language)
        {
            switch (language)
            {
                case 0:
                    g_language = -1;
                    break;
                case 1:
                    g_language = 0;
                    break;
                case 2:
                    g_language = 1;
                    break;
            }
            g_caption = caption;
            g_fontsize = fontsize;
            SetCaptionInfo(g_caption, g_fontsize, g_language);
            SaveCaptionValue();
        }

        private void SaveCaptionValue()
        {
            g_setinfo.g_setting_info.Caption = g_caption;
            g_setinfo.g_setting_info.FontSize = g_fontsize;
            g_setinfo.g_setting_info.Language = g_language;
            // The mapped decoder value is written, which CheckCaptionInfo passes straight to Init
            // next time.
            g_setinfo.WriteConf();
        }

        private void PIP_check_timer_Tick(object sender, System.EventArgs e)
        {
            // While PIP is on, each tick brings this window to the front.
            if (this.g_PIP)
            {
                SetForegroundWindow(this.Handle);
            }
        }

        private void pb_pip_menu_bg_Paint(object sender, PaintEventArgs e)
        {
            // The title is drawn directly on the menu background whenever it repaints.
            DrawPIPMovieTitle(e.Graphics);
        }
        private void DrawPIPMovieTitle(Graphics g)
        {
            if (g_cur_selected_item != null)
            {
                INFOSTRUCT info = (INFOSTRUCT)g_cur_selected_item.Tag;

                String tmp = info.name;
                if (g_PIP_status == 1)
                {
                    // Only in the half layout, names over 43 characters are cut to 40 plus "...",
                    // 43 in all.
                    if (info.name.Length > 43)
                    {
                        tmp = info.name.Substring(0, 40) + "...";
                    }
                }
                // Black text at (10, 5), top-aligned, over the menu background.
                DrawContent(g, tmp, 16, Color.Black, StringAlignment.Near, StringAlignment.Near, 10, 5, pb_pip_menu_bg.Width, pb_pip_menu_bg.Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The Tags set here are the strings that menu_Click, menu_MouseDown and
        /// menu_MouseUp switch on. Timer intervals: timer1 1000 ms, init_timer and
        /// antiFlicker_timer 1 ms, fullscreen_timer 10000 ms, PIP_Menu_timer 5000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FenvaLia));
            this.pb_bg = new System.Windows.Forms.PictureBox();
            this.pb_quick = new System.Windows.Forms.PictureBox();
            this.pb_mute = new System.Windows.Forms.PictureBox();
            this.pb_voldown = new System.Windows.Forms.PictureBox();
            this.pb_volup = new System.Windows.Forms.PictureBox();
            this.pb_exit = new System.Windows.Forms.PictureBox();
            this.pb_vol_bg = new System.Windows.Forms.PictureBox();
            this.pb_prev = new System.Windows.Forms.PictureBox();
            this.pb_next = new System.Windows.Forms.PictureBox();
            this.pb_screen = new System.Windows.Forms.PictureBox();
            this.pb_fmt = new System.Windows.Forms.PictureBox();
            this.pb_fw = new System.Windows.Forms.PictureBox();
            this.pb_play_pause = new System.Windows.Forms.PictureBox();
            this.pb_stop = new System.Windows.Forms.PictureBox();
            this.pb_ff = new System.Windows.Forms.PictureBox();
            this.pb_back = new System.Windows.Forms.PictureBox();
            this.pb_file_list_title = new System.Windows.Forms.PictureBox();
            this.pb_filelist_bg = new System.Windows.Forms.PictureBox();
            this.pb_scrollup = new System.Windows.Forms.PictureBox();
            this.pb_scrolldown = new System.Windows.Forms.PictureBox();
            this.pb_scrollbar_bg = new System.Windows.Forms.PictureBox();
            this.pb_scrollbar = new System.Windows.Forms.PictureBox();
            this.pb_setting = new System.Windows.Forms.PictureBox();
            this.pb_pip = new System.Windows.Forms.PictureBox();
            this.pb_fileinfo = new System.Windows.Forms.PictureBox();
            this.pb_vol_level = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.pb_tottime = new System.Windows.Forms.PictureBox();
            this.pb_curtime = new System.Windows.Forms.PictureBox();
            this.init_timer = new System.Windows.Forms.Timer();
            this.pb_timebar = new System.Windows.Forms.PictureBox();
            this.pb_timebar_scroll = new System.Windows.Forms.PictureBox();
            this.pb_timebar_bg = new System.Windows.Forms.PictureBox();
            this.fullscreen_timer = new System.Windows.Forms.Timer();
            this.pb_antiFlicker = new System.Windows.Forms.PictureBox();
            this.antiFlicker_timer = new System.Windows.Forms.Timer();
            this.PIP_Menu_timer = new System.Windows.Forms.Timer();
            this.pn_pip_menu = new System.Windows.Forms.Panel();
            this.pb_pip_small = new System.Windows.Forms.PictureBox();
            this.pb_pip_exit = new System.Windows.Forms.PictureBox();
            this.pb_pip_vol_up = new System.Windows.Forms.PictureBox();
            this.pb_pip_vol_down = new System.Windows.Forms.PictureBox();
            this.pb_pip_enlarge = new System.Windows.Forms.PictureBox();
            this.pb_pip_next = new System.Windows.Forms.PictureBox();
            this.pb_pip_play = new System.Windows.Forms.PictureBox();
            this.pb_pip_stop = new System.Windows.Forms.PictureBox();
            this.pb_pip_prev = new System.Windows.Forms.PictureBox();
            this.pb_pip_menu_bg = new System.Windows.Forms.PictureBox();
            this.pn_pip_menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pb_bg
            // 
            this.pb_bg.Location = new System.Drawing.Point(0, 0);
            this.pb_bg.Name = "pb_bg";
            this.pb_bg.Size = new System.Drawing.Size(800, 480);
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
            // pb_voldown
            // 
            this.pb_voldown.Location = new System.Drawing.Point(245, 0);
            this.pb_voldown.Name = "pb_voldown";
            this.pb_voldown.Size = new System.Drawing.Size(70, 48);
            this.pb_voldown.Tag = "sub_voldw";
            this.pb_voldown.Click += new System.EventHandler(this.menu_Click);
            this.pb_voldown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_voldown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_volup
            // 
            this.pb_volup.Location = new System.Drawing.Point(486, 0);
            this.pb_volup.Name = "pb_volup";
            this.pb_volup.Size = new System.Drawing.Size(70, 48);
            this.pb_volup.Tag = "sub_volup";
            this.pb_volup.Click += new System.EventHandler(this.menu_Click);
            this.pb_volup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_volup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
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
            // pb_vol_bg
            // 
            this.pb_vol_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_vol_bg.Image")));
            this.pb_vol_bg.Location = new System.Drawing.Point(317, 0);
            this.pb_vol_bg.Name = "pb_vol_bg";
            this.pb_vol_bg.Size = new System.Drawing.Size(167, 48);
            // 
            // pb_prev
            // 
            this.pb_prev.Location = new System.Drawing.Point(4, 166);
            this.pb_prev.Name = "pb_prev";
            this.pb_prev.Size = new System.Drawing.Size(62, 60);
            this.pb_prev.Tag = "movie_screenleft";
            this.pb_prev.Click += new System.EventHandler(this.menu_Click);
            this.pb_prev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_prev.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_next
            // 
            this.pb_next.Location = new System.Drawing.Point(444, 166);
            this.pb_next.Name = "pb_next";
            this.pb_next.Size = new System.Drawing.Size(62, 60);
            this.pb_next.Tag = "movie_screenright";
            this.pb_next.Click += new System.EventHandler(this.menu_Click);
            this.pb_next.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_next.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_screen
            // 
            this.pb_screen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(0)))), ((int)(((byte)(16)))));
            this.pb_screen.Location = new System.Drawing.Point(67, 93);
            this.pb_screen.Name = "pb_screen";
            this.pb_screen.Size = new System.Drawing.Size(376, 205);
            this.pb_screen.Click += new System.EventHandler(this.pb_screen_Click);
            this.pb_screen.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_screen_Paint);
            // 
            // pb_fmt
            // 
            this.pb_fmt.Location = new System.Drawing.Point(4, 400);
            this.pb_fmt.Name = "pb_fmt";
            this.pb_fmt.Size = new System.Drawing.Size(98, 73);
            this.pb_fmt.Tag = "sub_fmtoff";
            this.pb_fmt.Click += new System.EventHandler(this.menu_Click);
            this.pb_fmt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_fmt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_fw
            // 
            this.pb_fw.Location = new System.Drawing.Point(104, 400);
            this.pb_fw.Name = "pb_fw";
            this.pb_fw.Size = new System.Drawing.Size(98, 73);
            this.pb_fw.Tag = "sub_rew";
            this.pb_fw.Click += new System.EventHandler(this.menu_Click);
            this.pb_fw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_fw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_play_pause
            // 
            this.pb_play_pause.Location = new System.Drawing.Point(204, 400);
            this.pb_play_pause.Name = "pb_play_pause";
            this.pb_play_pause.Size = new System.Drawing.Size(98, 73);
            this.pb_play_pause.Tag = "sub_play";
            this.pb_play_pause.Click += new System.EventHandler(this.menu_Click);
            this.pb_play_pause.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_play_pause.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_stop
            // 
            this.pb_stop.Location = new System.Drawing.Point(304, 400);
            this.pb_stop.Name = "pb_stop";
            this.pb_stop.Size = new System.Drawing.Size(98, 73);
            this.pb_stop.Tag = "sub_stop";
            this.pb_stop.Click += new System.EventHandler(this.menu_Click);
            this.pb_stop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_stop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_ff
            // 
            this.pb_ff.Location = new System.Drawing.Point(404, 400);
            this.pb_ff.Name = "pb_ff";
            this.pb_ff.Size = new System.Drawing.Size(98, 73);
            this.pb_ff.Tag = "sub_fast";
            this.pb_ff.Click += new System.EventHandler(this.menu_Click);
            this.pb_ff.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_ff.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_back
            // 
            this.pb_back.Location = new System.Drawing.Point(698, 400);
            this.pb_back.Name = "pb_back";
            this.pb_back.Size = new System.Drawing.Size(98, 73);
            this.pb_back.Tag = "sub_move";
            this.pb_back.Click += new System.EventHandler(this.menu_Click);
            this.pb_back.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_back.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_file_list_title
            // 
            this.pb_file_list_title.Image = ((System.Drawing.Image)(resources.GetObject("pb_file_list_title.Image")));
            this.pb_file_list_title.Location = new System.Drawing.Point(506, 52);
            this.pb_file_list_title.Name = "pb_file_list_title";
            this.pb_file_list_title.Size = new System.Drawing.Size(283, 30);
            // 
            // pb_filelist_bg
            // 
            this.pb_filelist_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_filelist_bg.Image")));
            this.pb_filelist_bg.Location = new System.Drawing.Point(506, 52);
            this.pb_filelist_bg.Name = "pb_filelist_bg";
            this.pb_filelist_bg.Size = new System.Drawing.Size(290, 348);
            // 
            // pb_scrollup
            // 
            this.pb_scrollup.Location = new System.Drawing.Point(740, 87);
            this.pb_scrollup.Name = "pb_scrollup";
            this.pb_scrollup.Size = new System.Drawing.Size(50, 50);
            this.pb_scrollup.Tag = "sub_scrollup";
            this.pb_scrollup.Click += new System.EventHandler(this.menu_Click);
            this.pb_scrollup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_scrollup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_scrolldown
            // 
            this.pb_scrolldown.Location = new System.Drawing.Point(740, 342);
            this.pb_scrolldown.Name = "pb_scrolldown";
            this.pb_scrolldown.Size = new System.Drawing.Size(50, 50);
            this.pb_scrolldown.Tag = "sub_scrolldw";
            this.pb_scrolldown.Click += new System.EventHandler(this.menu_Click);
            this.pb_scrolldown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_scrolldown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_scrollbar_bg
            // 
            this.pb_scrollbar_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_scrollbar_bg.Image")));
            this.pb_scrollbar_bg.Location = new System.Drawing.Point(740, 139);
            this.pb_scrollbar_bg.Name = "pb_scrollbar_bg";
            this.pb_scrollbar_bg.Size = new System.Drawing.Size(50, 201);
            this.pb_scrollbar_bg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_scrollbar_bg_MouseDown);
            // 
            // pb_scrollbar
            // 
            this.pb_scrollbar.Image = ((System.Drawing.Image)(resources.GetObject("pb_scrollbar.Image")));
            this.pb_scrollbar.Location = new System.Drawing.Point(750, 140);
            this.pb_scrollbar.Name = "pb_scrollbar";
            this.pb_scrollbar.Size = new System.Drawing.Size(29, 27);
            this.pb_scrollbar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pb_scrollbar_MouseMove);
            this.pb_scrollbar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_scrollbar_MouseDown);
            this.pb_scrollbar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pb_scrollbar_MouseUp);
            // 
            // pb_setting
            // 
            this.pb_setting.Location = new System.Drawing.Point(504, 400);
            this.pb_setting.Name = "pb_setting";
            this.pb_setting.Size = new System.Drawing.Size(98, 73);
            this.pb_setting.Tag = "movie_set";
            this.pb_setting.Click += new System.EventHandler(this.menu_Click);
            this.pb_setting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_setting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip
            // 
            this.pb_pip.Enabled = true;
            this.pb_pip.Location = new System.Drawing.Point(604, 400);
            this.pb_pip.Name = "pb_pip";
            this.pb_pip.Size = new System.Drawing.Size(92, 73);
            this.pb_pip.Tag = "sub_pip";
            this.pb_pip.Visible = true;
            this.pb_pip.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_fileinfo
            // 
            this.pb_fileinfo.Location = new System.Drawing.Point(65, 317);
            this.pb_fileinfo.Name = "pb_fileinfo";
            this.pb_fileinfo.Size = new System.Drawing.Size(378, 27);
            this.pb_fileinfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_fileinfo_Paint);
            // 
            // pb_vol_level
            // 
            this.pb_vol_level.Image = ((System.Drawing.Image)(resources.GetObject("pb_vol_level.Image")));
            this.pb_vol_level.Location = new System.Drawing.Point(328, 0);
            this.pb_vol_level.Name = "pb_vol_level";
            this.pb_vol_level.Size = new System.Drawing.Size(140, 48);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pb_tottime
            // 
            this.pb_tottime.Location = new System.Drawing.Point(400, 357);
            this.pb_tottime.Name = "pb_tottime";
            this.pb_tottime.Size = new System.Drawing.Size(83, 30);
            this.pb_tottime.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_tottime_Paint);
            // 
            // pb_curtime
            // 
            this.pb_curtime.Location = new System.Drawing.Point(24, 357);
            this.pb_curtime.Name = "pb_curtime";
            this.pb_curtime.Size = new System.Drawing.Size(80, 30);
            this.pb_curtime.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_curtime_Paint);
            // 
            // init_timer
            // 
            this.init_timer.Interval = 1;
            this.init_timer.Tick += new System.EventHandler(this.init_timer_Tick);
            // 
            // pb_timebar
            // 
            this.pb_timebar.Image = ((System.Drawing.Image)(resources.GetObject("pb_timebar.Image")));
            this.pb_timebar.Location = new System.Drawing.Point(108, 371);
            this.pb_timebar.Name = "pb_timebar";
            this.pb_timebar.Size = new System.Drawing.Size(0, 3);
            // 
            // pb_timebar_scroll
            // 
            this.pb_timebar_scroll.Image = ((System.Drawing.Image)(resources.GetObject("pb_timebar_scroll.Image")));
            this.pb_timebar_scroll.Location = new System.Drawing.Point(108, 366);
            this.pb_timebar_scroll.Name = "pb_timebar_scroll";
            this.pb_timebar_scroll.Size = new System.Drawing.Size(18, 11);
            this.pb_timebar_scroll.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pb_timebar_scroll_MouseMove);
            this.pb_timebar_scroll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_timebar_scroll_MouseDown);
            this.pb_timebar_scroll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pb_timebar_scroll_MouseUp);
            // 
            // pb_timebar_bg
            // 
            this.pb_timebar_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_timebar_bg.Image")));
            this.pb_timebar_bg.Location = new System.Drawing.Point(24, 357);
            this.pb_timebar_bg.Name = "pb_timebar_bg";
            this.pb_timebar_bg.Size = new System.Drawing.Size(459, 30);
            this.pb_timebar_bg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_timebar_bg_MouseDown);
            // 
            // fullscreen_timer
            // 
            this.fullscreen_timer.Interval = 10000;
            this.fullscreen_timer.Tick += new System.EventHandler(this.fullscreen_timer_Tick);
            // 
            // pb_antiFlicker
            // 
            this.pb_antiFlicker.BackColor = System.Drawing.Color.Black;
            this.pb_antiFlicker.Location = new System.Drawing.Point(11, 77);
            this.pb_antiFlicker.Name = "pb_antiFlicker";
            this.pb_antiFlicker.Size = new System.Drawing.Size(34, 35);
            this.pb_antiFlicker.Visible = false;
            // 
            // antiFlicker_timer
            // 
            this.antiFlicker_timer.Interval = 1;
            this.antiFlicker_timer.Tick += new System.EventHandler(this.antiFlicker_timer_Tick);
            // 
            // PIP_Menu_timer
            // 
            this.PIP_Menu_timer.Interval = 5000;
            this.PIP_Menu_timer.Tick += new System.EventHandler(this.PIP_Menu_timer_Tick);
            // 
            // pn_pip_menu
            // 
            this.pn_pip_menu.Controls.Add(this.pb_pip_small);
            this.pn_pip_menu.Controls.Add(this.pb_pip_exit);
            this.pn_pip_menu.Controls.Add(this.pb_pip_vol_up);
            this.pn_pip_menu.Controls.Add(this.pb_pip_vol_down);
            this.pn_pip_menu.Controls.Add(this.pb_pip_enlarge);
            this.pn_pip_menu.Controls.Add(this.pb_pip_next);
            this.pn_pip_menu.Controls.Add(this.pb_pip_play);
            this.pn_pip_menu.Controls.Add(this.pb_pip_stop);
            this.pn_pip_menu.Controls.Add(this.pb_pip_prev);
            this.pn_pip_menu.Controls.Add(this.pb_pip_menu_bg);
            this.pn_pip_menu.Location = new System.Drawing.Point(801, 317);
            this.pn_pip_menu.Name = "pn_pip_menu";
            this.pn_pip_menu.Size = new System.Drawing.Size(400, 141);
            this.pn_pip_menu.Visible = false;
            // 
            // pb_pip_small
            // 
            this.pb_pip_small.Location = new System.Drawing.Point(152, 30);
            this.pb_pip_small.Name = "pb_pip_small";
            this.pb_pip_small.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_small.Tag = "ji_sub_cut";
            this.pb_pip_small.Visible = false;
            this.pb_pip_small.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_small.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_small.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_exit
            // 
            this.pb_pip_exit.Location = new System.Drawing.Point(301, 86);
            this.pb_pip_exit.Name = "pb_pip_exit";
            this.pb_pip_exit.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_exit.Tag = "ji_sub_out";
            this.pb_pip_exit.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_exit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_vol_up
            // 
            this.pb_pip_vol_up.Location = new System.Drawing.Point(201, 86);
            this.pb_pip_vol_up.Name = "pb_pip_vol_up";
            this.pb_pip_vol_up.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_vol_up.Tag = "ji_sub_volup";
            this.pb_pip_vol_up.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_vol_up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_vol_up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_vol_down
            // 
            this.pb_pip_vol_down.Location = new System.Drawing.Point(101, 86);
            this.pb_pip_vol_down.Name = "pb_pip_vol_down";
            this.pb_pip_vol_down.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_vol_down.Tag = "ji_sub_voldw";
            this.pb_pip_vol_down.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_vol_down.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_vol_down.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_enlarge
            // 
            this.pb_pip_enlarge.Location = new System.Drawing.Point(1, 86);
            this.pb_pip_enlarge.Name = "pb_pip_enlarge";
            this.pb_pip_enlarge.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_enlarge.Tag = "ji_sub_full";
            this.pb_pip_enlarge.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_enlarge.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_enlarge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_next
            // 
            this.pb_pip_next.Location = new System.Drawing.Point(301, 30);
            this.pb_pip_next.Name = "pb_pip_next";
            this.pb_pip_next.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_next.Tag = "ji_movie_next";
            this.pb_pip_next.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_next.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_next.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_play
            // 
            this.pb_pip_play.Location = new System.Drawing.Point(201, 30);
            this.pb_pip_play.Name = "pb_pip_play";
            this.pb_pip_play.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_play.Tag = "ji_movie_play";
            this.pb_pip_play.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_play.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_play.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_stop
            // 
            this.pb_pip_stop.Location = new System.Drawing.Point(101, 30);
            this.pb_pip_stop.Name = "pb_pip_stop";
            this.pb_pip_stop.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_stop.Tag = "ji_movie_stop";
            this.pb_pip_stop.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_stop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_stop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_prev
            // 
            this.pb_pip_prev.Location = new System.Drawing.Point(1, 30);
            this.pb_pip_prev.Name = "pb_pip_prev";
            this.pb_pip_prev.Size = new System.Drawing.Size(98, 54);
            this.pb_pip_prev.Tag = "ji_movie_pre";
            this.pb_pip_prev.Click += new System.EventHandler(this.menu_Click);
            this.pb_pip_prev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_pip_prev.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_pip_menu_bg
            // 
            this.pb_pip_menu_bg.Location = new System.Drawing.Point(0, 0);
            this.pb_pip_menu_bg.Name = "pb_pip_menu_bg";
            this.pb_pip_menu_bg.Size = new System.Drawing.Size(400, 141);
            this.pb_pip_menu_bg.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_pip_menu_bg_Paint);
            // 
            // FenvaLia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1205, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pn_pip_menu);
            this.Controls.Add(this.pb_antiFlicker);
            this.Controls.Add(this.pb_timebar);
            this.Controls.Add(this.pb_timebar_scroll);
            this.Controls.Add(this.pb_curtime);
            this.Controls.Add(this.pb_tottime);
            this.Controls.Add(this.pb_scrolldown);
            this.Controls.Add(this.pb_scrollup);
            this.Controls.Add(this.pb_scrollbar);
            this.Controls.Add(this.pb_scrollbar_bg);
            this.Controls.Add(this.pb_vol_level);
            this.Controls.Add(this.pb_timebar_bg);
            this.Controls.Add(this.pb_fileinfo);
            this.Controls.Add(this.pb_pip);
            this.Controls.Add(this.pb_setting);
            this.Controls.Add(this.pb_file_list_title);
            this.Controls.Add(this.pb_filelist_bg);
            this.Controls.Add(this.pb_back);
            this.Controls.Add(this.pb_ff);
            this.Controls.Add(this.pb_stop);
            this.Controls.Add(this.pb_play_pause);
            this.Controls.Add(this.pb_fw);
            this.Controls.Add(this.pb_fmt);
            this.Controls.Add(this.pb_screen);
            this.Controls.Add(this.pb_next);
            this.Controls.Add(this.pb_prev);
            this.Controls.Add(this.pb_vol_bg);
            this.Controls.Add(this.pb_exit);
            this.Controls.Add(this.pb_volup);
            this.Controls.Add(this.pb_voldown);
            this.Controls.Add(this.pb_mute);
            this.Controls.Add(this.pb_quick);
            this.Controls.Add(this.pb_bg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FenvaLia";
            this.Text = "FenvaLiaDlg";
            this.Load += new System.EventHandler(this.FenvaLia_Load);
            this.GotFocus += new System.EventHandler(this.FenvaLia_GotFocus);
            this.pn_pip_menu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pb_bg;
        private System.Windows.Forms.PictureBox pb_quick;
        private System.Windows.Forms.PictureBox pb_mute;
        private System.Windows.Forms.PictureBox pb_voldown;
        private System.Windows.Forms.PictureBox pb_volup;
        private System.Windows.Forms.PictureBox pb_exit;
        private System.Windows.Forms.PictureBox pb_vol_bg;
        private System.Windows.Forms.PictureBox pb_prev;
        private System.Windows.Forms.PictureBox pb_next;
        private System.Windows.Forms.PictureBox pb_fmt;
        private System.Windows.Forms.PictureBox pb_fw;
        private System.Windows.Forms.PictureBox pb_play_pause;
        private System.Windows.Forms.PictureBox pb_stop;
        private System.Windows.Forms.PictureBox pb_ff;
        private System.Windows.Forms.PictureBox pb_back;
        private System.Windows.Forms.PictureBox pb_file_list_title;
        private System.Windows.Forms.PictureBox pb_scrollup;
        private System.Windows.Forms.PictureBox pb_scrolldown;
        private System.Windows.Forms.PictureBox pb_scrollbar_bg;
        private System.Windows.Forms.PictureBox pb_scrollbar;
        private System.Windows.Forms.PictureBox pb_setting;
        private System.Windows.Forms.PictureBox pb_pip;
        private System.Windows.Forms.PictureBox pb_fileinfo;
        private System.Windows.Forms.PictureBox pb_vol_level;
        private System.Windows.Forms.PictureBox pb_tottime;
        private System.Windows.Forms.PictureBox pb_curtime;
        private System.Windows.Forms.Timer init_timer;
        private System.Windows.Forms.PictureBox pb_timebar;
        private System.Windows.Forms.PictureBox pb_timebar_scroll;
        private System.Windows.Forms.PictureBox pb_timebar_bg;
        /// <summary>
        /// Public, so other classes can reach the video box as well as this form's code.
        /// </summary>
        public System.Windows.Forms.PictureBox pb_screen;
        private System.Windows.Forms.PictureBox pb_antiFlicker;
        private System.Windows.Forms.Timer antiFlicker_timer;
        public System.Windows.Forms.PictureBox pb_filelist_bg;
        private System.Windows.Forms.Timer PIP_Menu_timer;
        private System.Windows.Forms.Panel pn_pip_menu;
        private System.Windows.Forms.PictureBox pb_pip_small;
        private System.Windows.Forms.PictureBox pb_pip_exit;
        private System.Windows.Forms.PictureBox pb_pip_vol_up;
        private System.Windows.Forms.PictureBox pb_pip_vol_down;
        private System.Windows.Forms.PictureBox pb_pip_enlarge;
        private System.Windows.Forms.PictureBox pb_pip_next;
        private System.Windows.Forms.PictureBox pb_pip_play;
        private System.Windows.Forms.PictureBox pb_pip_stop;
        private System.Windows.Forms.PictureBox pb_pip_prev;
        private System.Windows.Forms.PictureBox pb_pip_menu_bg;
        /// <summary>
        /// Public, so the position polling can be stopped or started from outside this form.
        /// </summary>
        public System.Windows.Forms.Timer timer1;
        public System.Windows.Forms.Timer fullscreen_timer;

        /// <summary>
        /// JumpDelegate matches JumpUp and MoveDelegate matches the native MovingFile. Both are
        /// used with Invoke for a synchronous call on the UI thread.
        /// </summary>
        private delegate void JumpDelegate(int opt);
        private delegate int MoveDelegate(int opt);
    }
}
