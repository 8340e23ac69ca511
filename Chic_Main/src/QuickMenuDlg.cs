/*
 * A slim, borderless, topmost side menu with six picture-box entries (home, navi, dmb, music,
 * movie, setting), each of which launches a feature through the owning Chic_Main. Touch input goes
 * through menu_Click and the MouseDown/MouseUp image swaps. A remote control instead sets
 * g_cur_fmenu, calls DrawRemoconCMD to highlight that entry, then calls RemoconRunMenu to run it.
 * Either path broadcasts the chosen index with SendActionMsg and hides the form. A 5000 ms timer,
 * restarted on load, on focus and on each remote highlight, asks main to reset the menu after idle
 * time; losing focus while g_quick_show is set does the same at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

namespace Chic_Main
{
    public partial class QuickMenuDlg : Form
    {
        private const Int32 WM_USER = 0x0400;
        MsgWindow msg;
        Chic_Main main;

        /// <summary>
        /// main must be non-null, because every menu action, the timer tick and the focus-loss
        /// handler call into it.
        /// </summary>
        public QuickMenuDlg(Chic_Main main) {
            this.main = main; //2013-09-02
            msg = new MsgWindow(this);
            InitializeComponent();
        }
        /// <summary>
        /// Supplies every button bitmap. Names are built as "Chic_Main.Resources." + Tag + "_nor",
        /// "_sel" or "_push" + ".bmp", so a designer Tag must match its resource names.
        /// </summary>
        private Assembly asm = Assembly.GetExecutingAssembly();

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("coredll.dll")]
        public static extern int PostMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);

        /// <summary>
        /// 0xFFFF is the Windows broadcast handle, so PostMessage delivers to every top-level
        /// window.
        /// </summary>
        private IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

        private string g_destination;
        /// <summary>
        /// Shows the normal image on all six entries and starts the idle timer, so the menu resets
        /// after 5000 ms with no input.
        /// </summary>
        private void QuickMenuDlg_Load(object sender, EventArgs e) {
            g_destination = Path.GetDirectoryName(Assembly.GetExecutingAssembly().
              GetModules()[0].FullyQualifiedName);

            pb_home.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_home_nor.bmp"));
            pb_navi.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_navi_nor.bmp"));
            pb_dmb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_dmb_nor.bmp"));
            pb_music.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_music_nor.bmp"));
            pb_movie.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_movie_nor.bmp"));
            pb_setting.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_set_nor.bmp"));
            input_check_timer.Enabled = true;
        }

        [DllImport("coredll.dll")]
        private static extern Boolean SetForegroundWindow(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Posts MSG_INTER_MOVIE_ANTIFLICKER to the movie manager window only when its dialog window exists.
        /// </summary>
        private void SetMovieAntiFlicker() {
            // The existence check uses the dialog's title, but the message goes to the window
            // titled "FenvaLia".
            IntPtr wnd = FindWindow(null, "FenvaLiaDlg");
            if (wnd != IntPtr.Zero) {
                wnd = FindWindow(null, "FenvaLia");
                PostMessage(wnd, inter_comm.MSG_INTER_MOVIE_ANTIFLICKER, 0, 0); //2012-08-08
            }
        }

        /// <summary>
        /// The sender's Tag picks both the action and the broadcast index. An unknown Tag runs
        /// nothing but still broadcasts 0 and hides the menu.
        /// </summary>
        private void menu_Click(object sender, EventArgs e) {
            IntPtr wnd = FindWindow(null, "Chic_Main_MsgWindow"); //2012-08-07
            int fmenu = 0;

            switch (((PictureBox)sender).Tag.ToString()) {
                case "quick_home":
                    // Only home and navi post the movie anti-flicker message first; the other
                    // entries launch directly.
                    SetMovieAntiFlicker(); //2013-10-12
                    // Raises main in its own z-order, makes it the OS foreground window, then
                    // gives it input focus.
                    main.BringToFront();
                    SetForegroundWindow(main.Handle);
                    main.Focus();
                    fmenu = 0;
                    break;
                case "quick_navi":
                    SetMovieAntiFlicker(); //2013-10-12
                    main.RunNAVI();
                    fmenu = 1;
                    break;
                case "quick_dmb":
                    main.RunDMB(null);
                    fmenu = 2;
                    break;
                case "quick_music":
                    main.RunMP3();
                    fmenu = 3;
                    break;
                case "quick_movie":
                    main.RunMovie(0);
                    fmenu = 4;
                    break;
                case "quick_set":
                    main.RunSetting();
                    fmenu = 5;
                    break;
                default:
                    break;
            }
            // The broadcast goes out before Hide, so listeners are told even though the menu
            // disappears.
            SendActionMsg(fmenu);
            this.Hide(); //2013-08-09
        }

        /// <summary>
        /// Runs the same table as menu_Click, keyed by the remote cursor g_cur_fmenu. The timer is
        /// stopped first so its tick, which resets the menu through main, cannot follow the
        /// selection.
        /// </summary>
        public void RemoconRunMenu() {

            input_check_timer.Enabled = false; //2013-09-26
            IntPtr wnd = FindWindow(null, "Chic_Main_MsgWindow"); //2012-08-07
            int fmenu = 0;

            // A value outside 0-5 launches nothing, yet still broadcasts 0 and hides.
            switch (g_cur_fmenu) {
                case 0:
                    SetMovieAntiFlicker(); //2013-10-12
                    main.BringToFront();
                    SetForegroundWindow(main.Handle);
                    main.Focus();
                    fmenu = 0;
                    break;
                case 1:
                    SetMovieAntiFlicker(); //2013-10-12
                    main.RunNAVI();
                    fmenu = 1;
                    break;
                case 2:
                    main.RunDMB(null);
                    fmenu = 2;
                    break;
                case 3:
                    main.RunMP3();
                    fmenu = 3;
                    break;
                case 4:
                    main.RunMovie(0);
                    fmenu = 4;
                    break;
                case 5:
                    main.RunSetting();
                    fmenu = 5;
                    break; 
                default:
                    break;
            }
            SendActionMsg(fmenu);
            this.Hide(); //2013-08-09
        }

        /// <summary>
        /// Posts MSG_INTER_QUICKMENU_SELECT to every top-level window, with wParam the chosen entry: 0 home, 1
        /// navi, 2 dmb, 3 music, 4 movie, 5 setting. PostMessage returns at once, so the menu hides
        /// without waiting for any listener.
        /// </summary>
        private void SendActionMsg(int opt) {
            // Convert.ToUInt32 throws OverflowException for a negative opt; the callers shown pass
            // only 0-5.
            PostMessage(HWND_BROADCAST, //2012-08-07
                inter_comm.MSG_INTER_QUICKMENU_SELECT,
                Convert.ToUInt32(opt),
                0);
        }


        /// <summary>
        /// Resets all six entries to normal, then swaps the cursor entry to its push image. For
        /// example, g_cur_fmenu = 3 leaves music pushed and the other five normal. Stopping and
        /// re-enabling the timer restarts it, so each remote step gets a full 5000 ms.
        /// </summary>
        public void DrawRemoconCMD() {
            input_check_timer.Enabled = false;
            DrawDefault();
            switch (g_cur_fmenu) {
                case 0:
                    // This disposes the normal bitmap DrawDefault just assigned, before the push
                    // image replaces it.
                    pb_home.Image.Dispose();
                    pb_home.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_home_push.bmp"));
                    break;
                case 1:
                    pb_navi.Image.Dispose();
                    pb_navi.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_navi_push.bmp"));
                    break;
                case 2:
                    pb_dmb.Image.Dispose();
                    pb_dmb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_dmb_push.bmp"));
                    break;
                case 3:
                    pb_music.Image.Dispose();
                    pb_music.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_music_push.bmp"));
                    break;
                case 4:
                    pb_movie.Image.Dispose();
                    pb_movie.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_movie_push.bmp"));
                    break;
                case 5:
                    pb_setting.Image.Dispose();
                    pb_setting.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_set_push.bmp"));
                    break;
                default:
                    break;
            }
            input_check_timer.Enabled = true;
        }

        /// <summary>
        /// Each box's current image is null-checked, because a box may have no image yet.
        /// </summary>
        public void DrawDefault() {
            // The images they replace go with them.
            foreach (PictureBox pb in new PictureBox[] { pb_home, pb_navi, pb_dmb, pb_music, pb_movie, pb_setting })
                if (pb.Image != null) pb.Image.Dispose();
            pb_home.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_home_nor.bmp"));
            pb_navi.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_navi_nor.bmp"));
            pb_dmb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_dmb_nor.bmp"));
            pb_music.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_music_nor.bmp"));
            pb_movie.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_movie_nor.bmp"));
            pb_setting.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.quick_set_nor.bmp"));
        }

        /// <summary>
        /// Shows the pressed variant while the finger is down. Tag "quick_set" loads
        /// "Chic_Main.Resources.quick_set_sel.bmp"; MouseUp then restores the matching "_nor"
        /// image.
        /// </summary>
        private void menu_MouseDown(object sender, MouseEventArgs e) {
            PictureBox pb = (PictureBox)sender;
            if (pb.Image != null) pb.Image.Dispose();
            pb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_sel.bmp"));
        }

        private void menu_MouseUp(object sender, MouseEventArgs e) {
            PictureBox pb = (PictureBox)sender;
            if (pb.Image != null) pb.Image.Dispose();
            pb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_nor.bmp"));
        }

        /// <summary>
        /// Disables itself, so main.SetQuickMenu_Default runs once per idle period until Load,
        /// GotFocus or DrawRemoconCMD re-enables the timer.
        /// </summary>
        private void input_check_timer_Tick(object sender, EventArgs e) {
            input_check_timer.Enabled = false;
            main.SetQuickMenu_Default();
        }

        private void QuickMenuDlg_GotFocus(object sender, EventArgs e) {
            input_check_timer.Enabled = true;
        }

        [DllImport("coredll.dll")]
        private static extern int GetTickCount();

        /// <summary>
        /// Public and read only here: while false, losing focus leaves the menu alone.
        /// </summary>
        public bool g_quick_show = false;
        /// <summary>
        /// Remote cursor index, 0-5 in the same order as the broadcast codes: 0 home, 1 navi, 2
        /// dmb, 3 music, 4 movie, 5 setting.
        /// </summary>
        public int g_cur_fmenu = 0;
        /// <summary>
        /// Stops the idle timer, resets the menu through main, and records in main.g_lostTick the
        /// coredll GetTickCount value (milliseconds since boot) at which focus was lost.
        /// </summary>
        private void QuickMenuDlg_LostFocus(object sender, EventArgs e) {
            if (!g_quick_show)
                return;
            input_check_timer.Enabled = false;
            main.SetQuickMenu_Default();
            main.g_lostTick = GetTickCount(); //2013-10-15
        }
    }
}
