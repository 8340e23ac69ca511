namespace Chic_Main
{
    partial class PopupDlg
    {
        ///// <summary> 
        ///// 필수 디자이너 변수입니다.
        ///// </summary>
        private System.ComponentModel.IContainer components = null;
        

        ///// <summary> 
        ///// 사용 중인 모든 리소스를 정리합니다.
        ///// </summary>
        ///// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///// <summary> 
        ///// 디자이너 지원에 필요한 메서드입니다. 
        ///// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        ///// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupDlg));
            this.pb_popup_no = new System.Windows.Forms.PictureBox();
            this.pb_popup_yes = new System.Windows.Forms.PictureBox();
            this.pb_popup = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pb_popup_no
            // 
            this.pb_popup_no.Location = new System.Drawing.Point(241, 175);
            this.pb_popup_no.Name = "pb_popup_no";
            this.pb_popup_no.Size = new System.Drawing.Size(109, 50);
            this.pb_popup_no.Tag = "upg_popcancel";
            this.pb_popup_no.Click += new System.EventHandler(this.menu_Click);
            this.pb_popup_no.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_popup_no.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_popup_yes
            // 
            this.pb_popup_yes.Location = new System.Drawing.Point(85, 175);
            this.pb_popup_yes.Name = "pb_popup_yes";
            this.pb_popup_yes.Size = new System.Drawing.Size(109, 50);
            this.pb_popup_yes.Tag = "upg_popok";
            this.pb_popup_yes.Click += new System.EventHandler(this.menu_Click);
            this.pb_popup_yes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
            this.pb_popup_yes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
            // 
            // pb_popup
            // 
            this.pb_popup.Image = ((System.Drawing.Image)(resources.GetObject("pb_popup.Image")));
            this.pb_popup.Location = new System.Drawing.Point(0, 0);
            this.pb_popup.Name = "pb_popup";
            this.pb_popup.Size = new System.Drawing.Size(435, 246);
            // 
            // PopupDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(433, 221);
            this.ControlBox = false;
            this.Controls.Add(this.pb_popup_no);
            this.Controls.Add(this.pb_popup_yes);
            this.Controls.Add(this.pb_popup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PopupDlg";
            this.Text = "PopupDlg";
            this.Load += new System.EventHandler(this.PopupDlg_Load);
            this.ResumeLayout(false);

        }


        private System.Windows.Forms.PictureBox pb_popup_no;
        private System.Windows.Forms.PictureBox pb_popup_yes;
        private System.Windows.Forms.PictureBox pb_popup;
    }
}
