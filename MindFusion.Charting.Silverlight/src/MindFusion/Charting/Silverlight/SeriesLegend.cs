/*
 * Builds and updates the legend's entries from two parallel collections matched by index:
 * LabelsSource gives each item's label and BrushesSource each item's brush. When either property
 * gets a new collection, its change callback creates a fresh list of LegendItem objects as
 * ItemsSource if none is set yet, or otherwise writes the values into the existing items. Labels
 * can extend the list with extra items, but brushes only fill items that already exist, so brushes
 * beyond the current item count are dropped.
 */
using MindFusion.Charting.Silverlight;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Charting.Silverlight
{
    public class SeriesLegend : Legend
    {
        /// <summary>
        /// Identifies LabelsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelsSourceProperty =
            DependencyProperty.Register("LabelsSource", typeof(StringCollection), typeof(SeriesLegend),
                new PropertyMetadata(new StringCollection(), OnLabelsSourceChanged));

        /// <summary>
        /// Identifies BrushesSource dependency property.
        /// </summary>
        public static readonly DependencyProperty BrushesSourceProperty =
            DependencyProperty.Register("BrushesSource", typeof(BrushCollection), typeof(SeriesLegend),
                new PropertyMetadata(new BrushCollection(), OnBrushesSourceChanged));

        public SeriesLegend()
        {
            // Points DefaultStyleKey at this type so the control uses the default style declared
            // for SeriesLegend rather than the one for Legend.
            DefaultStyleKey = typeof(SeriesLegend);
        }

        public StringCollection LabelsSource
        {
            get { return (StringCollection)GetValue(LabelsSourceProperty); }
            set { SetValue(LabelsSourceProperty, value); }
        }

        public BrushCollection BrushesSource
        {
            get { return (BrushCollection)GetValue(BrushesSourceProperty); }
            set { SetValue(BrushesSourceProperty, value); }
        }

        /// <summary>
        /// Only a non-null StringCollection is applied; setting null leaves the current items
        /// unchanged.
        /// </summary>
        public static void OnLabelsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SeriesLegend legend = (SeriesLegend)d;
            StringCollection items = e.NewValue as StringCollection;
            if (items != null)
                legend.initializeLabelsItems(items);
        }

        public static void OnBrushesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SeriesLegend legend = (SeriesLegend)d;
            BrushCollection items = e.NewValue as BrushCollection;
            if (items != null)
                legend.initializeBrushItems(items);
        }

        /// <summary>
        /// When ItemsSource is unset, creates one LegendItem per brush. Otherwise it walks Items
        /// and assigns brushes by index, stopping when either runs out: with 3 items and 5 brushes,
        /// the items get brushes 0 to 2 and brushes 3 and 4 go unused.
        /// </summary>
        private void initializeBrushItems(BrushCollection brushesCollection)
        {
            if (ItemsSource == null)
            {
                List<LegendItem> items = new List<LegendItem>(brushesCollection.Count);

                foreach (var item in brushesCollection)
                {
                    LegendItem it = new LegendItem();
                    it.Brush = item;
                    items.Add(it);
                }

                ItemsSource = items;
            }
            else
            {
                int index = 0;
                foreach (LegendItem item in Items)
                {
                    if (index >= brushesCollection.Count)
                        break;

                    item.Brush = brushesCollection[index];
                    index++;
                }
            }
        }

        /// <summary>
        /// Works like initializeBrushItems, but reads ItemsSource rather than Items and adds new
        /// items for labels beyond the existing ones.
        /// </summary>
        private void initializeLabelsItems(StringCollection stringsCollection)
        {
            if (ItemsSource == null)
            {
                List<LegendItem> items = new List<LegendItem>(stringsCollection.Count);

                foreach (var item in stringsCollection)
                {
                    LegendItem it = new LegendItem();
                    it.Label = item.ToString();
                    items.Add(it);
                }

                ItemsSource = items;
            }
            else
            {
                int index = 0;
                // Copies the items into a new list so that new entries can be appended and the
                // result assigned back as a different ItemsSource instance.
                List<LegendItem> items = new List<LegendItem>();
                foreach (LegendItem item in ItemsSource)
                {
                    items.Add(item);
                }
                foreach (LegendItem item in items)
                {
                    if (index >= stringsCollection.Count)
                        break;

                    item.Label = stringsCollection[index].ToString();
                    index++;
                }

                // Example: 2 items and 4 labels relabel both items, append two new items for
                // labels 2 and 3, then replace ItemsSource. With no extra labels, ItemsSource is
                // left as it was, since the existing items were changed in place.
                if (items.Count < stringsCollection.Count)
                {
                    for (int i = items.Count; i < stringsCollection.Count; i++)
                    {
                        LegendItem it = new LegendItem();
                        it.Label = stringsCollection[i].ToString();
                        items.Add(it);
                    }

                    ItemsSource = items;
                }
            }
        }
    }
}
