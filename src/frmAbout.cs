using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Cybelio.Free.YoutubeDownloader
{
    internal class frmAbout : KryptonForm
    {
        // Methods
        public frmAbout()
        {
            this.InitializeComponent();
            // This replaces the placeholder version text set in InitializeComponent, so it must
            // run after that call.
            this.lblApplicationVersion.Text = "Version: " + Application.ProductVersion;
            // The button is also the form's CancelButton, so pressing Escape closes the dialog as
            // well.
            this.btnClose.Click+=delegate(object sender, EventArgs e)
                                     {
                                         base.Close();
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
            this.kryptonLabel1 = new KryptonLabel();
            this.pictureBox1 = new PictureBox();
            this.kryptonLabel2 = new KryptonLabel();
            this.lblApplicationVersion = new KryptonLabel();
            this.lnkFeedback = new LinkLabel();
            this.btnClose = new KryptonButton();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.kryptonLabel1.Anchor =
                ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.kryptonLabel1.Location = new System.Drawing.Point(12, 119);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(284, 20);
            this.kryptonLabel1.TabIndex = 6;
            this.kryptonLabel1.Values.Text = "© 2014 Cybelio Solutions, All Rights Reserved.";
            this.pictureBox1.Image = Cybelio.Free.YoutubeDownloader.Properties.Resources.LogoWithServicesAndShadow;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(268, 119);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            this.kryptonLabel2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.kryptonLabel2.Location = new System.Drawing.Point(302, 12);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(130, 20);
            this.kryptonLabel2.StateCommon.LongText.TextH = PaletteRelativeAlign.Far;
            this.kryptonLabel2.StateCommon.LongText.TextV = PaletteRelativeAlign.Far;
            this.kryptonLabel2.TabIndex = 8;
            this.kryptonLabel2.Values.Text = "Youtube! Downloader";
            this.lblApplicationVersion.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.lblApplicationVersion.Location = new System.Drawing.Point(362, 38);
            this.lblApplicationVersion.Name = "lblApplicationVersion";
            this.lblApplicationVersion.Size = new System.Drawing.Size(64, 20);
            this.lblApplicationVersion.StateCommon.LongText.TextH = PaletteRelativeAlign.Far;
            this.lblApplicationVersion.StateCommon.LongText.TextV = PaletteRelativeAlign.Far;
            this.lblApplicationVersion.TabIndex = 8;
            this.lblApplicationVersion.Values.Text = "Version: 1";
            this.lnkFeedback.AutoSize = true;
            this.lnkFeedback.Location = new System.Drawing.Point(343, 66);
            this.lnkFeedback.Name = "lnkFeedback";
            this.lnkFeedback.Size = new System.Drawing.Size(83, 13);
            this.lnkFeedback.TabIndex = 9;
            this.lnkFeedback.TabStop = true;
            this.lnkFeedback.Text = "Send Feedback";
            this.btnClose.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(336, 114);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 25);
            this.btnClose.TabIndex = 10;
            this.btnClose.Values.Text = "&Close";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnClose;
            base.ClientSize = new System.Drawing.Size(435, 149);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.lnkFeedback);
            base.Controls.Add(this.lblApplicationVersion);
            base.Controls.Add(this.kryptonLabel2);
            base.Controls.Add(this.kryptonLabel1);
            base.Controls.Add(this.pictureBox1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmAbout";
            base.Padding = new Padding(9);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Cybelio Youtube! Downloader";
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        // Fields
        private KryptonButton btnClose;
        private IContainer components;
        private KryptonLabel kryptonLabel1;
        private KryptonLabel kryptonLabel2;
        private KryptonLabel lblApplicationVersion;
        private LinkLabel lnkFeedback;
        private PictureBox pictureBox1;
    }
}
