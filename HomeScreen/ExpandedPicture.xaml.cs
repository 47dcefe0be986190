/*
 * Shows a picture full-size in its own window. The constructor records the newest instance in
 * Current. Each time the window becomes visible, it reloads the image from CurrentPicturePath,
 * which a caller sets before making the window visible.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for ExpandedPicture.xaml
    /// </summary>
    public partial class ExpandedPicture : Window
    {
        public static ExpandedPicture Current { get; private set; }
        public static string CurrentPicturePath { get; set; } = null;
        public ExpandedPicture()
        {
            InitializeComponent();
            Current = this;
        }

        private void ExpandedImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(this.IsVisible == true)
            {
                if(CurrentPicturePath != null && File.Exists(CurrentPicturePath))
                {
                    
                    BitmapImage bitmap = new BitmapImage();
                    using var stream = File.OpenRead(CurrentPicturePath);
                    bitmap.BeginInit();
                    // OnLoad makes EndInit read the whole file. The stream can then be closed
                    // right away without the bitmap losing its pixels or keeping the file locked.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                    stream.Close();
                    stream.Dispose();
                    ExpandedImage.Source = bitmap;
                    
                }

            }
        }
    }
}
