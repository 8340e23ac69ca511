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
        // The device changed the backlight itself, wParam the new level.
        public const int MSG_INTER_SETTING_BRIGHTNESS = 0x807;
        // The movie player's message window redraws its anti-flicker cover.
        public const int MSG_INTER_MOVIE_ANTIFLICKER = 7025;
        // The movie decoder reports the total time of the file it plays, wParam in seconds.
        public const int MSG_INTER_MOVIE_TOTALTIME = 0x900;
        // The movie player asks the navigation program "GiNi" for a picture-in-picture layout,
        // wParam a RUN_PIP_STATUS.
        public const int MSG_INTER_PIP_REQUEST = 0x920;
        // The navigation program's answer to the movie player: wParam a RUN_PIP, or -1 when it
        // takes no picture-in-picture now.
        public const int MSG_INTER_PIP_ANSWER = 0x921;
        // The navigation program tells the movie player how it started, wParam a PIP_STATUS.
        public const int MSG_INTER_PIP_STATUS = 0x922;
        // The IR remote control: wParam the key, one of the REMOCON_ values below. The device
        // sends it to the message window of the screen in front.
        public const int MSG_INTER_REMOCON = 0x930;
        public const int REMOCON_UP = 0;
        public const int REMOCON_DOWN = 1;
        public const int REMOCON_LEFT = 2;
        public const int REMOCON_RIGHT = 3;
        public const int REMOCON_OK = 4;
        public const int REMOCON_MENU = 5;
        public const int REMOCON_MUTE = 6;
        public const int REMOCON_FMT = 7;
        public const int REMOCON_FMT_FREQ = 8;
        public const int REMOCON_VOLUP = 9;
        public const int REMOCON_VOLDOWN = 10;
        public const int REMOCON_PLAY = 11;
        public const int REMOCON_STOP = 12;
        public const int REMOCON_REW = 13;
        public const int REMOCON_FF = 14;
        public const int REMOCON_PREV = 15;
        public const int REMOCON_NEXT = 16;
        public const int REMOCON_EXIT = 17;
        public const int REMOCON_LIST = 18;
        public const int REMOCON_HIDE = 19;
        // Broadcast by the device: a storage card was inserted or removed, wParam 0 SD, 1 USB.
        public const int MSG_INTER_STORAGE_IN = 0x940;
        public const int MSG_INTER_STORAGE_OUT = 0x941;
        // Broadcast by the device: the rear camera came on, and the camera or external input left.
        public const int MSG_INTER_CAM_IN = 0x942;
        public const int MSG_INTER_CAM_OUT = 5044;
        // To the shell: the TRIP module is not genuine; the system data file is broken.
        public const int MSG_INTER_TRIP_NOT_GENUINE = 0x943;
        public const int MSG_INTER_SYSDATA_BROKEN = 0x944;
        // The firmware writer reports to the upgrade screen: done (wParam 0 firmware, 1 OS) or
        // failed (wParam 1 firmware, 3 not an OS image, 5 OS).
        public const int MSG_INTER_UPGRADE_DONE = 0x910;
        public const int MSG_INTER_UPGRADE_FAIL = 0x911;
    }
}
