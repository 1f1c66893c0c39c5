/*
 * Checks that starting the program shows the main window under its title, and that About opens a
 * dialog owned by the main window which its Close button hides.
 */
using System.Windows.Forms;
using Xunit;

namespace Cybelio.Free.YoutubeDownloader.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartShowsTheMainWindow()
        {
            Form shown = null;
            // Registered before the entry point runs, so the timer closes the window once it shows
            // and the assertion reads the form the handler kept.
            Ui.OnForm("frmMain", form =>
                                     {
                                         shown = form;
                                         form.Close();
                                     });
            typeof(frmMain).Assembly.EntryPoint.Invoke(null, null);
            Assert.Equal("Cybelio Youtube! Downloader", shown.Text);
        }

        [Fact]
        public void AboutOpensOverTheMainWindowAndClosesWithClose()
        {
            using (frmMain main = new frmMain())
            {
                main.Show();
                Form about = null;
                Form owner = null;
                string version = null;
                Ui.OnForm("frmAbout", form =>
                                          {
                                              about = form;
                                              owner = form.Owner;
                                              version = Ui.Find<Control>(form, "lblApplicationVersion").Text;
                                              Ui.Click(form, "Close");
                                          });
                // PerformClick runs the modal ShowDialog, so the handler reads the dialog and
                // clicks Close from inside its loop before this call returns.
                Ui.Find<Button>(main, "btnAbout").PerformClick();
                Assert.Same(main, owner);
                Assert.Equal("Version: 1.0.0", version);
                Assert.False(about.Visible);
            }
        }
    }
}
