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
        public enum Msg
        {
            WM_QUICK_MENU_CMD = inter_comm.MSG_INTER_SETTING_QUICKRECALL,
            WM_QUICK_MENU_DESTROY = inter_comm.MSG_INTER_SETTING_QUICKRECALL,
            WM_MUTE_CMD = inter_comm.MSG_INTER_SETTING_SENDMUTEON,
            WM_UNMUTE_CMD = inter_comm.MSG_INTER_SETTING_SENDMUTEOFF
        }

        [DllImport("SysCtrl.dll")]
        private static extern uint SYS_GetVolume();

        private System.Windows.Forms.Form owner;

        public MsgWindow(System.Windows.Forms.Form owner)
        {
            this.owner = owner;
            this.Text = owner.GetType().Name + "_MsgWindow";
        }

        public void SendMsg2GiNi(IntPtr hWndDest, int dwData, int cbData, int lpData)
        {
            InfoDlg.SendMsg2GiNi(hWndDest, dwData, cbData, lpData);
        }

        protected override void WndProc(ref Message m)
        {
            int wParam = (int)m.WParam;

            if (owner is Chic_Main)
            {
                Chic_Main main = (Chic_Main)owner;
                switch (m.Msg)
                {
                    case inter_comm.MSG_INTER_SETTING_CHANGED:
                        main.g_setinfo.ReadConf();
                        break;
                    case inter_comm.MSG_INTER_SETTING_QUICKRECALL:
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
                        if (wParam == 0)
                            main.ShowPage(false);
                        break;
                    case inter_comm.MSG_INTER_SETTING_SETFMT:
                        main.SetFMT(wParam);
                        break;
                    case inter_comm.MSG_INTER_SETTING_FMTCHANGED:
                        main.g_fmt = wParam == 1;
                        break;
                    case inter_comm.MSG_INTER_SETTING_VOLUMEUP:
                    case inter_comm.MSG_INTER_SETTING_VOLUMEDOWN:
                        main.g_setinfo.WriteVolValue((int)SYS_GetVolume());
                        break;
                }
            }
            else if (owner is Set_MultiDlg)
            {
                switch (m.Msg)
                {
                    case inter_comm.MSG_INTER_UPGRADE_DONE:
                        ((Set_MultiDlg)owner).UpgradeDone(wParam);
                        break;
                    case inter_comm.MSG_INTER_UPGRADE_FAIL:
                        ((Set_MultiDlg)owner).BlockUpgrade(wParam);
                        break;
                }
            }
        }
    }
}
