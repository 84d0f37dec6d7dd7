/*
 * Defines a bar chart series whose registered dependency properties all send their changes to
 * OnDataChanged, and turns the series data into per-bar label and progress lists. BuildTopLabels
 * and BuildInnerLabels fill topLabelTexts and innerLabelTexts according to the label type: from
 * XData or YData, as percentages of their total, or from the custom TopLabel and InnerLabel
 * collections. ParseProgressValues turns Progress into doubles. ClearCachedData empties these
 * lists together with the bar, bounding box and text block lists. Annotations added to the
 * Annotations collection are watched, so an edit inside one also goes through OnDataChanged.
 */
using MindFusion.Charting.Silverlight;
using App.Charts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// A series drawn as bars, with label, progress and annotation settings added on top of the
    /// axis series it extends.
    /// </summary>
    public class BarSeries : AxesSeries
    {
        /// <summary>
        /// Identifies the BarWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty BarWidthProperty =
            DependencyProperty.Register("BarWidth", typeof(double), typeof(BarSeries),
                new PropertyMetadata(0.8, OnDataChanged));

        /// <summary>
        /// Identifies the Progress dependency property.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(IList), typeof(BarSeries),
                new PropertyMetadata(new List<double>(), OnDataChanged));

        /// <summary>
        /// Identifies the ProgressPath dependency property.
        /// </summary>
        public static readonly DependencyProperty ProgressPathProperty =
            DependencyProperty.Register("ProgressPath", typeof(string), typeof(BarSeries),
                new PropertyMetadata(string.Empty, OnDataChanged));

        /// <summary>
        /// Identifies the TopLabelPath dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelPathProperty =
            DependencyProperty.Register("TopLabelPath", typeof(string), typeof(BarSeries),
                new PropertyMetadata(string.Empty, OnDataChanged));

        /// <summary>
        /// Identifies the InnerLabelPath dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelPathProperty =
            DependencyProperty.Register("InnerLabelPath", typeof(string), typeof(BarSeries),
                new PropertyMetadata(string.Empty, OnDataChanged));

        /// <summary>
        /// Identifies the BarType dependency property.
        /// </summary>
        public static readonly DependencyProperty BarTypeProperty =
            DependencyProperty.Register("BarType", typeof(BarType), typeof(BarSeries),
                new PropertyMetadata(MindFusion.Charting.Silverlight.BarType.Vertical, OnDataChanged));

        /// <summary>
        /// Identifies the Annotations dependency property.
        /// </summary>
        public static readonly DependencyProperty AnnotationsProperty;

        /// <summary>
        /// Identifies the TopLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelProperty =
            DependencyProperty.Register("TopLabel", typeof(StringCollection), typeof(BarSeries),
                new PropertyMetadata(new StringCollection(), OnDataChanged));

        /// <summary>
        /// Identifies the InnerLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelProperty =
            DependencyProperty.Register("InnerLabel", typeof(StringCollection), typeof(BarSeries),
                new PropertyMetadata(new StringCollection(), OnDataChanged));

        /// <summary>
        /// Identifies the InnerLabelType dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelTypeProperty =
            DependencyProperty.Register("InnerLabelType", typeof(LabelType), typeof(BarSeries),
                new PropertyMetadata(LabelType.Empty, OnDataChanged));

        /// <summary>
        /// Identifies the TopLabelType dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelTypeProperty =
            DependencyProperty.Register("TopLabelType", typeof(LabelType), typeof(BarSeries),
                new PropertyMetadata(LabelType.Empty, OnDataChanged));

        /// <summary>
        /// Identifies the TopLabelOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelOffsetProperty =
            DependencyProperty.Register("TopLabelOffset", typeof(double), typeof(BarSeries),
                new PropertyMetadata(5.0, OnDataChanged));

        /// <summary>
        /// Label strings built by BuildInnerLabels and BuildTopLabels: one per data value for data
        /// and percent labels, or one per custom string.
        /// </summary>
        internal List<string> innerLabelTexts;
        internal List<string> topLabelTexts;
        /// <summary>
        /// Progress entries as doubles, filled by ParseProgressValues in the same order as
        /// Progress.
        /// </summary>
        internal List<double> progressValues;
        /// <summary>
        /// Per-bar geometry and visuals; they are created here and emptied by ClearCachedData, and
        /// nothing in this class fills them.
        /// </summary>
        internal List<BoundingBox> dataPoints;
        internal List<Bar> bars;
        internal List<TextBlock> topLabelBlocks;
        internal List<TextBlock> innerLabelBlocks;

        /// <summary>
        /// Backing store for the Annotations property; the constructor hooks its CollectionChanged
        /// so that each annotation added to it gets subscribed to.
        /// </summary>
        internal AnnotationsCollection annotations;

        /// <summary>
        /// Creates every cache list up front, so the build and parse methods and ClearCachedData
        /// never meet null. Progress, InnerLabel and TopLabel get new instances because a default
        /// value in property metadata is one object shared by every BarSeries; without this, custom
        /// labels added to one series would appear in all of them.
        /// </summary>
        public BarSeries()
        {
            progressValues = new List<double>();
            innerLabelTexts = new List<string>();
            topLabelTexts = new List<string>();
            dataPoints = new List<BoundingBox>();
            topLabelBlocks = new List<TextBlock>();
            innerLabelBlocks = new List<TextBlock>();
            bars = new List<Bar>();
            annotations = new AnnotationsCollection();
            annotations.CollectionChanged += new NotifyCollectionChangedEventHandler(_annotations_CollectionChanged);
            Progress = new List<double>();
            InnerLabel = new StringCollection();
            TopLabel = new StringCollection();
        }

        /// <summary>
        /// Calls the base cleanup first, then empties each list this class caches so the next build
        /// starts from nothing; the list objects are kept, not replaced.
        /// </summary>
        internal override void ClearCachedData()
        {
            base.ClearCachedData();
            innerLabelTexts.Clear();
            topLabelTexts.Clear();
            progressValues.Clear();
            dataPoints.Clear();
            bars.Clear();
            topLabelBlocks.Clear();
            innerLabelBlocks.Clear();
        }

        /// <summary>
        /// Keeps each annotation in the collection subscribed to annotation_Changed: added items
        /// gain the handler and removed items lose it. Removing with a fresh delegate works because
        /// delegates compare equal when they have the same target and method.
        /// </summary>
        void _annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Annotation item in e.NewItems)
                {
                    item.AnnotationChanged += new EventHandler(annotation_Changed);
                }
            }
            if (e.OldItems != null)
            {
                foreach (Annotation item in e.OldItems)
                {
                    item.AnnotationChanged -= new EventHandler(annotation_Changed);
                }
            }
        }

        private void annotation_Changed(object sender, EventArgs e)
        {
            // Reuses the dependency-property callback with empty event args, so an edit inside any
            // annotation is handled the same way as a property change.
            OnDataChanged(this, new DependencyPropertyChangedEventArgs());
        }

        /// <summary>
        /// Rebuilds topLabelTexts from scratch according to TopLabelType; only ChartData, Percents
        /// and CustomText add texts, and any other type leaves the list empty.
        /// </summary>
        internal void BuildTopLabels()
        {
            topLabelTexts.Clear();

            // isVertical is true for the three horizontal bar types; those read their values from
            // XData, and all other types read YData.
            bool isVertical = false;
            if (BarType == BarType.Horizontal
                || BarType == BarType.HorizontalOverlay
                || BarType == BarType.HorizontalStack)
                isVertical = true;

            if (TopLabelType == LabelType.ChartData)
            {
                // Each value is written with the default double ToString of the current culture,
                // so 2.5 gives "2.5".
                if (isVertical == true)
                    foreach (double item in XData)
                        topLabelTexts.Add(item.ToString());
                else
                    foreach (double item in YData)
                        topLabelTexts.Add(item.ToString());
            }

            else if (TopLabelType == LabelType.Percents)
            {
                // Percentages are shares of the total of the same axis data. A total of zero gives
                // 0% for every bar.
                double sum = 0;

                if (isVertical == true)
                    foreach (double item in XData)
                        sum = sum + item;
                else
                    foreach (double item in YData)
                        sum = sum + item;

                if (isVertical == true)
                {
                    foreach (double item in XData)
                    {
                        // Example: YData {1, 2, 5} sums to 8, so 5 gives 5 / 8 * 100 = 62.5 and 1
                        // gives 12.5.
                        double result = sum != 0 ? item / sum : 0;
                        result = result * 100;

                        // The cast truncates toward zero, so 62.5 becomes "62%" and 12.5 becomes
                        // "12%", and the labels can add up to less than 100%.
                        int intResult = (int)result;
                        string percent = intResult.ToString("d") + "%";
                        topLabelTexts.Add(percent);
                    }
                }
                else
                {
                    foreach (double item in YData)
                    {
                        double result = sum != 0 ? item / sum : 0;
                        result = result * 100;

                        int intResult = (int)result;
                        string percent = intResult.ToString("d") + "%";
                        topLabelTexts.Add(percent);
                    }
                }
            }

            else if (TopLabelType == LabelType.CustomText)
            {
                // Copies the TopLabel strings as given, so their count need not match the number
                // of data values.
                foreach (var item in TopLabel)
                    topLabelTexts.Add(item.ToString());
            }
        }

        /// <summary>
        /// Same steps as BuildTopLabels, but driven by InnerLabelType and the InnerLabel collection
        /// and writing to innerLabelTexts.
        /// </summary>
        internal void BuildInnerLabels()
        {
            innerLabelTexts.Clear();

            bool isVertical = false;
            if (BarType == BarType.Horizontal
                || BarType == BarType.HorizontalOverlay
                || BarType == BarType.HorizontalStack)
                isVertical = true;

            if (InnerLabelType == LabelType.ChartData)
            {
                if (isVertical == true)
                    foreach (double item in XData)
                        innerLabelTexts.Add(item.ToString());
                else
                    foreach (double item in YData)
                        innerLabelTexts.Add(item.ToString());
            }

            else if (InnerLabelType == LabelType.Percents)
            {
                // Summed over the same axis data as the values below; the sum != 0 guard turns a
                // zero total into 0% labels instead of NaN or infinity.
                double sum = 0;

                if (isVertical == true)
                    foreach (double item in XData)
                        sum = sum + item;
                else
                    foreach (double item in YData)
                        sum = sum + item;

                if (isVertical == true)
                {
                    foreach (double item in XData)
                    {
                        double result = sum != 0 ? item / sum : 0;
                        result = result * 100;

                        // With mixed signs the total can be smaller than one value: {-1, 3} sums
                        // to 2, so 3 shows "150%" and -1 shows "-50%".
                        int intResult = (int)result;
                        string percent = intResult.ToString("d") + "%";
                        innerLabelTexts.Add(percent);
                    }
                }
                else
                {
                    foreach (double item in YData)
                    {
                        double result = sum != 0 ? item / sum : 0;
                        result = result * 100;

                        int intResult = (int)result;
                        string percent = intResult.ToString("d") + "%";
                        innerLabelTexts.Add(percent);
                    }
                }
            }

            else if (InnerLabelType == LabelType.CustomText)
            {
                // Each custom string is copied as given, whatever the number of data values.
                foreach (var item in InnerLabel)
                    innerLabelTexts.Add(item.ToString());
            }
        }

        /// <summary>
        /// Converts every Progress entry to a double through its string form. Entries that fail to
        /// parse count as 100, as unparsed bound progress does, so each value stays with its bar.
        /// </summary>
        internal void ParseProgressValues()
        {
            // Cleared first so that repeated calls do not append to the previous results.
            progressValues.Clear();

            foreach (var item in Progress)
            {
                try
                {
                    // The text is parsed with the current culture's number format. A null entry
                    // makes ToString throw inside the try, so it is caught and also becomes 100.
                    double value = double.Parse(item.ToString());
                    progressValues.Add(value);
                }
                catch (Exception) { progressValues.Add(100); }
            }
        }

        /// <summary>
        /// True for the three horizontal bar types; this is the same test the label builders store
        /// in isVertical.
        /// </summary>
        internal bool IsHorizontal
        {
            get
            {
                if (BarType == BarType.Horizontal 
                    || BarType == BarType.HorizontalOverlay
                    || BarType == BarType.HorizontalStack)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the bar as a 
        /// portion of the available space. Values should
        /// range from 0 to 1.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the thickness of the bar as a portion of the available space. Values should range from 0 to 1.")]
        public double BarWidth
        {
            // Default 0.8; the value is not clamped here, so values outside 0 to 1 are stored as
            // given.
            get { return (double)GetValue(BarWidthProperty); }
            set { SetValue(BarWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used for retrieving
        /// top label values from the DataSource.
        /// </summary>
        [Description("Gets or sets the path used for retrieving top label values from the DataSource.")]
        [Category("Appearance")]
        public string TopLabelPath
        {
            get { return (string)GetValue(TopLabelPathProperty); }
            set { SetValue(TopLabelPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used for retrieving
        /// inner label values from the DataSource.
        /// </summary>
        [Description("Gets or sets the path used for retrieving inner label values from the DataSource.")]
        [Category("Appearance")]
        public string InnerLabelPath
        {
            get { return (string)GetValue(InnerLabelPathProperty); }
            set { SetValue(InnerLabelPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bar type.
        /// </summary>
        public BarType BarType
        {
            // Changing the type also changes which axis data, XData or YData, the label builders
            // read.
            get { return (BarType)GetValue(BarTypeProperty); }
            set { SetValue(BarTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of progress values.
        /// </summary>
        public IList Progress
        {
            // Entries may be of any type, because ParseProgressValues reads them through their
            // string form.
            get { return (IList)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used for retrieving
        /// progress values from the DataSource.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the path used for retrieving progress values from the DataSource.")]
        public string ProgressPath
        {
            get { return (string)GetValue(ProgressPathProperty); }
            set { SetValue(ProgressPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets custom inner labels.
        /// </summary>
        [Description("Gets or sets custom inner labels.")]
        [Category("Appearance")]
        public StringCollection InnerLabel
        {
            // Read by BuildInnerLabels only when InnerLabelType is CustomText.
            get { return (StringCollection)GetValue(InnerLabelProperty); }
            set { SetValue(InnerLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets custom top labels.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets custom top labels.")]
        public StringCollection TopLabel
        {
            // Read by BuildTopLabels only when TopLabelType is CustomText.
            get { return (StringCollection)GetValue(TopLabelProperty); }
            set { SetValue(TopLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the top labels.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the type of the top labels.")]
        public LabelType TopLabelType
        {
            // Default LabelType.Empty, for which BuildTopLabels produces no texts.
            get { return (LabelType)GetValue(TopLabelTypeProperty); }
            set { SetValue(TopLabelTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the offset for the top labels.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the offset for the top labels.")]
        public double TopLabelOffset
        {
            // Default 5.0.
            get { return (double)GetValue(TopLabelOffsetProperty); }
            set { SetValue(TopLabelOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the inner labels.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the type of the inner labels.")]
        public LabelType InnerLabelType
        {
            get { return (LabelType)GetValue(InnerLabelTypeProperty); }
            set { SetValue(InnerLabelTypeProperty, value); }
        }

        /// <summary>
        /// Gets the collection of annotations on the BarSeries.
        /// </summary>
        public AnnotationsCollection Annotations
        {
            // Returns the collection created in the constructor; with no setter, the
            // CollectionChanged subscription made there stays on this one instance.
            get { return annotations; }
        }
    }
}
