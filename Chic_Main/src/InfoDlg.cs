/*
 * Shows a borderless, topmost notice centred on the primary screen, with a bitmap background and
 * white text, and closes it after a timed delay. The integer option given at construction sets
 * three things: the background in Load, the text, its position and the delay in the paint handler,
 * and the action on the timer tick. That action can be a HAL reboot through KernelIoControl or
 * bringing the main window forward. Option 0, which the handle constructor leaves in place, takes
 * its text from the path string instead and may post WM_CLOSE to the given window. Some paint
 * branches also message other windows: a WM_COPYDATA kill request, a broadcast Escape key, or a
 * camera-out message.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;


namespace Chic_Main
{
  public class InfoDlg : System.Windows.Forms.Form
  {
    #region dllimport
    [DllImport("coredll.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("coredll.dll")]
    static extern bool SetForegroundWindow(IntPtr hWnd);
    [DllImport("coredll.dll")]
    public static extern int PostMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);
    [DllImport("coredll.dll")]
    static extern int SendMessage(IntPtr handle, [MarshalAs(UnmanagedType.U4)] uint Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    const int WM_KEYDOWN = 0x0100;
    const int VK_ESCAPE = 0x1B;
    const uint WM_CLOSE = 0x0010;
    public const uint FILE_DEVICE_HAL = 0x00000101;
    public const uint METHOD_BUFFERED = 0;
    public const uint FILE_ANY_ACCESS = 0;

    [DllImport("Coredll.dll")]
    public static extern uint KernelIoControl(uint dwIoControlCode, IntPtr lpInBuf, uint nInBufSize, IntPtr lpOutBuf, uint nOutBufSize, ref uint lpBytesReturned);
    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pb_bg;
    private System.Windows.Forms.Timer timer1;

    /// <summary>
    /// Both background bitmaps are read as manifest resources from this assembly.
    /// </summary>
    Assembly asm = Assembly.GetExecutingAssembly();

    /// <summary>
    /// 0xFFFF is the broadcast handle, so a message posted to it reaches every top-level window.
    /// </summary>
    IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

    const int WM_USER = 0x0400;
    const int WM_COPYDATA = 74;
    /// <summary>
    /// WM_USER + 11 is 0x40B, and it travels as the dwData of the WM_COPYDATA request.
    /// </summary>
    const int WM_USER_CLOSE = WM_USER + 11;
    const uint WM_CAM_OUT = inter_comm.MSG_INTER_CAM_OUT;
    const int MSG_KILL = 2;
    /// <summary>
    /// Only the handle constructor sets this; it receives WM_CLOSE when the default text branch
    /// paints.
    /// </summary>
    IntPtr g_ptr;
    /// <summary>
    /// Zero unless the option constructor sets it, and zero selects the path-driven default branch
    /// in the paint handler.
    /// </summary>
    int g_opt = 0;
    string g_path;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      // The background that Load gave the notice goes with it.
      if (disposing && pb_bg.Image != null)
      {
        pb_bg.Image.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pb_bg = new System.Windows.Forms.PictureBox();
      this.timer1 = new System.Windows.Forms.Timer();
      this.SuspendLayout();
      // 
      // pb_bg
      // 
      this.pb_bg.Location = new System.Drawing.Point(0, 0);
      this.pb_bg.Name = "pb_bg";
      this.pb_bg.Size = new System.Drawing.Size(390, 187);
      this.pb_bg.Paint += new System.Windows.Forms.PaintEventHandler(this.pb_bg_Paint);
      // 
      // timer1
      // 
      this.timer1.Interval = 3000;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // InfoDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(388, 162);
      this.ControlBox = false;
      this.Controls.Add(this.pb_bg);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "InfoDlg";
      this.Text = "InfoDlg";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.InfoDlg_Load);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Leaves g_opt at 0, so this notice always takes the default branch and its text depends on
    /// path.
    /// </summary>
    public InfoDlg(IntPtr ptr, string path)
    {
      g_ptr = ptr;
      g_path = path;
      InitializeComponent();
    }

    /// <summary>
    /// Leaves g_ptr at IntPtr.Zero, so the default branch posts no WM_CLOSE from a notice built
    /// this way.
    /// </summary>
    public InfoDlg(int opt, string path)
    {
      g_opt = opt;
      g_path = path;
      InitializeComponent();
    }

    private void InfoDlg_Load(object sender, EventArgs e)
    {
      // Centres on the primary screen: a form 388 wide on a 480-wide screen gets Left 240 - 194 =
      // 46.
      this.Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2) - (this.Width / 2);
      this.Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2) - (this.Height / 2);

      // Options 1 to 5 share one background and every other option uses the second; Dispose frees
      // whichever bitmap is set here.
      switch (g_opt)
      {
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
          pb_bg.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.modecabg.bmp"));
          break;
        default:
          pb_bg.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.modebg.bmp"));
          break;
      }
      // Starts the countdown at the designer's 3000 ms; the paint handler may change the interval
      // for some options.
      timer1.Enabled = true;
    }

    /// <summary>
    /// Packs the fields the Windows CE way: the HAL device 0x101 with function 15 and zero method
    /// and access gives (0x101 &lt;&lt; 16) | (15 &lt;&lt; 2) = 0x0101003C.
    /// </summary>
    public uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
    {
      return (DeviceType << 16) | (Access << 14) | (Function << 2) | Method;
    }

    /// <summary>
    /// Asks the kernel to reboot with no input or output buffer; every caller here ignores the
    /// returned value.
    /// </summary>
    uint Reboot()
    {
      uint BytesReturned = 0;
      uint IOCTL_HAL_REBOOT = CTL_CODE(FILE_DEVICE_HAL, 15, METHOD_BUFFERED, FILE_ANY_ACCESS);

      return KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, IntPtr.Zero, 0, ref BytesReturned);
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      // Stopped first so the action below runs once. The form is then closed, which disposes a
      // notice that was shown and ends one shown as a dialog.
      timer1.Enabled = false;

      // Options 1, 3 and 12 reboot, option 2 raises the main window, and every other option only
      // closes the notice.
      switch (g_opt)
      {
        case 1: //조건부 강제종료
          Reboot();
          break;
        case 2:
          // Looked up by window title; if no window has it, nothing is raised.
          IntPtr hWnd = FindWindow(null, "Chic_Main");
          if (hWnd != IntPtr.Zero)
          {
            SetForegroundWindow(hWnd);
          }
          break;
        case 3: //강제종료
          Reboot();
          break;
        case 12:
          Reboot();
          break;
      }

      this.Close();
    }

    /// <summary>
    /// Only the low byte of lpData is sent: the 4-byte buffer holds it in byte 0 and zeros after.
    /// For example, MSG_KILL gives 02 00 00 00 under dwData 0x40B. Convert.ToByte throws
    /// OverflowException outside 0 to 255. Marshal.Copy writes 4 bytes into the cbData-byte block,
    /// so callers pass 4.
    /// </summary>
    internal static void SendMsg2GiNi(IntPtr hWndDest, int dwData, int cbData, int lpData)
    {
      COPYDATASTRUCT CopyData;
      CopyData.dwData = dwData;
      CopyData.cbData = cbData;
      byte[] strTemp = new byte[4];
      strTemp[0] = Convert.ToByte(lpData);
      CopyData.lpData = Marshal.AllocCoTaskMem(CopyData.cbData);      //메모리 할당

      Marshal.Copy(strTemp, 0, CopyData.lpData, strTemp.Length);

      // Sent, not posted: the receiver reads the buffer before it is freed below.
      SendMessage(hWndDest, WM_COPYDATA, IntPtr.Zero, ref CopyData);
      Marshal.FreeCoTaskMem(CopyData.lpData); //메모리 해제
    }

    private void MsgCAMOut()
    {
      //부팅디스크에서 사용하는 메시지 윈도우 클래스를 찾는다
      // Found by window title. If no such window exists, nothing is posted.
      IntPtr hwnd = FindWindow(null, "Chic_Main_MsgWindow");
      if (hwnd != IntPtr.Zero)
      {
        // /화면 이동
        PostMessage(hwnd, WM_CAM_OUT, 0, 0);
      }
    }

    /// <summary>
    /// Chooses the text, its origin and font height from g_opt, and for some options the timer
    /// delay. The messages to other windows are sent each time this handler runs, not once per
    /// notice.
    /// </summary>
    private void pb_bg_Paint(object sender, PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      string contents = null;
      // Used as the LogFont height; the default branch raises it to 24 and the rear-camera cases
      // set their own.
      int content_ht = 22;
      int content_x = 0;
      int content_y = 0;
      IntPtr ptr = IntPtr.Zero;

      switch (g_opt)
      {
        case 1://조건부 강제종료
          // Looked up by title and passed straight on, so the kill request goes to whatever handle
          // FindWindow returns.
          ptr = FindWindow(null, "GiNi");
          SendMsg2GiNi(ptr, WM_USER_CLOSE, 4, MSG_KILL);

          contents = "네비게이션 프로그램 실행중에 SD카드가\r\n빠졌습니다. 모든 프로그램을 종료하고,\r\n안전을 위해 3초 후에 시스템을\r\n재부팅 합니다.";
          content_x = 25;
          content_y = 75;
          break;
        case 2:
          contents = "시스템 초기화를 완료했습니다.\r\n메인 화면으로 이동합니다.";
          content_x = 55;
          content_y = 85;
          break;
        case 3:
          //TRIP한테 종료하라는 key값을 전달
          PostMessage(HWND_BROADCAST, WM_KEYDOWN, VK_ESCAPE, (uint)(int)this.Handle);

          contents = "TRIP 프로그램 실행중에 SD카드가\r\n빠졌습니다. 모든 프로그램을 종료하고,\r\n안전을 위해 3초 후에 시스템을\r\n재부팅 합니다.";
          content_x = 25;
          content_y = 75;
          break;
        case 4:
          contents = "트립 모듈을 연결한 후 사용하세요.\r\n장착과 관련된 내용은 구입처에 문의 \r\n하시기 바랍니다.";
          content_x = 30;
          content_y = 85;
          break;
        case 5:
          contents = "실행하려는 프로그램 파일 또는 관련 구성요소를 찾을 수 없습니다.\r\nSD 카드가 꼽혀있는지, 실행하려는 파일 \r\n경로와 이름이 정확한지 확인 해 주시기 바랍니다.";
          content_x = 10;
          content_y = 45;
          break;
        case 6:
          contents = "업그레이드 중 에러가 발생했습니다.\r\nSD 카드가 빠졌거나, SD 카드를 읽을\r\n수 없거나, 파일을 복사할 수 없습니다.";
          content_x = 20;
          content_y = 55;
          break;
        case 7:
          contents = "펌웨어 업그레이드를 실패했습니다.";
          content_x = 55;
          content_y = 85;
          break;
        case 8:
          contents = "정상적이지 않은 OS 파일입니다.";
          content_x = 55;
          content_y = 85;
          break;
        case 9:
          contents = "OS 업그레이를 실패했습니다.";
          content_x = 55;
          content_y = 85;
          break;
        case 10:
          contents = "업그레이드 중 SD카드가 빠졌습니다.\r\n정상적인 사용을 위해서 업그레이드를\r\n다시 해 주시기 바랍니다.";
          content_x = 20;
          content_y = 55;
          break;
        case 11:
          contents = "고객님 차량에 장착된 트립은 정품 트립이 아닙니다. 비 정품 트립모듈 제품을 사용하시면 AS 및 차량에 문제가 생길 수 있으니 장착점에 문의하십시오.";
          // This longer single-line text stays up 15 seconds before the tick closes it.
          timer1.Interval = 15000;
          content_x = 10;
          content_y = 45;
          break;
        case 12:
          contents = "시스템 데이터 파일에 문제가 발생해서\r\n초기화 후 3초 후에 재부팅합니다.";
          // Four seconds here; option 12 then reboots on the tick.
          timer1.Interval = 4000;
          content_x = 30;
          content_y = 85;
          break;
        default:
          // Nonzero only for a notice built with the handle constructor.
          if (g_ptr != IntPtr.Zero)
          {
            PostMessage(g_ptr, WM_CLOSE, 0, 0);
          }
          content_ht = 24;
          content_x = 55;
          content_y = 65;

          //ACC off dmb는
          switch (g_path)
          {
            case "mp3off_dmbon":
              contents = "MUSIC 프로그램을 종료하고\r\nDMB 프로그램을 실행합니다.";
              break;
            case "movieoff_dmbon":
              contents = "MOVIE 프로그램을 종료하고\r\nDMB 프로그램을 실행합니다.";
              break;
            case "auxoff_dmbon":
              // Leaving external input also posts WM_CAM_OUT to the main message window.
              MsgCAMOut();
              contents = "외부입력 프로그램을 종료하고\r\nDMB 프로그램을 실행합니다.";
              break;
            case "singoff_dmbon":
              contents = "노래방 프로그램을 종료하고\r\nDMB 프로그램을 실행합니다.";
              break;

            //ACC off music은
            case "dmboff_mp3on":
              contents = "DMB 프로그램을 종료하고\r\nMUSIC 프로그램을 실행합니다.";
              break;
            case "movieoff_mp3on":
              contents = "MOVIE 프로그램을 종료하고\r\nMUSIC 프로그램을 실행합니다.";
              break;
            case "auxoff_mp3on":
              MsgCAMOut();
              contents = "외부입력 프로그램을 종료하고\r\nMUSIC 프로그램을 실행합니다.";
              break;
            case "singoff_mp3on":
              contents = "노래방 프로그램을 종료하고\r\nMUSIC 프로그램을 실행합니다.";
              break;

            //ACC off movie은
            case "dmboff_movieon":
              contents = "DMB 프로그램을 종료하고\r\nMOVIE 프로그램을 실행합니다.";
              break;
            case "mp3off_movieon":
              contents = "MUSIC 프로그램을 종료하고\r\nMOVIE 프로그램을 실행합니다.";
              break;
            case "auxoff_movieon":
              MsgCAMOut();
              contents = "외부입력 프로그램을 종료하고\r\nMOVIE 프로그램을 실행합니다.";
              break;
            case "singoff_movieon":
              contents = "노래방 프로그램을 종료하고\r\nMOVIE 프로그램을 실행합니다.";
              break;

            //ACC off sing은
            case "dmboff_singon":
              contents = "DMB 프로그램을 종료하고\r\n노래방 프로그램을 실행합니다.";
              break;
            case "mp3off_singon":
              contents = "MUSIC 프로그램을 종료하고\r\n노래방 프로그램을 실행합니다.";
              break;
            case "auxoff_singon":
              MsgCAMOut();
              contents = "외부입력 프로그램을 종료하고\r\n노래방 프로그램을 실행합니다.";
              break;
            case "movieoff_singon":
              contents = "MOVIE 프로그램을 종료하고\r\n노래방 프로그램을 실행합니다.";
              break;

            case "dmboff_auxon":
              contents = "DMB 프로그램을 종료하고\r\n외부입력 프로그램을 실행합니다.";
              break;
            case "mp3off_auxon":
              contents = "MUSIC 프로그램을 종료하고\r\n외부입력 프로그램을 실행합니다.";
              break;
            case "movieoff_auxon":
              contents = "MOVIE 프로그램을 종료하고\r\n외부입력 프로그램을 실행합니다.";
              break;
            case "singoff_auxon":
              contents = "노래방 프로그램을 종료하고\r\n외부입력 프로그램을 실행합니다.";
              break;

            case "dmboff_rearon":
              // The rear-camera switches close after one second and use a smaller font so the
              // longer line fits.
              timer1.Interval = 1000;
              content_ht = 22;
              content_x = 35;
              contents = "안전을 위해 DMB 프로그램을 종료하고\r\n후방 카메라 프로그램을 실행합니다.";
              break;
            case "movieoff_rearon":
              timer1.Interval = 1000;
              content_ht = 21;
              content_x = 35;
              contents = "안전을 위해 MOVIE 프로그램을 종료하고\r\n후방 카메라 프로그램을 실행합니다.";
              break;

            default:
              break;
          }
          break;
      }

      // The font is built as a LogFont so it can be antialiased and extra bold, then turned into a
      // Font for drawing.
      LogFont contentFont = new LogFont();
      contentFont.FaceName = "Arial";
      contentFont.ClipPrecision = LogFontClipPrecision.Stroke;
      contentFont.Weight = LogFontWeight.ExtraBold;
      contentFont.Height = content_ht;
      contentFont.Quality = LogFontQuality.AntiAliased;

      Rectangle rcDraw = new Rectangle();
      rcDraw.X = content_x;
      rcDraw.Y = content_y;
      // The text box runs from the chosen origin to the picture box's edges: for 390 by 187 and
      // origin (25, 75) it is 365 by 112.
      rcDraw.Width = pb_bg.Width - content_x;
      rcDraw.Height = pb_bg.Height - content_y;

      StringFormat cf = new StringFormat();
      cf.Alignment = StringAlignment.Near;

      // The font and brush are freed when drawing ends, and the format is freed just after.
      using (Font font = contentFont.ToFont())
      using (SolidBrush brush = new SolidBrush(Color.White))
        g.DrawString(contents, font, brush, rcDraw, cf);
      cf.Dispose();
    }

  }
}
