using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chic.Tests
{
    /// <summary>
    /// The device the tests run on, which the test command sets up with stubs/device-setup.sh: a
    /// registry, a device state and storage folders of their own (named in $NAND, $SD and $USB),
    /// and one UI thread with a message loop on which every form is made and used.
    /// </summary>
    public static class Device
    {
        public static readonly string Nand = Environment.GetEnvironmentVariable("NAND");
        public static readonly string Sd = Environment.GetEnvironmentVariable("SD");
        public static readonly string Usb = Environment.GetEnvironmentVariable("USB");
        public static readonly string State = Environment.GetEnvironmentVariable("WINCE_STATE");
        static Control ui;
        static Exception uiError;

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll")]
        public static extern int SendMessage(IntPtr hwnd, uint msg, int wParam, int lParam);
        [DllImport("coredll.dll")]
        public static extern int PostMessage(IntPtr hwnd, uint msg, int wParam, int lParam);
        [DllImport("coredll.dll")]
        public static extern int waveOutGetVolume(IntPtr hwo, out uint volume);
        [DllImport("SysCtrl.dll")]
        public static extern uint SYS_GetVolume();
        [DllImport("SysCtrl.dll")]
        public static extern uint SYS_GetAudioMute();
        [DllImport("SysCtrl.dll")]
        public static extern uint SYS_GetBrightness();
        [DllImport("SysCtrl.dll")]
        public static extern uint SYS_FMTxGetPower();
        [DllImport("SysCtrl.dll")]
        public static extern uint SYS_FMTxGetFreq();
        [DllImport("SysCtrl.dll")]
        public static extern bool SYS_SetVolume(uint level);

        static Device()
        {
            Environment.CurrentDirectory = "/";
            Reset();

            // The thread must not touch this class's statics while they are being set up.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control made = null;
            Thread t = new Thread(() =>
            {
                // What goes wrong on the UI thread fails the test that is running.
                Application.ThreadException += (s, e) => { uiError = uiError ?? e.Exception; };
                made = new Control();
                made.CreateControl();
                ready.Set();
                while (true)
                {
                    try
                    {
                        Application.Run();
                        return;
                    }
                    catch (Exception e)
                    {
                        uiError = uiError ?? e;
                    }
                }
            });
            t.IsBackground = true;
            // GDI+ shuts down when the process exits: the UI thread must not be drawing then.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                ui.BeginInvoke(new Action(Application.ExitThread));
                t.Join(5000);
            };
            t.Start();
            ready.WaitOne();
            ui = made;
        }

        /// <summary>
        /// An empty SD card and USB disk, the NAND folder with only the installed programs, and
        /// no device log.
        /// </summary>
        public static void Reset()
        {
            foreach (string f in new[] { Sd, Usb })
            {
                if (Directory.Exists("/" + f))
                    Directory.Delete("/" + f, true);
                Directory.CreateDirectory("/" + f);
            }
            foreach (string f in Directory.GetFiles("/" + Nand))
                File.Delete(f);
            File.Delete(Path.Combine(State, "device.log"));
        }

        public static string Log
        {
            get { string p = Path.Combine(State, "device.log"); return File.Exists(p) ? File.ReadAllText(p) : ""; }
        }

        /// <summary>
        /// A remote control key, sent to a message window as the device sends it.
        /// </summary>
        public static void Key(string window, int key)
        {
            Assert.NotEqual(0, PostMessage(FindWindow(null, window), Chic_Main.inter_comm.MSG_INTER_REMOCON, key, 0));
        }

        /// <summary>
        /// An event of the device, sent to every window.
        /// </summary>
        public static void Event(int msg, int wParam = 0)
        {
            PostMessage(new IntPtr(0xFFFF), (uint)msg, wParam, 0);
        }

        public static T Ui<T>(Func<T> f)
        {
            T result = (T)ui.Invoke(f);
            Exception e = Interlocked.Exchange(ref uiError, null);
            if (e != null)
                throw new Exception("On the UI thread: " + e, e);
            return result;
        }

        public static void Ui(Action a)
        {
            Ui(() => { a(); return 0; });
        }

        /// <summary>
        /// Waits while the UI thread runs, until the condition holds on it.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                if (Ui(condition))
                    return true;
                Thread.Sleep(50);
            } while (sw.ElapsedMilliseconds < ms);
            return false;
        }

        public static void Pump(int ms)
        {
            Thread.Sleep(ms);
            Ui(() => { });
        }

        public static T Open<T>(Func<T> make) where T : Form
        {
            return Ui(() => { T f = make(); f.StartPosition = FormStartPosition.Manual; f.Show(); return f; });
        }

        public static Form OpenForm(string text)
        {
            return Ui(() =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Text == text && f.Visible)
                        return f;
                return null;
            });
        }

        public static void CloseAll()
        {
            Ui(() =>
            {
                // The last opened first, as a user closes them.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i = Math.Min(i - 1, Application.OpenForms.Count - 1))
                {
                    try
                    {
                        // A program's process ends with its windows; here its timers must stop.
                        Form f = Application.OpenForms[i];
                        for (Type t = f.GetType(); t != typeof(Form); t = t.BaseType)
                            foreach (FieldInfo timer in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                                if (timer.FieldType == typeof(Timer) && timer.GetValue(f) != null)
                                    ((Timer)timer.GetValue(f)).Enabled = false;
                        f.Close();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            });
            Pump(100);
        }

        public static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return Ui(() => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args));
        }

        public static Control Find(Control parent, string name)
        {
            return Ui(() => parent.Controls.Find(name, true)[0]);
        }

        /// <summary>
        /// A tap: press, release and click, as the touch screen gives them.
        /// </summary>
        public static void Tap(Control c, int x = 1, int y = 1)
        {
            Ui(() =>
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                Raise(c, "OnMouseDown", e);
                Raise(c, "OnMouseUp", e);
                Raise(c, "OnClick", EventArgs.Empty);
            });
        }

        public static void Tap(Control parent, string name)
        {
            Tap(Find(parent, name));
        }

        public static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }
    }
}
