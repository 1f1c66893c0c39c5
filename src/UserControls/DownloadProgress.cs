/*
 * Shows and runs one file download as a row with a thumbnail, labels, a progress bar and two
 * buttons. The full constructor stores the inputs, wires the buttons and calls StartDownload at
 * once. StartDownload builds a dated folder, turns the title and extension into a file name,
 * checks the path and any existing file, then starts an async WebClient download. The WebClient's
 * progress and completion events update the row, using the shared Stopwatch for time left and
 * speed. The completion handler deletes the partial file on cancel or error.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Cybelio.Free.YoutubeDownloader.Properties;
using ComponentFactory.Krypton.Toolkit;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using PictureBox = System.Windows.Forms.PictureBox;
using ProgressBar = System.Windows.Forms.ProgressBar;

#endregion

namespace Cybelio.Free.YoutubeDownloader.UserControls
{
    public class DownloadProgress : UserControl
    {
        public string VideoURL { get; private set; }

        /// <summary>
        /// Passed in by the constructor, but GetDiskPath may rewrite it: blank becomes the Personal
        /// folder, and a trailing backslash is added.
        /// </summary>
        public string DiskPath { get; private set; }

        public string URLId { get; private set; }

        public string Extension { get; private set; }

        /// <summary>
        /// Used for the button hints and, after a failed download, to show the error message on
        /// lblQuality.
        /// </summary>
        private ToolTip tooltip = new ToolTip();

        public DownloadProgress(string videoURL, string diskPath, string urlId, string title, string quality,
                                string extension)
        {
            InitializeComponent();
            duration = new Stopwatch();
            webClient = new WebClient();
            VideoURL = videoURL;
            DiskPath = diskPath;
            URLId = urlId;
            lblTitle.Text = title;
            lblQuality.Text = quality;
            Extension = extension;
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            // Acts only while a download is running. No is the default button, and Yes calls
            // CancelAsync, which raises DownloadFileCompleted with Cancelled set so that handler
            // deletes the partial file.
            btnCancel.Click += delegate
                                   {
                                       if (webClient.IsBusy)
                                       {
                                           if (
                                               MessageBox.Show("Download in progress\r\nAre you sure you want to cancel the download?",
                                                               "Confirm Cancel",
                                                               MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                               MessageBoxDefaultButton.Button2) ==
                                               DialogResult.Yes)
                                           {
                                               webClient.CancelAsync();
                                               webClient.Dispose();
                                           }
                                       }
                                   };
            // Removes the row by disposing the control. While a download runs it first asks, like
            // the cancel button, and does nothing on No.
            btnRemoveFromList.Click += delegate
                                           {
                                               if (webClient.IsBusy)
                                               {
                                                   if (
                                                       MessageBox.Show("Download in progress\r\nAre you sure you want to cancel the download?",
                                                                       "Confirm Cancel",
                                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                                       MessageBoxDefaultButton.Button2) ==
                                                       DialogResult.Yes)
                                                   {
                                                       webClient.CancelAsync();
                                                       webClient.Dispose();
                                                       Dispose();
                                                   }
                                               }
                                               else
                                               {
                                                   Dispose();
                                               }
                                           };
            tooltip.SetToolTip(btnCancel, "Cancel download.");
            tooltip.SetToolTip(btnRemoveFromList, "Cancel download and remove this video from list.");
            // The download starts as soon as the control is built, so the caller only has to add
            // the control to a form.
            StartDownload();
        }

        /// <summary>
        /// Sets no URL, path or id and starts nothing, leaving the control with its default label
        /// texts.
        /// </summary>
        public DownloadProgress()
        {
            InitializeComponent();
            duration = new Stopwatch();
            webClient = new WebClient();
        }

        private void StartDownload()
        {
            // A blank URL or id returns before any handler is attached or folder is made, so the
            // row keeps its default texts.
            if (VideoURL.Trim() == string.Empty || URLId.Trim() == string.Empty)
            {
                return;
            }
            imVideoThumbnail.ImageLocation = string.Format("http://i3.ytimg.com/vi/{0}/default.jpg", URLId);
            string diskFilePath = GetDiskPath();
            // The lambda captures the diskFilePath variable, not its current value, so it sees the
            // full file name appended below and deletes the file rather than the folder.
            webClient.DownloadFileCompleted +=
                delegate(object sender, AsyncCompletedEventArgs e)
                    {
                        if (e.Cancelled)
                        {
                            progressBar.BackColor = Color.Red;
                            progressBar.Value = 0;
                            lblQuality.Text = "Cancelled.";
                            try
                            {
                                File.Delete(diskFilePath);
                            }
                            catch
                            {
                            }
                        }
                        else if (e.Error != null)
                        {
                            progressBar.BackColor = Color.Red;
                            progressBar.Value = 0;
                            lblQuality.Text = "Error while downloading the file.";
                            tooltip.SetToolTip(lblQuality, e.Error.Message);
                            lblTimeAndPercentage.Text = "Error while downloading the file.";
                            try
                            {
                                File.Delete(diskFilePath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            progressBar.BackColor = Color.Green;
                            lblQuality.Text = "Finished!";
                            lblTimeAndPercentage.Text = "Estimated Time: 00:00:00 - Completed: 100%";
                        }
                        // Stops the Stopwatch and sets it back to zero after any outcome.
                        duration.Reset();
                    };
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(
                WebClient_DownloadProgressChanged);
            // Keeps the folder path before the file name is appended, for the containment check
            // below.
            string folderPath = diskFilePath;
            diskFilePath += "\\" + ToFileName(lblTitle.Text + Extension);
            // Stops if the resolved file's parent is not exactly the dated folder
            // (case-insensitive). TrimEnd matches GetDirectoryName, which returns no trailing
            // backslash.
            if (!string.Equals(Path.GetDirectoryName(Path.GetFullPath(diskFilePath)),
                               Path.GetFullPath(folderPath).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
            {
                lblQuality.Text = "Error while downloading the file.";
                lblTimeAndPercentage.Text = "Download Cancelled!";
                return;
            }
            // Yes deletes the old file and the download goes on. No leaves the file and stops
            // without downloading.
            if (File.Exists(diskFilePath))
            {
                if (
                    MessageBox.Show("File already exists at destination location\r\nDo you want to overwrite the file?",
                                    "Overwrite Existing File", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    File.Delete(diskFilePath);
                }
                else
                {
                    lblQuality.Text = "File already exixts!";
                    lblTimeAndPercentage.Text = "Download Cancelled!";
                    return;
                }
            }
            // Returns at once. The Stopwatch starts right after, and the progress and completion
            // events arrive later.
            webClient.DownloadFileAsync(new Uri(VideoURL), diskFilePath);
            duration.Start();
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name, path separators included, with
        /// an underscore. For example "a/b:c.mp4" becomes "a_b_c.mp4".
        /// </summary>
        private static string ToFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>
        /// Returns the app subfolder under DiskPath, plus a folder named in yyyy-MMM-dd form (year,
        /// short month name, day), creating it if missing. The result has no trailing backslash.
        /// </summary>
        private string GetDiskPath()
        {
            if (DiskPath.Trim() == string.Empty)
            {
                DiskPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            if (!DiskPath.EndsWith("\\"))
            {
                DiskPath += "\\";
            }
            string folderPath = DiskPath + "Cybelio Youtube Downloader\\" + DateTime.Now.ToString("yyyy-MMM-dd");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            return folderPath;
        }

        /// <summary>
        /// Picks the largest unit the value reaches and prints two decimals. For example 1536 gives
        /// 1.50 KB and 5242880 gives 5.00 MB. Values below 1024 print as whole bytes, and zero or
        /// negative values print "0 Bytes".
        /// </summary>
        private string ConvertBytes(long Bytes)
        {
            const string format = "#0.00";
            if (Bytes >= 1073741824)
            {
                return (Convert.ToDecimal(Bytes)/1024/1024/1024).ToString(format) + " GB";
            }
            else if (Bytes >= 1048576)
            {
                return (Convert.ToDecimal(Bytes)/1024/1024).ToString(format) + " MB";
            }
            else if (Bytes >= 1024)
            {
                return (Convert.ToDecimal(Bytes)/1024).ToString(format) + " KB";
            }
            else if (Bytes > 0 && Bytes < 1024)
            {
                return Bytes + " Bytes";
            }
            else
            {
                return "0 Bytes";
            }
        }

        /// <summary>
        /// The check for a positive percentage keeps the time-left step from dividing by zero.
        /// Before the first percent the label keeps its "Calculating" text.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage > 0)
            {
                progressBar.Value = e.ProgressPercentage;
                lblTimeAndPercentage.Text = "Estimated Time Left: ";
                // Total time is rounded elapsed seconds times 100 over the percentage, with
                // integer division, and time left is that minus the exact elapsed time, rounded.
                // For example 10.4 s at 25% gives 40 - 10.4 = 29.6, shown as 00:00:30.
                lblTimeAndPercentage.Text +=
                    new TimeSpan(0, 0,
                                 Convert.ToInt32(Convert.ToInt32(duration.Elapsed.TotalSeconds)*100/e.ProgressPercentage -
                                                 Convert.ToDecimal(duration.Elapsed.TotalSeconds))).ToString();
                // Speed is bytes received divided by elapsed seconds. For example 2621440 bytes in
                // 10 s shows "256.00 KB/second".
                lblTimeAndPercentage.Text += " - Completed: " + e.ProgressPercentage + "% (" +
                                             ConvertBytes(e.BytesReceived) + " of " +
                                             ConvertBytes(e.TotalBytesToReceive) + ") - Download Speed: " +
                                             ConvertBytes((long) (e.BytesReceived/duration.Elapsed.TotalSeconds)) +
                                             "/second";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The WebClient and ToolTip are created in code, not by the designer, so they are
            // disposed here too.
            if (disposing)
            {
                webClient.Dispose();
                tooltip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblTitle = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblQuality = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblTimeAndPercentage = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnRemoveFromList = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.PictureBox();
            this.imVideoThumbnail = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnRemoveFromList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imVideoThumbnail)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(109, 78);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(289, 20);
            this.progressBar.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(109, 3);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(34, 20);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Values.Text = "Title";
            // 
            // lblQuality
            // 
            this.lblQuality.Location = new System.Drawing.Point(109, 29);
            this.lblQuality.Name = "lblQuality";
            this.lblQuality.Size = new System.Drawing.Size(49, 20);
            this.lblQuality.TabIndex = 6;
            this.lblQuality.Values.Text = "Quality";
            // 
            // lblTimeAndPercentage
            // 
            this.lblTimeAndPercentage.Location = new System.Drawing.Point(109, 55);
            this.lblTimeAndPercentage.Name = "lblTimeAndPercentage";
            this.lblTimeAndPercentage.Size = new System.Drawing.Size(168, 20);
            this.lblTimeAndPercentage.TabIndex = 6;
            this.lblTimeAndPercentage.Values.Text = "Estimated Time: Calculating...";
            // 
            // btnRemoveFromList
            // 
            this.btnRemoveFromList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveFromList.BackColor = System.Drawing.SystemColors.Control;
            this.btnRemoveFromList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRemoveFromList.Image = global::Cybelio.Free.YoutubeDownloader.Properties.Resources.RemoveControl;
            this.btnRemoveFromList.Location = new System.Drawing.Point(429, 78);
            this.btnRemoveFromList.Name = "btnRemoveFromList";
            this.btnRemoveFromList.Size = new System.Drawing.Size(19, 20);
            this.btnRemoveFromList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnRemoveFromList.TabIndex = 5;
            this.btnRemoveFromList.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Image = global::Cybelio.Free.YoutubeDownloader.Properties.Resources.CancelDownload;
            this.btnCancel.Location = new System.Drawing.Point(404, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(19, 20);
            this.btnCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnCancel.TabIndex = 5;
            this.btnCancel.TabStop = false;
            // 
            // imVideoThumbnail
            // 
            this.imVideoThumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.imVideoThumbnail.Location = new System.Drawing.Point(3, 3);
            this.imVideoThumbnail.Name = "imVideoThumbnail";
            this.imVideoThumbnail.Size = new System.Drawing.Size(100, 95);
            this.imVideoThumbnail.TabIndex = 0;
            this.imVideoThumbnail.TabStop = false;
            // 
            // DownloadProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTimeAndPercentage);
            this.Controls.Add(this.lblQuality);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnRemoveFromList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.imVideoThumbnail);
            this.Name = "DownloadProgress";
            this.Size = new System.Drawing.Size(455, 101);
            ((System.ComponentModel.ISupportInitialize)(this.btnRemoveFromList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imVideoThumbnail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Designer container for components. Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox imVideoThumbnail;
        private System.Windows.Forms.ProgressBar progressBar;
        internal System.Windows.Forms.PictureBox btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblQuality;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTimeAndPercentage;
        internal System.Windows.Forms.PictureBox btnRemoveFromList;
        /// <summary>
        /// Shared by StartDownload (start), the progress handler (elapsed time) and the completion
        /// handler (reset).
        /// </summary>
        private Stopwatch duration;
        /// <summary>
        /// Created by both constructors and shared by the buttons, StartDownload and Dispose.
        /// IsBusy is how the buttons tell whether a download is running.
        /// </summary>
        private WebClient webClient;
    }
}
