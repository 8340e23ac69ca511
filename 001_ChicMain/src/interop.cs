using System;


namespace Chic_Main
{
    #region SHGetFileInfo 관련 함수들

    /// <summary>
    /// Members take the values 0, 1 and 2 from their order, so inserting one shifts the values
    /// after it.
    /// </summary>
    public enum SysImageListSize
    {
        largeIcons,
        smallIcons,
        extraLargeIcons
    }
    // other constants not already included
    [Flags]
    public enum ShellIconStateConstants
    {
        ShellIconStateNormal = 0x00000000,
        ShellIconStateLinkOverlay = 0x00008000,
        ShellIconStateSelected = 0x00010000,
        ShellIconStateOpen = 0x000000002,
        ShellIconAddOverlays = 0x00000020
    }
    /// <summary>
    /// Members combine by bitwise OR and must stay distinct bits, e.g. ILD_TRANSPARENT |
    /// ILD_SELECTED = 0x5.
    /// </summary>
    [Flags]
    public enum ImageListDrawItemConstants
    {
        ILD_NORMAL = 0x0,
        ILD_TRANSPARENT = 0x00000001,
        ILD_BLEND25 = 0x00000002,
        ILD_SELECTED = 0x00000004,
        ILD_MASK = 0x00000010,
        ILD_IMAGE = 0x00000020,
        ILD_ROP = 0x00000040,
        ILD_PRESERVEALPHA = 0x00001000,
        ILD_SCALE = 0x00002000,
        ILD_DPISCALE = 0x00004000
    }
    [Flags]
    public enum ImageListDrawStateConstants
    {
        /// <summary>
        /// ILS_NORMAL is zero, so it means no flags set and a bitwise AND test can never detect it.
        /// </summary>
        ILS_NORMAL = 0x00000000,
        ILS_GLOW = 0x00000001,
        ILS_SHADOW = 0x00000002,
        ILS_SATURATE = 0x00000004,
        ILS_ALPHA = 0x00000008
    }
        
    #endregion
    
      
}
