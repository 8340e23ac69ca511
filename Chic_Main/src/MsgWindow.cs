/*
 * Routes window messages to the form that owns this message window: Chic_Main, the quick menu or
 * one of the settings dialogs. Each owner makes its own instance, titled from its class name, so
 * other windows find a screen by title with FindWindow, as Remocon does with "FMTDlg_MsgWindow".
 * WndProc hands every remote control key to Remocon, which acts only while the owner is visible,
 * and sorts every other message by the owner's type. A message that the owner's branch does not
 * list is ignored. The handlers work by calling the owner's public methods and setting its public
 * fields.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Chic_Main
{
    /// <summary>
    /// Message window of the shell's main window and of its dialogs, titled after its owner: the
    /// main window's one is "Chic_Main_MsgWindow". What the dialogs, the movie player and the
    /// firmware writer send reaches the owner through it.
    /// </summary>
    public class MsgWindow : MessageWindow
    {
        /// <summary>
        /// Names over inter_comm's numbers. Both quick menu names are the one recall message, and
        /// WndProc tells them apart by wParam: 0 shows the quick menu, and any other value hides
        /// it.
        /// </summary>
        public enum Msg
        {
            WM_QUICK_MENU_CMD = inter_comm.MSG_INTER_SETTING_QUICKRECALL,
            WM_QUICK_MENU_DESTROY = inter_comm.MSG_INTER_SETTING_QUICKRECALL,
            WM_MUTE_CMD = inter_comm.MSG_INTER_SETTING_SENDMUTEON,
            WM_UNMUTE_CMD = inter_comm.MSG_INTER_SETTING_SENDMUTEOFF
        }

        /// <summary>
        /// Read when any window reports a volume change, so the saved volume follows the device's
        /// actual level.
        /// </summary>
        [DllImport("SysCtrl.dll")]
        private static extern uint SYS_GetVolume();

        /// <summary>
        /// The form this window serves. Each handler tests its type before casting, which is how
        /// one class serves every screen.
        /// </summary>
        private System.Windows.Forms.Form owner;

        public MsgWindow(System.Windows.Forms.Form owner)
        {
            this.owner = owner;
            // The title is the owner's class name plus "_MsgWindow", for example
            // "FMTDlg_MsgWindow" for the FM dialog, which is how other windows find this one.
            this.Text = owner.GetType().Name + "_MsgWindow";
            // A dialog's window goes with it, also when it was shown as a dialog and only closed.
            owner.Closed += delegate { Dispose(); };
            owner.Disposed += delegate { Dispose(); };
        }

        public void SendMsg2GiNi(IntPtr hWndDest, int dwData, int cbData, int lpData)
        {
            // Hands the call to InfoDlg's static sender, so an owner can reach it through its own
            // message window.
            InfoDlg.SendMsg2GiNi(hWndDest, dwData, cbData, lpData);
        }

        // The remote control's up or left key moves back a row, down or right forward, within
        // 0..last.
        private static int Move(int row, int last, int key)
        {
            // Clamped to the range: with last 5, row 3 and LEFT give 2, row 0 and UP stay at 0,
            // and row 5 and DOWN stay at 5. Any key other than UP or LEFT counts as forward.
            return Math.Max(0, Math.Min(last, key == inter_comm.REMOCON_UP || key == inter_comm.REMOCON_LEFT ? row - 1 : row + 1));
        }

        /// <summary>
        /// A remote control key for the owner's screen, which must be showing.
        /// </summary>
        private void Remocon(int key)
        {
            // Keys for a hidden screen are dropped, so only the screen the user sees reacts.
            if (!owner.Visible)
            {
                return;
            }
            if (owner is Chic_Main)
            {
                Chic_Main main = (Chic_Main)owner;
                // MENU opens the quick menu. MUTE flips the saved mute between 0 and 1, and any
                // value other than 1 becomes 1.
                if (key == inter_comm.REMOCON_MENU)
                    main.ShowQuickMenu();
                else if (key == inter_comm.REMOCON_MUTE)
                    main.SetMute(main.g_setinfo.g_setting_info.Mute == 1 ? 0 : 1);
                // An open FM dialog takes the transmitter keys itself.
                else if ((key == inter_comm.REMOCON_FMT || key == inter_comm.REMOCON_FMT_FREQ) && InfoDlg.FindWindow(null, "FMTDlg_MsgWindow") == IntPtr.Zero)
                    main.RemoconFMT(key == inter_comm.REMOCON_FMT_FREQ);
            }
            else if (owner is QuickMenuDlg)
            {
                QuickMenuDlg quick = (QuickMenuDlg)owner;
                if (key == inter_comm.REMOCON_OK)
                {
                    // OK runs the highlighted entry, the same call that the main window's home
                    // buttons use.
                    quick.RemoconRunMenu();
                }
                else if (key <= inter_comm.REMOCON_RIGHT)
                {
                    // Keys 0 to 3 are the four arrows. The highlight moves over entries 0 to 5,
                    // home to setting, and is then redrawn. Other keys besides OK are ignored.
                    quick.g_cur_fmenu = Move(quick.g_cur_fmenu, 5, key);
                    quick.DrawRemoconCMD();
                }
            }
            else if (owner is FMTDlg)
            {
                FMTDlg fmt = (FMTDlg)owner;
                switch (key)
                {
                    case inter_comm.REMOCON_UP:
                    case inter_comm.REMOCON_DOWN:
                        // Up and down choose between rows 0 and 1, and left and right run the
                        // current row's command with 0 or 1. Here the two transmitter keys go to
                        // the dialog rather than to the main window.
                        fmt.g_cur_fmenu = Move(fmt.g_cur_fmenu, 1, key);
                        fmt.DrawRemoconCMD();
                        break;
                    case inter_comm.REMOCON_LEFT:
                        fmt.RunRemoconCMD(0);
                        break;
                    case inter_comm.REMOCON_RIGHT:
                        fmt.RunRemoconCMD(1);
                        break;
                    case inter_comm.REMOCON_OK:
                        fmt.RunOK();
                        break;
                    case inter_comm.REMOCON_FMT:
                        fmt.SetRemocFMTValue();
                        break;
                    case inter_comm.REMOCON_FMT_FREQ:
                        fmt.SetRemocFMTFreq();
                        break;
                }
            }
            else if (owner is Set_FuncDlg)
            {
                Set_FuncDlg func = (Set_FuncDlg)owner;
                switch (key)
                {
                    case inter_comm.REMOCON_UP:
                    case inter_comm.REMOCON_DOWN:
                        // This dialog has three rows, 0 to 2, and the volume keys act inside it.
                        func.g_cur_fmenu = Move(func.g_cur_fmenu, 2, key);
                        func.DrawRemoconCMD();
                        break;
                    case inter_comm.REMOCON_LEFT:
                        func.RunRemoconCMD(0);
                        break;
                    case inter_comm.REMOCON_RIGHT:
                        func.RunRemoconCMD(1);
                        break;
                    case inter_comm.REMOCON_VOLUP:
                        func.RSetVolUP();
                        break;
                    case inter_comm.REMOCON_VOLDOWN:
                        func.RSetVolDown();
                        break;
                }
            }
            else if (key == inter_comm.REMOCON_OK && owner is Set_MultiDlg)
            {
                ((Set_MultiDlg)owner).Run_OK();
            }
            else if (key == inter_comm.REMOCON_OK && owner is PopupDlg)
            {
                ((PopupDlg)owner).DelFile();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // For a remote message this holds the key. For the others it holds a value or the
            // sender's handle, depending on the message.
            int wParam = (int)m.WParam;

            // Remote keys are checked before the owner's type, so every owner receives them
            // through Remocon.
            if (m.Msg == inter_comm.MSG_INTER_REMOCON)
            {
                Remocon(wParam);
            }
            else if (owner is Chic_Main)
            {
                Chic_Main main = (Chic_Main)owner;
                switch (m.Msg)
                {
                    case inter_comm.MSG_INTER_SETTING_CHANGED:
                        // Only reads config.dat again; the hardware is left as it is.
                        main.g_setinfo.ReadConf();
                        break;
                    case inter_comm.MSG_INTER_SETTING_QUICKRECALL:
                        // 0 opens the quick menu. Any other value, sent when a dialog or the menu
                        // button closes, hides it and stops its input timer.
                        if (wParam == 0)
                            main.ShowQuickMenu();
                        else
                            main.SetQuickMenu_Default();
                        break;
                    case inter_comm.MSG_INTER_SETTING_SENDMUTEON:
                        main.SetMute(1);
                        break;
                    case inter_comm.MSG_INTER_SETTING_SENDMUTEOFF:
                        main.SetMute(0);
                        break;
                    case inter_comm.MSG_INTER_QUICKMENU_SELECT:
                        // Only the home entry, wParam 0, matters here: it returns the main window
                        // to its home page.
                        if (wParam == 0)
                            main.ShowPage(false);
                        break;
                    case inter_comm.MSG_INTER_SETTING_SETFMT:
                        main.SetFMT(wParam);
                        break;
                    case inter_comm.MSG_INTER_SETTING_FMTCHANGED:
                        // Tracks a transmitter change made by another window, without touching the
                        // hardware or config.dat.
                        main.g_fmt = wParam == 1;
                        break;
                    case inter_comm.MSG_INTER_SETTING_VOLUMEUP:
                    case inter_comm.MSG_INTER_SETTING_VOLUMEDOWN:
                        // Whoever changed the volume, the device's current level is saved through
                        // WriteVolValue.
                        main.g_setinfo.WriteVolValue((int)SYS_GetVolume());
                        break;
                    // The navigation and TRIP programs run from the SD card: without it the
                    // device restarts.
                    case inter_comm.MSG_INTER_STORAGE_OUT:
                        // wParam 0 is the SD card. GiNi is checked first, so when both programs
                        // run, only notice 1 shows.
                        if (wParam == 0 && InfoDlg.FindWindow(null, "GiNi") != IntPtr.Zero)
                            new InfoDlg(1, null).Show();
                        else if (wParam == 0 && InfoDlg.FindWindow(null, "TRIP") != IntPtr.Zero)
                            new InfoDlg(3, null).Show();
                        break;
                    case inter_comm.MSG_INTER_CAM_IN:
                        // DMB closes, and a running movie gets its notice, through RearCameraOn.
                        main.RearCameraOn();
                        break;
                    case inter_comm.MSG_INTER_TRIP_NOT_GENUINE:
                        new InfoDlg(11, null).Show();
                        break;
                    case inter_comm.MSG_INTER_SYSDATA_BROKEN:
                        // The settings are reset before notice 12 shows.
                        main.g_setinfo.ResetConf();
                        new InfoDlg(12, null).Show();
                        break;
                }
            }
            else if (owner is Set_FuncDlg)
            {
                Set_FuncDlg func = (Set_FuncDlg)owner;
                switch (m.Msg)
                {
                    // The bar follows a volume change that another window made.
                    case inter_comm.MSG_INTER_SETTING_VOLUMEUP:
                    case inter_comm.MSG_INTER_SETTING_VOLUMEDOWN:
                        // wParam is the sender's handle, so the dialog skips the change it made
                        // itself. The bar is told 1 for up and 0 for down.
                        if (wParam != func.Handle.ToInt32())
                            func.SetRVolScrollPos(m.Msg == inter_comm.MSG_INTER_SETTING_VOLUMEUP ? 1 : 0);
                        break;
                    case inter_comm.MSG_INTER_SETTING_BRIGHTNESS:
                        // wParam is the new backlight level that the device set.
                        func.RSetBR(wParam);
                        break;
                }
            }
            else if (owner is Set_MultiDlg)
            {
                Set_MultiDlg multi = (Set_MultiDlg)owner;
                switch (m.Msg)
                {
                    case inter_comm.MSG_INTER_STORAGE_OUT:
                        // Only an SD card removal during an upgrade ends the upgrade. The flag is
                        // cleared before the modal notice, because the notice's message loop can
                        // deliver the same message again, and this way the notice shows only once.
                        // The dialog closes after the notice is dismissed.
                        if (wParam == 0 && multi.g_upgrading)
                        {
                            multi.g_upgrading = false;
                            new InfoDlg(10, null).ShowDialog();
                            multi.Close();
                        }
                        break;
                    case inter_comm.MSG_INTER_UPGRADE_DONE:
                        multi.UpgradeDone(wParam);
                        break;
                    case inter_comm.MSG_INTER_UPGRADE_FAIL:
                        multi.BlockUpgrade(wParam);
                        break;
                }
            }
        }
    }
}
