/*
 * Stand-in for the presentation loader that the client's service hands out: the client loads this
 * assembly, creates Loader and hands it the service's certificate and its main window. It only
 * shows that the presentation is loaded, with the subject of that certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;

namespace ALVEZA.Cranium.PresentationLoader
{
    public class Loader : ILoader.ILoader
    {
        public void Load(byte[] publicCertificate, Window window)
        {
            var certificate = new X509Certificate2(publicCertificate);
            ((Grid)window.Content).Children.Add(new TextBlock()
            {
                Text = "Presentation loaded. Certificate: " + certificate.Subject,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            });
        }

        public void Load(byte[] publicCertificate, System.Windows.Forms.Form mainForm)
        {
            throw new NotSupportedException();
        }

        public void Load(byte[] publicCertificate, object obj)
        {
            throw new NotSupportedException();
        }
    }
}
