using ALVEZA.Cranium.Library.DataCaster;
using System.Windows;

namespace ALVEZA.Cranium.AppWpf.Views.Platform
{
    /// <summary>
    /// Tells the user that this version must be upgraded before it can run.
    /// </summary>
    public partial class Upgrade : Window
    {
        public Upgrade(CheckPlatformVersionResponse response)
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
