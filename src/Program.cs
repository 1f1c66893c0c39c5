/*
 * Starts the application by enabling visual styles and GDI text rendering, running the main form,
 * and showing any exception that escapes it in a message box.
 */
using System;
using System.Windows.Forms;

namespace Cybelio.Free.YoutubeDownloader
{
    internal static class Program
    {
        // Methods
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // This must be called before any window exists, so it comes before the main form is
            // created.
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new frmMain());
            }
            catch (Exception exception)
            {
                MessageBox.Show("There was an error while running the application.\r\nError message returned by the application is:\r\n\r\n" + exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
