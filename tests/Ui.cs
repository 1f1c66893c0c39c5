using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The windows are driven one test at a time, on the test's own thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cybelio.Free.YoutubeDownloader.Tests
{
    /// <summary>Drives the program's windows as a user would: finds them, reads them, clicks.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Runs act once the first visible form of the given type shows; a timer looks for it, so it
        /// also runs inside a modal dialog's loop ("MessageBoxForm" is a message box).
        /// </summary>
        public static void OnForm(string typeName, Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
                              {
                                  foreach (Form form in Application.OpenForms)
                                  {
                                      if (form.GetType().Name == typeName && form.Visible)
                                      {
                                          timer.Dispose();
                                          act(form);
                                          return;
                                      }
                                  }
                              };
            timer.Start();
        }

        /// <summary>Answers the next message box with the given button and returns what it said.</summary>
        public static Func<string> Answer(string button)
        {
            string text = null;
            OnForm("MessageBoxForm", form =>
                                         {
                                             text = (string)form.GetType().GetField("msgbox_text",
                                                 BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                                             Click(form, button);
                                         });
            return () => text;
        }

        public static void Click(Control root, string text)
        {
            foreach (Control control in root.Controls)
            {
                if (control is ButtonBase && control.Text.Replace("&", "") == text)
                {
                    Click(control);
                    return;
                }
            }
            throw new ArgumentException("No button " + text);
        }

        /// <summary>Clicks any control, such as a picture that serves as a button.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        public static void WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
