/*
 * Loads and saves the movie player's settings in a file under the SD storage folder, which is
 * found in the registry. The constructor reads the storage paths first, because the file path is
 * built from SDpath. It then reads the file, or writes the defaults if the file is absent. The
 * file holds one length-prefixed string of "Key : value" lines joined by "\r\n". ReadConf parses
 * that string into g_setting_info, and WriteConf rewrites it from g_setting_info.
 */
using System;
using System.Text;

using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace FenvaLia
{
    public class SettingInfo
    {
        public Setting_Info g_setting_info;
        private string g_destination;
        private string g_data_path;

        private Timer readConfTimer;

        [DllImport("coredll.dll", EntryPoint = "DeleteFile", SetLastError = true)]
        private static extern bool DeleteFile(string lpFileName);

        public SettingInfo()
        {
            g_setting_info = new Setting_Info();

            // Holds the directory of the executing assembly's first module.
            g_destination = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            // 설치된 경로 설정
            ReadStoragePath();
            // For example, an SDpath of "\SD Card" gives "\SD Card\SysData\MovieConfig.dat".
            g_data_path = g_setting_info.SDpath + "\\SysData\\MovieConfig.dat";
            FileInfo fi = new FileInfo(g_data_path);
            if (fi.Exists == true) // 설정파일 읽기
                ReadConf();
            else // 설정파일 생성
                CreateConf();
        }

        // 기기에 설치 되어 있는 경로 읽어 오기
        private void ReadStoragePath()
        {
            string strSubkey_NAND = "HKEY_LOCAL_MACHINE\\System\\StorageManager\\Profiles\\NAND";
            string strSubkey_SD = "HKEY_LOCAL_MACHINE\\System\\StorageManager\\Profiles\\SDMemory";

            // Both lookups read the "Folder" value of a storage profile key, with null as the
            // fallback when it is missing.
            object returnNANDVal = Registry.GetValue(strSubkey_NAND, "Folder", null);
            object returnSDVal = Registry.GetValue(strSubkey_SD, "Folder", null);

            g_setting_info.Flashpath = returnNANDVal.ToString();
            g_setting_info.SDpath = returnSDVal.ToString();
        }

        // 무비 환경설정 파일처리
        public void ReadConf()
        {
            FileStream iConfigFile = null;
            try
            {
                // FileShare.None makes any other open of the file fail while this read is in
                // progress.
                iConfigFile = File.Open(g_data_path, FileMode.Open, FileAccess.Read, FileShare.None);
                BinaryReader iRead = new BinaryReader(iConfigFile, Encoding.Default);

                // A single ReadString takes the whole settings text. This matches the single Write
                // in CreateConf and WriteConf, which use the same Encoding.Default.
                string iInput = iRead.ReadString();

                iRead.Close();
                iConfigFile.Close();

                // split data
                string[] info_data = iInput.Split('\r');

                // Every segment after the first starts with the '\n' left over from "\r\n". The
                // Trim calls below remove it.
                foreach (string info_buffer in info_data)
                {
                    // split info
                    string[] info = info_buffer.Split(':');

                    // Keys and values are trimmed, so "FontSize : 48" sets FontSize to 48. Unknown
                    // keys are skipped. A non-numeric value, or a known key with no ':', throws
                    // and ends in the catch.
                    switch (info[0].Trim())
                    {
                        case "StartCaution_Movie":
                            g_setting_info.StartCaution_Movie = Convert.ToInt32(info[1].Trim());
                            break;
                        case "Caption":
                            g_setting_info.Caption = Convert.ToInt32(info[1].Trim());
                            break;
                        case "FontSize":
                            g_setting_info.FontSize = Convert.ToInt32(info[1].Trim());
                            break;
                        case "Language":
                            g_setting_info.Language = Convert.ToInt32(info[1].Trim());
                            break;
                        // An empty LastPath line gives an empty string.
                        case "LastPath":
                            g_setting_info.LastPath = info[1].Trim();
                            break;
                        case "LastPlayedTime":
                            g_setting_info.LastPlayedTime = Convert.ToInt32(info[1].Trim());
                            break;
                    }
                }
            }
            catch
            {
                // On any failure these four go back to the CreateConf defaults; LastPath and
                // LastPlayedTime keep whatever was read before the failure. The file is let go,
                // so that WriteConf can replace it.
                if (iConfigFile != null)
                    iConfigFile.Close();
                g_setting_info.StartCaution_Movie = 0;
                g_setting_info.Caption = 1;
                g_setting_info.FontSize = 48;
                g_setting_info.Language = 0;                
            }
        }

        /// <summary>
        /// Creates or truncates the file and writes the defaults. Any exception is swallowed, and
        /// then the timer below is not started.
        /// </summary>
        public void CreateConf()
        {
            try
            {
                FileStream iConfigFile = new FileStream(g_data_path, FileMode.Create, FileAccess.Write, FileShare.None);
                // Written as WriteConf writes it, a length-prefixed string, which is what ReadConf reads.
                BinaryWriter iWrite = new BinaryWriter(iConfigFile, Encoding.Default);

                // These defaults are the same values ReadConf falls back to on failure.
                string iInput = "StartCaution_Movie : 0" +
                                    "\r\nCaption : 1" +
                                    "\r\nFontSize : 48" +
                                    "\r\nLanguage : 0" +
                                    "\r\nLastPath : " +
                                    "\r\nLastPlayedTime : 0";

                iWrite.Write(iInput);

                iWrite.Close();
                iConfigFile.Close();

                // 타이머 설정
                readConfTimer = new Timer();
                // A Forms timer ticks through the message loop, so this ReadConf runs only after
                // the constructor returns and messages are pumped. Until then, the numeric
                // settings keep the zero values of the new struct.
                readConfTimer.Interval = 10;
                readConfTimer.Tick += new EventHandler(readConfTimer_Tick);
                readConfTimer.Enabled = true;
            }
            catch
            {
            }
        }

        void readConfTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer fires only once.
            readConfTimer.Enabled = false;
            // 생성후 설정파일 읽기
            ReadConf();
        }

        /// <summary>
        /// Rewrites the file from g_setting_info only when the file already exists; otherwise
        /// nothing is written.
        /// </summary>
        public void WriteConf()
        {
            FileStream iConfigFile = null;
            try
            {
                // 파일정보 읽기
                FileInfo file_info = new FileInfo(g_data_path);
                if (file_info.Exists == true)
                {
                    // The native delete plus a 100 ms pause come before the file is recreated.
                    DeleteFile(file_info.FullName);
                    System.Threading.Thread.Sleep(100);
                    iConfigFile = new FileStream(g_data_path, FileMode.Create, FileAccess.Write, FileShare.None);
                    BinaryWriter iWrite = new BinaryWriter(iConfigFile, Encoding.Default);

                    // Integers are concatenated as text, so a FontSize of 48 is written as
                    // "FontSize : 48".
                    iWrite.Write(
                                "StartCaution_Movie : " + g_setting_info.StartCaution_Movie +
                                    "\r\nCaption : " + g_setting_info.Caption +
                                    "\r\nFontSize : " + g_setting_info.FontSize +
                                    "\r\nLanguage : " + g_setting_info.Language +
                                    "\r\nLastPath : " + g_setting_info.LastPath +
                                    "\r\nLastPlayedTime : " + g_setting_info.LastPlayedTime
                                );

                    iWrite.Close();
                    iConfigFile.Close();
                }
            }
            catch
            {
                // Closing the stream on failure releases the file so later reads can open it.
                if (iConfigFile != null)
                    iConfigFile.Close();
            }
        }
    }
}
