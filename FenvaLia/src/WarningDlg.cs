using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace FenvaLia
{
    /// <summary>
    /// 경고메시지를 표시하고 영화 프로그램을 실행한다.
    /// </summary>
    /// <history>
    ///2007.03.07 Ver 0.9.0 작성
    /// </history>
    public partial class WarningDlg : Form
    {
        private MsgWindow msg;
        public SettingInfo g_setinfo;
        private System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
        private int g_cuation;

        public WarningDlg()
        {
            msg = new MsgWindow(this);
            g_setinfo = new SettingInfo();   
            InitializeComponent();
        }

        /// <summary>
        /// Load Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void WarningDlg_Load(object sender, EventArgs e)
        {
            // The designer gives OK no image, so the normal image is set here.
            pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.moviecaution_ok_nor.bmp"));
            CheckHistory();
            if (g_cuation == 1)
            {
                // The designer sets the interval to 2000 ms, so a caution seen before opens the
                // player after two seconds.
                timer1.Enabled = true;
            }
        }
        /// <summary>
        /// 경고메시지 처리여부를 확인한다.
        /// </summary>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void CheckHistory()
        {
            // Only a stored value of exactly 1 counts as seen; any other value leaves the caution
            // up until OK is pressed.
            g_cuation = g_setinfo.g_setting_info.StartCaution_Movie;
        }

        /// <summary>
        /// OK key Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void menu_Click(object sender, EventArgs e)
        {
            GoRun();
        }
        private void SaveCautionInfo()
        {
            g_setinfo.g_setting_info.StartCaution_Movie = 1;
        }

        /// <summary>
        /// OK key MouseDown 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressed image while held; MouseUp restores the normal one. The image each replaces
            // goes with it.
            if (pb_ok.Image != null) pb_ok.Image.Dispose();
            pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.moviecaution_ok_sel.bmp"));
        }
        /// <summary>
        /// OK key MouseUp 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void menuMouseUp(object sender, MouseEventArgs e)
        {
            if (pb_ok.Image != null) pb_ok.Image.Dispose();
            pb_ok.Image = new Bitmap(asm.GetManifestResourceStream("FenvaLia.Resources.moviecaution_ok_nor.bmp"));
        }
        /// <summary>
        /// Dialog Closing시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        private void WarningDlg_Closing(object sender, CancelEventArgs e)
        {
            msg.Dispose();
        }
        #region run logic
        /// <summary>
        /// 영화 프로그램을 실행시킨다.
        /// </summary>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        public void GoRun()
        {
            // Stop the timer first so that a tick cannot call GoRun again after an OK press.
            timer1.Enabled = false;
            SaveCautionInfo();
            // The player receives this form, so the dialog is hidden rather than closed.
            FenvaLia player = new FenvaLia(this);
            player.StartPosition = FormStartPosition.Manual;
            player.Show();
            msg.Dispose();
            this.Text = "WarnlingDlg";
            this.Hide();
        }
        /// <summary>
        /// 경고메시지 프로그램을 종료시킨다.
        /// </summary>
        /// <history>
        ///2007.03.07 Ver 0.9.0 작성
        /// </history>
        public void Exit()
        {
            // Closing also disposes msg.
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disable OK so that a tap cannot start a second player after the automatic start.
            pb_ok.Enabled = false;
            timer1.Enabled = false;
            GoRun();
        }
        #endregion
    }
}
