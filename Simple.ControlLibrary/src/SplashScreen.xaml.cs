using Simple.FileFunctions;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Simple.ControlLibrary
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
            ShowSplashScreen("Splash.jpg");
        }

        public SplashScreen(string SplashFile)
        {
            InitializeComponent();
            ShowSplashScreen(SplashFile);
        }

        public void ShowSplashScreen(string SplashFile)
        {
            try
            {
                string SplashImg = System.IO.Path.Combine(Folders.App(), SplashFile);

                if(!File.Exists(SplashImg))
                {
                    throw new FileNotFoundException("Splash sreen image not found.",SplashImg);
                }

                if (File.Exists(SplashImg))
                {
                    // The image is loaded from the combined path whose existence was checked.
                    Uri uri = new Uri(SplashImg, UriKind.Absolute);
                    SplashImage.Source = new BitmapImage(uri);
                }
            }
            catch
            {
                // Any failure, including the missing-file exception above, closes the window
                // and is passed on to the caller with its cause.
                Close();
                throw;
            }

        }

        public void Stop()
        {
            Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
