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
        Chic_Main.Chic_Main main;

        public ShellTests()
        {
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
            get { return Ui(() => new SettingInfo().g_setting_info); }
        }

        Form QuickMenu
        {
            get { return (Form)Field(main, "quick"); }
        }

        [Fact]
        public void StartOpensTheMainWindowAndASecondStartBringsItForward()
        {
            Assert.NotEqual(IntPtr.Zero, FindWindow(null, "Chic_Main_MsgWindow"));
            Assert.True(Ui(() => main.device_menu.Visible));
            // This process holds the shell's name, as a running shell does.
            Type program = typeof(Chic_Main.Chic_Main).Assembly.GetType("Chic_Main.Program");
            Ui(() => program.GetMethod("IsInstanceRunning").Invoke(null, null));

            System.Diagnostics.Process second = System.Diagnostics.Process.Start(new ProcessStartInfo("mono", typeof(Chic_Main.Chic_Main).Assembly.Location) { UseShellExecute = false });
            Assert.True(second.WaitForExit(20000));
            Assert.Equal(0, second.ExitCode);
        }

        [Fact]
        public void MenuButtonShowsTheQuickMenuWhichHidesAfterFiveSeconds()
        {
            Tap(main.device_menu, "pb_menu");
            Assert.True(WaitFor(() => QuickMenu.Visible));
            Pump(3000);
            Assert.True(Ui(() => QuickMenu.Visible));
            Assert.True(WaitFor(() => !QuickMenu.Visible, 4000));
        }

        Form Page(string button)
        {
            return Ui(() => Find(main, button).Visible) ? main : null;
        }

        Form OpenSetting(string button)
        {
            Tap(main, "pb_main_set");
            Tap(main, button);
            Form dlg = Ui(() => Application.OpenForms[Application.OpenForms.Count - 1]);
            Assert.True(WaitFor(() => dlg.Visible));
            return dlg;
        }

        [Fact]
        public void QuickMenuEntriesActAndHideTheMenu()
        {
            SendMessage(FindWindow(null, "Chic_Main_MsgWindow"), 0x801, 0, 0);
            Assert.True(WaitFor(() => QuickMenu.Visible));
            Tap(QuickMenu, "pb_setting");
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
                Form info = OpenForm("InfoDlg");
                Assert.Equal(5, (int)Field(info, "g_opt"));
                Ui(() => info.Dispose());
            }

            Tap(main, "pb_main_movie");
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
            Assert.Equal(dialog, dlg.Text);

            Tap(dlg, "pb_quick");
            Assert.True(WaitFor(() => QuickMenu.Visible));
            Ui(() => main.SetQuickMenu_Default());

            Tap(dlg, "pb_mute");
            Assert.Equal(1u, SYS_GetAudioMute());
            Assert.Equal(1, Config.Mute);
            Assert.Equal("sub_muteoff", Ui(() => Find(dlg, "pb_mute").Tag));
            Tap(dlg, "pb_mute");
            Assert.Equal(0u, SYS_GetAudioMute());

            Tap(dlg, "pb_exit");
            Assert.True(WaitFor(() => dlg.IsDisposed || !dlg.Visible));
        }
    }
}
