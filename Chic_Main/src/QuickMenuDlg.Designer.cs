namespace Chic_Main {
    partial class QuickMenuDlg {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickMenuDlg));
            this.pb_bg = new System.Windows.Forms.PictureBox();
            this.input_check_timer = new System.Windows.Forms.Timer();
            this.pb_home = new System.Windows.Forms.PictureBox();
            this.pb_navi = new System.Windows.Forms.PictureBox();
            this.pb_dmb = new System.Windows.Forms.PictureBox();
            this.pb_music = new System.Windows.Forms.PictureBox();
            this.pb_movie = new System.Windows.Forms.PictureBox();
            this.pb_setting = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pb_bg
            // 
            this.pb_bg.Image = ((System.Drawing.Image)(resources.GetObject("pb_bg.Image")));
            this.pb_bg.Location = new System.Drawing.Point(0, 0);
            this.pb_bg.Name = "pb_bg";
            this.pb_bg.Size = new System.Drawing.Size(90, 427);
            // 
            // input_check_timer
            // 
            this.input_check_timer.Interval = 5000;
            this.input_check_timer.Tick += new System.EventHandler(this.input_check_timer_Tick);
            // 
            // pb_home
            // 
            this.pb_home.Location = new System.Drawing.Point(0, 1);
            this.pb_home.Name = "pb_home";
            this.pb_home.Size = new System.Drawing.Size(89, 70);
            this.pb_home.Tag = "quick_home";
            this.pb_home.Click += new System.EventHandler(this.menu_Click);
            this.pb_home.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_home.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_navi
            // 
            this.pb_navi.Location = new System.Drawing.Point(0, 72);
            this.pb_navi.Name = "pb_navi";
            this.pb_navi.Size = new System.Drawing.Size(89, 70);
            this.pb_navi.Tag = "quick_navi";
            this.pb_navi.Click += new System.EventHandler(this.menu_Click);
            this.pb_navi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_navi.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_dmb
            // 
            this.pb_dmb.Location = new System.Drawing.Point(0, 143);
            this.pb_dmb.Name = "pb_dmb";
            this.pb_dmb.Size = new System.Drawing.Size(89, 70);
            this.pb_dmb.Tag = "quick_dmb";
            this.pb_dmb.Click += new System.EventHandler(this.menu_Click);
            this.pb_dmb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_dmb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_music
            // 
            this.pb_music.Location = new System.Drawing.Point(0, 214);
            this.pb_music.Name = "pb_music";
            this.pb_music.Size = new System.Drawing.Size(89, 70);
            this.pb_music.Tag = "quick_music";
            this.pb_music.Click += new System.EventHandler(this.menu_Click);
            this.pb_music.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_music.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_movie
            // 
            this.pb_movie.Location = new System.Drawing.Point(0, 285);
            this.pb_movie.Name = "pb_movie";
            this.pb_movie.Size = new System.Drawing.Size(89, 70);
            this.pb_movie.Tag = "quick_movie";
            this.pb_movie.Click += new System.EventHandler(this.menu_Click);
            this.pb_movie.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_movie.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_setting
            // 
            this.pb_setting.Location = new System.Drawing.Point(0, 356);
            this.pb_setting.Name = "pb_setting";
            this.pb_setting.Size = new System.Drawing.Size(89, 70);
            this.pb_setting.Tag = "quick_set";
            this.pb_setting.Click += new System.EventHandler(this.menu_Click);
            this.pb_setting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_setting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // QuickMenuDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(88, 402);
            this.ControlBox = false;
            this.Controls.Add(this.pb_setting);
            this.Controls.Add(this.pb_movie);
            this.Controls.Add(this.pb_music);
            this.Controls.Add(this.pb_dmb);
            this.Controls.Add(this.pb_navi);
            this.Controls.Add(this.pb_home);
            this.Controls.Add(this.pb_bg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(-87, 48);
            this.Name = "QuickMenuDlg";
            this.Text = "QuickMenuDlg";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QuickMenuDlg_Load);
            this.GotFocus += new System.EventHandler(this.QuickMenuDlg_GotFocus);
            this.LostFocus += new System.EventHandler(this.QuickMenuDlg_LostFocus);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pb_bg;
        private System.Windows.Forms.PictureBox pb_home;
        private System.Windows.Forms.PictureBox pb_navi;
        private System.Windows.Forms.PictureBox pb_dmb;
        private System.Windows.Forms.PictureBox pb_music;
        private System.Windows.Forms.PictureBox pb_movie;
        private System.Windows.Forms.PictureBox pb_setting;
        public System.Windows.Forms.Timer input_check_timer;
    }
}
