namespace NetSimControlLibrary
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Class for decorating control with DPI settings.
    /// </summary>
    public class DpiDecorator : Decorator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DpiDecorator" /> class
        /// </summary>
        public DpiDecorator()
        {
            this.Loaded += (s, e) =>
            {
                // TransformToDevice holds device pixels per unit on each axis. Scaling by the
                // inverse cancels system scaling, so at 150% the factor is 1/1.5 ≈ 0.667. This
                // runs on Loaded because PresentationSource exists only once the element is in a
                // window.
                Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                ScaleTransform dpiTransform = new ScaleTransform(1.0 / m.M11, 1.0 / m.M22);

                // A frozen transform cannot change afterwards and needs no change tracking.
                if (dpiTransform.CanFreeze)
                {
                    dpiTransform.Freeze();
                }

                this.LayoutTransform = dpiTransform;
            };
        }
    }
}
