// Stand-in for GongSolutions.Wpf.DragDrop (package gong-wpf-dragdrop, not served here): the types
// the parts name and the attached properties IsDragSource, IsDropTarget and DropHandler. Drags
// start from an items control's selected items and run through WPF's own DragDrop; the drop
// target's handler decides the effect. Adorners are not drawn.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop.Utilities;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }

    public interface IDropInfo
    {
        object Data { get; }

        object TargetItem { get; }

        DropTargetAdorners DropTargetAdorner { get; set; }

        DragDropEffects Effects { get; set; }

        Point DropPosition { get; }

        RelativeInsertPosition InsertPosition { get; }
    }

    public enum DropTargetAdorners
    {
        None,
        Highlight,
        Insert
    }

    [Flags]
    public enum RelativeInsertPosition
    {
        None = 0,
        BeforeTargetItem = 1,
        AfterTargetItem = 2,
        TargetItemCenter = 4
    }

    internal class DropInfo : IDropInfo
    {
        public object Data { get; set; }

        public object TargetItem { get; set; }

        public DropTargetAdorners DropTargetAdorner { get; set; }

        public DragDropEffects Effects { get; set; }

        public Point DropPosition { get; set; }

        public RelativeInsertPosition InsertPosition { get; set; }
    }

    public static class DragDrop
    {
        private const string Format = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static Point? dragStart;

        private static object dragData;

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);

        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= DragSource_MouseDown;
            element.PreviewMouseMove -= DragSource_MouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSource_MouseDown;
                element.PreviewMouseMove += DragSource_MouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragOver -= DropTarget_DragOver;
            element.PreviewDrop -= DropTarget_Drop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragOver += DropTarget_DragOver;
                element.PreviewDrop += DropTarget_Drop;
            }
        }

        private static void DragSource_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press on an item starts a possible drag; one elsewhere (a scroll bar, a header) not.
            // The data is taken now, before the control narrows its selection to the pressed item:
            // the selection when the item is part of it, else the item alone.
            FrameworkElement container = ItemsControlExtensions.GetItemContainer(e.OriginalSource as DependencyObject, (UIElement)sender);
            dragStart = container == null ? null : e.GetPosition((IInputElement)sender);
            object selection = ItemsControlExtensions.GetSelection((UIElement)sender);
            dragData = container == null ? null
                : selection is IList list && list.Contains(container.DataContext) || selection == container.DataContext ? selection : container.DataContext;
        }

        private static void DragSource_MouseMove(object sender, MouseEventArgs e)
        {
            var source = (UIElement)sender;
            if (dragStart == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(source) - dragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            dragStart = null;
            if (dragData != null)
            {
                System.Windows.DragDrop.DoDragDrop(source, new DataObject(Format, dragData), DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        private static DropInfo Ask(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            IDropTarget handler = Handler(target);
            if (handler == null || !e.Data.GetDataPresent(Format))
            {
                return null;
            }

            var info = new DropInfo { Data = e.Data.GetData(Format), DropPosition = e.GetPosition(target) };
            FrameworkElement container = ItemsControlExtensions.GetItemContainer(e.OriginalSource as DependencyObject, target);
            if (container != null)
            {
                info.TargetItem = container.DataContext;
                double y = e.GetPosition(container).Y, height = container.ActualHeight;
                // Only the pointer's height within the item is used, so an item in a horizontal
                // list also gets before or after from Y. The library itself takes the items
                // panel's orientation into account.
                info.InsertPosition = y < height / 2 ? RelativeInsertPosition.BeforeTargetItem : RelativeInsertPosition.AfterTargetItem;
                if (y > height / 4 && y < height * 3 / 4)
                {
                    info.InsertPosition |= RelativeInsertPosition.TargetItemCenter;
                }
            }

            handler.DragOver(info);
            e.Effects = info.Effects;
            e.Handled = true;
            return info.Effects == DragDropEffects.None ? null : info;
        }

        private static void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            Ask(sender, e);
        }

        private static void DropTarget_Drop(object sender, DragEventArgs e)
        {
            DropInfo info = Ask(sender, e);
            if (info != null)
            {
                Handler((UIElement)sender).Drop(info);
            }
        }

        /// <summary>The target's DropHandler, else its DataContext when that is a drop target.</summary>
        private static IDropTarget Handler(UIElement target)
        {
            // When neither a DropHandler is set nor the DataContext is a drop target, this stub
            // returns null and the drop does nothing. The library instead falls back to its
            // default drop handler, which inserts the dragged items into the target's items
            // source.
            return GetDropHandler(target) ?? (target as FrameworkElement)?.DataContext as IDropTarget;
        }
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// The item container of <paramref name="owner" /> itself that holds the element; null for an
        /// element outside its items, such as a column header, which belongs to another items control.
        /// </summary>
        public static FrameworkElement GetItemContainer(DependencyObject element, UIElement owner)
        {
            return element != null && owner is ItemsControl items ? ItemsControl.ContainerFromElement(items, element) as FrameworkElement : null;
        }

        /// <summary>What a drag from the control carries: its selected items, or its one selected item.</summary>
        public static object GetSelection(UIElement source)
        {
            switch (source)
            {
                case MultiSelector grid when grid.SelectedItems.Count > 0:
                    return grid.SelectedItems.Cast<object>().ToList();
                case ListBox list when list.SelectedItems.Count > 0:
                    return list.SelectedItems.Cast<object>().ToList();
                case TreeView tree:
                    return tree.SelectedItem;
                case Selector selector:
                    return selector.SelectedItem;
                default:
                    return null;
            }
        }
    }
}
