using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;

namespace Cybelio.Free.YoutubeDownloader.Tests
{
    /// <summary>
    /// Starts stubs/youtube/server.py on a folder with one video, "abc123", and points the
    /// program's web requests at it.
    /// </summary>
    public sealed class YoutubeStandIn : IDisposable
    {
        public readonly string Videos = NewFolder();
        /// <summary>
        /// Filled with Random(1), so the download test can compare the saved file to these bytes.
        /// </summary>
        public readonly byte[] Stream = new byte[300000];
        private readonly Process server;

        public YoutubeStandIn()
        {
            new Random(1).NextBytes(this.Stream);
            File.WriteAllText(Path.Combine(this.Videos, "abc123.txt"), "Sample: a/b clip");
            File.WriteAllBytes(Path.Combine(this.Videos, "abc123.medium.mp4"), this.Stream);
            File.WriteAllBytes(Path.Combine(this.Videos, "abc123.hd720.webm"), new byte[10]);
            using (Bitmap thumbnail = new Bitmap(120, 90))
            {
                thumbnail.Save(Path.Combine(this.Videos, "abc123.jpg"), ImageFormat.Jpeg);
            }
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder that holds stubs.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            ProcessStartInfo start = new ProcessStartInfo("python3", string.Format(
                "\"{0}\" --folder \"{1}\" --port 0 --rate 100000", Path.Combine(root, "stubs", "youtube", "server.py"), this.Videos));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            this.server = Process.Start(start);
            this.server.BeginErrorReadLine();
            // With port 0 the server chooses the port and prints it as its first output line;
            // ReadLine waits for that line.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + this.server.StandardOutput.ReadLine());
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public void Dispose()
        {
            this.server.Kill();
        }
    }
}
