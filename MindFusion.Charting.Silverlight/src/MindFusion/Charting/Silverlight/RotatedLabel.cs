/*
 * Shows text turned by an angle inside its own templated control, and reports the size the turned
 * text takes up. OnApplyTemplate finds the template's TextBlock and gives it a
 * rotate-then-translate transform. Each later change to Angle goes through InternalSetAngle, which
 * re-centres the text and asks for a new measure. MeasureText and GetRotatedSize measure a
 * separate TextBlock that has the same font, so a size can be known without the template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Custom label that is drawn in a specified angle
	/// </summary>
	[TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
	public class RotatedLabel : Control
	{
		const string PartTextblock = "PART_TextBlock";

		/// <summary>
		/// Instantiates a new instance of the RotatedLabel class
		/// </summary>
		public RotatedLabel()
		{
			DefaultStyleKey = typeof(RotatedLabel);
			// Applying the template in the constructor builds the TextBlock and its transforms
			// before the label is first measured.
			bool applied = ApplyTemplate();
		}

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RotatedLabel), null);

		public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(RotatedLabel), new PropertyMetadata(0.0, OnAngleChanged));

		/// <summary>
		/// Gets/Sets the text of the label
		/// </summary>
		public string Text
		{
			get { return GetValue(TextProperty) as string; }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Gets/Sets the angle of the label
		/// </summary>
		public double Angle
		{
			get { return (double)GetValue(AngleProperty); }
			set { SetValue(AngleProperty, value); }
		}

		TextBlock TextBlock;

		RotateTransform rotate;

		TranslateTransform translate;

		/// <summary>
		/// True only after OnApplyTemplate has found the template's TextBlock part.
		/// </summary>
		internal bool Initialized
		{
			get { return TextBlock != null; }
		}

		static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RotatedLabel label = (RotatedLabel)d;
			double newangle = (double)e.NewValue;
			label.InternalSetAngle(newangle);
		}

		void InternalSetAngle(double angle)
		{
			// Before the template is applied there is nothing to transform; OnApplyTemplate calls
			// this again with the current Angle.
			if (translate == null || rotate == null) return;
			// Angles outside 0 to 360 are ignored, and the transforms keep their last angle.
			if (angle >= 0 && angle <= 360)
			{
				rotate.Angle = angle;
				double w = TextBlock.ActualWidth;
				double h = TextBlock.ActualHeight;
				Point center = new Point(w / 2, h / 2);
				Point t = rotate.Transform(center);

				Rect rect = new Rect();
				rect.Width = w;
				rect.Height = h;
				Rect bounds = rotate.TransformBounds(rect);
				// Moves the turned text so its centre sits in the middle of a box the size of the
				// turned bounds, with that box's corner at the origin. For example, with Angle 90
				// and text 40 by 10, the centre (20,5) turns to (-5,20) and the bounds become 10
				// by 40. The shift is then (5+5, 20-20) = (10,0).
				translate.X = bounds.Width / 2 - t.X;
				translate.Y = bounds.Height / 2 - t.Y;
				// The turned bounds change the size MeasureOverride reports.
				InvalidateMeasure();
			}
		}

		/// <summary>
		/// Applies the template
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			TextBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
			if (TextBlock == null)
				throw new Exception(string.Format("This control requires a template part named '{0}' of type {1}", "PART_TextBlock", "TextBlock"));
			// Rotation comes first in the group, so the translation computed in InternalSetAngle
			// applies to the already turned text.
			rotate = new RotateTransform();
			rotate.Angle = Angle;
			TransformGroup transformGroup = new TransformGroup();
			transformGroup.Children.Add(rotate);

			translate = new TranslateTransform();
			transformGroup.Children.Add(translate);
			TextBlock.RenderTransform = transformGroup;
			// An angle set before the template also needs its centering translation.
			InternalSetAngle(Angle);
		}

		internal Size MeasureText()
		{
			TextBlock textBlock = new TextBlock();
			textBlock.Text = Text;
			textBlock.FontFamily = this.FontFamily;
			textBlock.FontSize = this.FontSize;
			textBlock.FontStretch = this.FontStretch;
			textBlock.FontStyle = this.FontStyle;
			textBlock.FontWeight = this.FontWeight;
			if (Angle > 0 && Angle < 360)
			{
				TransformGroup transformGroup = new TransformGroup();

				RotateTransform rott = new RotateTransform();
				rott.Angle = Angle;
				transformGroup.Children.Add(rott);
				double w = textBlock.ActualWidth;
				double h = textBlock.ActualHeight;
				Point center = new Point(w / 2, h / 2);
				Point t = rott.Transform(center);

				Rect rect = new Rect();
				rect.Width = w;
				rect.Height = h;
				Rect bounds = rott.TransformBounds(rect);

				TranslateTransform transt = new TranslateTransform();
				transt.X = bounds.Width / 2 - t.X;
				transt.Y = bounds.Height / 2 - t.Y;
				transformGroup.Children.Add(transt);
				textBlock.RenderTransform = transformGroup;
			}

			// A RenderTransform takes no part in layout, so this returns the size of the text
			// before it is turned.
			textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return new Size(textBlock.ActualWidth, textBlock.ActualHeight);
		}

		/// <summary>
		/// The room the label takes: the bounds of its measured text turned by Angle.
		/// </summary>
		internal Size GetRotatedSize()
		{
			RotateTransform rotation = new RotateTransform();
			rotation.Angle = Angle;
			// Turns the untransformed text size from MeasureText into its turned bounds.
			Rect bounds = rotation.TransformBounds(new Rect(MeasureText()));
			return new Size(bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Measures the size of the label
		/// </summary>
		/// <param name="constraint">Constraint of the label</param>
		/// <returns>Size of the measure</returns>
		protected override Size MeasureOverride(Size constraint)
		{
			double width = 0;
			// An infinite size is counted as zero, so the turned bounds stay finite.
			if (!(double.IsInfinity(TextBlock.ActualWidth)))
			{
				width = TextBlock.ActualWidth;
			}

			double height = 0;
			if (!(double.IsInfinity(TextBlock.ActualHeight)))
			{
				height = TextBlock.ActualHeight;
			}

			Rect rect = new Rect();
			rect.Width = width;
			rect.Height = height;
			// Uses the template's rotate transform, so OnApplyTemplate must already have run.
			Rect bounds = rotate.TransformBounds(rect);
			return new Size(bounds.Width, bounds.Height);
		}
	}
}
