/*
 * The splash: a Windows Forms form that runs its own message loop on its own STA thread, so that it
 * repaints while MainWindow's constructor works on the WPF thread. Each call is marshalled onto the
 * splash thread.
 */
using ALVEZA.Cranium.Library.DataCaster;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Window = System.Windows.Window;

namespace ALVEZA.Cranium.AppWpf
{
    public class SplashScreen : Form
    {
        private readonly Label m_Message = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.BottomCenter, BackColor = Color.Transparent };
        private readonly Button m_Exit = new Button() { Text = "Exit", Dock = DockStyle.Bottom, Visible = false };
        private Window m_MainWindow;

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(480, 300);
            BackgroundImageLayout = ImageLayout.Stretch;
            // Ends the whole process with code 0, the WPF thread included, not just the splash.
            m_Exit.Click += (sender, e) => Environment.Exit(0);
            Controls.Add(m_Message);
            Controls.Add(m_Exit);

            // Blocks until the form is shown on its own thread, so its handle exists before any
            // later Invoke, which would otherwise throw.
            using (var shown = new ManualResetEventSlim())
            {
                Shown += (sender, e) => shown.Set();
                // A background thread does not keep the process alive once the WPF application
                // exits.
                var thread = new Thread(() => Application.Run(this)) { IsBackground = true };
                // Windows Forms needs a single-threaded apartment to run its message loop.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                shown.Wait();
            }
        }

        public void SetMainWindow(Window window)
        {
            m_MainWindow = window;
        }

        public void AddMessage(string message)
        {
            // Invoke waits for the splash thread, so the text is set when this returns.
            Invoke(() => m_Message.Text = message);
        }

        public void LoadComplete()
        {
            // Closing ends Application.Run on the splash thread before the main window is shown on
            // its own dispatcher; with no main window set, only the splash closes.
            Invoke(Close);
            m_MainWindow?.Dispatcher.Invoke(m_MainWindow.Show);
        }

        public void SetExitButtonVisibility(bool visible)
        {
            Invoke(() => m_Exit.Visible = visible);
        }

        public void SetLabelProperties(LabelProperties properties)
        {
            Invoke(() =>
            {
                m_Message.ForeColor = ColorTranslator.FromHtml(properties.ForeColor);
                // Keeps the font family and changes only the size, in points.
                m_Message.Font = new Font(m_Message.Font.FontFamily, properties.FontSize);
            });
        }

        public void SetFormProperties(FormProperties properties)
        {
            Invoke(() =>
            {
                BackColor = ColorTranslator.FromHtml(properties.BackColor);
                Size = new Size(properties.Width, properties.Height);
                // Recentres because resizing keeps the top-left corner where it was.
                CenterToScreen();
            });
        }

        public void SetBackgroundImage(byte[] image)
        {
            // The MemoryStream stays open since Image.FromStream needs its stream for as long as
            // the image lives.
            Invoke(() => BackgroundImage = Image.FromStream(new MemoryStream(image)));
        }
    }
}
