namespace Chic_Main
{
    /// <summary>
    /// Window message numbers shared by the shell, its dialogs, the movie player and the device's
    /// programs. A number is defined here once and used from here.
    /// </summary>
    public class inter_comm
    {
        // Settings changed: whoever keeps config.dat in memory reads it again.
        public const int MSG_INTER_SETTING_CHANGED = 0x800;
        // wParam 0 shows the quick menu, 1 reports that a dialog or the menu button is closing.
        public const int MSG_INTER_SETTING_QUICKRECALL = 0x801;
        public const int MSG_INTER_SETTING_SENDMUTEON = 0x802;
        public const int MSG_INTER_SETTING_SENDMUTEOFF = 0x803;
        // Broadcast by the quick menu: wParam 0 home, 1 navi, 2 dmb, 3 music, 4 movie, 5 setting.
        public const int MSG_INTER_QUICKMENU_SELECT = 2052;
        // FM transmitter on (wParam 1) or off (0).
        public const int MSG_INTER_SETTING_SETFMT = 0x805;
        // Broadcast: the FM transmitter changed, wParam its state, lParam the sender.
        public const int MSG_INTER_SETTING_FMTCHANGED = 0x806;
        // Broadcast: the volume went up or down, wParam the sender's handle.
        public const int MSG_INTER_SETTING_VOLUMEUP = 0xfdb;
        public const int MSG_INTER_SETTING_VOLUMEDOWN = 0xfdc;
        // The movie player's message window redraws its anti-flicker cover.
        public const int MSG_INTER_MOVIE_ANTIFLICKER = 7025;
        // The movie decoder reports the total time of the file it plays, wParam in seconds.
        public const int MSG_INTER_MOVIE_TOTALTIME = 0x900;
        // The movie player asks the navigation program "GiNi" for a picture-in-picture layout,
        // wParam a RUN_PIP_STATUS.
        public const int MSG_INTER_PIP_REQUEST = 0x920;
        // The firmware writer reports to the upgrade screen: done (wParam 0 firmware, 1 OS) or
        // failed (wParam 1 firmware, 3 not an OS image, 5 OS).
        public const int MSG_INTER_UPGRADE_DONE = 0x910;
        public const int MSG_INTER_UPGRADE_FAIL = 0x911;
    }
}
