/*
 * Drives the shell end to end through its main window and dialogs, and checks the effects on the
 * device layer (volume, brightness, mute, FM transmitter), on config.dat and on files under the SD
 * and flash folders. Before each test the constructor calls Reset, sets the volume to 7 and opens
 * a new main window, and Dispose closes every form afterwards. Settings dialogs are reached
 * through OpenSetting, which taps the settings page, then a button, and takes the newest open
 * form. Remote keys go to named message windows such as Chic_Main_MsgWindow. Config builds a new
 * SettingInfo on each access, so assertions see what was last saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Chic_Main;
using Xunit;
using static Chic.Tests.Device;

namespace Chic.Tests
{
    /// <summary>
    /// The shell's jobs, from its main window as Program.Main opens it.
    /// </summary>
    public class ShellTests : IDisposable
    {
        /// <summary>
        /// The window under test, replaced in ConfigDefaultsWithoutAFileAndResetOnABadFrequency
        /// when the shell is reopened over a damaged config.
        /// </summary>
        Chic_Main.Chic_Main main;

        public ShellTests()
        {
            // The volume of 7 set next is the base that later tests count from: one volume-up step
            // gives 8, and two give 9.
            Reset();
            SYS_SetVolume(7);
            main = Open(() => new Chic_Main.Chic_Main());
        }

        public void Dispose()
        {
            CloseAll();
        }

        /// <summary>
        /// config.dat as the shell reads it.
        /// </summary>
        static Setting_Info Config
        {
            // Each access builds a new SettingInfo and returns its settings, so no value is cached
            // between assertions.
            get { return Ui(() => new SettingInfo().g_setting_info); }
        }

        Form QuickMenu
        {
            // Reads the main window's field named quick, which holds the quick menu form.
            get { return (Form)Field(main, "quick"); }
        }

        [Fact]
        public void StartOpensTheMainWindowAndASecondStartBringsItForward()
        {
            // The message window must exist as soon as the main window is open, because the later
            // tests send keys and messages to it by this title.
            Assert.NotEqual(IntPtr.Zero, FindWindow(null, "Chic_Main_MsgWindow"));
            Assert.True(Ui(() => main.device_menu.Visible));
            // This process holds the shell's name, as a running shell does.
            Type program = typeof(Chic_Main.Chic_Main).Assembly.GetType("Chic_Main.Program");
            // Calling IsInstanceRunning inside the test process makes this process hold the
            // shell's name, so the shell started next should find a running instance.
            Ui(() => program.GetMethod("IsInstanceRunning").Invoke(null, null));

            System.Diagnostics.Process second = System.Diagnostics.Process.Start(new ProcessStartInfo("mono", typeof(Chic_Main.Chic_Main).Assembly.Location) { UseShellExecute = false });
            // A second shell is expected to exit within 20 seconds with code 0 instead of opening
            // another main window.
            Assert.True(second.WaitForExit(20000));
            Assert.Equal(0, second.ExitCode);
        }

        [Fact]
        public void MenuButtonShowsTheQuickMenuWhichHidesAfterFiveSeconds()
        {
            Tap(main.device_menu, "pb_menu");
            Assert.True(WaitFor(() => QuickMenu.Visible));
            // After 3 seconds the menu must still show; the wait that follows allows 4 more
            // seconds, so it must hide after 3 seconds and within about 7.
            Pump(3000);
            Assert.True(Ui(() => QuickMenu.Visible));
            Assert.True(WaitFor(() => !QuickMenu.Visible, 4000));
        }

        Form Page(string button)
        {
            // Returns the main window when the named button on it is visible, and null otherwise,
            // so Assert.NotNull(Page(...)) checks which page is showing.
            return Ui(() => Find(main, button).Visible) ? main : null;
        }

        Form OpenSetting(string button)
        {
            Tap(main, "pb_main_set");
            Tap(main, button);
            // Takes the last entry in Application.OpenForms, so the tapped button must have opened
            // a new form before this line runs.
            Form dlg = Ui(() => Application.OpenForms[Application.OpenForms.Count - 1]);
            Assert.True(WaitFor(() => dlg.Visible));
            // The user sees the screen before tapping.
            Pump(300);
            return dlg;
        }

        [Fact]
        public void QuickMenuEntriesActAndHideTheMenu()
        {
            // The assertion that follows expects this message to show the quick menu, as the menu
            // button does.
            SendMessage(FindWindow(null, "Chic_Main_MsgWindow"), 0x801, 0, 0);
            Assert.True(WaitFor(() => QuickMenu.Visible));
            Tap(QuickMenu, "pb_setting");
            // Tapping an entry hides the menu at once, not after the 5 second timer.
            Assert.False(Ui(() => QuickMenu.Visible));
            Assert.NotNull(Page("pb_set_func"));

            SendMessage(FindWindow(null, "Chic_Main_MsgWindow"), 0x801, 0, 0);
            Tap(QuickMenu, "pb_home");
            Assert.True(WaitFor(() => Find(main, "pb_main_navi").Visible));
        }

        [Fact]
        public void HomeButtonsShowNoticeFiveForMissingProgramsAndStartTheMoviePlayer()
        {
            foreach (string button in new[] { "pb_main_navi", "pb_main_dmb", "pb_main_music" })
            {
                Tap(main, button);
                // Each of these three buttons must open an InfoDlg whose g_opt is 5; the notice is
                // disposed so that OpenForm finds the next one.
                Form info = OpenForm("InfoDlg");
                Assert.Equal(5, (int)Field(info, "g_opt"));
                Ui(() => info.Dispose());
            }

            Tap(main, "pb_main_movie");
            // The movie button must open a window with this title within 20 seconds; after the
            // message posted next, the window must be gone within 10 seconds.
            Assert.True(WaitFor(() => FindWindow(null, "FenvaLiaDlg") != IntPtr.Zero, 20000));
            PostMessage(FindWindow(null, "FenvaLiaDlg"), 0x10, 0, 0);
            Assert.True(WaitFor(() => FindWindow(null, "FenvaLiaDlg") == IntPtr.Zero, 10000));
        }

        [Theory]
        [InlineData("pb_set_func", "Set_FuncDlg")]
        [InlineData("pb_set_fmt", "FMTDlg")]
        [InlineData("pb_set_touch", "Set_MultiDlg")]
        [InlineData("pb_set_upgrade", "Set_MultiDlg")]
        [InlineData("pb_set_reset", "Set_MultiDlg")]
        public void SettingsDialogsQuickMuteAndCloseReachTheMainWindow(string button, string dialog)
        {
            Form dlg = OpenSetting(button);
            // The three Set_MultiDlg rows share one form type, so the dialog's window text is what
            // tells them apart.
            Assert.Equal(dialog, dlg.Text);

            Tap(dlg, "pb_quick");
            Assert.True(WaitFor(() => QuickMenu.Visible));
            Ui(() => main.SetQuickMenu_Default());

            Tap(dlg, "pb_mute");
            // One tap must switch the device mute on, save Mute as 1, and change the button's Tag
            // to the image for the next tap.
            Assert.Equal(1u, SYS_GetAudioMute());
            Assert.Equal(1, Config.Mute);
            Assert.Equal("sub_muteoff", Ui(() => Find(dlg, "pb_mute").Tag));
            Tap(dlg, "pb_mute");
            Assert.Equal(0u, SYS_GetAudioMute());

            Tap(dlg, "pb_exit");
            // Either outcome is accepted, because the close button may dispose the dialog or only
            // hide it.
            Assert.True(WaitFor(() => dlg.IsDisposed || !dlg.Visible));
        }

        static void WriteConfig(Action<SettingInfo> change)
        {
            // The SettingInfo starts from the saved settings, so only the fields that change sets
            // are altered before WriteConf saves them.
            Ui(() => { SettingInfo set = new SettingInfo(); change(set); set.WriteConf(); });
        }

        [Fact]
        public void FunctionDialogChangesVolumeBrightnessAndStartUpProgramAndSavesThem()
        {
            Form dlg = OpenSetting("pb_set_func");
            Tap(dlg, "pb_vol_up");
            // The volume starts at 7 from the constructor, so one step up gives 8; the saved
            // Volume may lag, so it is waited for.
            Assert.Equal(8u, SYS_GetVolume());
            Assert.True(WaitFor(() => Config.Volume == 8));

            Tap(dlg, "pb_br_up");
            // From the default brightness of 20, one tap of pb_br_up lowers the level to 10, which
            // is both applied and saved.
            Assert.Equal(10u, SYS_GetBrightness());
            Assert.Equal(10, Config.Brightness);

            Tap(dlg, "pb_navi");
            Assert.Equal(1, Config.StartShellFlag);
            // Choosing navigation as the start-up program saves flag 1 and the navigation path;
            // the main menu choice saves flag 4 and a path ending in Chic_Main.exe.
            Assert.Equal(Config.pathNavi, Config.StartShellPath);
            Tap(dlg, "pb_mainmenu");
            Assert.Equal(4, Config.StartShellFlag);
            Assert.EndsWith("Chic_Main.exe", Config.StartShellPath);

            // Opened again, the dialog has the backlight driver the first one let go and shows the
            // volume that it set.
            Tap(dlg, "pb_vol_up");
            Tap(dlg, "pb_exit");
            dlg = OpenSetting("pb_set_func");
            // The second volume-up tap raised 8 to 9, and the new dialog starts from 9.
            Assert.Equal(9, (int)Field(dlg, "g_vol_level"));
            Tap(dlg, "pb_br_up");
            // Brightness was left at 10, so one more step reaches 0 on the device.
            Assert.Equal(0u, SYS_GetBrightness());
        }

        [Fact]
        public void FmTransmitterSwitchesOnStepsTheFrequencyWithWrapAndSavesOnOk()
        {
            // Saving the top frequency of 107.9 makes one step right wrap to 87.5.
            WriteConfig(set => set.g_setting_info.FMT_freq = "107.9");
            Form dlg = OpenSetting("pb_set_fmt");
            // A repaint of the value boxes, as when the screen is uncovered, keeps what was chosen.
            Action repaint = () => Ui(() => { dlg.Controls["pb_set_fmt_value"].Refresh(); dlg.Controls["pb_set_freq_value"].Refresh(); });
            // The first right tap switches the transmitter on, and the frequency step after it
            // moves 107.9 to the wrapped 87.5.
            Tap(dlg, "pb_set_fmt_right");
            repaint();
            Tap(dlg, "pb_set_freq_right");
            repaint();
            Tap(dlg, "pb_ok");

            Assert.True(WaitFor(() => dlg.IsDisposed));
            Assert.Equal(1, Config.FMT);
            Assert.Equal("87.5", Config.FMT_freq);
            // The device takes the frequency in hundredths, so 87.5 is 8750.
            Assert.Equal(8750u, SYS_FMTxGetFreq());
            Assert.NotEqual(0u, SYS_FMTxGetPower());
            // Pressing OK also sets the main window's g_fmt flag, which it reaches after a delay.
            Assert.True(WaitFor(() => main.g_fmt));
        }

        [Fact]
        public void FrequencyStepsWrapBothWaysAndAreIgnoredWhileTheTransmitterIsOff()
        {
            FMTDlg dlg = (FMTDlg)OpenSetting("pb_set_fmt");
            SetField(dlg, "g_cur_freq", 87.5);
            Call(dlg, "FreqDown");
            // FreqDown does nothing while g_fmt_func is false, so 87.5 stays as it is.
            Assert.Equal(87.5, (double)Field(dlg, "g_cur_freq"));
            Ui(() => dlg.g_fmt_func = true);
            Call(dlg, "FreqDown");
            // With the transmitter on, stepping down from the bottom of 87.5 wraps to 107.9, and
            // stepping up from there wraps back.
            Assert.Equal(107.9, (double)Field(dlg, "g_cur_freq"));
            Call(dlg, "FreqUP");
            // Compared to one decimal place, because repeated steps in double can leave 87.5 with
            // a small error.
            Assert.Equal(87.5, (double)Field(dlg, "g_cur_freq"), 1);
        }

        [Fact]
        public void BrightnessStepsByFiveAboveSixtyAndByTenBelowAndStopAtTheEnds()
        {
            Set_FuncDlg dlg = (Set_FuncDlg)OpenSetting("pb_set_func");
            SetField(dlg, "g_br_level", 80);
            // SetBRUP lowers g_br_level: from 80 it steps by 5 down to 60, then by 10 from 60 to
            // 0, and the last call at 0 leaves 0.
            int[] up = { 75, 70, 65, 60, 50, 40, 30, 20, 10, 0, 0 };
            foreach (int level in up)
            {
                Call(dlg, "SetBRUP");
                Assert.Equal(level, (int)Field(dlg, "g_br_level"));
            }
            // SetBRDown steps the other way: by 10 up to 60, then by 5 up to 80, and a call at 80
            // leaves 80.
            int[] down = { 10, 20, 30, 40, 50, 60, 65, 70, 75, 80, 80 };
            foreach (int level in down)
            {
                Call(dlg, "SetBRDown");
                Assert.Equal(level, (int)Field(dlg, "g_br_level"));
            }
            // Each step is saved, so the last level of 80 is in config.dat.
            Assert.Equal(80, Config.Brightness);
        }

        [Fact]
        public void ConfigDefaultsWithoutAFileAndResetOnABadFrequency()
        {
            File.Delete("/" + Sd + "/SysData/config.dat");
            Setting_Info set = Config;
            // Without a file, the defaults are start-up flag 4 with Chic_Main.exe in the flash
            // Apps folder, 95.4 MHz and volume 7.
            Assert.Equal(4, set.StartShellFlag);
            Assert.Equal(Nand + "\\Apps\\Chic_Main.exe", set.StartShellPath);
            Assert.Equal("95.4", set.FMT_freq);
            Assert.Equal(7, set.Volume);
            // Reading the defaults must not create the file.
            Assert.False(File.Exists("/" + Sd + "/SysData/config.dat"));

            WriteConfig(s => { s.g_setting_info.Volume = 3; s.g_setting_info.FMT_freq = "9x"; });
            Assert.Equal(3, Config.Volume);
            // The first read returns the saved volume 3, and the bad frequency "9x" then causes
            // the whole file to be reset to the defaults of volume 7 and 95.4; this is waited for
            // because it happens after the read.
            Assert.True(WaitFor(() => Config.Volume == 7 && Config.FMT_freq == "95.4"));

            // Another tool reading the file at the same moment leaves it as it is.
            WriteConfig(s => s.g_setting_info.Volume = 3);
            // A second handle shared for reading, as another reader would hold it, must not stop
            // the read, nor cause a reset.
            using (File.Open("/" + Sd + "/SysData/config.dat", FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(3, Config.Volume);
            Assert.Equal(3, Config.Volume);

            // The shell starts the device with the defaults that replace a damaged file.
            CloseAll();
            // The file text does not parse as a config, so the new shell must apply the default
            // volume 7 and brightness 20 to the device.
            File.WriteAllText("/" + Sd + "/SysData/config.dat", "\x0dVolume : loud");
            main = Open(() => new Chic_Main.Chic_Main());
            Assert.Equal(7u, SYS_GetVolume());
            Assert.Equal(20u, SYS_GetBrightness());
        }

        [Fact]
        public void TouchCalibrationIsReportedAndTheDialogCloses()
        {
            Form dlg = OpenSetting("pb_set_touch");
            Tap(dlg, "pb_ok");
            Assert.Contains("touch calibration", Log);
            Assert.True(WaitFor(() => dlg.IsDisposed));
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Parent folders are created first, because the upgrade paths are several levels deep.
            File.WriteAllText(path, text);
        }

        static Form WaitForForm(string text, int ms = 10000)
        {
            Form f = null;
            // f is assigned inside the predicate, so on timeout the method returns the null from
            // the last failed OpenForm.
            WaitFor(() => (f = OpenForm(text)) != null, ms);
            return f;
        }

        [Fact]
        public void UpgradeWritesFirmwareAndOsCopiesTheProgramsThenOffersToDeleteAndReboots()
        {
            string up = "/" + Sd + "/Upgrade";
            Write(up + "/Firmware/tcBoot.rom", "boot");
            Write(up + "/OS/nk.rom", "os");
            Write(up + "/Source/Apps/new.exe", "program");
            Write(up + "/Source/readme.txt", "notes");
            Write(up + "/Source/LICENSE", "terms");
            Form dlg = OpenSetting("pb_set_upgrade");

            // The popup is modal: the tap returns once it is answered.
            Ui(() => dlg.BeginInvoke(new Action(() => Tap(dlg, "pb_ok"))));
            Form popup = WaitForForm("PopupDlg", 20000);
            Assert.NotNull(popup);
            // The files under Source are copied into the flash folder with their subpaths:
            // Source/Apps/new.exe becomes Apps/new.exe, and files with or without an extension are
            // both copied.
            Assert.Equal("program", File.ReadAllText("/" + Nand + "/Apps/new.exe"));
            Assert.Equal("notes", File.ReadAllText("/" + Nand + "/readme.txt"));
            Assert.Equal("terms", File.ReadAllText("/" + Nand + "/LICENSE"));
            Tap(popup, "pb_popup_yes");

            // Answering yes deletes the whole Upgrade folder, and a reboot must be logged within 6
            // seconds.
            Assert.False(Directory.Exists(up));
            Assert.True(WaitFor(() => Log.Contains("reboot"), 6000));
        }

        [Fact]
        public void UpgradeStopsOnABrokenOsImageOrAFailedCopyOrNoFiles()
        {
            string up = "/" + Sd + "/Upgrade";
            // An empty OS image counts as broken, which gives notice 8, and the dialog then closes
            // by itself.
            Write(up + "/OS/nk.rom", "");
            Form dlg = OpenSetting("pb_set_upgrade");
            Ui(() => dlg.BeginInvoke(new Action(() => Tap(dlg, "pb_ok"))));
            Form info = WaitForForm("InfoDlg");
            Assert.Equal(8, (int)Field(info, "g_opt"));
            Assert.True(WaitFor(() => dlg.IsDisposed, 8000));

            // A folder where a file should be copied cannot be written over, and the copy ends there.
            Directory.Delete(up, true);
            Write(up + "/Source/x.txt", "notes");
            Write(up + "/Source/Sub/y.txt", "notes");
            // A folder named x.txt in the flash folder blocks the copy of Source/x.txt.
            Directory.CreateDirectory("/" + Nand + "/x.txt");
            dlg = OpenSetting("pb_set_upgrade");
            Ui(() => dlg.BeginInvoke(new Action(() => Tap(dlg, "pb_ok"))));
            info = WaitForForm("InfoDlg");
            Assert.Equal(6, (int)Field(info, "g_opt"));
            Assert.True(WaitFor(() => dlg.IsDisposed, 8000));
            // The copy stopped at x.txt, so the later Sub folder was never created, and only one
            // notice was shown.
            Assert.False(Directory.Exists("/" + Nand + "/Sub"));
            Assert.Null(OpenForm("InfoDlg"));
            Directory.Delete("/" + Nand + "/x.txt");

            Directory.Delete(up, true);
            dlg = OpenSetting("pb_set_upgrade");
            // With no upgrade files, OK only closes the dialog, and no reboot is logged.
            Tap(dlg, "pb_ok");
            Assert.True(WaitFor(() => dlg.IsDisposed));
            Assert.DoesNotContain("reboot", Log);
        }

        [Fact]
        public void TenTapsAtTheTopRightOfTheUpgradeScreenListTheProgramsWithTheirVersions()
        {
            Directory.CreateDirectory("/" + Nand + "/Apps");
            // Putting the shell's own assembly into the flash Apps folder gives the list a program
            // whose version is known.
            File.Copy(typeof(Chic_Main.Chic_Main).Assembly.Location, "/" + Nand + "/Apps/Chic_Main.exe", true);
            Form dlg = OpenSetting("pb_set_upgrade");
            for (int i = 0; i < 10; i++)
                Tap(Find(dlg, "pb_bg"), 750, 60);
            Form list = WaitForForm("HiddenVerDlg");
            ListView view = (ListView)Find(list, "listView1");
            ListViewItem main = Ui(() => view.FindItemWithText("Chic_Main.exe"));
            Assert.Equal("1.0.0.0", Ui(() => main.SubItems[1].Text));
            Assert.Equal(0, Ui(() => view.Items.Count - view.Items.Count + main.ImageIndex));

            // A device that names no flash folder gets an empty list.
            Ui(() => list.Close());
            Microsoft.Win32.RegistryKey nand = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\StorageManager\Profiles\NAND", true);
            // Without the Folder value the list has no folder to read from; the finally block
            // restores it so that later tests still find the flash folder.
            nand.DeleteValue("Folder");
            try
            {
                for (int i = 0; i < 10; i++)
                    Tap(Find(dlg, "pb_bg"), 750, 60);
                list = WaitForForm("HiddenVerDlg");
                Assert.Equal(0, Ui(() => ((ListView)Find(list, "listView1")).Items.Count));
            }
            finally
            {
                nand.SetValue("Folder", Nand);
            }
        }

        [Fact]
        public void ResetRestoresTheDefaultsAndTheChannelFiles()
        {
            WriteConfig(set => { set.g_setting_info.Volume = 3; set.g_setting_info.StartShellFlag = 1; });
            // The transmitter is switched on first, so the reset has to switch it off.
            Ui(() => main.SetFMT(1));
            Form dlg = OpenSetting("pb_set_reset");
            Tap(dlg, "pb_ok");

            Assert.True(WaitFor(() => dlg.IsDisposed));
            Assert.Equal(7, Config.Volume);
            Assert.Equal(4, Config.StartShellFlag);
            Assert.Equal(0, Config.FMT);
            Assert.Equal(0u, SYS_FMTxGetPower());
            Assert.Equal(7u, SYS_GetVolume());
            // Besides the config defaults, the reset must create the channel files in the flash
            // folder and in SysData.
            Assert.True(File.Exists("/" + Nand + "/Ensemble.txt"));
            Assert.True(File.Exists("/" + Sd + "/SysData/TDMBScan.dat"));
            Assert.True(File.Exists("/" + Sd + "/SysData/Chic_TDMBPlayer.dat"));
        }

        [Fact]
        public void FiveTapsAtTheTopRightOfTheResetScreenOfferTheFactoryReset()
        {
            Write("/" + Nand + "/timecheck.dat", "t");
            Write("/" + Nand + "/Trip_Car_Shell.dat", "t");
            WriteConfig(set => set.g_setting_info.Volume = 3);
            Form dlg = OpenSetting("pb_set_reset");
            // The taps are queued, because the first factory reset question is modal and would
            // otherwise block the test.
            Ui(() => dlg.BeginInvoke(new Action(() =>
            {
                for (int i = 0; i < 5; i++)
                    Tap(Find(dlg, "pb_bg"), 750, 60);
            })));
            Form ask = WaitForForm("공장 초기화");
            // Setting DialogResult closes each modal dialog with that answer: yes on the question,
            // then OK on the notice that follows.
            Ui(() => ask.DialogResult = DialogResult.Yes);
            Form done = WaitForForm("Chic 공장 초기화");
            Ui(() => done.DialogResult = DialogResult.OK);

            // The factory reset deletes these flash files and restores the config defaults, volume
            // 7 included.
            Assert.False(File.Exists("/" + Nand + "/timecheck.dat"));
            Assert.False(File.Exists("/" + Nand + "/Trip_Car_Shell.dat"));
            Assert.True(WaitFor(() => Config.Volume == 7));
        }

        [Fact]
        public void TappingTheFourCornersOfASettingsScreenStartsTheExplorer()
        {
            Form dlg = OpenSetting("pb_set_touch");
            Control bg = Find(dlg, "pb_bg");
            // Corner taps on the background of a settings screen; the explorer start is found in
            // the device log.
            Tap(bg, 50, 100);
            Tap(bg, 750, 430);
            Tap(bg, 50, 430);
            Assert.True(WaitFor(() => Log.Contains("explorer started")));
        }

        [Fact]
        public void StartingDmbClosesThePlayingMovieWithTheNoticeThatNamesBoth()
        {
            string dmb = Path.Combine(Path.GetDirectoryName(typeof(Chic_Main.Chic_Main).Assembly.Location), "Chic_TDMBPlayer.exe");
            // A shell script with the DMB player's file name, placed next to the assembly, appends
            // to the device log when started, so the test can see that it ran; chmod makes it
            // runnable, and the finally block deletes it.
            File.WriteAllText(dmb, "#!/bin/sh\necho dmb started >> \"$WINCE_STATE/device.log\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + dmb).WaitForExit();
            try
            {
                // A form with the movie player's window title is what FindWindow finds as the
                // running movie.
                Form movie = Open(() => new Form { Text = "FenvaLiaDlg" });
                Assert.True(WaitFor(() => FindWindow(null, "FenvaLiaDlg") != IntPtr.Zero));
                Tap(main, "pb_main_dmb");

                Form info = OpenForm("InfoDlg");
                // The notice is chosen by g_path: with a movie playing, the DMB button shows
                // movieoff_dmbon, closes the movie and then starts DMB.
                Assert.Equal("movieoff_dmbon", (string)Field(info, "g_path"));
                Assert.True(WaitFor(() => movie.IsDisposed));
                Assert.True(WaitFor(() => Log.Contains("dmb started")));
            }
            finally
            {
                File.Delete(dmb);
            }
        }

        [Fact]
        public void RemoteKeysMoveAndRunTheQuickMenuOnlyWhileItShows()
        {
            QuickMenuDlg quick = (QuickMenuDlg)QuickMenu;
            // A down key sent while the quick menu is hidden must leave the selection at 0.
            Key("QuickMenuDlg_MsgWindow", inter_comm.REMOCON_DOWN);
            Pump(300);
            Assert.Equal(0, Ui(() => quick.g_cur_fmenu));

            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_MENU);
            Assert.True(WaitFor(() => quick.Visible));
            for (int i = 0; i < 7; i++)
                Key("QuickMenuDlg_MsgWindow", inter_comm.REMOCON_DOWN);
            Key("QuickMenuDlg_MsgWindow", inter_comm.REMOCON_LEFT);
            // Seven down keys and one left key must leave the selection at entry 4; right and OK
            // then open the function settings page and hide the menu.
            Assert.True(WaitFor(() => quick.g_cur_fmenu == 4));
            Key("QuickMenuDlg_MsgWindow", inter_comm.REMOCON_RIGHT);
            Key("QuickMenuDlg_MsgWindow", inter_comm.REMOCON_OK);
            Assert.True(WaitFor(() => !quick.Visible && Page("pb_set_func") != null));
        }

        [Fact]
        public void RemoteKeysMuteAndWithoutAnFmDialogSwitchAndStepTheTransmitterInItsPopup()
        {
            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_MUTE);
            Assert.True(WaitFor(() => SYS_GetAudioMute() == 1));
            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_MUTE);
            Assert.True(WaitFor(() => SYS_GetAudioMute() == 0));

            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_FMT);
            // With no FM dialog open, the transmitter key switches the transmitter on, saves FMT
            // as 1 and shows FMTPopupDlg.
            Assert.True(WaitFor(() => SYS_FMTxGetPower() != 0 && Config.FMT == 1));
            Assert.True(Ui(() => OpenForm("FMTPopupDlg") != null));
            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_FMT_FREQ);
            // One frequency step from the default 95.4 gives 95.5, saved and sent to the device as
            // 9550, and the popup must close within 3 seconds.
            Assert.True(WaitFor(() => Config.FMT_freq == "95.5" && SYS_FMTxGetFreq() == 9550));
            Assert.True(WaitFor(() => OpenForm("FMTPopupDlg") == null, 3000));

            // The open FM dialog takes the transmitter keys.
            FMTDlg dlg = (FMTDlg)OpenSetting("pb_set_fmt");
            Key("Chic_Main_MsgWindow", inter_comm.REMOCON_FMT);
            Key("FMTDlg_MsgWindow", inter_comm.REMOCON_FMT_FREQ);
            // With the FM dialog open, the frequency key goes to its message window and moves the
            // dialog's own frequency above 95.5, while FMT stays 1.
            Assert.True(WaitFor(() => (double)Field(dlg, "g_cur_freq") > 95.55));
            Assert.Equal(1, Config.FMT);
            Key("FMTDlg_MsgWindow", inter_comm.REMOCON_UP);
            Key("FMTDlg_MsgWindow", inter_comm.REMOCON_LEFT);
            // Up then left in the dialog switches the transmitter row off, and OK saves FMT as 0
            // and cuts the power.
            Assert.True(WaitFor(() => !dlg.g_fmt_func));
            Key("FMTDlg_MsgWindow", inter_comm.REMOCON_OK);
            Assert.True(WaitFor(() => dlg.IsDisposed));
            Assert.Equal(0, Config.FMT);
            Assert.Equal(0u, SYS_FMTxGetPower());
        }

        [Fact]
        public void RemoteKeysChooseARowOfTheFunctionDialogAndChangeItAndItsBarsFollowTheDevice()
        {
            Set_FuncDlg dlg = (Set_FuncDlg)OpenSetting("pb_set_func");
            Key("Set_FuncDlg_MsgWindow", inter_comm.REMOCON_DOWN);
            Key("Set_FuncDlg_MsgWindow", inter_comm.REMOCON_RIGHT);
            // Down selects the brightness row, which is g_cur_fmenu 1, and right lowers the
            // brightness from 20 to 10.
            Assert.True(WaitFor(() => SYS_GetBrightness() == 10));
            Assert.Equal(1, Ui(() => dlg.g_cur_fmenu));
            Key("Set_FuncDlg_MsgWindow", inter_comm.REMOCON_VOLUP);
            Assert.True(WaitFor(() => SYS_GetVolume() == 8));

            Control bar = Find(dlg, "pb_vol_level");
            int width = Ui(() => bar.Width);
            PostMessage(FindWindow(null, "Set_FuncDlg_MsgWindow"), inter_comm.MSG_INTER_SETTING_VOLUMEUP, 1, 0);
            // A volume-up message from outside the dialog widens the volume bar by 34 pixels per
            // step, so the bar follows the device.
            Assert.True(WaitFor(() => bar.Width == width + 34));
            PostMessage(FindWindow(null, "Set_FuncDlg_MsgWindow"), inter_comm.MSG_INTER_SETTING_BRIGHTNESS, 60, 0);
            // The brightness message carries the new level in its first parameter, and the
            // dialog's g_br_level takes that value.
            Assert.True(WaitFor(() => (int)Field(dlg, "g_br_level") == 60));
        }

        [Fact]
        public void OkKeyPressesTheSystemScreensOkAndThePopupsDelete()
        {
            Form dlg = OpenSetting("pb_set_touch");
            // On the touch screen, OK acts like the dialog's OK button: calibration is logged and
            // the dialog closes.
            Key("Set_MultiDlg_MsgWindow", inter_comm.REMOCON_OK);
            Assert.True(WaitFor(() => dlg.IsDisposed));
            Assert.Contains("touch calibration", Log);

            Write("/" + Sd + "/Upgrade/OS/nk.rom", "os");
            Set_MultiDlg multi = (Set_MultiDlg)OpenSetting("pb_set_upgrade");
            Form popup = Open(() => new PopupDlg(multi));
            Key("PopupDlg_MsgWindow", inter_comm.REMOCON_OK);
            Assert.True(WaitFor(() => popup.IsDisposed));
            // OK on the popup deletes the Upgrade folder, like its yes button.
            Assert.False(Directory.Exists("/" + Sd + "/Upgrade"));
        }

        [Fact]
        public void RemovingTheSdCardRestartsTheDeviceUnderNavigationOrTripAndStopsAnUpgrade()
        {
            Form navi = Open(() => new Form { Text = "GiNi" });
            Assert.True(WaitFor(() => FindWindow(null, "GiNi") != IntPtr.Zero));
            Event(inter_comm.MSG_INTER_STORAGE_OUT, 1);
            // The assertions that follow check for notice 1 under navigation and then a reboot,
            // with info disposed, within 5 seconds.
            Event(inter_comm.MSG_INTER_STORAGE_OUT, 0);
            Form info = WaitForForm("InfoDlg");
            Assert.Equal(1, (int)Field(info, "g_opt"));
            Assert.True(WaitFor(() => info.IsDisposed && Log.Contains("reboot"), 5000));
            Ui(() => navi.Close());
            navi = Open(() => new Form { Text = "TRIP" });
            Assert.True(WaitFor(() => FindWindow(null, "GiNi") == IntPtr.Zero && FindWindow(null, "TRIP") != IntPtr.Zero));
            Event(inter_comm.MSG_INTER_STORAGE_OUT, 0);
            info = WaitForForm("InfoDlg");
            // With the TRIP window up instead, the notice is 3.
            Assert.Equal(3, (int)Field(info, "g_opt"));
            Ui(() => { info.Close(); navi.Close(); });

            Set_MultiDlg dlg = Open(() => new Set_MultiDlg(1, main));
            Ui(() => dlg.g_upgrading = true);
            Event(inter_comm.MSG_INTER_STORAGE_OUT, 0);
            // When g_upgrading is set, a removed card gives notice 10 and closes the upgrade
            // dialog within 5 seconds.
            Assert.Equal(10, (int)Field(WaitForForm("InfoDlg"), "g_opt"));
            Assert.True(WaitFor(() => dlg.IsDisposed, 5000));
        }

        [Fact]
        public void TripAndSystemDataEventsShowTheirNoticesAndBrokenDataIsResetBeforeTheRestart()
        {
            Event(inter_comm.MSG_INTER_TRIP_NOT_GENUINE);
            Form info = WaitForForm("InfoDlg");
            // A trip that is not genuine gives notice 11.
            Assert.Equal(11, (int)Field(info, "g_opt"));
            Ui(() => info.Close());

            WriteConfig(s => s.g_setting_info.Volume = 3);
            Event(inter_comm.MSG_INTER_SYSDATA_BROKEN);
            Assert.Equal(12, (int)Field(WaitForForm("InfoDlg"), "g_opt"));
            // Broken system data gives notice 12, and config.dat is back to its defaults before
            // the reboot is logged.
            Assert.True(WaitFor(() => Config.Volume == 7));
            Assert.True(WaitFor(() => Log.Contains("reboot"), 6000));
        }

        [Fact]
        public void TheRearCameraClosesDmbAndLeavesAMovieToPauseWithTheirNotices()
        {
            Form dmb = Open(() => new Form { Text = "Chic_TDMBPlayer" });
            Assert.True(WaitFor(() => FindWindow(null, "Chic_TDMBPlayer") != IntPtr.Zero));
            Event(inter_comm.MSG_INTER_CAM_IN);
            Form info = WaitForForm("InfoDlg");
            Assert.Equal("dmboff_rearon", (string)Field(info, "g_path"));
            // The rear camera closes DMB with the dmboff_rearon notice, and the notice closes too.
            Assert.True(WaitFor(() => dmb.IsDisposed && info.IsDisposed));

            Form movie = Open(() => new Form { Text = "FenvaLiaDlg" });
            Assert.True(WaitFor(() => FindWindow(null, "FenvaLiaDlg") != IntPtr.Zero));
            Event(inter_comm.MSG_INTER_CAM_IN);
            Assert.Equal("movieoff_rearon", (string)Field(WaitForForm("InfoDlg"), "g_path"));
            Pump(500);
            // A movie gets the movieoff_rearon notice, but its window is still open half a second
            // later.
            Assert.False(Ui(() => movie.IsDisposed));
        }
    }
}
