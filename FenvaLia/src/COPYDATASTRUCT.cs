using System;

using System.Windows.Forms;

namespace FenvaLia
{
    // Struct을 이용하여 벨류 형태로 전송
    public struct COPYDATASTRUCT
    {
        /// <summary>
        /// Fields in the order of the Win32 copy-data block: a tag, a byte count and a data
        /// pointer.
        /// </summary>
        public Int32 dwData;
        public Int32 cbData;
        public IntPtr lpData;
    }
}
