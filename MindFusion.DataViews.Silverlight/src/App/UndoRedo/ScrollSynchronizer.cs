/*
 * Keeps a group of ScrollViewers at the same vertical scroll position. Attaching a
 * ScrollSynchronizer to a viewer adds the viewer to that synchronizer's list and binds the
 * attached offset property to the viewer itself. After that, each scroll of the viewer raises a
 * callback that scrolls every other viewer in the list to the same offset. Changing the attached
 * synchronizer to another value, or to null, first removes the viewer from the old list and clears
 * the binding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace App.UndoRedo
{
    internal class ScrollSynchronizer : DependencyObject
    {
        /// <summary>
        /// Viewers that share this synchronizer. Only OnSynchronizerChanged adds or removes
        /// entries.
        /// </summary>
        readonly List<ScrollViewer> viewers = new List<ScrollViewer>();
        private static readonly Type OwnerType = typeof(ScrollSynchronizer);
        public static DependencyProperty SynchronizerProperty =
            DependencyProperty.RegisterAttached(ResourceStrings.ReadString(10523), OwnerType,
            OwnerType, new PropertyMetadata(OnSynchronizerChanged));
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.RegisterAttached(ResourceStrings.ReadString(573), typeof(double), typeof(ScrollSynchronizer),
            new PropertyMetadata(0d, OnVerticalOffsetChanged));

        public static void SetSynchronizer(ScrollViewer viewer, ScrollSynchronizer value)
        {
            viewer.SetValue(SynchronizerProperty, value);
        }

        public static ScrollSynchronizer GetSynchronizer(ScrollViewer viewer)
        {
            return (ScrollSynchronizer)viewer.GetValue(SynchronizerProperty);
        }

        /// <summary>
        /// The viewer leaves the old synchronizer's list and loses its offset binding before it
        /// joins the new one, so it stops following the old group.
        /// </summary>
        private static void OnSynchronizerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer viewer = (ScrollViewer)d;

            ScrollSynchronizer old = e.OldValue as ScrollSynchronizer;
            if (old != null)
            {
                bool result = old.viewers.Remove(viewer);
                viewer.ClearValue(VerticalOffsetProperty);
            }

            ScrollSynchronizer value = e.NewValue as ScrollSynchronizer;
            if (value != null)
            {
                value.viewers.Add(viewer);
                // The binding uses the same resource-string name as the attached property, so it
                // tracks the viewer's own property, and each scroll fires OnVerticalOffsetChanged.
                BindingOperations.SetBinding(viewer, VerticalOffsetProperty, new Binding(ResourceStrings.ReadString(573)) { Source = viewer });
            }
        }

        public static double GetVerticalOffset(DependencyObject obj)
        {
            return (double)obj.GetValue(VerticalOffsetProperty);
        }

        public static void SetVerticalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(VerticalOffsetProperty, value);
        }

        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer viewer = d as ScrollViewer;
            var synchronizer = GetSynchronizer(viewer);
            if (synchronizer == null)
                return;
            // The source viewer is skipped, and every other viewer is scrolled to the source's
            // current offset.
            foreach (var scrollViewer in synchronizer.viewers)
            {
                if (scrollViewer != d)
                    scrollViewer.ScrollToVerticalOffset(viewer.VerticalOffset);
            }
        }

    }
}
