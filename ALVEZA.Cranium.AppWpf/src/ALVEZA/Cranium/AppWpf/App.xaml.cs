using System.Windows;

namespace ALVEZA.Cranium.AppWpf
{
    /// <summary>
    /// Starts the splash, then creates MainWindow, whose constructor does the client's work.
    /// </summary>
    public partial class App : Application
    {
        public static SplashScreen SplashScreen { get; private set; }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            SplashScreen = new SplashScreen();
            new MainWindow();
        }
    }
}
