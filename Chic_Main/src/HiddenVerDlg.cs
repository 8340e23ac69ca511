/*
 * Lists every executable under the device's flash storage folder, each with its small system icon
 * and file version, in a borderless topmost dialog. On load, the folder path is read from the NAND
 * storage profile in the registry. The folder tree is then walked depth-first, with each folder's
 * files added before its subfolders are entered. Each ".exe" file becomes a row whose version text
 * comes from the file's version resource through coredll calls. The dialog closes as soon as the
 * list loses focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Chic_Main
{
	public class HiddenVerDlg : System.Windows.Forms.Form
	{
		private string g_Flashpath;
		private List<string> g_app_list = new List<string>();
		private IntPtr hwnd;
		/// <summary>
		/// Shared by every row: File_check stores indexes into this list, and the list shows them
		/// once the load handler has attached it to listView1.
		/// </summary>
		private SysImageList sysilsSmall = new SysImageList(SysImageListSize.smallIcons);
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		[System.Runtime.InteropServices.DllImport("coredll", SetLastError = true)]
		private static extern uint GetFileVersionInfoSize(string filename, out uint handle);
		[System.Runtime.InteropServices.DllImport("coredll", SetLastError = true)]
		private static extern bool GetFileVersionInfo(string filename, uint handle, uint len, System.IntPtr buffer);
		[System.Runtime.InteropServices.DllImport("coredll", SetLastError = true)]
		private static extern bool VerQueryValue(IntPtr buffer, string subblock, out IntPtr blockbuffer, out Int32 len);

		public HiddenVerDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Returns "major.minor.release.build" from the root fixed version block, or null when
		/// either version call fails; the unmanaged buffer is freed on both paths.
		/// </summary>
		private string GetVerInfo(string path)
		{
			string fileVersionString = null;
			uint handle, verInfoSize;
			verInfoSize = GetFileVersionInfoSize(path, out handle);
			System.IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)verInfoSize);
			bool success = GetFileVersionInfo(path, handle, verInfoSize, buffer);
			if (success)
			{
				int len;
				System.IntPtr blockbuffer;
				uint mjrVer = 0, mnrVer = 0, relVer = 0, bldVer = 0;

				success = VerQueryValue(buffer, @"\", out blockbuffer, out len);
				if (success)
				{
					uint dwHigh = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(blockbuffer, 8);
					uint dwLow = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(blockbuffer, 12);
					mjrVer = (dwHigh & 0xffff0000) >> 16;
					mnrVer = (dwHigh & 0x0000ffff);
					relVer = (dwLow & 0xffff0000) >> 16;
					bldVer = (dwLow & 0x0000ffff);

					fileVersionString = mjrVer.ToString() + "." + mnrVer.ToString() + "." + relVer.ToString() + "." + bldVer.ToString();
				}
			}

			System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
			return fileVersionString;
		}

		private void File_check(System.IO.FileInfo fin)
		{
			// The comparison is exact and case-sensitive, so a file whose extension is ".EXE" is
			// not listed.
			if (fin.Extension == ".exe")
			{
				System.Windows.Forms.ListViewItem li = new System.Windows.Forms.ListViewItem(fin.Name);
				li.ImageIndex = sysilsSmall.IconIndex(fin.FullName.Trim(),true);
				li.SubItems.Add(this.GetVerInfo(fin.FullName));
				listView1.Items.Add(li);
			}
		}

		private void Folder_check(System.IO.DirectoryInfo dri)
		{
			System.IO.DirectoryInfo[] dis = dri.GetDirectories();
			// Files of this folder are added before any subfolder is visited, so rows appear in
			// pre-order, in the order the file system returns them.
			System.IO.FileInfo[] fia = dri.GetFiles();

			if (fia.Length > 0)
			{
				foreach (System.IO.FileInfo fin in fia)
				{
					File_check(fin);
				}
			}

			if (dis.Length > 0)
			{
				foreach (System.IO.DirectoryInfo di in dis)
				{
					Folder_check(di);
				}
			}
		}

		private void GetFlashPath()
		{

			string Profile_NAND = "HKEY_LOCAL_MACHINE\\System\\StorageManager\\Profiles\\NAND";
			object value = Microsoft.Win32.Registry.GetValue(Profile_NAND, "Folder", null);
			// Null when the key or the Folder value is missing; the load handler then skips the
			// walk and the list stays empty.
			g_Flashpath = value == null ? null : value.ToString();
		}

		private void HiddenVerDlg_Load(object sender, EventArgs e)
		{
			this.GetFlashPath();
			// Reading Handle creates the native list control, so the system image list can be
			// attached to it before any row is added.
			hwnd = listView1.Handle;
			SysImageListHelper.SetListViewImageList(hwnd, listView1, sysilsSmall, false);
			System.IO.DirectoryInfo di = g_Flashpath == null ? null : new System.IO.DirectoryInfo(g_Flashpath);
			// If the device names no flash folder, or the folder is missing, the list stays empty.
			if (di != null && di.Exists)
			{
				// Same steps as Folder_check, applied to the root after the existence check.
				System.IO.DirectoryInfo[] dis = di.GetDirectories();
				System.IO.FileInfo[] fia = di.GetFiles();

				if (fia.Length > 0)
				{
					foreach (System.IO.FileInfo fin in fia)
					{
						File_check(fin);
					}
				}
				if (dis.Length > 0)
				{
					foreach (System.IO.DirectoryInfo d2i in dis)
					{
						Folder_check(d2i);
					}
				}
			}
		}


		private void listView1_LostFocus(object sender, EventArgs e)
		{
			// Closing takes the focus from the list too, which must not close the dialog twice.
			if (!this.Disposing)
				this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// False when called from a finalizer, in which case the designer components are left
			// alone.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{       
         this.listView1 = new System.Windows.Forms.ListView();
         this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
         this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
         this.SuspendLayout();
         // 
         // listView1
         // 
         this.listView1.Columns.Add(this.columnHeader1);
         this.listView1.Columns.Add(this.columnHeader2);
         this.listView1.FullRowSelect = true;
         this.listView1.Location = new System.Drawing.Point(0, 0);
         this.listView1.Name = "listView1";
         this.listView1.Size = new System.Drawing.Size(344, 432);
         this.listView1.TabIndex = 1;
         this.listView1.View = System.Windows.Forms.View.Details;
         this.listView1.LostFocus += new System.EventHandler(this.listView1_LostFocus);
         // 
         // columnHeader1
         // 
         this.columnHeader1.Text = "Name";
         this.columnHeader1.Width = 222;
         // 
         // columnHeader2
         // 
         this.columnHeader2.Text = "Version";
         this.columnHeader2.Width = 94;
         // 
         // HiddenVerDlg
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size(342, 432);
         this.ControlBox = false;
         this.Controls.Add(this.listView1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Location = new System.Drawing.Point(453, 48);
         this.Name = "HiddenVerDlg";
         this.Text = "HiddenVerDlg";
         this.TopMost = true;
         this.Load += new System.EventHandler(this.HiddenVerDlg_Load);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
