using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Chic_Main
{
    /// <summary>
    /// The device's main window. Its home page runs navigation, DMB, music, movie and the
    /// settings page, which opens the settings dialogs. It keeps the menu button, the quick menu
    /// and the mute and FM transmitter state.
    /// </summary>
    public class Chic_Main : Form
    {
        [DllImport("coredll.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        static extern int GetTickCount();
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_SetVolume(uint uiVolume);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_SetBrightness(uint uiBrightness);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_FMTxSetPower(uint uiVoltage);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_FMTxSetFreq(uint uiFreq);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_WavSetMonoOutMute(uint uiGain);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_WavSetLineOutMute(uint uiGain);
        [DllImport("SysCtrl.dll")]
        static extern bool SYS_WavSetFmtMute(uint uiGain);

        // The media programs, of which one plays at a time: the key that InfoDlg's notices use
        // ("movieoff_dmbon"), the file beside this one and the window title.
        private static readonly string[,] MEDIA = {
            { "dmb", "Chic_TDMBPlayer.exe", "Chic_TDMBPlayer" },
            { "mp3", "Chic_MP3Player.exe", "Chic_MP3Player" },
            { "movie", "FenvaLia.exe", "FenvaLiaDlg" } };

        public MenuDlg device_menu;
        public int g_lostTick;
        public bool g_fmt;
        public SettingInfo g_setinfo;
        private MsgWindow msg;
        private QuickMenuDlg quick;
        private FMTPopupDlg fmt_popup;
        private string g_destination;
        private Assembly asm = Assembly.GetExecutingAssembly();
        private PictureBox pb_bg;
        private PictureBox[] pb_home;
        private PictureBox[] pb_settings;

        public Chic_Main()
        {
            msg = new MsgWindow(this);
            g_setinfo = new SettingInfo();
            g_destination = Path.GetDirectoryName(asm.GetModules()[0].FullyQualifiedName);
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // Home and settings buttons share the row; the Tag names the bitmaps.
            this.pb_home = new PictureBox[] { AddButton("main_navi", 0), AddButton("main_dmb", 1),
                AddButton("main_music", 2), AddButton("main_movie", 3), AddButton("main_set", 4) };
            this.pb_settings = new PictureBox[] { AddButton("set_func", 0), AddButton("set_fmt", 1),
                AddButton("set_touch", 2), AddButton("set_upgrade", 3), AddButton("set_reset", 4),
                AddButton("sub_close", -1) };
            this.pb_bg = new PictureBox();
            this.pb_bg.Location = new Point(0, 0);
            this.pb_bg.Name = "pb_bg";
            this.pb_bg.Size = new Size(800, 480);
            this.Controls.Add(this.pb_bg);
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(800, 480);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);
            this.Name = "Chic_Main";
            this.Text = "Chic_Main";
            this.Load += new EventHandler(this.Chic_Main_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Chic_Main_Closing);
            this.ResumeLayout(false);
        }

        // Column 0..4 of the button row; -1 is the close button at the top right.
        private PictureBox AddButton(string tag, int column)
        {
            PictureBox pb = new PictureBox();
            pb.Location = column < 0 ? new Point(730, 0) : new Point(25 + column * 155, 170);
            pb.Size = column < 0 ? new Size(70, 48) : new Size(140, 140);
            pb.Name = "pb_" + tag;
            pb.Tag = tag;
            pb.Click += new EventHandler(this.menu_Click);
            pb.MouseDown += new MouseEventHandler(this.menu_MouseDown);
            pb.MouseUp += new MouseEventHandler(this.menu_MouseUp);
            this.Controls.Add(pb);
            return pb;
        }

        private void Chic_Main_Load(object sender, EventArgs e)
        {
            pb_bg.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.bg.bmp"));
            foreach (PictureBox pb in pb_home)
                menu_MouseUp(pb, null);
            foreach (PictureBox pb in pb_settings)
                menu_MouseUp(pb, null);
            ShowPage(false);

            // The device starts with the saved volume, brightness, mute and transmitter state,
            // read again as SetFMT does: a damaged config.dat has been rewritten with the defaults
            // by now. SetFMT also writes config.dat, which makes the card's SysData folder, where
            // the movie player keeps its settings.
            g_setinfo.ReadConf();
            SYS_SetVolume((uint)g_setinfo.g_setting_info.Volume);
            SYS_SetBrightness((uint)g_setinfo.g_setting_info.Brightness);
            SetFMT(g_setinfo.g_setting_info.FMT);

            quick = new QuickMenuDlg(this);
            quick.StartPosition = FormStartPosition.Manual;
            fmt_popup = new FMTPopupDlg();
            fmt_popup.StartPosition = FormStartPosition.Manual;
            device_menu = new MenuDlg(this);
            device_menu.StartPosition = FormStartPosition.Manual;
            device_menu.Owner = this;
            device_menu.Show();
        }

        private void Chic_Main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            msg.Dispose();
            quick.Dispose();
            fmt_popup.Dispose();
        }

        /// <summary>
        /// The settings page (true) or the home page (false).
        /// </summary>
        public void ShowPage(bool settings)
        {
            foreach (PictureBox pb in pb_home)
                pb.Visible = !settings;
            foreach (PictureBox pb in pb_settings)
                pb.Visible = settings;
        }

        private void menu_Click(object sender, EventArgs e)
        {
            switch (((PictureBox)sender).Tag.ToString())
            {
                // The home page's entries are the quick menu's entries 1 to 5.
                case "main_navi":
                    RunQuickMenu(1);
                    break;
                case "main_dmb":
                    RunQuickMenu(2);
                    break;
                case "main_music":
                    RunQuickMenu(3);
                    break;
                case "main_movie":
                    RunQuickMenu(4);
                    break;
                case "main_set":
                    RunQuickMenu(5);
                    break;
                case "set_func":
                    OpenDialog(new Set_FuncDlg());
                    break;
                case "set_fmt":
                    OpenDialog(new FMTDlg(this));
                    break;
                case "set_touch":
                    OpenDialog(new Set_MultiDlg(0, this));
                    break;
                case "set_upgrade":
                    OpenDialog(new Set_MultiDlg(1, this));
                    break;
                case "set_reset":
                    OpenDialog(new Set_MultiDlg(2, this));
                    break;
                case "sub_close":
                    ShowPage(false);
                    break;
            }
        }

        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            pb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_sel.bmp"));
        }

        private void menu_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            pb.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_nor.bmp"));
        }

        private void RunQuickMenu(int entry)
        {
            quick.g_cur_fmenu = entry;
            quick.RemoconRunMenu();
        }

        private void OpenDialog(Form dlg)
        {
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.Location = new Point(0, 0);
            dlg.Show();
        }

        #region Programs
        public void RunNAVI()
        {
            g_setinfo.ReadConf();
            RunProgram(g_setinfo.g_setting_info.pathNavi, "GiNi", null);
        }

        public void RunDMB(string args)
        {
            RunMedia(0, args);
        }

        public void RunMP3()
        {
            RunMedia(1, null);
        }

        /// <summary>
        /// A hidden player shows itself on the quick menu's movie entry, which follows this call.
        /// </summary>
        public void RunMovie(int opt)
        {
            RunMedia(2, null);
        }

        // A media program closes the one that plays, with the notice that names both.
        private void RunMedia(int media, string args)
        {
            string path = g_destination + "\\" + MEDIA[media, 1];
            if (File.Exists(path))
            {
                for (int other = 0; other < MEDIA.GetLength(0); other++)
                {
                    if (other != media)
                        CloseMedia(MEDIA[other, 2], MEDIA[other, 0] + "off_" + MEDIA[media, 0] + "on");
                }
            }
            RunProgram(path, MEDIA[media, 2], args);
        }

        public void RunSetting()
        {
            ShowPage(true);
            BringToFront();
            SetForegroundWindow(Handle);
        }

        // Brings the program's window forward, or starts it; a missing file shows notice 5.
        private void RunProgram(string path, string title, string args)
        {
            IntPtr hwnd = FindWindow(null, title);
            if (hwnd != IntPtr.Zero)
            {
                SetForegroundWindow(hwnd);
                return;
            }
            if (path == null || !File.Exists(path))
            {
                new InfoDlg(5, null).Show();
                return;
            }
            System.Diagnostics.Process.Start(path.Replace('\\', Path.DirectorySeparatorChar), args);
        }

        /// <summary>
        /// The rear camera came on: DMB closes and a movie pauses itself, each with its notice.
        /// </summary>
        public void RearCameraOn()
        {
            CloseMedia(MEDIA[0, 2], "dmboff_rearon");
            if (FindWindow(null, MEDIA[2, 2]) != IntPtr.Zero)
            {
                new InfoDlg(IntPtr.Zero, "movieoff_rearon").Show();
            }
        }

        // The notice closes the running program's window and tells which program follows.
        private void CloseMedia(string title, string notice)
        {
            IntPtr hwnd = FindWindow(null, title);
            if (hwnd != IntPtr.Zero)
            {
                new InfoDlg(hwnd, notice).Show();
            }
        }
        #endregion

        #region Quick menu
        public void ShowQuickMenu()
        {
            // A tap on the menu button right after the quick menu lost focus only closes it.
            if (GetTickCount() - g_lostTick < 500)
            {
                return;
            }
            quick.Left = 0;
            quick.g_quick_show = true;
            quick.Show();
            quick.BringToFront();
            quick.Activate();
            quick.input_check_timer.Enabled = true;
        }

        public void SetQuickMenu_Default()
        {
            quick.g_quick_show = false;
            quick.input_check_timer.Enabled = false;
            quick.Hide();
        }
        #endregion

        #region Mute and FM transmitter
        public void SetMute(int opt)
        {
            g_setinfo.ReadConf();
            g_setinfo.g_setting_info.Mute = opt;
            g_setinfo.WriteConf();
            CheckMute();
            g_setinfo.BroadChangeInfo();
        }

        /// <summary>
        /// Applies the mute setting to the speaker outputs; the transmitter's output follows it
        /// while the transmitter is on and is muted while it is off.
        /// </summary>
        public void CheckMute()
        {
            uint mute = (uint)g_setinfo.g_setting_info.Mute;
            SYS_WavSetMonoOutMute(mute);
            SYS_WavSetLineOutMute(mute);
            SYS_WavSetFmtMute(g_fmt ? mute : 1);
        }

        public void SetFMT(int opt)
        {
            g_setinfo.ReadConf();
            g_fmt = opt == 1;
            if (g_fmt)
            {
                SYS_FMTxSetPower(115);
                SYS_FMTxSetFreq((uint)Math.Round(Convert.ToDouble(g_setinfo.g_setting_info.FMT_freq) * 100));
            }
            else
            {
                SYS_FMTxSetPower(0);
            }
            g_setinfo.g_setting_info.FMT = opt;
            g_setinfo.WriteConf();
            CheckMute();
        }

        /// <summary>
        /// The remote control's transmitter keys: on/off, or (next) the next frequency, which is
        /// saved and applied. The popup shows the result for two seconds.
        /// </summary>
        public void RemoconFMT(bool next)
        {
            fmt_popup.Show();
            if (next)
            {
                fmt_popup.SetFreq();
                SetFMT(g_setinfo.g_setting_info.FMT);
                return;
            }
            SetFMT(g_fmt ? 0 : 1);
            fmt_popup.SetFMT(g_setinfo.g_setting_info.FMT);
            InfoDlg.PostMessage(new IntPtr(0xFFFF), inter_comm.MSG_INTER_SETTING_FMTCHANGED, (uint)g_setinfo.g_setting_info.FMT, (uint)Handle.ToInt32());
        }
        #endregion
    }
}
