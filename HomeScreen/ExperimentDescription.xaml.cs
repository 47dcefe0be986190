/*
 * Shows details and a preview image of one selected experiment, and lets its name be edited in
 * place. Refresh is static and reaches the control through experimentDescription, which is set
 * only when the control loads. Refresh stores the shown item in experimentInfo, which the event
 * handlers then use. The editing handlers end by switching IsSelected off and on. Hovering over
 * the preview positions and shows the shared ExpandedPicture window with the same image file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using NetSimWorkSpaceLibrary;

namespace HomeScreen
{
    /// <summary>
    /// Interaction logic for ExperimentDescription.xaml
    /// </summary>
    public partial class ExperimentDescription : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded and null until then, so Refresh calls made before loading do
        /// nothing.
        /// </summary>
        public static ExperimentDescription experimentDescription;
        public static ExperimentInfo experimentInfo;
        public ExperimentDescription()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            experimentDescription = this;

        }

        public static void Refresh(ExperimentInfo info)
        {
            // Dispatcher.Invoke runs the update on the UI thread and waits for it, so Refresh can
            // be called from any thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (experimentDescription == null)
                {
                    return;
                }
                // Clearing DataContext first forces the bindings to re-evaluate, even when info is
                // the object already shown.
                experimentDescription.DataContext = null;
                experimentDescription.DataContext = info;
                experimentInfo = info;

                // Picks the preview: no image for null, or the experiment's own image file when it
                // exists. Otherwise it uses a built-in folder or no-scenario picture, depending on
                // NetworkType.
                if (info == null)
                {
                    experimentDescription.ExpImgInfo.Source = null;
                }
                else if (File.Exists(info.ImageSource))
                {
                    // create new bitmap free for release from base shared memory.
                    var bitmap = new BitmapImage();
                    using var stream = File.OpenRead(info.ImageSource);
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                    stream.Close();
                    stream.Dispose();
                    experimentDescription.ExpImgInfo.Source = bitmap;
                }
                else if (info.NetworkType == "Folder")
                {

                    BitmapImage bm = new BitmapImage(new Uri("pack://application:,,,/NetSim;component/Images/Folder.png"));
                    bm.CacheOption = BitmapCacheOption.OnLoad;
                    experimentDescription.ExpImgInfo.Source = bm;
                }
                else
                {
                    BitmapImage bm = new BitmapImage(new Uri("pack://application:,,,/NetSim;component/Images/noscenario.png"));
                    bm.CacheOption = BitmapCacheOption.OnLoad;
                    experimentDescription.ExpImgInfo.Source = bm;
                }
            }));
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (experimentInfo == null)
            {
                return;
            }
            // An emptied name is not kept; it is restored from OldExperimentName.
            if (experimentInfo.ExperimentName == "")
            {
                experimentInfo.ExperimentName = experimentInfo.OldExperimentName;
            }
            // Setting false before true makes the value change even when it was already true,
            // which assigning true alone would not.
            experimentInfo.IsSelected = false;
            experimentInfo.IsSelected = true;

        }

        private void ExpImgInfo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (experimentInfo == null)
            {
                return;
            }
            if (experimentInfo.NetworkType != "Folder" && File.Exists(experimentInfo.ImageSource))
            {
                ExpandedPicture.CurrentPicturePath = experimentInfo.ImageSource;

                // The pointer position is measured relative to the main window, and only Left is
                // set. For a pointer at x = 900 the window's left edge goes to 250, and its Top is
                // unchanged.
                Point p = System.Windows.Input.Mouse.GetPosition(Application.Current.MainWindow);

                ExpandedPicture.Current.Left = p.X - 650;
                ExpandedPicture.Current.Visibility = Visibility.Visible;

            }
        }

        private void ExpImgInfo_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExpandedPicture.Current.Visibility = Visibility.Hidden;
        }

        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the box becomes hidden, which is when NewValue is false.
            if (((bool)e.NewValue) == false && experimentInfo != null)
            {
                experimentInfo.IsSelected = false;
                experimentInfo.IsSelected = true;
            }

        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(sender == null)
            {
                return;
            }
            if(e.Key == System.Windows.Input.Key.Enter)
            {
                // Enter pushes the typed text to the bound property at once instead of waiting for
                // the binding's usual update trigger.
                var bindingExpression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }
                if (experimentInfo != null)
                {
                    experimentInfo.IsSelected = false;
                    experimentInfo.IsSelected = true;
                }
            }
           
        }
    }
}
