// Stand-in for the device's IR remote control and its event source (storage cards, rear camera,
// TRIP module, system data): it posts one message to a window by title, or to every window, as
// the device does. The message and its wParam are numbers or names in Chic_Main.inter_comm.
// Usage: stubs/device-send.sh <window title | broadcast> <message> [wParam]
//   e.g. stubs/device-send.sh FenvaLia MSG_INTER_REMOCON REMOCON_PLAY
using System;
using System.Reflection;
using System.Runtime.InteropServices;

static class Program
{
    [DllImport("coredll.dll")]
    static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("coredll.dll")]
    static extern int PostMessage(IntPtr hwnd, int msg, int wParam, int lParam);

    static int Value(string s)
    {
        FieldInfo f = typeof(Chic_Main.inter_comm).GetField(s);
        return f != null ? (int)f.GetValue(null) : int.Parse(s);
    }

    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: device-send.sh <window title | broadcast> <message> [wParam]");
            return 2;
        }
        IntPtr hwnd = args[0] == "broadcast" ? new IntPtr(0xFFFF) : FindWindow(null, args[0]);
        if (hwnd == IntPtr.Zero)
        {
            Console.Error.WriteLine("device-send: no window " + args[0]);
            return 1;
        }
        return PostMessage(hwnd, Value(args[1]), args.Length > 2 ? Value(args[2]) : 0, 0) != 0 ? 0 : 1;
    }
}
