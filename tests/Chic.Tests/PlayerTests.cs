/*
 * Drives the movie player from its caution screen, beside an open shell. Every test starts from a
 * reset device, with AVI files written under the card's Movies folder, and Dispose closes every
 * form. Start and PlayA open the caution screen, tap OK and wait for the player's list. Names and
 * Choose read and tap that list through the private g_fileList, whose rows carry an INFOSTRUCT in
 * Tag. Tests then check the player's fields, the SysCtrl device state, the saved settings and the
 * windows found by title, and they touch forms only through Ui, on the one UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenvaLia;
using Xunit;
using static Chic.Tests.Device;
using inter_comm = Chic_Main.inter_comm;
using Player = FenvaLia.FenvaLia;

namespace Chic.Tests
{
    /// <summary>
    /// The movie player's jobs, from its caution screen as Program.Main opens it, beside the shell.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        /// <summary>
        /// These read back from the decoder library what the caption dialog handed it, so the
        /// caption test checks that hand-over and not only the saved file.
        /// </summary>
        [DllImport("FenvaLiaDLL.dll")]
        static extern int GetFontSize();
        [DllImport("FenvaLiaDLL.dll")]
        static extern int GetLanguage();

        /// <summary>
        /// Opened in every test; the quick-menu and hide tests reach into its private quick form.
        /// </summary>
        Chic_Main.Chic_Main shell;
        /// <summary>
        /// Paths are built as Device.Reset builds them, with "/" ahead of the folder name held in
        /// Sd.
        /// </summary>
        string movies = "/" + Sd + "/Movies";

        public PlayerTests()
        {
            Reset();
            Avi(movies + "/a.avi", 30);
            Avi(movies + "/b.avi", 40);
            Avi(movies + "/deep/er/c.avi", 20);
            // The empty folder and the text file let the listing test show that a folder holding
            // no movie and a file that is not a movie are both left out.
            Directory.CreateDirectory(movies + "/empty");
            File.WriteAllText(movies + "/notes.txt", "not a movie");
            shell = Open(() => new Chic_Main.Chic_Main());
        }

        public void Dispose()
        {
            CloseAll();
        }

        /// <summary>
        /// An AVI file whose main header gives 25 frames a second for the given length.
        /// </summary>
        public static void Avi(string path, int seconds, int width = 320, int height = 240)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // BinaryWriter writes each char of these ASCII tags as one byte and each int as
                // four little-endian bytes. The LIST size of 68 counts hdrl, avih, the avih size
                // field and the 56 header bytes.
                w.Write("RIFF".ToCharArray()); w.Write(92); w.Write("AVI LIST".ToCharArray()); w.Write(68);
                w.Write("hdrlavih".ToCharArray()); w.Write(56);
                // 40000 microseconds a frame is 25 frames a second, so the frame count is 25 ×
                // seconds. For a.avi, 30 seconds gives 750 frames, which the player must show as a
                // total time of 30.
                w.Write(40000); w.Write(0); w.Write(0); w.Write(0); w.Write(25 * seconds);
                // Ten ints and 16 reserved bytes fill the 56 bytes. Width and height are what the
                // large-movie picture-in-picture test raises to 1280 by 720.
                w.Write(0); w.Write(1); w.Write(0); w.Write(width); w.Write(height); w.Write(new byte[16]);
            }
        }

        /// <summary>
        /// Opens the caution screen, taps its OK button and waits until the player lists at least
        /// one row, so callers begin at the storage list.
        /// </summary>
        static Player Start()
        {
            WarningDlg caution = Open(() => new WarningDlg());
            Tap(caution, "pb_ok");
            Player player = PlayerOpen();
            Assert.NotNull(player);
            Assert.True(WaitFor(() => Names(player).Count > 0));
            return player;
        }

        /// <summary>
        /// The WaitFor condition runs on the UI thread and keeps the first visible player it finds.
        /// After five seconds with none, the result is null, which callers assert against.
        /// </summary>
        static Player PlayerOpen()
        {
            Player p = null;
            WaitFor(() => (p = Application.OpenForms.OfType<Player>().FirstOrDefault(f => f.Visible)) != null);
            return p;
        }

        /// <summary>
        /// Copies the private row list on the UI thread, so a caller can walk the copy while the
        /// player rebuilds its own.
        /// </summary>
        static List<PictureBox> Rows(Player p)
        {
            return Ui(() => new List<PictureBox>((List<PictureBox>)Field(p, "g_fileList")));
        }

        /// <summary>
        /// Each row is read in its own Ui call, so a list rebuilt between calls can give a mixed
        /// result; callers wait until it settles.
        /// </summary>
        static List<string> Names(Player p)
        {
            return Rows(p).Select(r => Ui(() => ((INFOSTRUCT)r.Tag).name)).ToList();
        }

        /// <summary>
        /// First throws when no row has the name, which fails the test at once.
        /// </summary>
        static void Choose(Player p, string name)
        {
            Tap(Rows(p).First(r => Ui(() => ((INFOSTRUCT)r.Tag).name) == name));
        }

        /// <summary>
        /// A private field read through reflection; the tests treat it as whole seconds into the
        /// file.
        /// </summary>
        static int Time(Player p)
        {
            return Ui(() => (int)Field(p, "g_playing_time"));
        }

        [Fact]
        public void CautionOkOpensThePlayerWithTheStorageList()
        {
            WarningDlg caution = Open(() => new WarningDlg());
            // After 2.5 seconds no player is open yet: the first start waits on the caution
            // screen. The remote OK key, posted to the window titled FenvaLia, goes on.
            Pump(2500);
            Assert.Null(Ui(() => Application.OpenForms.OfType<Player>().FirstOrDefault()));
            Key("FenvaLia", inter_comm.REMOCON_OK);
            Player player = PlayerOpen();
            Assert.True(WaitFor(() => Names(player).Count == 2));
            // Both storages are listed even though the USB folder is empty.
            Assert.Equal(new[] { "SDMMC Disk", "USB Disk" }, Names(player));
        }

        [Fact]
        public void WithoutStorageTheNoStorageNoticeShows()
        {
            Directory.Delete("/" + Sd, true);
            Directory.Delete("/" + Usb, true);
            WarningDlg caution = Open(() => new WarningDlg());
            Tap(caution, "pb_ok");
            Player player = PlayerOpen();
            // With both storage folders gone, the player sets g_non_info, its no-storage notice.
            Assert.True(WaitFor(() => Field(player, "g_non_info") != null));
            Directory.CreateDirectory("/" + Sd);
            Directory.CreateDirectory("/" + Usb);
        }

        [Fact]
        public void StorageListsMovieFoldersAndMovieFilesAndDotDotGoesBackUp()
        {
            // An empty x.mpeg is still expected in the list, so the listing must not depend on a
            // readable header.
            File.WriteAllText(movies + "/deep/x.mpeg", "");
            Player player = Start();
            Choose(player, "SDMMC Disk");
            // ".." heads every folder's list; only the card's folders holding movies follow it.
            Assert.Equal(new[] { "..", "Movies" }, Names(player));
            Choose(player, "Movies");
            List<string> names = Names(player);
            Assert.Equal("..", names[0]);
            // The order of the entries is not checked, so the names after ".." are sorted before
            // comparing.
            Assert.Equal(new[] { "a.avi", "b.avi", "deep" }, names.Skip(1).OrderBy(n => n));
            Choose(player, "deep");
            Assert.Equal(new[] { "..", "er", "x.mpeg" }, Names(player).OrderBy(n => n));

            // Three steps back: deep to Movies, Movies to the card's root, and the root to the
            // storage list.
            Choose(player, "..");
            Assert.Contains("a.avi", Names(player));
            Choose(player, "..");
            Assert.Equal(new[] { "..", "Movies" }, Names(player));
            Choose(player, "..");
            Assert.Equal(new[] { "SDMMC Disk", "USB Disk" }, Names(player));
        }

        /// <summary>
        /// The tests use 0 for stopped, 1 for playing and 2 for paused.
        /// </summary>
        static int Playing(Player p)
        {
            return Ui(() => p.g_playing);
        }

        static Player PlayA()
        {
            Player player = Start();
            Choose(player, "SDMMC Disk");
            Choose(player, "Movies");
            Choose(player, "a.avi");
            // The total of 30 comes from a.avi's header: 750 frames at 25 a second.
            Assert.True(WaitFor(() => (int)Field(player, "g_tot_time") == 30));
            return player;
        }

        [Fact]
        public void AFilePlaysAndPausesResumesSeeksAndStops()
        {
            Player player = PlayA();
            Assert.Equal(1, Playing(player));
            Assert.Equal("a.avi", Ui(() => ((INFOSTRUCT)player.g_cur_playing_item.Tag).name));
            Assert.True(WaitFor(() => Time(player) >= 1, 3000));

            Tap(player, "pb_play_pause");
            // Pausing changes the state at once, without a wait. The clock then stays still over
            // 1.5 seconds of pumping.
            Assert.Equal(2, Playing(player));
            int paused = Time(player);
            Pump(1500);
            Assert.Equal(paused, Time(player));
            Tap(player, "pb_play_pause");
            Assert.Equal(1, Playing(player));

            Tap(player, "pb_ff");
            // Fast forward must jump at least 10 seconds within two. Rewind must then come back
            // below the paused time plus 5.
            Assert.True(WaitFor(() => Time(player) >= paused + 10, 2000));
            Tap(player, "pb_fw");
            Assert.True(WaitFor(() => Time(player) < paused + 5, 2000));
            // The middle of the time bar is the middle of the file.
            Tap(Find(player, "pb_timebar_bg"), 224, 5);
            // For a.avi that middle is 15 of 30 seconds; the range up to 17 leaves room for the
            // clock to run on before the check.
            Assert.True(WaitFor(() => Time(player) >= 15 && Time(player) <= 17, 2000));

            Tap(player, "pb_stop");
            Assert.Equal(0, Playing(player));
        }

        [Fact]
        public void NextAndPreviousMoveThroughTheFolderAndAFileEndingPlaysTheNext()
        {
            string shorts = "/" + Sd + "/Shorts";
            // Two files of 2 seconds each, so the first one ends within the 6-second wait.
            Avi(shorts + "/one.avi", 2);
            Avi(shorts + "/two.avi", 2);
            Player player = Start();
            Choose(player, "SDMMC Disk");
            Choose(player, "Shorts");
            // The names are taken in list order, after the ".." row, since the order is not fixed
            // here.
            List<string> files = Names(player).Skip(1).ToList();
            Choose(player, files[0]);
            // Read without Ui, so it is only called inside WaitFor or Ui, on the UI thread.
            Func<string> playing = () => player.g_cur_playing_item == null ? null : ((INFOSTRUCT)player.g_cur_playing_item.Tag).name;

            Assert.True(WaitFor(() => playing() == files[1], 6000));
            Tap(player, "pb_prev");
            // Previous and next are checked right after the tap, so they must take effect while
            // the click is handled.
            Assert.Equal(files[0], Ui(playing));
            Tap(player, "pb_next");
            Assert.Equal(files[1], Ui(playing));
        }

        [Fact]
        public void PlayingGoesFullScreenAfterAWhileAndATapBringsTheControlsBack()
        {
            Player player = PlayA();
            // With no input, the controls must hide within 12 seconds of play.
            Assert.True(WaitFor(() => player.g_fullscreen, 12000));
            Tap(player, "pb_screen");
            Assert.False(Ui(() => player.g_fullscreen));
        }

        [Fact]
        public void AFileTheDecoderRefusesIsNotPlayed()
        {
            File.WriteAllText(movies + "/broken.avi", "no header");
            Player player = Start();
            Choose(player, "SDMMC Disk");
            Choose(player, "Movies");
            Choose(player, "broken.avi");
            // After the refusal the next tick of the play clock goes on with another file.
            bool refusedPlayed = false;
            Func<string> playing = () => player.g_cur_playing_item == null ? null : ((INFOSTRUCT)player.g_cur_playing_item.Tag).name;
            // refusedPlayed is ORed at every poll, so any moment at which the refused file shows
            // as the current item fails the test, even if playing later moves on.
            Assert.True(WaitFor(() =>
            {
                refusedPlayed |= playing() == "broken.avi";
                return player.g_playing == 1 && player.g_valid_file;
            }, 10000));
            Assert.False(refusedPlayed);
            Assert.NotEqual("broken.avi", Ui(playing));
            // The refused file must also stay out of the saved last path.
            Assert.DoesNotContain("broken.avi", Ui(() => player.g_setinfo.g_setting_info.LastPath));
        }

        [Fact]
        public void VolumeMuteAndFmChangeTheDeviceAndTellTheShell()
        {
            Player player = Start();
            uint level = SYS_GetVolume();
            Tap(player, "pb_volup");
            // Each volume tap moves the device level by one step at once. The shell learns of it
            // through its own settings file, so that check waits.
            Assert.Equal(level + 1, SYS_GetVolume());
            Assert.True(WaitFor(() => new Chic_Main.SettingInfo().g_setting_info.Volume == level + 1));
            Tap(player, "pb_voldown");
            Assert.Equal(level, SYS_GetVolume());

            Tap(player, "pb_mute");
            Assert.True(WaitFor(() => SYS_GetAudioMute() == 1));
            Assert.Equal(1, new Chic_Main.SettingInfo().g_setting_info.Mute);
            Tap(player, "pb_mute");
            Assert.True(WaitFor(() => SYS_GetAudioMute() == 0));

            Tap(player, "pb_fmt");
            Assert.True(WaitFor(() => SYS_FMTxGetPower() != 0));
            Assert.Equal(1, new Chic_Main.SettingInfo().g_setting_info.FMT);
            // The FM button's Tag switches to sub_fmton along with the device's transmitter power.
            Assert.Equal("sub_fmton", Ui(() => Find(player, "pb_fmt").Tag));
        }

        [Fact]
        public void QuickButtonOpensTheShellsQuickMenu()
        {
            Player player = Start();
            Tap(player, "pb_quick");
            // The shell's quick menu is a private form reached through reflection.
            Assert.True(WaitFor(() => ((Form)Field(shell, "quick")).Visible));
        }

        [Fact]
        public void HideButtonHidesAndPausesAndTheShellsMovieEntryBringsItBack()
        {
            Player player = PlayA();
            Tap(player, "pb_back");
            Assert.True(WaitFor(() => !player.Visible));
            // Hiding the player must also pause it, leaving state 2.
            Assert.Equal(2, Playing(player));

            Form quick = (Form)Field(shell, "quick");
            // The quick menu is shown on the UI thread, and then its movie entry is tapped.
            Ui(() => shell.ShowQuickMenu());
            Tap(quick, "pb_movie");
            Assert.True(WaitFor(() => player.Visible));
        }

        [Fact]
        public void CaptionSettingsAreSavedAndHandedToTheDecoder()
        {
            Player player = Start();
            Tap(player, "pb_setting");
            Assert.True(WaitFor(() => player.capdlg != null && player.capdlg.Visible));
            CaptionCtlDlg dlg = player.capdlg;
            // Lets the dialog finish showing before its buttons are tapped.
            Pump(300);
            Tap(dlg, "pb_fontsize_right");
            Tap(dlg, "pb_language_right");
            Tap(dlg, "pb_ok");

            // From the default font size of 48, one tap to the right gives 49. The language moves
            // one step to 1, both in the library and in the saved settings.
            Assert.Equal(49, GetFontSize());
            Assert.Equal(1, GetLanguage());
            Setting_Info saved = Ui(() => new FenvaLia.SettingInfo().g_setting_info);
            Assert.Equal(49, saved.FontSize);
            Assert.Equal(1, saved.Language);
        }

        [Fact]
        public void ClosingSavesTheFileAndSecondAndTheNextStartResumesThere()
        {
            Player player = PlayA();
            Ui(() => Field(player, "g_setinfo"));
            Tap(Find(player, "pb_timebar_bg"), 224, 5);
            Assert.True(WaitFor(() => Time(player) >= 15));
            Tap(player, "pb_exit");
            Assert.True(WaitFor(() => player.IsDisposed));
            Setting_Info saved = Ui(() => new FenvaLia.SettingInfo().g_setting_info);
            Assert.EndsWith("a.avi", saved.LastPath);
            // 15 to 18 seconds: the seek reached at least 15, and the clock may run on until the
            // exit is handled.
            Assert.InRange(saved.LastPlayedTime, 15, 18);

            // The caution was seen: the next start goes on by itself.
            Open(() => new WarningDlg());
            player = PlayerOpen();
            Assert.NotNull(player);
            Assert.True(WaitFor(() => Playing(player) == 1));
            // Resuming starts near the saved second, allowing a few seconds of play before the
            // check.
            Assert.InRange(Time(player), 15, 20);
        }

        [Fact]
        public void ResumingAFileThatIsGoneShowsTheStorageListFromTheStart()
        {
            Ui(() =>
            {
                FenvaLia.SettingInfo set = new FenvaLia.SettingInfo();
                // The saved entry points at a file that was never created.
                set.g_setting_info.LastPath = "list2|1|1|2|gone.avi|/" + Sd + "/Movies/gone.avi";
                set.g_setting_info.LastPlayedTime = 12;
                set.WriteConf();
            });
            Player player = Start();
            Assert.Equal(new[] { "SDMMC Disk", "USB Disk" }, Names(player));
            // The start falls back to the storage list with the clock at 0, not the saved 12.
            Assert.Equal(0, Time(player));
        }

        [Fact]
        public void MovieConfigStartsWithTheDefaultsAndKeepsWhatIsWritten()
        {
            FenvaLia.SettingInfo set = Ui(() => new FenvaLia.SettingInfo());
            Assert.True(WaitFor(() => set.g_setting_info.FontSize == 48));
            Assert.Equal(1, set.g_setting_info.Caption);
            Assert.Equal(0, set.g_setting_info.StartCaution_Movie);
            // The new file is in the form that is read back, and no read keeps it open, also of a
            // damaged file.
            string path = "/" + Sd + "/SysData/MovieConfig.dat";
            // FileShare.None opens only when no other handle is open, so this proves the new
            // SettingInfo closed the file. ReadString reads a length-prefixed string, so the file
            // must begin with one.
            using (BinaryReader r = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None)))
                Assert.StartsWith("StartCaution_Movie : 0", r.ReadString());
            File.WriteAllText(path, "damaged");
            Ui(() => new FenvaLia.SettingInfo());
            // The exclusive open after reading a damaged file proves that this read also left no
            // handle open.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            Ui(() => { set.g_setting_info.Caption = 0; set.g_setting_info.LastPath = "x"; set.WriteConf(); });
            Setting_Info read = Ui(() => new FenvaLia.SettingInfo().g_setting_info);
            Assert.Equal(0, read.Caption);
            Assert.Equal("x", read.LastPath);
        }

        [Fact]
        public void TheTotalTimeTheDecoderReportsIsShownInHoursMinutesAndSeconds()
        {
            Player player = Start();
            // SendMessage returns only once the player has handled it, so the fields can be read
            // right after. 3725 seconds is 3600 + 120 + 5: 1 hour, 2 minutes, 5 seconds.
            SendMessage(FindWindow(null, "FenvaLia"), (uint)Chic_Main.inter_comm.MSG_INTER_MOVIE_TOTALTIME, 3725, 0);
            Assert.Equal(1, Ui(() => player.g_mHour));
            Assert.Equal(2, Ui(() => player.g_mMinute));
            Assert.Equal(5, Ui(() => player.g_mSecond));
            Assert.Equal(3725, Ui(() => (int)Field(player, "g_tot_time")));
        }

        static string Selected(Player p)
        {
            return Ui(() => ((INFOSTRUCT)p.g_cur_selected_item.Tag).name);
        }

        [Fact]
        public void RemoteKeysPlaySeekMoveStopListAndHideOnlyWhileThePlayerShows()
        {
            Player player = PlayA();
            Key("FenvaLia", inter_comm.REMOCON_PLAY);
            Assert.True(WaitFor(() => player.g_playing == 2));
            Key("FenvaLia", inter_comm.REMOCON_PLAY);
            Assert.True(WaitFor(() => player.g_playing == 1));
            int time = Time(player);
            Key("FenvaLia", inter_comm.REMOCON_FF);
            Assert.True(WaitFor(() => Time(player) >= time + 10, 2000));
            Key("FenvaLia", inter_comm.REMOCON_REW);
            Assert.True(WaitFor(() => Time(player) < time + 5, 2000));
            Key("FenvaLia", inter_comm.REMOCON_NEXT);
            // Next and previous move the selection as well as the playing file. Previous brings
            // back a.avi and playing.
            Assert.True(WaitFor(() => Selected(player) != "a.avi"));
            Key("FenvaLia", inter_comm.REMOCON_PREV);
            Assert.True(WaitFor(() => Selected(player) == "a.avi" && player.g_playing == 1));
            Key("FenvaLia", inter_comm.REMOCON_STOP);
            Assert.True(WaitFor(() => player.g_playing == 0));

            Key("FenvaLia", inter_comm.REMOCON_UP);
            // With playing stopped, UP and DOWN move the selection and OK plays what is selected.
            Assert.True(WaitFor(() => Selected(player) != "a.avi"));
            Key("FenvaLia", inter_comm.REMOCON_DOWN);
            Key("FenvaLia", inter_comm.REMOCON_OK);
            Assert.True(WaitFor(() => Selected(player) == "a.avi" && player.g_playing == 1));
            Choose(player, "..");
            Key("FenvaLia", inter_comm.REMOCON_LIST);
            // After going up to the card's root, LIST returns to the playing file's folder with
            // that file selected.
            Assert.True(WaitFor(() => Names(player).Contains("a.avi") && Selected(player) == "a.avi"));

            Key("FenvaLia", inter_comm.REMOCON_HIDE);
            Assert.True(WaitFor(() => !player.Visible && player.g_playing == 2));
            // While the player is hidden the PLAY key must leave it paused.
            Key("FenvaLia", inter_comm.REMOCON_PLAY);
            Pump(500);
            Assert.Equal(2, Playing(player));
        }

        [Fact]
        public void RemovingTheCardWarnsStopsItsMovieAndRebuildsTheListAndInsertingItBringsTheListBack()
        {
            Player player = PlayA();
            // Moving the folder makes the card vanish as a pulled card would. The finally block
            // moves it back even when a check fails, so later tests find the folder in place.
            Directory.Move("/" + Sd, "/" + Sd + ".out");
            try
            {
                Event(inter_comm.MSG_INTER_STORAGE_OUT, 0);
                Assert.True(WaitFor(() => player.sdwarn != null && player.sdwarn.Visible));
                Assert.True(WaitFor(() => player.g_playing == 0));
                // The warning closes by itself within five seconds, and the list is then rebuilt
                // with only USB.
                Assert.True(WaitFor(() => player.sdwarn == null, 5000));
                Assert.Equal(new[] { "USB Disk" }, Names(player));
            }
            finally
            {
                Directory.Move("/" + Sd + ".out", "/" + Sd);
            }
            Event(inter_comm.MSG_INTER_STORAGE_IN, 0);
            Assert.True(WaitFor(() => Names(player).Contains("SDMMC Disk")));
        }

        [Fact]
        public void TheRearCameraPausesAMovieAndResumesItButKeepsAPauseTheUserChose()
        {
            Player player = PlayA();
            Event(inter_comm.MSG_INTER_CAM_IN);
            Assert.True(WaitFor(() => player.g_playing == 2));
            Event(inter_comm.MSG_INTER_CAM_OUT);
            Assert.True(WaitFor(() => player.g_playing == 1));

            Tap(player, "pb_play_pause");
            // After a pause chosen by the user, the camera's in and out must leave the movie
            // paused.
            Event(inter_comm.MSG_INTER_CAM_IN);
            Event(inter_comm.MSG_INTER_CAM_OUT);
            Pump(500);
            Assert.Equal(2, Playing(player));
        }

        [Fact]
        public void PipStartsTheNavigationBesideThePlayerAndEnlargesGoesFullAndIsReleased()
        {
            string navi = "/" + Sd + "/SpeedNavi_Gini/Bin";
            Directory.CreateDirectory(navi);
            // The player starts the navigation from this path on the card, so the GiNi program is
            // copied there.
            File.Copy("/windows/GiNi_CAV.exe", navi + "/GiNi_CAV.exe");
            Player player = PlayA();
            try
            {
                Tap(player, "pb_pip");
                // Starting the other process may take long, hence 20 seconds. The player sits at
                // 400, right of the navigation's 400 pixels.
                Assert.True(WaitFor(() => player.g_PIP && player.g_PIP_status == 1 && player.Left == 400, 20000));
                Assert.NotEqual(IntPtr.Zero, FindWindow(null, "GiNi"));
                Tap(player, "pb_pip_enlarge");
                // Enlarged, the player is 600 wide from 200. A second tap releases
                // picture-in-picture and gives back the full 800.
                Assert.True(WaitFor(() => player.g_PIP_status == 2 && player.Left == 200 && player.Width == 600));
                Tap(player, "pb_pip_enlarge");
                Assert.True(WaitFor(() => !player.g_PIP && player.Left == 0 && player.Width == 800));

                // The navigation started for picture-in-picture: it takes it again.
                Tap(player, "pb_pip");
                Assert.True(WaitFor(() => player.g_PIP && player.g_PIP_status == 1 && player.Left == 400));
                Key("FenvaLia", inter_comm.REMOCON_HIDE);
                // The HIDE key also ends picture-in-picture.
                Assert.True(WaitFor(() => !player.g_PIP && !player.Visible));
            }
            finally
            {
                // The navigation runs as a separate process that CloseAll does not reach, so it is
                // ended here whatever the outcome.
                System.Diagnostics.Process.Start("pkill", "-f GiNi_CAV").WaitForExit();
            }
        }

        /// <summary>
        /// Waits for a visible warning, checks its private g_opt and closes it. In these tests 2
        /// follows the large movie, and 3 the refusal by the navigation.
        /// </summary>
        static SDWarningDlg Warning(int opt)
        {
            SDWarningDlg w = null;
            Assert.True(WaitFor(() => (w = Application.OpenForms.OfType<SDWarningDlg>().FirstOrDefault(f => f.Visible)) != null));
            Assert.Equal(opt, (int)Field(w, "g_opt"));
            Ui(() => w.Close());
            return w;
        }

        [Fact]
        public void PipIsRefusedForALargeMovieAndByANavigationThatStartedOnItsOwn()
        {
            Avi(movies + "/big.avi", 30, 1280, 720);
            Player player = Start();
            Choose(player, "SDMMC Disk");
            Choose(player, "Movies");
            Choose(player, "big.avi");
            Tap(player, "pb_pip");
            Warning(2);

            // A plain form titled GiNi gives the player a navigation window that it did not start
            // and that answers nothing.
            Open(() => new Form { Text = "GiNi" });
            Assert.True(WaitFor(() => FindWindow(null, "GiNi") != IntPtr.Zero));
            Choose(player, "a.avi");
            Tap(player, "pb_pip");
            Warning(3);
            // An answer of -1 posted by hand, as the GiNi program sends when started on its own,
            // must bring warning 3 again and leave picture-in-picture off.
            PostMessage(FindWindow(null, "FenvaLia"), inter_comm.MSG_INTER_PIP_ANSWER, -1, 0);
            Warning(3);
            Assert.False(Ui(() => player.g_PIP));
        }
    }
}
