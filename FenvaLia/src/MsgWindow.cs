/*
 * Carries the movie player's messages to and from other windows. Each constructor ties an instance
 * either to the caution screen, which takes only the remote's OK, or to the player, whose WndProc
 * turns the decoder's reports and the shell's broadcasts into redraws and playback calls. Both
 * kinds of instance get the title "FenvaLia". For outgoing messages, SendMsg waits for the
 * receiver, while SendPIPMsg posts to the navigation window "GiNi" without waiting. The navigation
 * program's replies come back as MSG_INTER_PIP_ANSWER and MSG_INTER_PIP_STATUS.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace FenvaLia
{
    /// <summary>
    /// The movie player's message window, titled "FenvaLia": it sends the player's messages and
    /// receives what the decoder reports and what the shell broadcasts.
    /// </summary>
    public class MsgWindow : MessageWindow
    {
        [DllImport("coredll.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll")]
        static extern int SendMessage(IntPtr hwnd, uint msg, int wParam, int lParam);
        [DllImport("coredll.dll")]
        static extern int PostMessage(IntPtr hwnd, uint msg, int wParam, int lParam);
        [DllImport("coredll.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Read when the settings or the volume change, so the mute icon shows the device's state
        /// rather than the value stored in config.dat.
        /// </summary>
        [DllImport("SysCtrl.dll")]
        static extern uint SYS_GetAudioMute();

        /// <summary>
        /// The navigation program's answer to the last picture-in-picture request (PIP_STATUS).
        /// </summary>
        public int g_GiNiInitStatus = (int)PIP_STATUS.PIP_NO_ERROR;
        /// <summary>
        /// Exactly one of main and warndlg is set, depending on which constructor was used. WndProc
        /// tests main to tell the two apart.
        /// </summary>
        private FenvaLia main;
        private WarningDlg warndlg;

        public MsgWindow(WarningDlg warndlg)
        {
            this.warndlg = warndlg;
            this.Text = "FenvaLia";
        }

        public MsgWindow(FenvaLia main)
        {
            this.main = main;
            this.Text = "FenvaLia";
        }

        public void SendMsg(IntPtr hwnd, int msg, int wParam, int lParam)
        {
            // SendMessage returns only after the receiving window has handled the message, and its
            // result is discarded.
            SendMessage(hwnd, (uint)msg, wParam, lParam);
        }

        public void SendPIPMsg(int opt)
        {
            // Posted, so the player does not wait for the navigation program; its reply arrives
            // later as MSG_INTER_PIP_ANSWER.
            PostMessage(FindWindow(null, "GiNi"), Chic_Main.inter_comm.MSG_INTER_PIP_REQUEST, opt, 0);
        }

        protected override void WndProc(ref Message m)
        {
            // In the caution-screen instance, every other message is ignored.
            if (main == null)
            {
                // The caution screen takes the remote's OK.
                if (m.Msg == Chic_Main.inter_comm.MSG_INTER_REMOCON && (int)m.WParam == Chic_Main.inter_comm.REMOCON_OK)
                {
                    warndlg.GoRun();
                }
                return;
            }
            int wParam = (int)m.WParam;
            switch (m.Msg)
            {
                case Chic_Main.inter_comm.MSG_INTER_MOVIE_TOTALTIME:
                    // wParam is in seconds. For example, 3725 gives 1 hour (3725 / 3600), 2
                    // minutes (3725 % 3600 = 125, 125 / 60 = 2) and 5 seconds (3725 % 60).
                    main.g_mHour = wParam / 3600;
                    main.g_mMinute = wParam % 3600 / 60;
                    main.g_mSecond = wParam % 60;
                    main.DrawTotTime();
                    break;
                case Chic_Main.inter_comm.MSG_INTER_MOVIE_ANTIFLICKER:
                    main.DrawAntiFlicker();
                    break;
                case Chic_Main.inter_comm.MSG_INTER_SETTING_CHANGED:
                    main.DrawMuteStatus((int)SYS_GetAudioMute());
                    break;
                case Chic_Main.inter_comm.MSG_INTER_SETTING_SETFMT:
                case Chic_Main.inter_comm.MSG_INTER_SETTING_FMTCHANGED:
                    // Both messages carry the transmitter state in wParam, so one drawing call
                    // handles either.
                    main.DrawFMTStatus(wParam);
                    break;
                case Chic_Main.inter_comm.MSG_INTER_SETTING_VOLUMEUP:
                case Chic_Main.inter_comm.MSG_INTER_SETTING_VOLUMEDOWN:
                    // A change the player made itself is drawn already.
                    if (wParam != main.Handle.ToInt32())
                    {
                        main.CheckVolume();
                        main.DrawMuteStatus((int)SYS_GetAudioMute());
                    }
                    break;
                case Chic_Main.inter_comm.MSG_INTER_QUICKMENU_SELECT:
                    // The shell's movie entry brings a hidden player back and, on the next tick,
                    // when its window shows, brings it forward with the focus, which takes its
                    // cover down; another entry goes in front of it.
                    if (wParam == 4)
                    {
                        main.Show();
                        IntPtr hwnd = main.Handle;
                        System.Windows.Forms.Timer shown = new System.Windows.Forms.Timer();
                        shown.Interval = 1;
                        // The timer disposes of itself in its first tick, so it fires only once.
                        // The handle was read beforehand, on the UI thread.
                        shown.Tick += (s, e) => { shown.Dispose(); SetForegroundWindow(hwnd); };
                        shown.Enabled = true;
                    }
                    else
                    {
                        main.RunHide();
                    }
                    break;
                case Chic_Main.inter_comm.MSG_INTER_REMOCON:
                    // A hidden player ignores remote keys.
                    if (main.Visible)
                    {
                        Remocon(wParam);
                    }
                    break;
                case Chic_Main.inter_comm.MSG_INTER_STORAGE_IN:
                    // wParam names the card that came in, 0 for SD or 1 for USB.
                    main.GoRedraw(wParam);
                    break;
                case Chic_Main.inter_comm.MSG_INTER_STORAGE_OUT:
                    // Each removal creates a new warning screen, and the field keeps only the
                    // latest one.
                    main.sdwarn = new SDWarningDlg(main, wParam);
                    main.sdwarn.Show();
                    break;
                case Chic_Main.inter_comm.MSG_INTER_CAM_IN:
                    // Camera on calls CtlPlay with 1. Camera or external input off calls CtlPlay
                    // with 0 and then refreshes the screen.
                    main.CtlPlay(1);
                    break;
                case Chic_Main.inter_comm.MSG_INTER_CAM_OUT:
                    main.CtlPlay(0);
                    main.SetRefreshScreen();
                    break;
                case Chic_Main.inter_comm.MSG_INTER_PIP_ANSWER:
                    // wParam is a RUN_PIP, or -1 when the navigation program takes no
                    // picture-in-picture at the moment.
                    main.SetPIP(wParam);
                    break;
                case Chic_Main.inter_comm.MSG_INTER_PIP_STATUS:
                    // Only stored here, for the player to read later; nothing is drawn.
                    g_GiNiInitStatus = wParam;
                    break;
            }
        }

        private void Remocon(int key)
        {
            // Each key maps to a single player call. Keys that are not listed, such as MENU, MUTE,
            // LEFT, RIGHT or the volume keys, are ignored.
            switch (key)
            {
                case Chic_Main.inter_comm.REMOCON_PLAY:
                    main.GoPlayPause();
                    break;
                case Chic_Main.inter_comm.REMOCON_STOP:
                    main.GoStop();
                    break;
                case Chic_Main.inter_comm.REMOCON_EXIT:
                    main.GoExit();
                    break;
                case Chic_Main.inter_comm.REMOCON_REW:
                    main.GoFR();
                    break;
                case Chic_Main.inter_comm.REMOCON_FF:
                    main.GoFF();
                    break;
                case Chic_Main.inter_comm.REMOCON_UP:
                    main.GoUp();
                    break;
                case Chic_Main.inter_comm.REMOCON_DOWN:
                    main.GoDown();
                    break;
                case Chic_Main.inter_comm.REMOCON_PREV:
                    main.GoPrev();
                    break;
                case Chic_Main.inter_comm.REMOCON_NEXT:
                    main.GoNext();
                    break;
                case Chic_Main.inter_comm.REMOCON_OK:
                    main.GoRun();
                    break;
                case Chic_Main.inter_comm.REMOCON_LIST:
                    // The playing file's folder, when a file plays.
                    if (main.g_cur_playing_item != null)
                    {
                        main.GoPlayPath();
                    }
                    break;
                case Chic_Main.inter_comm.REMOCON_HIDE:
                    main.SetHide(1);
                    break;
            }
        }
    }
}
