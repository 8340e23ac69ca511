using System;

namespace Chic_Main
{
    #region COPYDATASTRUCT
    /// <summary>
    /// 어플리케이션간의 데이터 송수신을 위한 구조체
    /// </summary>
    ///
    public struct COPYDATASTRUCT
    {
        /// <summary>
        /// Keep this field order and these types, since the layout must match the native
        /// COPYDATASTRUCT. lpData must point to cbData readable bytes.
        /// </summary>
        public int dwData;                           // 전송하려는 DATA TYPE 
        public int cbData;                           // 전송 데이터의 길이
        public IntPtr lpData;                        // 전송 DATA
    }
    #endregion


    
    #region Set_Info
    /// <summary>
    /// 세팅 정보를 갖고 있는 구조체
    /// </summary>
    /// 
    public struct Setting_Info
    {
        public int StartShellFlag;
        public string StartShellPath;
        public string pathNavi;
        public int Paging;
        public string SDpath;
        public string Flashpath;
        public int Mute;
        public int SpeakerMute;
        public int FMT;
        public string FMT_freq;
        public int Volume;
        public int Brightness;
        public int WavClick;
    }
    #endregion
}
