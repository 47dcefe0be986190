// Stand-in for Xceed's WatermarkTextBox (package Extended.Wpf.Toolkit, not served here): a TextBox
// that shows its Watermark while it is empty. The parts reach it from XAML through the toolkit's
// xmlns URI, which this assembly declares.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(WatermarkTextBox),
            new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).ShowWatermark()));

        private Brush ownBackground;

        public WatermarkTextBox()
        {
            Loaded += (s, e) => ShowWatermark();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            ShowWatermark();
        }

        /// <summary>
        /// While the box is empty its background is the watermark text over the own background;
        /// once it holds text the own background is back.
        /// </summary>
        private void ShowWatermark()
        {
            if (ownBackground == null)
            {
                ownBackground = Background ?? Brushes.White;
            }

            if (string.IsNullOrEmpty(Text) && Watermark != null)
            {
                var label = new TextBlock
                {
                    Text = Watermark.ToString(),
                    Foreground = Brushes.Gray,
                    Background = ownBackground,
                    Padding = new Thickness(3, 1, 3, 1)
                };
                Background = new VisualBrush(label) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left };
            }
            else
            {
                Background = ownBackground;
            }
        }
    }
}
