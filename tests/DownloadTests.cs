/*
 * End-to-end tests that drive frmMain through Ui against the server YoutubeStandIn runs for the
 * video abc123. LookUp types a link and clicks Get Video; Download picks a quality, sets the
 * folder, clicks Download and returns the first row of pnlDownloads. A message box opened by a
 * click blocks until it is answered, so Ui.Answer is always called before that click, and its
 * timer answers from inside the box's loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cybelio.Free.YoutubeDownloader.UserControls;
using Xunit;

namespace Cybelio.Free.YoutubeDownloader.Tests
{
    public class DownloadTests : IClassFixture<YoutubeStandIn>
    {
        private const string Link = "http://www.youtube.com/watch?v=abc123&feature=share";
        private readonly YoutubeStandIn youtube;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test downloads into its own empty
        /// temp folder.
        /// </summary>
        private readonly string folder = YoutubeStandIn.NewFolder();

        public DownloadTests(YoutubeStandIn youtube)
        {
            this.youtube = youtube;
        }

        [Fact]
        public void LookUpShowsTheTitleAndFillsTheQualities()
        {
            using (frmMain main = LookUp(Link))
            {
                Assert.Equal("Sample: a/b clip", Ui.Find<Control>(main, "lblVideoTitle").Text);
                // The expected list names both streams the fixture wrote, hd720 webm and medium
                // mp4, each as the quality and the extension without its dot.
                Assert.Equal(new object[] { "hd720 (webm)", "medium (mp4)" }, Ui.Find<ComboBox>(main, "cmbQuality").Items.Cast<object>());
            }
        }

        [Fact]
        public void DownloadFinishesWithTheFileInTheDatedFolder()
        {
            using (frmMain main = LookUp(Link))
            {
                DownloadProgress row = this.Download(main, "medium (mp4)");
                Ui.WaitUntil(() => Text(row, "lblQuality") == "Finished!");
                Assert.Equal(Color.Green, Ui.Find<ProgressBar>(row, "progressBar").BackColor);
                // The '/' in the title is expected to appear as '_' in the file name, and the
                // bytes must match the fixture's seeded stream.
                Assert.Equal(this.youtube.Stream, File.ReadAllBytes(this.Target("Sample: a_b clip.mp4")));
                PictureBox thumbnail = Ui.Find<PictureBox>(row, "imVideoThumbnail");
                // Matches the 120 by 90 thumbnail the fixture saved for abc123.
                Ui.WaitUntil(() => thumbnail.Image != null && thumbnail.Image.Size == new Size(120, 90));
            }
        }

        /// <summary>
        /// The first two links fail in the form before any request is made; the third reaches
        /// GetVideo and expects the refusal's reason.
        /// </summary>
        [Theory]
        [InlineData("", "Please enter the link of a YouTube video")]
        [InlineData("http://www.youtube.com/watch?feature=share", "Please enter the link of a YouTube video")]
        [InlineData("http://www.youtube.com/watch?v=nosuchvideo", "This video is unavailable.")]
        public void RefusedLinkShowsWhyAndListsNothing(string link, string message)
        {
            Func<string> said = Ui.Answer("OK");
            using (frmMain main = LookUp(link))
            {
                Assert.StartsWith(message, said());
                Assert.Empty(Ui.Find<ComboBox>(main, "cmbQuality").Items);
            }
        }

        [Fact]
        public void CancelAnsweredYesDeletesThePartialFile()
        {
            using (frmMain main = LookUp(Link))
            {
                DownloadProgress row = this.Download(main, "medium (mp4)");
                // Waiting for the first progress text ensures the download is underway before
                // Cancel is clicked.
                Ui.WaitUntil(() => Text(row, "lblTimeAndPercentage").Contains("Completed:"));
                Ui.Answer("Yes");
                Ui.Click(row.btnCancel);
                Ui.WaitUntil(() => Text(row, "lblQuality") == "Cancelled.");
                Assert.False(File.Exists(this.Target("Sample: a_b clip.mp4")));
            }
        }

        [Fact]
        public void RemoveDuringTheDownloadAsksThenTakesTheRowOut()
        {
            using (frmMain main = LookUp(Link))
            {
                DownloadProgress row = this.Download(main, "medium (mp4)");
                Func<string> said = Ui.Answer("Yes");
                Ui.Click(row.btnRemoveFromList);
                // The question must name a download in progress, so the click has to come before
                // the 300000-byte stream finishes.
                Assert.StartsWith("Download in progress", said());
                Assert.Empty(Ui.Find<FlowLayoutPanel>(main, "pnlDownloads").Controls);
            }
        }

        [Fact]
        public void ExistingFileAnsweredNoIsKept()
        {
            string target = this.Target("Sample: a_b clip.mp4");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // A file already at the target path makes the row ask first; answering No must leave
            // the file's content as it was.
            File.WriteAllText(target, "old");
            using (frmMain main = LookUp(Link))
            {
                Func<string> said = Ui.Answer("No");
                DownloadProgress row = this.Download(main, "medium (mp4)");
                Assert.StartsWith("File already exists", said());
                Assert.Equal("File already exixts!", Text(row, "lblQuality"));
                Assert.Equal("Download Cancelled!", Text(row, "lblTimeAndPercentage"));
                Assert.Equal("old", File.ReadAllText(target));
            }
        }

        [Fact]
        public void MissingStreamEndsInTheErrorText()
        {
            // gone42 gets a title and a one-byte small 3gp stream, so the lookup lists "small
            // (3gp)"; the stream file is deleted after the lookup so that the download itself
            // fails.
            string stream = Path.Combine(this.youtube.Videos, "gone42.small.3gp");
            File.WriteAllText(Path.Combine(this.youtube.Videos, "gone42.txt"), "Gone");
            File.WriteAllBytes(stream, new byte[1]);
            using (frmMain main = LookUp("http://www.youtube.com/watch?v=gone42"))
            {
                File.Delete(stream);
                DownloadProgress row = this.Download(main, "small (3gp)");
                Ui.WaitUntil(() => Text(row, "lblQuality") == "Error while downloading the file.");
                Assert.False(File.Exists(this.Target("Gone.3gp")));
            }
        }

        /// <summary>
        /// The caller owns and disposes the returned form; for a refused link, the message box has
        /// already been answered by the time this returns.
        /// </summary>
        private static frmMain LookUp(string link)
        {
            frmMain main = new frmMain();
            main.Show();
            Ui.Find<TextBox>(main, "txtURL").Text = link;
            Ui.Click(main, "Get Video");
            return main;
        }

        private DownloadProgress Download(frmMain main, string quality)
        {
            Ui.Find<ComboBox>(main, "cmbQuality").SelectedItem = quality;
            Ui.Find<TextBox>(main, "txtFolder").Text = this.folder;
            Ui.Click(main, "Download");
            // Each test starts one download, so the new row is the panel's first control.
            return (DownloadProgress)Ui.Find<FlowLayoutPanel>(main, "pnlDownloads").Controls[0];
        }

        private static string Text(Control row, string label)
        {
            return Ui.Find<Control>(row, label).Text;
        }

        private string Target(string file)
        {
            // The expected layout is the chosen folder, a fixed subfolder, then today's date as
            // yyyy-MMM-dd.
            return Path.Combine(this.folder, "Cybelio Youtube Downloader", DateTime.Now.ToString("yyyy-MMM-dd"), file);
        }
    }
}
