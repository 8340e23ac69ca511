// Stand-in for the navigation program GiNi (SD card, SpeedNavi_Gini\Bin\GiNi_CAV.exe): a window
// titled "GiNi" that shows no map. Started beside the movie player, it takes the screen left of
// the player for picture-in-picture and answers the player's requests; it closes on the shell's
// close message. The numbers are the shell's (Chic_Main.inter_comm) and the player's.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Chic_Main;
using FenvaLia;

class GiNi : Form
{
    [DllImport("coredll.dll")]
    static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("coredll.dll")]
    static extern int PostMessage(IntPtr hwnd, int msg, int wParam, int lParam);

    const int WM_COPYDATA = 0x4A;
    // The shell's close message: WM_COPYDATA with dwData WM_USER + 11.
    const int WM_USER_CLOSE = 0x400 + 11;

    readonly Navi msg;
    bool pip;

    GiNi()
    {
        Text = "GiNi";
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        Bounds = new Rectangle(0, 0, 800, 480);
        BackColor = Color.DarkSlateGray;
        Controls.Add(new Label { Text = "GiNi", ForeColor = Color.White, Location = new Point(20, 20), AutoSize = true });
        msg = new Navi(this);
        Shown += delegate { Start(); };
        Closed += delegate { msg.Dispose(); };
    }

    // Beside a running player it starts for picture-in-picture and asks the player for the half layout.
    void Start()
    {
        IntPtr player = FindWindow(null, "FenvaLia");
        pip = player != IntPtr.Zero;
        if (pip)
        {
            PostMessage(player, inter_comm.MSG_INTER_PIP_STATUS, (int)PIP_STATUS.PIP_INIT, 0);
            Answer((int)RUN_PIP.NORMAL);
        }
    }

    // The player's requests: the half layout (refused when started on its own), leaving the half
    // layout for the enlarged one, and the end of picture-in-picture.
    void Request(int status)
    {
        if (status == (int)RUN_PIP_STATUS.RUN_HALF_PIP_STATUS)
            Answer(pip ? (int)RUN_PIP.NORMAL : -1);
        else
            Answer(status == (int)RUN_PIP_STATUS.RELEASE_HALF_PIP_STATUS ? (int)RUN_PIP.ENLARGE : (int)RUN_PIP.RELEASE);
    }

    // The map keeps the screen left of the player: 400 pixels beside the half layout, 200
    // beside the enlarged one.
    void Answer(int layout)
    {
        Width = layout == (int)RUN_PIP.NORMAL ? 400 : layout == (int)RUN_PIP.ENLARGE ? 200 : 800;
        PostMessage(FindWindow(null, "FenvaLia"), inter_comm.MSG_INTER_PIP_ANSWER, layout, 0);
    }

    class Navi : MessageWindow
    {
        readonly GiNi gini;

        public Navi(GiNi gini)
        {
            this.gini = gini;
            Text = "GiNi";
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == inter_comm.MSG_INTER_PIP_REQUEST)
                gini.Request((int)m.WParam);
            else if (m.Msg == WM_COPYDATA && Marshal.ReadInt32(m.LParam) == WM_USER_CLOSE)
                gini.Close();
        }
    }

    [STAThread]
    static void Main()
    {
        Application.Run(new GiNi());
    }
}
