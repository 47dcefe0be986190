/*
 * Lays children out left to right in one row, shrinking the children flagged with the attached
 * Constrain property when the row's desired width exceeds the available width. MeasureOverride
 * measures every child at full size, re-measures the flagged children with a share of the width
 * the unflagged ones leave, and then offers any remaining slack back to them. ArrangeOverride
 * places the children side by side at the widths measure left in DesiredSize, so it relies on
 * measure having run first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NetSimControlLibrary
{
    public class ConstrainingStackPanel : Panel
    {
        /// <summary>
        /// Defaults to false; because it affects measure, setting it on a child makes the panel
        /// measure again.
        /// </summary>
        public static readonly DependencyProperty ConstrainProperty = DependencyProperty
            .RegisterAttached("Constrain", typeof(bool), typeof(ConstrainingStackPanel), 
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static bool GetConstrain(DependencyObject obj)
        {
            return (bool)obj.GetValue(ConstrainProperty);
        }

        public static void SetConstrain(DependencyObject obj, bool value)
        {
            obj.SetValue(ConstrainProperty, value);
        }

        /// <summary>
        /// Cleared and refilled on each measure pass with the flagged children, in child order, for
        /// the later passes.
        /// </summary>
        List<UIElement> _constrainableChildren = new List<UIElement>();

        protected override Size MeasureOverride(Size availableSize)
        {
            double maxHeight = 0;
            double nonConstrainedTotalWidth = 0;
            double constrainedTotalDesiredWidth = 0;
            double nonConstrainedTotalDesiredWidth = 0;

            _constrainableChildren.Clear();
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(availableSize);
                if (GetConstrain(child))
                {
                    _constrainableChildren.Add(child);
                    constrainedTotalDesiredWidth += child.DesiredSize.Width;
                }
                else
                {
                    nonConstrainedTotalDesiredWidth += child.DesiredSize.Width;
                    nonConstrainedTotalWidth += child.DesiredSize.Width;
                    maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
                }
            }

            // With an infinite available width this is false, so the flagged children keep their
            // unconstrained size.
            bool shouldConstrain = (constrainedTotalDesiredWidth + nonConstrainedTotalDesiredWidth) > availableSize.Width;
            double widthForShortened = Math.Max(availableSize.Width - nonConstrainedTotalWidth, 0);

            foreach (UIElement child in _constrainableChildren)
            {
                if (shouldConstrain)
                {
                    //Measure new desired with 2nd pass.
                    double newWidth = ((child.DesiredSize.Width / constrainedTotalDesiredWidth) * widthForShortened);
                    // Each flagged child gets a share in proportion to its desired width: with 300
                    // available, 100 unflagged, and flagged widths 150 and 250, the 200 left is
                    // split into 75 and 125.
                    child.Measure(new Size(newWidth, availableSize.Height));
                }
                // From here this sum also takes in the flagged widths, so it becomes the total row
                // width that is returned.
                nonConstrainedTotalWidth += child.DesiredSize.Width;
                maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
            }

            //Just in case due to reported desired with increase above
            if (nonConstrainedTotalWidth < availableSize.Width)
            {
                double leftOverWidth = availableSize.Width - nonConstrainedTotalWidth;
                maxHeight = 0;
                foreach (UIElement child in _constrainableChildren)
                {
                    if (shouldConstrain)
                    {
                        // The child is offered its current width plus all remaining slack; the
                        // slack is worked out again after each child, so later children get only
                        // what earlier ones left.
                        var newWidth = (child.DesiredSize.Width + leftOverWidth);
                        nonConstrainedTotalWidth -= child.DesiredSize.Width;
                        child.Measure(new Size(newWidth, availableSize.Height));
                        nonConstrainedTotalWidth += child.DesiredSize.Width;
                        maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
                    }
                    leftOverWidth = availableSize.Width - nonConstrainedTotalWidth;
                }
            }

            return new Size(nonConstrainedTotalWidth, maxHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double arrangeWidth = 0;

            foreach (UIElement child in this.InternalChildren)
            {
                // Children keep their order and DesiredSize width, and each takes the full final
                // height.
                child.Arrange(new Rect(arrangeWidth, 0, child.DesiredSize.Width, finalSize.Height));
                arrangeWidth += child.DesiredSize.Width;
            }

            return finalSize;
        }
    }
}
