/*
 * A borderless form shows one image button and swaps its bitmap between two embedded resources
 * while it is pressed and released. A click finds a window by its title and sends it a message
 * with wParam 0. Closing sends the same message with wParam 1 and clears the owner's device_menu
 * field.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing;

namespace Chic_Main
{
    public class MenuDlg : Form
    {
        private const int WM_USER = 0x0400;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pb_menu;
        /// <summary>
        /// Owner form, kept so that closing can clear its device_menu field.
        /// </summary>
        private Chic_Main main;

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        [DllImport("coredll.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        public static extern Int32 SendMessage(IntPtr hwnd,uint msg,uint wParam,uint lParam);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pb_menu = new PictureBox();
            this.SuspendLayout();
            // 
            // pb_menu
            // 
            this.pb_menu.Location = new Point(0, 0);
            this.pb_menu.Name = "pb_menu";
            this.pb_menu.Size = new Size(66, 47);
            this.pb_menu.Tag = "menu_btn";
            this.pb_menu.Click += new EventHandler(this.menu_Click);
            this.pb_menu.MouseDown += new MouseEventHandler(this.menu_MouseDown);
            this.pb_menu.MouseUp += new MouseEventHandler(this.menu_MouseUp);
            // 
            // MenuDlg
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(64, 22);
            this.ControlBox = false;
            this.Controls.Add(this.pb_menu);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Location = new Point(73, 1);
            this.Name = "MenuDlg";
            this.Text = "MenuDlg";
            this.Load += new EventHandler(this.MenuDlg_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MenuDlg_Closing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the embedded bitmap streams by their full manifest names.
        /// </summary>
        Assembly asm = Assembly.GetExecutingAssembly();

        public MenuDlg(Chic_Main main)
        {
            this.main = main;
            InitializeComponent();
        }

        private void MenuDlg_Load(object sender, EventArgs e)
        {
            pb_menu.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.menu_btn_nor.bmp"));
        }

        private void menu_Click(object sender, EventArgs e)
        {
            // FindWindow returns IntPtr.Zero when no window has that title, so a click then does
            // nothing.
            IntPtr hwnd = MenuDlg.FindWindow(null, "Chic_Main_MsgWindow");
            if (hwnd != IntPtr.Zero)
            {
                // SendMessage waits until the target window has handled the message before the
                // click handler returns.
                MenuDlg.SendMessage(hwnd, inter_comm.MSG_INTER_SETTING_QUICKRECALL, 0, 0);
            }
        }

        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            // Each press and release decodes a new Bitmap from the embedded resource; the one it
            // replaces goes with it.
            if (pb_menu.Image != null) pb_menu.Image.Dispose();
            pb_menu.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.menu_btn_sel.bmp"));
        }

        private void menu_MouseUp(object sender, MouseEventArgs e)
        {
            if (pb_menu.Image != null) pb_menu.Image.Dispose();
            pb_menu.Image = new Bitmap(asm.GetManifestResourceStream("Chic_Main.Resources.menu_btn_nor.bmp"));
        }

        private void MenuDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IntPtr hwnd = FindWindow(null, "Chic_Main_MsgWindow");
            if (hwnd != IntPtr.Zero)
            {
                // The same message as a click, but wParam is 1 instead of 0, so the receiver can
                // tell a close from a click.
                SendMessage(hwnd, inter_comm.MSG_INTER_SETTING_QUICKRECALL, 1, 0);
            }
            // Drops the owner's reference to this form as it closes.
            main.device_menu = null;
        }
    }
}
