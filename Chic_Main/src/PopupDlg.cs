/*
 * Shows a borderless yes/no dialog that, on yes, deletes the Upgrade folder under a storage path
 * read from the registry when the dialog is built. Both picture buttons share one click handler,
 * which picks the action from each control's Tag. The press and release handlers swap each
 * button's bitmap between "_sel" and "_nor" resources named from the same Tag. Load places the
 * form and sets the starting bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace Chic_Main
{
    public partial class PopupDlg : Form
    {
        Set_MultiDlg multidlg;
        MsgWindow msg;
        string g_destination;
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

        public PopupDlg(Set_MultiDlg multidlg)
        {
            this.msg = new MsgWindow(this);
            this.multidlg = multidlg;
            this.g_destination = ReadStoragePath();

            InitializeComponent();
        }

        // 메모리 저장 경로 읽기
        private string ReadStoragePath()
        {
            string reg_upgrade
                = @"HKEY_LOCAL_MACHINE\System\StorageManager\Profiles\SDMemory";
            object objFolder = Microsoft.Win32.Registry.GetValue(
                                                    reg_upgrade,
                                                    "Folder",
                                                    null);
            // Registry.GetValue returns null when the key or value is absent, and then this line
            // throws, so construction needs that value.
            return objFolder.ToString();
        }

        public void DelFile()
        {
            // A stored folder "X" gives the target "X\Upgrade".
            DirectoryInfo dir_upgrade
                = new DirectoryInfo(g_destination + "\\Upgrade");

            if (dir_upgrade.Exists)
            {
                // 커서 모양 변경
                Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();
                // The true argument removes all files and subfolders too. The dialog closes
                // whether or not the folder existed.
                dir_upgrade.Delete(true);
                 // 커서 모양 복귀
                Cursor.Current = Cursors.Default;
                Cursor.Hide();
            }
            Close();
        }

        private void menu_Click(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;

            // The tags come from the designer. Tags other than these two do nothing.
            switch (pb.Tag.ToString())
            {
                case "upg_popok":
                    this.DelFile();
                    break;
                case "upg_popcancel":
                    Close();
                    break;
            }
        }

        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;

            // The image it replaces goes with it.
            if (pb.Image != null) pb.Image.Dispose();
            // The tag "upg_popok" gives "Chic_Main.Resources.upg_popok_sel.bmp". MouseUp restores
            // the "_nor" variant.
            pb.Image = new Bitmap
            (asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_sel.bmp"));
        }

        private void menu_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;

            // The image it replaces goes with it.
            if (pb.Image != null) pb.Image.Dispose();
            pb.Image = new Bitmap
            (asm.GetManifestResourceStream("Chic_Main.Resources." + pb.Tag.ToString() + "_nor.bmp"));
        }

        private void PopupDlg_Load(object sender, EventArgs e)
        {
            // The form is placed at fixed screen coordinates rather than centred.
            this.Left = 182;
            this.Top = 138;

            pb_popup_yes.Image = new Bitmap(
                                asm.GetManifestResourceStream("Chic_Main.Resources.upg_popok_nor.bmp"));
            pb_popup_no.Image = new Bitmap(
                                asm.GetManifestResourceStream("Chic_Main.Resources.upg_popcancel_nor.bmp"));
        }
    }

}
