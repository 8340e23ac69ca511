namespace FenvaLia
{
    // Struct을 이용하여 전역변수 선언
    public struct Setting_Info
    {
        /// <summary>
        /// Both paths come from the registry; the rest are read from the config file.
        /// </summary>
        public string Flashpath;
        public string SDpath;
        public int StartCaution_Movie;
        public int Caption;
        public int FontSize;
        public int Language;
        public string LastPath;
        public int LastPlayedTime;
    }

    public struct INFOSTRUCT
    {
        public string img_name;
        public int index;
        public int type;
        public int status;
        public string name;
        public string path;
    }
}

namespace FenvaLia
{
    /// <summary>
    /// What the player asks of the decoder: play, pause, or redraw the normal or full screen.
    /// </summary>
    public enum DLL_MSG
    {
        MsgPlay,
        MsgPause,
        MsgNormalRefreshScreen,
        MsgFullRefreshScreen
    }

    /// <summary>
    /// What the navigation program asks of the player (SetPIP): the half layout, the enlarged
    /// one, or the end of the picture-in-picture.
    /// </summary>
    public enum RUN_PIP
    {
        NORMAL,
        ENLARGE,
        RELEASE
    }

    /// <summary>
    /// What the player asks of the navigation program (SendPIPMsg).
    /// </summary>
    public enum RUN_PIP_STATUS
    {
        RUN_HALF_PIP_STATUS,
        RELEASE_HALF_PIP_STATUS,
        RELEASE_PIP_STATUS
    }

    /// <summary>
    /// How the navigation program started: on its own, in its full screen, where it takes no
    /// picture-in-picture (PIP_NO_ERROR), or beside the running player, for picture-in-picture.
    /// </summary>
    public enum PIP_STATUS
    {
        PIP_NO_ERROR,
        PIP_INIT
    }

    /// <summary>
    /// INFOSTRUCT.type: a folder or storage, or a movie file.
    /// </summary>
    public enum TYPE
    {
        TP_DIR,
        TP_FILE
    }

    /// <summary>
    /// INFOSTRUCT.status: none, pressed, selected; a folder to open again after its storage
    /// changed is selected.
    /// </summary>
    public enum STATUS
    {
        ST_NONE,
        ST_PUSH,
        ST_SELECT,
        ST_REOPEN = ST_SELECT
    }
}
