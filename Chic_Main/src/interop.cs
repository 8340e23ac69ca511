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

namespace Chic_Main
{
    /// <summary>
    /// The icons of files, kept in one image list of the given size; each file's icon is added
    /// once.
    /// </summary>
    public class SysImageList
    {
        public System.Windows.Forms.ImageList ImageList = new System.Windows.Forms.ImageList();
        private System.Collections.Generic.Dictionary<string, int> g_index = new System.Collections.Generic.Dictionary<string, int>();

        public SysImageList(SysImageListSize size)
        {
            int side = size == SysImageListSize.smallIcons ? 16 : size == SysImageListSize.largeIcons ? 32 : 48;
            ImageList.ImageSize = new System.Drawing.Size(side, side);
        }

        /// <summary>
        /// forceLoadFromDisk takes the icon from the file itself; otherwise files of one
        /// extension share the icon of the first one.
        /// </summary>
        public int IconIndex(string fileName, bool forceLoadFromDisk)
        {
            string key = forceLoadFromDisk ? fileName : System.IO.Path.GetExtension(fileName);
            int index;
            if (!g_index.TryGetValue(key, out index))
            {
                index = ImageList.Images.Count;
                ImageList.Images.Add(System.Drawing.Icon.ExtractAssociatedIcon(fileName));
                g_index[key] = index;
            }
            return index;
        }
    }

    public class SysImageListHelper
    {
        /// <summary>
        /// Gives the list view the image list for its items, or for their states.
        /// </summary>
        public static void SetListViewImageList(IntPtr hwnd, System.Windows.Forms.ListView listView, SysImageList sysImageList, bool forStateImages)
        {
            if (forStateImages)
                listView.StateImageList = sysImageList.ImageList;
            else
                listView.SmallImageList = sysImageList.ImageList;
        }
    }
}
