/*
 * Loads, rewrites and resets a small key-value settings file on the storage card for a Windows CE
 * program, and keeps the values in one shared Setting_Info object. The constructor first reads the
 * flash and SD folder names from the registry. It then builds the path SDpath\SysData\config.dat
 * from the SD folder and reads that file. Reading parses one length-prefixed string of "Key :
 * value" lines into the shared object, and a file that cannot be read is rewritten with defaults
 * by ResetConf, which reads it again on a one-millisecond timer. WriteConf writes the shared
 * object back in the same format, and BroadChangeInfo posts a broadcast so other tools reload the
 * file.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.WindowsCE.Forms;

namespace Chic_Main
{
    /// <summary>
    /// Holds no file handle between calls: each read or write opens, uses and closes config.dat on
    /// its own.
    /// </summary>
    public class SettingInfo
    {        
        /// <summary>
        /// State shared by every method here: ReadConf fills it, WriteConf writes all of it out,
        /// and ResetConf uses only its two storage paths.
        /// </summary>
        public Setting_Info g_setting_info;

        // 目的地
        private string g_destination;

        // config data 檔案路徑
        private string g_data_path;

        // 取 SettingInfo 
        public SettingInfo()
        {
            g_setting_info = new Setting_Info();
            // Directory that holds the first module of the running assembly.
            g_destination = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            // 讀取裝置存放位置
            ReadStoragePath();
            // 讀取系統設定資料
            g_data_path = g_setting_info.SDpath + "\\SysData\\config.dat";
            // The order matters: g_data_path needs SDpath from ReadStoragePath, and ReadConf needs
            // g_data_path.
            ReadConf();
        }

        // 讀取裝置存放位置
        private void ReadStoragePath()
        {
            string regk_flash = "HKEY_LOCAL_MACHINE\\System\\StorageManager\\Profiles\\NAND";
            string regk_sd = "HKEY_LOCAL_MACHINE\\System\\StorageManager\\Profiles\\SDMemory";
            // The Folder value under each StorageManager profile key becomes a base path: the NAND
            // profile gives Flashpath and the SDMemory profile gives SDpath.
            object regv_flash = Registry.GetValue(regk_flash, "Folder", null);
            object regv_sd = Registry.GetValue(regk_sd, "Folder", null);
            g_setting_info.Flashpath = regv_flash.ToString();
            g_setting_info.SDpath = regv_sd.ToString();
        }

        // 讀取系統設定資料
        public void ReadConf()
        {
            FileStream read_data = null;
            BinaryReader brread_data = null;
            try
            {
                FileInfo fi_data = new FileInfo(g_data_path);
                if (fi_data.Exists == true)
                {
                    // Other tools may read the file at the same moment, after the change broadcast.
                    read_data = File.Open(g_data_path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    brread_data = new BinaryReader(read_data, Encoding.Default);
                    // ReadString expects the length-prefixed form that BinaryWriter.Write(string)
                    // produces in WriteConf and ResetConf, so the whole file is read as one
                    // string. A file in any other format fails here and falls to the catch, which
                    // resets it.
                    string str_data = brread_data.ReadString();
                    brread_data.Close();
                    read_data.Close();
                    // Splitting on '\r' alone leaves a leading '\n' on every entry after the
                    // first, and Trim removes it below. Example: "\nVolume : 7" splits on ':' into
                    // "\nVolume " and " 7", which gives the key Volume and the value 7.
                    string[] entries = str_data.Split(new char[] { '\r' });
                    string[] fields;
                    foreach (string entry in entries)
                    {
                        // Only fields[1] is kept, so a value that itself contains a colon is cut
                        // at its first colon.
                        fields = entry.Split(new char[] { ':' });
                        // Unknown keys are ignored. A known key with no colon makes fields[1]
                        // throw, and any parse failure resets the whole file to defaults.
                        switch (fields[0].Trim())
                        {
                            case "StartShellFlag":       // 1:呼叫navi(裝置儲存位置) 2:呼叫navi(指定路徑) 3:自行開機 4:停用自動開機
                                g_setting_info.StartShellFlag = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "StartShellPath":      // 呼叫navi(指定路徑候) 執行命令
                                g_setting_info.StartShellPath = fields[1].Trim();
                                break;
                            case "pathNavi":          // navi執行檔指定路徑
                                g_setting_info.pathNavi = fields[1].Trim();
                                break;
                            case "Paging":              // 1:顯示下一個執行項目按鈕 0:安檢時隱藏下一個執行項目按鈕
                                g_setting_info.Paging = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "Mute":              // 1:靜音開啟(禁止Wave和Notification事件) 0:靜音關閉
                                g_setting_info.Mute = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "SpeakerMute":         // 1:靜音開啟(關閉喇叭) 0:靜音關閉
                                g_setting_info.SpeakerMute = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "FMT":                 // 0:關閉發射 1:開啟發射
                                g_setting_info.FMT = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "FMT_freq":            // 發射頻率設定
                                // The value is stored as text, but only after it parses as a
                                // double: "95.4" is kept. A value such as "abc" calls ResetConf
                                // instead, and the loop still fills the remaining keys, which the
                                // timer's later reread overwrites with the defaults.
                                try
                                {
                                    Convert.ToDouble(fields[1].Trim());
                                    g_setting_info.FMT_freq = fields[1].Trim();
                                }
                                catch
                                {
                                    ResetConf();
                                }
                                break;
                            case "Volume":            // 音量記錄
                                g_setting_info.Volume = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "Brightness":            // 亮度記錄
                                g_setting_info.Brightness = Convert.ToInt32(fields[1].Trim());
                                break;
                            case "WavClick":            // 啟動系統音效 1:ON 0:OFF
                                g_setting_info.WavClick = Convert.ToInt32(fields[1].Trim());
                                break;
                        }
                    }
                }
                else      // 沒有config.dat檔案的話就重建檔案
                {
                    // The file is missing. When this check on SDpath passes, ResetConf writes the
                    // default file and schedules a reread. Otherwise the same defaults are set in
                    // memory only, and no file is written.
                    fi_data = new FileInfo(g_setting_info.SDpath);
                    if (fi_data.Exists == true) { ResetConf(); }
                    else
                    {
                        // These values match the default text that ResetConf writes, so both
                        // branches end with the same settings.
                        g_setting_info.StartShellFlag = 4;
                        g_setting_info.StartShellPath = g_setting_info.Flashpath + "\\Apps\\Chic_Main.exe"; // 停用後, 不管設定為何, 一律由/Apps/Chic_Main/執行檔啟動
                        g_setting_info.pathNavi = g_setting_info.SDpath + "\\SpeedNavi_Gini\\Bin\\GiNi_CAV.exe";
                        g_setting_info.Paging = 1;
                        g_setting_info.Mute = 0;            // 0 : 不靜音
                        g_setting_info.SpeakerMute = 0;     // 0 : 不靜音
                        g_setting_info.FMT = 0;
                        g_setting_info.FMT_freq = "95.4";
                        g_setting_info.Volume = 7;
                        g_setting_info.Brightness = 20;
                        g_setting_info.WavClick = 1;        // 1 : 啟動系統音效
                    }
                }
            }
            catch
            {
                // Reached on any read or parse failure. The reader and stream may still be open,
                // so they are closed before ResetConf deletes and rewrites config.dat.
                if (brread_data != null)
                {
                    brread_data.Close();
                    brread_data = null;
                }
                if (read_data != null)
                {
                    read_data.Close();
                    read_data = null;
                }
                ResetConf();
            }
        }

        // 通知SettingTool設定有改變, 必須重讀Conf
        public void BroadChangeInfo()
        {
            // Posted to HWND_BROADCAST (0xffff) with MSG_INTER_SETTING_CHANGED so that other tools
            // reread config.dat. PostMessage returns without waiting for them.
            Microsoft.WindowsCE.Forms.Message blMessage = Microsoft.WindowsCE.Forms.Message.Create(new IntPtr(0xffff), inter_comm.MSG_INTER_SETTING_CHANGED, IntPtr.Zero, IntPtr.Zero);
            Microsoft.WindowsCE.Forms.MessageWindow.PostMessage(ref blMessage);
        }

        // 重設系統設定
        public void ResetConf()
        {
            FileStream file_stream = null;
            try
            {
                // When the SD folder is missing nothing happens: no file is written, no reread is
                // scheduled, and the in-memory settings stay as they are.
                DirectoryInfo d_info = new DirectoryInfo(g_setting_info.SDpath);
                if (d_info.Exists == true)
                {
                    d_info = new DirectoryInfo(g_setting_info.SDpath + "\\SysData");
                    if (d_info.Exists == false)
                    {
                        d_info.Create();
                    }
                    FileInfo fileinfo = new FileInfo(g_data_path);
                    if (fileinfo.Exists == true)
                    {
                        // The old file is deleted before the new one is opened with OpenOrCreate,
                        // which does not truncate. Without the delete, a shorter new string would
                        // leave old bytes after it.
                        DeleteFile(fileinfo.FullName);
                        System.Threading.Thread.Sleep(100);
                    }
                    file_stream = new FileStream(g_data_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                    BinaryWriter file_writer = new BinaryWriter(file_stream, Encoding.Default);
                    // These are the same "Key : value" lines, joined by "\r\n" with no trailing
                    // one, that ReadConf parses and WriteConf produces.
                    file_writer.Write("StartShellFlag : 4\r\nStartShellPath : " + g_setting_info.Flashpath + "\\Apps\\Chic_Main.exe\r\npathNavi : " + g_setting_info.SDpath + "\\SpeedNavi_Gini\\Bin\\GiNi_CAV.exe\r\nPaging : 1\r\nMute : 0\r\nSpeakerMute : 0\r\nFMT : 0\r\nFMT_freq : 95.4\r\nVolume : 7\r\nBrightness : 20\r\nWavClick : 1");
                    file_writer.Close();
                    file_stream.Close();
                    // The in-memory settings are not set here. A Windows Forms timer ticks on this
                    // thread's message loop after the current call chain has returned, so a
                    // ReadConf that called this method finishes before the reread starts. Each
                    // call creates a new timer with its own handler.
                    readConfTimer = new System.Windows.Forms.Timer();
                    readConfTimer.Interval = 1;
                    readConfTimer.Tick += new EventHandler(readConfTimer_Tick);
                    readConfTimer.Enabled = true;
                }
            }
            catch
            {
                // A failed write leaves the file free for the next one.
                if (file_stream != null)
                    file_stream.Close();
            }
        }

        // 延遲刷新
        private System.Windows.Forms.Timer readConfTimer;
        private void readConfTimer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first so the reread happens once per ResetConf call instead of
            // every millisecond.
            readConfTimer.Enabled = false;
            ReadConf();
        }

        // 寫入系統設定資料
        public void WriteConf()
        {
            // Like ResetConf, this does nothing when the SD folder is missing.
            DirectoryInfo d_info = new DirectoryInfo(g_setting_info.SDpath);
            if (d_info.Exists == true)
            {
                d_info = new DirectoryInfo(g_setting_info.SDpath + "\\SysData");
                if (d_info.Exists == false)
                {
                    d_info.Create();
                }
                FileStream file_stream = null;
                try
                {
                    FileInfo fileinfo = new FileInfo(g_data_path);
                    if (fileinfo.Exists == true)
                    {
                        // The file is deleted first for the same reason as in ResetConf:
                        // OpenOrCreate keeps old trailing bytes.
                        DeleteFile(fileinfo.FullName);
                        System.Threading.Thread.Sleep(100);
                    }
                    // Keys are written in the order that ReadConf's switch lists them, and
                    // FMT_freq goes out as the stored text. This method posts no change message;
                    // BroadChangeInfo does that separately.
                    string wsetdata = "StartShellFlag : " + g_setting_info.StartShellFlag.ToString() + "\r\nStartShellPath : " + g_setting_info.StartShellPath + "\r\npathNavi : " + g_setting_info.pathNavi + "\r\nPaging : " + g_setting_info.Paging.ToString() + "\r\nMute : " + g_setting_info.Mute.ToString() + "\r\nSpeakerMute : " + g_setting_info.SpeakerMute.ToString() + "\r\nFMT : " + g_setting_info.FMT.ToString() + "\r\nFMT_freq : " + g_setting_info.FMT_freq + "\r\nVolume : " + g_setting_info.Volume.ToString() + "\r\nBrightness : " + g_setting_info.Brightness.ToString() + "\r\nWavClick : " + g_setting_info.WavClick.ToString();
                    file_stream = new FileStream(g_data_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                    BinaryWriter file_writer = new BinaryWriter(file_stream, Encoding.Default);
                    file_writer.Write(wsetdata);
                    file_writer.Close();
                    file_stream.Close();
                }
                catch
                {
                    // A failure is not reported to the caller, and g_setting_info keeps its
                    // values.
                    if (file_stream != null)
                        file_stream.Close();
                }
            }
        }

        // 外部只改 Volume 時會用到這個function讀取config.dat使用，再重新寫入
        public void WriteVolValue(object value)
        {
            // All other fields are reloaded from disk first, so changes that other tools wrote
            // since the last read are kept and only Volume differs. The value must be a boxed int;
            // any other type makes the cast throw InvalidCastException before anything is written.
            ReadConf();
            g_setting_info.Volume = (int)value;
            WriteConf();
        }

        // 外部呼叫刪除檔案
        [DllImport("coredll.dll", EntryPoint = "DeleteFile", SetLastError = true)]
        private extern static bool DeleteFile(string lpFileName);
    }
}
