// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms: the members the two
// programs call. A MessageWindow registers its title with the coredll stand-in, which finds it
// from any process and hands it what is sent or posted to it; WndProc runs on the thread that
// created the window.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// Imitates the Compact Framework's MessageWindow over the coredll library it imports. Each
    /// window's handle goes into one shared table, and a single background thread listens for the
    /// whole process. Dispatch hands each message to WndProc on the thread that made the window:
    /// directly when already on it, through Invoke when sent, and through BeginInvoke when posted,
    /// where a WM_COPYDATA gets its own copy of the data.
    /// </summary>
    public struct Message
    {
        public IntPtr HWnd;
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;
        public IntPtr Result;

        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.HWnd = hWnd;
            m.Msg = msg;
            m.WParam = wparam;
            m.LParam = lparam;
            return m;
        }
    }

    public class MessageWindow : IDisposable
    {
        delegate IntPtr WndProcFn(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, int sent);

        [DllImport("coredll")]
        static extern IntPtr MW_Create(WndProcFn proc);
        [DllImport("coredll")]
        static extern void MW_SetText(IntPtr hwnd, string title);
        [DllImport("coredll")]
        static extern void MW_Destroy(IntPtr hwnd);
        [DllImport("coredll")]
        static extern void MW_Listen();
        [DllImport("coredll", EntryPoint = "PostMessage")]
        static extern int CorePostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        const int WM_COPYDATA = 0x4A;
        static readonly WndProcFn dispatch = Dispatch;
        static readonly Dictionary<IntPtr, MessageWindow> windows = new Dictionary<IntPtr, MessageWindow>();
        static System.Threading.Thread listener;

        readonly Control thread = new Control();
        IntPtr hwnd;
        string text = "";

        public MessageWindow()
        {
            thread.CreateControl();
            hwnd = MW_Create(dispatch);
            lock (windows)
            {
                windows[hwnd] = this;
                if (listener == null)
                {
                    listener = new System.Threading.Thread(() => { while (true) MW_Listen(); });
                    listener.IsBackground = true;
                    listener.Start();
                }
            }
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; MW_SetText(hwnd, text); }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            lock (windows) windows.Remove(hwnd);
            MW_Destroy(hwnd);
            thread.Dispose();
        }

        public static void PostMessage(ref Message m)
        {
            CorePostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
        }

        IntPtr Deliver(Message m)
        {
            WndProc(ref m);
            return m.Result;
        }

        // A posted WM_COPYDATA keeps its bytes in a copy of our own until WndProc has run.
        static IntPtr Dispatch(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, int sent)
        {
            MessageWindow w;
            lock (windows)
                if (!windows.TryGetValue(hwnd, out w)) return IntPtr.Zero;
            Message m = Message.Create(hwnd, msg, wparam, lparam);
            try
            {
                if (!w.thread.InvokeRequired) return w.Deliver(m);
                if (sent != 0) return (IntPtr)w.thread.Invoke(new Func<Message, IntPtr>(w.Deliver), m);
                IntPtr copy = IntPtr.Zero;
                if (msg == WM_COPYDATA && lparam != IntPtr.Zero)
                {
                    int size = Marshal.ReadInt32(lparam, 4);
                    copy = Marshal.AllocHGlobal(16 + size);
                    byte[] data = new byte[size];
                    Marshal.Copy(Marshal.ReadIntPtr(lparam, 8), data, 0, size);
                    Marshal.Copy(data, 0, copy + 16, size);
                    Marshal.WriteInt32(copy, Marshal.ReadInt32(lparam));
                    Marshal.WriteInt32(copy, 4, size);
                    Marshal.WriteIntPtr(copy, 8, copy + 16);
                    m.LParam = copy;
                }
                w.thread.BeginInvoke(new Action(() =>
                {
                    w.Deliver(m);
                    if (copy != IntPtr.Zero) Marshal.FreeHGlobal(copy);
                }));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return IntPtr.Zero;
        }
    }

    public enum LogFontClipPrecision
    {
        Stroke = 2
    }

    public enum LogFontWeight
    {
        ExtraBold = 800
    }

    public enum LogFontQuality
    {
        AntiAliased = 4
    }

    /// <summary>
    /// This LogFont has five fields, where the Compact Framework's class also has Width,
    /// Escapement, Orientation, Italic, Underline, StrikeOut, CharSet, OutPrecision and
    /// PitchAndFamily. Each enum above holds one of that framework's values, with the same number.
    /// </summary>
    public class LogFont
    {
        public int Height;
        public LogFontWeight Weight;
        public LogFontClipPrecision ClipPrecision;
        public LogFontQuality Quality;
        public string FaceName;
    }
}
