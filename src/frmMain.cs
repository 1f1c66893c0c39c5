using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Cybelio.Free.YoutubeDownloader
{
    internal class frmMain : KryptonForm
    {
        // Methods
        public frmMain()
        {
            this.InitializeComponent();
            this.btnAbout.Click+=delegate(object sender, EventArgs e)
                                     {
                                         using (frmAbout about = new frmAbout())
                                         {
                                             about.ShowDialog(this);
                                         }
                                     };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnAbout = new KryptonButton();
            this.pnlDownloads = new FlowLayoutPanel();
            base.SuspendLayout();
            this.btnAbout.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnAbout.Location = new System.Drawing.Point(0x17e, 12);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(90, 0x19);
            this.btnAbout.TabIndex = 0;
            this.btnAbout.Values.Text = "&About";
            this.pnlDownloads.Anchor =
                (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.pnlDownloads.AutoScroll = true;
            this.pnlDownloads.BorderStyle = BorderStyle.FixedSingle;
            this.pnlDownloads.FlowDirection = FlowDirection.TopDown;
            this.pnlDownloads.Location = new System.Drawing.Point(12, 0x2b);
            this.pnlDownloads.Name = "pnlDownloads";
            this.pnlDownloads.Size = new System.Drawing.Size(0x1d8, 0x14d);
            this.pnlDownloads.TabIndex = 1;
            this.pnlDownloads.WrapContents = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x1f0, 0x184);
            base.Controls.Add(this.pnlDownloads);
            base.Controls.Add(this.btnAbout);
            base.Name = "frmMain";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cybelio Youtube! Downloader";
            base.ResumeLayout(false);
        }

        // Fields
        private KryptonButton btnAbout;
        private IContainer components;
        internal FlowLayoutPanel pnlDownloads;
    }
}
