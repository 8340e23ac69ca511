// Stand-in for the device's firmware writer Chic_FWUG.exe. The upgrade screen starts it with /b
// for the boot loader (Upgrade\Firmware\tcBoot.rom on the SD card) or /k for the OS
// (Upgrade\OS\nk.rom). It checks that the image can be read and is not empty, writes nothing,
// and reports the result to the upgrade screen's message window.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

static class Program
{
    [DllImport("coredll.dll")]
    static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("coredll.dll")]
    static extern int PostMessage(IntPtr hwnd, uint msg, int wParam, int lParam);

    const uint UPGRADE_DONE = Chic_Main.inter_comm.MSG_INTER_UPGRADE_DONE;
    const uint UPGRADE_FAIL = Chic_Main.inter_comm.MSG_INTER_UPGRADE_FAIL;

    static int Main(string[] args)
    {
        bool os = args.Length > 0 && args[0] == "/k";
        string sd = Registry.GetValue(@"HKEY_LOCAL_MACHINE\System\StorageManager\Profiles\SDMemory", "Folder", "").ToString();
        string image = Path.Combine("/" + sd, os ? "Upgrade/OS/nk.rom" : "Upgrade/Firmware/tcBoot.rom");
        long length = -1;
        try
        {
            using (FileStream f = File.OpenRead(image))
                length = f.Length;
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
        // Done: 0 boot loader, 1 OS. Failed: 1 boot loader, 3 not an OS image, 5 OS unreadable.
        uint msg = length > 0 ? UPGRADE_DONE : UPGRADE_FAIL;
        int result = length > 0 ? (os ? 1 : 0) : !os ? 1 : length == 0 ? 3 : 5;
        Console.WriteLine("Chic_FWUG: {0} {1}", image, msg == UPGRADE_DONE ? "checked" : "failed");
        PostMessage(FindWindow(null, "Set_MultiDlg_MsgWindow"), msg, result, 0);
        return msg == UPGRADE_DONE ? 0 : 1;
    }
}
