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
