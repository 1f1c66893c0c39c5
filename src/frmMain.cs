/*
 * Main window of the downloader. Get Video takes the v parameter from the typed link, and GetVideo
 * fetches the video's info as a query string, shows the title and fills cmbQuality and streams
 * side by side, one entry each per stream of a known type. Download then passes a new
 * DownloadProgress row in pnlDownloads the selected stream's URL and extension, the folder text,
 * the stored videoId, the title and the quality text. Download reads the state GetVideo left, so a
 * lookup must come first; until one succeeds the quality list is empty and Download does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Cybelio.Free.YoutubeDownloader.UserControls;

namespace Cybelio.Free.YoutubeDownloader
{
    internal class frmMain : KryptonForm
    {
        // Methods
        public frmMain()
        {
            this.InitializeComponent();
            // ShowDialog(this) makes this form the dialog's owner and blocks until the dialog
            // closes; the using then disposes it.
            this.btnAbout.Click+=delegate(object sender, EventArgs e)
                                     {
                                         using (frmAbout about = new frmAbout())
                                         {
                                             about.ShowDialog(this);
                                         }
                                     };
            this.btnGetVideo.Click+=delegate(object sender, EventArgs e)
                                        {
                                            // The video id is the link's v parameter, as in
                                            // http://www.youtube.com/watch?v=ID.
                                            string link = this.txtURL.Text.Trim();
                                            string videoId = link.Contains("?")
                                                                 ? HttpUtility.ParseQueryString(link.Substring(link.IndexOf('?') + 1))["v"]
                                                                 : null;
                                            if (string.IsNullOrEmpty(videoId))
                                            {
                                                MessageBox.Show("Please enter the link of a YouTube video, such as http://www.youtube.com/watch?v=...",
                                                                "Get Video", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                return;
                                            }
                                            this.GetVideo(videoId);
                                        };
            this.btnDownload.Click+=delegate(object sender, EventArgs e)
                                        {
                                            if (this.cmbQuality.SelectedIndex < 0)
                                            {
                                                return;
                                            }
                                            // streams and cmbQuality's items are filled in the
                                            // same step, so one index gives the stream's URL
                                            // (element 0) and its file extension (element 1).
                                            string[] stream = this.streams[this.cmbQuality.SelectedIndex];
                                            this.pnlDownloads.Controls.Add(new DownloadProgress(stream[0], this.txtFolder.Text, this.videoId,
                                                                                                this.lblVideoTitle.Text, this.cmbQuality.Text, stream[1]));
                                        };
        }

        /// <summary>
        /// Asks YouTube for the video's title and streams, and lists each stream of a known type as
        /// its quality and file type; a video YouTube refuses shows YouTube's reason.
        /// </summary>
        private void GetVideo(string videoId)
        {
            // Cleared before the request, so a failed or refused lookup leaves no quality
            // selectable and Download returns at once.
            this.lblVideoTitle.Text = string.Empty;
            this.cmbQuality.Items.Clear();
            this.streams.Clear();
            NameValueCollection info;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    // The reply is itself a URL-encoded query string; parsing it decodes each
                    // value, such as the title.
                    info = HttpUtility.ParseQueryString(
                        webClient.DownloadString("http://www.youtube.com/get_video_info?video_id=" + HttpUtility.UrlEncode(videoId)));
                }
            }
            catch (WebException exception)
            {
                MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // A refused video answers status=fail with a reason, which is shown in place of a
            // list.
            if (info["status"] == "fail")
            {
                MessageBox.Show(info["reason"], "Video Not Available", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Stored only once the lookup succeeds, for the rows the Download button creates.
            this.videoId = videoId;
            this.lblVideoTitle.Text = info["title"];
            // The map is a comma-separated list of streams, and each stream is again a query
            // string with url, quality and type.
            foreach (string format in info["url_encoded_fmt_stream_map"].Split(','))
            {
                NameValueCollection stream = HttpUtility.ParseQueryString(format);
                string extension;
                // The type reads like: video/mp4; codecs="avc1.42001E, mp4a.40.2"
                if (stream["type"] != null && extensions.TryGetValue(stream["type"].Split(';')[0].Trim(), out extension))
                {
                    // Both lists grow together, which keeps their indexes aligned. Substring(1)
                    // drops the dot, so quality "medium" with ".mp4" shows as "medium (mp4)".
                    this.streams.Add(new string[] { stream["url"], extension });
                    this.cmbQuality.Items.Add(stream["quality"] + " (" + extension.Substring(1) + ")");
                }
            }
            if (this.cmbQuality.Items.Count > 0)
            {
                // Preselects the first stream so Download works without a choice; with no known
                // stream the index stays -1.
                this.cmbQuality.SelectedIndex = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls; AcceptButton makes Enter run Get Video.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLink = new KryptonLabel();
            this.txtURL = new TextBox();
            this.btnGetVideo = new KryptonButton();
            this.lblVideoTitle = new KryptonLabel();
            this.lblQuality = new KryptonLabel();
            this.cmbQuality = new ComboBox();
            this.btnAbout = new KryptonButton();
            this.lblFolder = new KryptonLabel();
            this.txtFolder = new TextBox();
            this.btnDownload = new KryptonButton();
            this.pnlDownloads = new FlowLayoutPanel();
            base.SuspendLayout();
            this.lblLink.Location = new System.Drawing.Point(12, 14);
            this.lblLink.Name = "lblLink";
            this.lblLink.TabIndex = 0;
            this.lblLink.Values.Text = "Video link:";
            this.txtURL.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.txtURL.Location = new System.Drawing.Point(90, 12);
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(300, 20);
            this.txtURL.TabIndex = 1;
            this.btnGetVideo.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnGetVideo.Location = new System.Drawing.Point(394, 10);
            this.btnGetVideo.Name = "btnGetVideo";
            this.btnGetVideo.Size = new System.Drawing.Size(90, 25);
            this.btnGetVideo.TabIndex = 2;
            this.btnGetVideo.Values.Text = "&Get Video";
            this.lblVideoTitle.Location = new System.Drawing.Point(90, 42);
            this.lblVideoTitle.Name = "lblVideoTitle";
            this.lblVideoTitle.TabIndex = 3;
            this.lblVideoTitle.Values.Text = "";
            this.lblQuality.Location = new System.Drawing.Point(12, 74);
            this.lblQuality.Name = "lblQuality";
            this.lblQuality.TabIndex = 4;
            this.lblQuality.Values.Text = "Quality:";
            this.cmbQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbQuality.Location = new System.Drawing.Point(90, 72);
            this.cmbQuality.Name = "cmbQuality";
            this.cmbQuality.Size = new System.Drawing.Size(150, 21);
            this.cmbQuality.TabIndex = 5;
            this.btnAbout.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnAbout.Location = new System.Drawing.Point(394, 70);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(90, 25);
            this.btnAbout.TabIndex = 9;
            this.btnAbout.Values.Text = "&About";
            this.lblFolder.Location = new System.Drawing.Point(12, 104);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.TabIndex = 6;
            this.lblFolder.Values.Text = "Folder:";
            this.txtFolder.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.txtFolder.Location = new System.Drawing.Point(90, 102);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(300, 20);
            this.txtFolder.TabIndex = 7;
            this.btnDownload.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnDownload.Location = new System.Drawing.Point(394, 100);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(90, 25);
            this.btnDownload.TabIndex = 8;
            this.btnDownload.Values.Text = "&Download";
            this.pnlDownloads.Anchor =
                (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.pnlDownloads.AutoScroll = true;
            this.pnlDownloads.BorderStyle = BorderStyle.FixedSingle;
            this.pnlDownloads.FlowDirection = FlowDirection.TopDown;
            this.pnlDownloads.Location = new System.Drawing.Point(12, 134);
            this.pnlDownloads.Name = "pnlDownloads";
            this.pnlDownloads.Size = new System.Drawing.Size(472, 242);
            this.pnlDownloads.TabIndex = 10;
            this.pnlDownloads.WrapContents = false;
            base.AcceptButton = this.btnGetVideo;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(496, 388);
            base.Controls.Add(this.pnlDownloads);
            base.Controls.Add(this.btnDownload);
            base.Controls.Add(this.txtFolder);
            base.Controls.Add(this.lblFolder);
            base.Controls.Add(this.btnAbout);
            base.Controls.Add(this.cmbQuality);
            base.Controls.Add(this.lblQuality);
            base.Controls.Add(this.lblVideoTitle);
            base.Controls.Add(this.btnGetVideo);
            base.Controls.Add(this.txtURL);
            base.Controls.Add(this.lblLink);
            base.Name = "frmMain";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cybelio Youtube! Downloader";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        // Fields
        // The file extension of each type of stream the program lists.
        private static readonly Dictionary<string, string> extensions = new Dictionary<string, string>
            { { "video/mp4", ".mp4" }, { "video/webm", ".webm" }, { "video/x-flv", ".flv" }, { "video/3gpp", ".3gp" } };
        private KryptonButton btnAbout;
        private KryptonButton btnDownload;
        private KryptonButton btnGetVideo;
        private ComboBox cmbQuality;
        private IContainer components;
        private KryptonLabel lblFolder;
        private KryptonLabel lblLink;
        private KryptonLabel lblQuality;
        private KryptonLabel lblVideoTitle;
        private FlowLayoutPanel pnlDownloads;
        // Each listed stream's URL and file extension, in the order of cmbQuality's items.
        private List<string[]> streams = new List<string[]>();
        private TextBox txtFolder;
        private TextBox txtURL;
        /// <summary>
        /// Id of the last video looked up successfully, passed to each new download row.
        /// </summary>
        private string videoId;
    }
}
