namespace FenvaLia
{
    partial class WarningDlg
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pb_bg;
        private System.Windows.Forms.PictureBox pb_contents;
        private System.Windows.Forms.PictureBox pb_ok;
        private System.Windows.Forms.Timer timer1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarningDlg));
            this.pb_bg = new System.Windows.Forms.PictureBox();
            this.pb_contents = new System.Windows.Forms.PictureBox();
            this.pb_ok = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pb_bg
            // 
            this.pb_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_bg.Image")));
            this.pb_bg.Location = new System.Drawing.Point(0, 0);
            this.pb_bg.Name = "pb_bg";
            this.pb_bg.Size = new System.Drawing.Size(800, 480);
            // 
            // pb_contents
            // 
            this.pb_contents.Image = ((System.Drawing.Image)(resources.GetObject("pb_contents.Image")));
            this.pb_contents.Location = new System.Drawing.Point(227, 124);
            this.pb_contents.Name = "pb_contents";
            this.pb_contents.Size = new System.Drawing.Size(345, 179);
            // 
            // pb_ok
            // 
            this.pb_ok.Location = new System.Drawing.Point(362, 342);
            this.pb_ok.Name = "pb_ok";
            this.pb_ok.Size = new System.Drawing.Size(78, 78);
            this.pb_ok.Click += new System.EventHandler(this.menu_Click);
            this.pb_ok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_ok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menuMouseUp);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // WarningDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pb_ok);
            this.Controls.Add(this.pb_contents);
            this.Controls.Add(this.pb_bg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WarningDlg";
            this.Text = "FenvaLiaDlg";
            this.Load += new System.EventHandler(this.WarningDlg_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WarningDlg_Closing);
            this.ResumeLayout(false);
        }
    }
}
