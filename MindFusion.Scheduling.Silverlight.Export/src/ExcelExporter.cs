/*
 * Turns the on-screen layout of a Calendar control into an Excel worksheet. Export first walks the
 * calendar's visual tree through Render, which adds each visible, non-empty FrameworkElement to a
 * VirtualGrid at its offset relative to the calendar. The grid then supplies cumulative row and
 * column boundaries and, for each element, a starting cell and spans. Export sizes the sheet from
 * those boundaries and passes each element to ProcessText, ProcessImage, ProcessBorder and
 * ProcessElement in that order. Border fills are blended into the cells' existing fills, so the
 * order of printer.Elements affects the colours. The calendar field must be set before Render runs
 * because every transform is taken relative to it.
 */
namespace MindFusion.Scheduling.Silverlight.Export
{
  using MindFusion.Excel.Silverlight;
  using System.IO;
  using System.Windows.Controls;
  using System.Windows.Shapes;
  using System.Windows;
  using System;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using System.Windows.Documents;
  using System.Text;
  using DPoint = System.Windows.Point;
  using DSize = System.Windows.Size;
  using DPath = System.Windows.Shapes.Path;

  /// <summary>
  /// Keeps the calendar being exported in a field for the duration of Export, so one instance
  /// handles one export at a time.
  /// </summary>
  public class ExcelExporter
  {
    /// <summary>
    /// Reference visual for TransformToVisual in Render; replaced at the start of every Export
    /// call.
    /// </summary>
    Calendar calendar;
    /// <summary>
    /// Backing field for PageOrientation, read when the worksheet's page setup is built.
    /// </summary>
    MindFusion.Excel.Silverlight.PageOrientation pageOrientation;

    public ExcelExporter()
    {
    }

    public void Export(Calendar calendar, string fileName)
    {
      // FileMode.Create replaces any existing file, and the using block disposes the stream even
      // if the export throws.
      using (FileStream stream = new FileStream(fileName, FileMode.Create))
        Export(calendar, stream);
    }

    public void Export(Calendar calendar, Stream stream)
    {
      // Set before Render, which measures every element's offset against this calendar.
      this.calendar = calendar;
      // Initialize must come before any Add and Complete after the last one; the row, column and
      // element data are read only after Complete.
      VirtualGrid printer = new VirtualGrid();

      printer.Initialize();
      Render(calendar, printer);
      printer.Complete();

      Document document = new Document();
      var workbook = document.Workbook;
      // All output goes to a single sheet named "Report".
      var worksheet = workbook.Worksheets.Add("Report");

      // Portrait maps to Portrait and every other value maps to Landscape; the paper size is fixed
      // to Letter.
      worksheet.PageSetup = new PageSetupSettings()
      {
        Orientation = PageOrientation == MindFusion.Excel.Silverlight.PageOrientation.Portrait ?
          MindFusion.Excel.Silverlight.PageOrientation.Portrait :
          MindFusion.Excel.Silverlight.PageOrientation.Landscape,
        PaperSize = MindFusion.Excel.Silverlight.PaperSize.Letter,
      };

      // Equal margins of 0.5 on all four sides, with no space reserved for a header or footer.
      worksheet.PageMargins = new PageMargins()
      {
        Left = 0.5,
        Top = 0.5,
        Right = 0.5,
        Bottom = 0.5,
        Header = 0,
        Footer = 0,
      };

      // Size all rows
      double position = 0;
      // RowHeights holds cumulative bottom edges, so each row's height is the difference from the
      // previous edge; for example, edges [20, 50, 65] give heights 20, 30 and 15.
      for (int i = 0; i < printer.RowHeights.Count; i++)
      {
        var row = worksheet.Row(i);
        row.Height = printer.RowHeights[i] - position;
        position = printer.RowHeights[i];
      }

      // Size all columns
      position = 0;
      // ColumnWidths is cumulative in the same way; edges [100, 140] give widths 100 and 40.
      for (int i = 0; i < printer.ColumnWidths.Count; i++)
      {
        var column = worksheet.Column(i);
        column.Width = printer.ColumnWidths[i] - position;
        position = printer.ColumnWidths[i];
      }

      // Each handler returns true once it recognises the element's type, even if it then skips the
      // element, and that ends the chain; only unrecognised elements reach ProcessElement.
      foreach (UIElement element in printer.Elements)
      {
        int column = printer.GetElementColumn(element);
        int row = printer.GetElementRow(element);
        int columnSpan = printer.GetElementColumnSpan(element);
        int rowSpan = printer.GetElementRowSpan(element);

        // Proccess individual types of elements
        if (!ProcessText(element, printer, worksheet, column, row, columnSpan, rowSpan))
        if (!ProcessImage(element, printer, worksheet, column, row, columnSpan, rowSpan))
        if (!ProcessBorder(element, printer, worksheet, column, row, columnSpan, rowSpan))
          ProcessElement(element, printer, worksheet, column, row, columnSpan, rowSpan);
      }

      // Merged ranges created by overlapping text blocks are resolved by clearing the intersecting
      // merges, and serialization problems are not thrown as exceptions.
      document.Save(stream, new SerializationOptions()
      {
        IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.ClearIntersected,
        ThrowOnError = false
      });
    }

    #region Rendering

    /// <summary>
    /// Recursive depth-first walk. An invisible or zero-sized element is skipped together with its
    /// whole subtree, so none of its children reach the grid.
    /// </summary>
    void Render(FrameworkElement current, VirtualGrid renderTarget)
    {
      if (current == null)
        return;

      // Skip invisible elements
      if (current.Visibility != System.Windows.Visibility.Visible)
        return;

      // Skip zero sized elements
      if (current.ActualWidth == 0 || current.ActualHeight == 0)
        return;

      // Only translation is kept. A TranslateTransform supplies X and Y, and a MatrixTransform
      // supplies only its offsets, with scale and rotation dropped. For any other transform type
      // the element itself is not added, but its children are still visited.
      GeneralTransform transform = current.TransformToVisual(calendar);
      
      TranslateTransform translate = transform as TranslateTransform;
      if (translate != null)
        renderTarget.Add(current, translate.X, translate.Y);

      MatrixTransform matrixTransform = transform as MatrixTransform;
      if (matrixTransform != null)
        renderTarget.Add(current, matrixTransform.Matrix.OffsetX, matrixTransform.Matrix.OffsetY);

      // A child that is not a FrameworkElement becomes null through the "as" cast and returns at
      // the null check.
      int count = VisualTreeHelper.GetChildrenCount(current);
      for (int i = 0; i < count; i++)
        Render(VisualTreeHelper.GetChild(current, i) as FrameworkElement, renderTarget);
    }

    #endregion

    #region Processing


    /// <summary>
    /// Paints a Border's background and outline onto every cell it covers. It returns false only
    /// for non-Border elements so that the dispatch chain continues.
    /// </summary>
    bool ProcessBorder(UIElement element, VirtualGrid renderTarget, Worksheet worksheet, int column, int row, int columnSpan, int rowSpan)
    {
      System.Windows.Controls.Border border = element as System.Windows.Controls.Border;

      if (border == null)
        return false;

      if (border.Visibility != System.Windows.Visibility.Visible)
        return true;

      if (border.BorderBrush != null || border.Background != null)
      {
        // Both loops are inclusive, so a span counts the extra cells after the first; rowSpan 0
        // covers one row and rowSpan 2 covers three.
        for (int r = row; r <= row + rowSpan; r++)
        {
          for (int c = column; c <= column + columnSpan; c++)
          {
            // The cell is addressed column first, then row.
            Cell cell = worksheet.Cell(c, r);
            MindFusion.Excel.Silverlight.Style style = cell.Style;

            if (style == null)
              style = new MindFusion.Excel.Silverlight.Style();

            if (border.Background != null)
            {
              // The fill is sized to this single cell, so a relative linear gradient takes its
              // angle from the cell's proportions rather than the whole border's.
              Fill fill = BrushToFill(border.Background, new System.Windows.Size(renderTarget.GetColumnWidth(c), renderTarget.GetRowHeight(r)));
              // The new fill is blended over whatever an earlier element left in the cell; a cell
              // with no fill is treated as white.
              style.Fill = MixFills(fill, style.Fill);
            }

            if (border.BorderBrush != null)
            {
              // Only cells on the outer edge of the covered range get the matching border side, so
              // inner cell boundaries stay without lines.
              bool left = c == column;
              bool top = r == row;
              bool right = c == column + columnSpan;
              bool bottom = r == row + rowSpan;

              // Reuses the cell's existing border, so sides set by earlier elements survive unless
              // this border overwrites them.
              MindFusion.Excel.Silverlight.Border excelBorder = style.Border ?? new MindFusion.Excel.Silverlight.Border();

              // Both conditions must hold; a side with zero thickness leaves any existing side of
              // the cell unchanged.
              if (border.BorderThickness.Left > 0)
              if (left)
                excelBorder.Left = new BorderSide() { Color = BrushToColor(border.BorderBrush),  LineStyle = ThicknessToLineStyle(border.BorderThickness.Left) };

              if (border.BorderThickness.Top > 0)
              if (top)
                excelBorder.Top = new BorderSide() { Color = BrushToColor(border.BorderBrush), LineStyle = ThicknessToLineStyle(border.BorderThickness.Top) };

              if (border.BorderThickness.Right > 0)
              if (right)
                excelBorder.Right = new BorderSide() { Color = BrushToColor(border.BorderBrush), LineStyle = ThicknessToLineStyle(border.BorderThickness.Right) };

              if (border.BorderThickness.Bottom > 0)
              if (bottom)
                excelBorder.Bottom = new BorderSide() { Color = BrushToColor(border.BorderBrush), LineStyle = ThicknessToLineStyle(border.BorderThickness.Bottom) };

              style.Border = excelBorder;
            }

            cell.Style = style;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Writes a TextBlock's text into its top-left cell, with alignment, wrapping and font copied
    /// from the block.
    /// </summary>
    bool ProcessText(UIElement element, VirtualGrid renderTarget, Worksheet worksheet, int column, int row, int columnSpan, int rowSpan)
    {
      TextBlock textBlock = element as TextBlock;

      if (textBlock == null)
        return false;

      if (textBlock.Visibility != System.Windows.Visibility.Visible)
        return true;

      // Becomes rich text only when some Run sets its own formatting; otherwise it is a plain
      // string.
      StringItem richText = BuildStringItem(textBlock.Inlines);
      
      Cell cell = worksheet.Cell(column, row);
      cell.Value = richText;
      cell.Type = CellType.String;

      // Empty text does not merge cells, so an empty block cannot claim a range that overlaps
      // other content.
      if (!string.IsNullOrEmpty(richText.ToString()))
      {
        cell.MergeAcross = columnSpan;
        cell.MergeDown = rowSpan;
      }

      MindFusion.Excel.Silverlight.Style style = cell.Style;

      if (style == null)
        style = new MindFusion.Excel.Silverlight.Style();

      // Replaces any alignment that earlier elements left on this cell.
      style.Alignment = new Alignment();

      switch (textBlock.HorizontalAlignment)
      {
        case System.Windows.HorizontalAlignment.Center:
          style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Center;
          break;

        case System.Windows.HorizontalAlignment.Left:
          style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Left;
          break;

        case System.Windows.HorizontalAlignment.Right:
          style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Right;
          break;

        case System.Windows.HorizontalAlignment.Stretch:
          // A stretched block takes its horizontal alignment from TextAlignment; Justify matches
          // none of these branches and leaves it unset.
          if (textBlock.TextAlignment == System.Windows.TextAlignment.Left)
            style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Left;
          else if (textBlock.TextAlignment == System.Windows.TextAlignment.Right)
            style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Right;
          else if (textBlock.TextAlignment == System.Windows.TextAlignment.Center)
            style.Alignment.HorizontalAlignment = MindFusion.Excel.Silverlight.HorizontalAlignment.Center;
          break;
      }

      switch (textBlock.VerticalAlignment)
      {
        case System.Windows.VerticalAlignment.Bottom:
          style.Alignment.VerticalAlignment = MindFusion.Excel.Silverlight.VerticalAlignment.Bottom;
          break;

        case System.Windows.VerticalAlignment.Center:
          style.Alignment.VerticalAlignment = MindFusion.Excel.Silverlight.VerticalAlignment.Center;
          break;

        case System.Windows.VerticalAlignment.Top:
          style.Alignment.VerticalAlignment = MindFusion.Excel.Silverlight.VerticalAlignment.Top;
          break;

        case System.Windows.VerticalAlignment.Stretch:
          // Stretched text is anchored to the top of the merged range.
          style.Alignment.VerticalAlignment = MindFusion.Excel.Silverlight.VerticalAlignment.Top;
          break;
      }

      if (textBlock.TextWrapping == System.Windows.TextWrapping.Wrap)
        style.Alignment.WrapText = true;

      FontFamily family = null;
      double? fontSize = null;
      System.Windows.FontWeight? fontWeight = null;
      System.Windows.FontStyle? fontStyle = null;
      Brush foreground = null;

      // FontSize, FontWeight and FontStyle are value types and always have a value once assigned,
      // so the condition below always holds and a new Font always replaces the old one.
      family = textBlock.FontFamily;
      fontSize = textBlock.FontSize;
      fontWeight = textBlock.FontWeight;
      fontStyle = textBlock.FontStyle;
      foreground = textBlock.Foreground;

      if (family != null || fontSize != null || fontWeight != null || fontStyle != null || foreground != null)
      {
        style.Font = new Font();

        if (family != null)
          style.Font.FontName = family.Source;
        if (fontSize != null)
          style.Font.FontSize = fontSize.Value * 72 / 96;
        if (fontWeight != null)
          style.Font.Bold = fontWeight.Value == System.Windows.FontWeights.Bold || fontWeight.Value == System.Windows.FontWeights.SemiBold || fontWeight.Value == System.Windows.FontWeights.ExtraBold;
        if (fontStyle != null)
          style.Font.Italic = fontStyle.Value == System.Windows.FontStyles.Italic;
        if (foreground != null)
          style.Font.Color = BrushToColor(foreground);
      }

      cell.Style = style;
      return true;
    }

    /// <summary>
    /// Places an Image as a floating picture anchored to its cell range. For Stretch.Uniform it
    /// shrinks the anchors to the letterboxed area.
    /// </summary>
    bool ProcessImage(UIElement element, VirtualGrid renderTarget, Worksheet worksheet, int column, int row, int columnSpan, int rowSpan)
    {
      Image image = element as Image;

      if (image == null)
        return false;

      if (image.Visibility != System.Windows.Visibility.Visible)
        return true;

      Picture picture = worksheet.Drawing().AddPicture();
      picture.Source = (ImageSource)image.Source;
      // The picture starts at the element's first cell. FromColumnOffset and FromRowOffset start
      // at 1, and the Uniform logic may overwrite them below.
      picture.FromColumn = column;
      picture.FromRow = row;
      // The end anchor is the cell just past the range with no offset, which is the right and
      // bottom edge of the last spanned cell.
      picture.ToColumn = column + columnSpan + 1;
      picture.ToRow = row + rowSpan + 1;
      picture.FromColumnOffset = 1;
      picture.FromRowOffset = 1;

      // Starts at the image itself and climbs the ancestors, using only the first RotateTransform
      // found.
      UIElement current = element;
      RotateTransform rotation = null;
      do
      {
        rotation = current.RenderTransform as RotateTransform;
        current = VisualTreeHelper.GetParent(current) as UIElement;
      } while (rotation == null && current != null);


      if (rotation != null)
        picture.RotationAngle = rotation.Angle;

      // Width is the right edge of the last column minus the left edge of the first. With
      // cumulative edges [10, 30, 60], FromColumn 1 and ToColumn 3, this gives 60 - 10 = 50.
      // Height is computed the same way from the row edges.
      double width = (picture.ToColumn == 0 ? 0 : renderTarget.ColumnWidths[picture.ToColumn - 1]) - (picture.FromColumn == 0 ? 0 : renderTarget.ColumnWidths[picture.FromColumn - 1]);
      double height = (picture.ToRow == 0 ? 0 : renderTarget.RowHeights[picture.ToRow - 1]) - (picture.FromRow == 0 ? 0 : renderTarget.RowHeights[picture.FromRow - 1]);

      // Only Uniform moves the anchors; None, UniformToFill and Fill keep the picture stretched
      // over the full cell range.
      switch (image.Stretch)
      {
        case Stretch.Uniform:
          double imageWidth = 0, imageHeight = 0;

          // Pixel sizes come only from a BitmapImage; any other source leaves them 0, and the
          // height check below then skips the adjustment.
          BitmapImage bitmap = image.Source as BitmapImage;
          if (bitmap != null)
          {
            imageWidth = bitmap.PixelWidth;
            imageHeight = bitmap.PixelHeight;
          }

          if (imageHeight > 0 && height > 0)
          {
            double aspectX = imageWidth / imageHeight;
            double aspectY = width / height;
            double scaledWidth = 0;
            double scaledHeight = 0;
            double empty = 0;
            
            // An image narrower than the box fills its height and leaves horizontal slack;
            // otherwise it fills the width and leaves vertical slack. For example, a 100x50 image
            // (aspect 2) in a 120x100 box (aspect 1.2) scales to 120x60, leaving 40 empty
            // vertically.
            if (aspectX < aspectY)
            {
              scaledHeight = height;
              scaledWidth = scaledHeight * aspectX;
              empty = width - scaledWidth;
            }
            else
            {
              scaledWidth = width;
              scaledHeight = scaledWidth / aspectX;
              empty = height - scaledHeight;
            }
            
            if (aspectX < aspectY)
            {
              switch (image.HorizontalAlignment)
              {
                // A left-aligned image has its slack on the right, so the end anchor moves left.
                // The loop walks back over whole columns that fit inside the slack, and the rest
                // becomes an offset into the column where the picture now ends.
                case System.Windows.HorizontalAlignment.Left:
                  int xColumn = picture.ToColumn - 1;
                  while (renderTarget.GetColumnWidth(xColumn) < empty)
                  {
                    empty -= renderTarget.GetColumnWidth(xColumn);
                    xColumn--;
                  }

                  if (empty == 0)
                    picture.ToColumn = xColumn + 1;
                  else
                  {
                    picture.ToColumn = xColumn;
                    // For example, a last column 30 wide with 20 slack gives the offset 30 - 20 +
                    // 1 = 11 inside that column.
                    picture.ToColumnOffset = renderTarget.GetColumnWidth(xColumn) - empty + 1;
                  }
                  break;

                case System.Windows.HorizontalAlignment.Right:
                  // A right-aligned image has its slack on the left, so the start anchor moves
                  // right over whole columns and the leftover slack replaces the initial offset of
                  // 1.
                  int rightColumn = picture.FromColumn;
                  while (renderTarget.GetColumnWidth(rightColumn) < empty)
                  {
                    empty -= renderTarget.GetColumnWidth(rightColumn);
                    rightColumn++;
                  }
                  picture.FromColumn = rightColumn;
                  picture.FromColumnOffset = empty;
                  break;

                case System.Windows.HorizontalAlignment.Center:
                case System.Windows.HorizontalAlignment.Stretch:
                  // Centered and stretched images split the slack in half. They trim one half from
                  // the end, as in the Left case, and the other half from the start, as in the
                  // Right case.
                  double half = empty / 2;
                  empty = half;

                  int columnFrom = picture.ToColumn - 1;
                  while (renderTarget.GetColumnWidth(columnFrom) < empty)
                  {
                    empty -= renderTarget.GetColumnWidth(columnFrom);
                    columnFrom--;
                  }

                  if (empty == 0)
                    picture.ToColumn = columnFrom + 1;
                  else
                  {
                    picture.ToColumn = columnFrom;
                    picture.ToColumnOffset = renderTarget.GetColumnWidth(columnFrom) - empty + 1;
                  }

                  empty = half;
                  int columnTo = picture.FromColumn;
                  while (renderTarget.GetColumnWidth(columnTo) < empty)
                  {
                    empty -= renderTarget.GetColumnWidth(columnTo);
                    columnTo++;
                  }
                  picture.FromColumn = columnTo;
                  picture.FromColumnOffset = empty;
                  break;
              }
            }
            else
            {
              switch (image.VerticalAlignment)
              {
                // A top-aligned image has its slack at the bottom, so the end row moves up, in the
                // same way as the Left case does for columns.
                case System.Windows.VerticalAlignment.Top:
                  int yRow = picture.ToRow - 1;
                  while (renderTarget.GetRowHeight(yRow) < empty)
                  {
                    empty -= renderTarget.GetRowHeight(yRow);
                    yRow--;
                  }

                  if (empty == 0)
                    picture.ToRow = yRow + 1;
                  else
                  {
                    picture.ToRow = yRow;
                    picture.ToRowOffset = renderTarget.GetRowHeight(yRow) - empty + 1;
                  }
                  break;

                case System.Windows.VerticalAlignment.Center:
                // Half of the vertical slack is trimmed from each end, mirroring the horizontal
                // Center case.
                case System.Windows.VerticalAlignment.Stretch:
                  double half = empty / 2;
                  empty = half;

                  int rowFrom = picture.ToRow - 1;
                  while (renderTarget.GetRowHeight(rowFrom) < empty)
                  {
                    empty -= renderTarget.GetRowHeight(rowFrom);
                    rowFrom--;
                  }

                  if (empty == 0)
                    picture.ToRow = rowFrom + 1;
                  else
                  {
                    picture.ToRow = rowFrom;
                    picture.ToRowOffset = renderTarget.GetRowHeight(rowFrom) - empty + 1;
                  }

                  empty = half;
                  int rowTo = picture.FromRow;
                  while (renderTarget.GetRowHeight(rowTo) < empty)
                  {
                    empty -= renderTarget.GetRowHeight(rowTo);
                    rowTo++;
                  }
                  picture.FromRow = rowTo;
                  picture.FromRowOffset = empty;
                  break;

                case System.Windows.VerticalAlignment.Bottom:
                  // A bottom-aligned image has its slack at the top, so the start row moves down
                  // over whole rows and the remainder becomes FromRowOffset.
                  int yBotRow = picture.FromRow;
                  while (renderTarget.GetRowHeight(yBotRow) < empty)
                  {
                    empty -= renderTarget.GetRowHeight(yBotRow);
                    yBotRow++;
                  }
                  picture.FromRow = yBotRow;
                  picture.FromRowOffset = empty;
                  break;
              }
            }
          }
          break;

        case Stretch.None:
          break;

        case Stretch.UniformToFill:
          break;

        case Stretch.Fill:
          break;
      }

      return true;
    }

    /// <summary>
    /// Receives every element that none of the three handlers above claimed; it writes nothing to
    /// the worksheet.
    /// </summary>
    bool ProcessElement(UIElement element, VirtualGrid renderTarget, Worksheet worksheet, int column, int row, int columnSpan, int rowSpan)
    {
      if (element == null)
        return true;

      if (element.Visibility != System.Windows.Visibility.Visible)
        return true;

      return true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Only Portrait produces portrait output; Export treats every other value as Landscape.
    /// </summary>
    public MindFusion.Excel.Silverlight.PageOrientation PageOrientation
    {
      get { return pageOrientation; }
      set { pageOrientation = value; }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// A solid brush gives its colour, and a gradient is reduced to its first stop in collection
    /// order, not the lowest offset. A null brush or any other brush type gives null.
    /// </summary>
    MindFusion.Excel.Silverlight.Color BrushToColor(Brush brush)
    {
      SolidColorBrush solidColor = brush as SolidColorBrush;

      if (solidColor != null)
        return new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(solidColor.Color) };

      LinearGradientBrush linearGradient = brush as LinearGradientBrush;
      if (linearGradient != null && linearGradient.GradientStops.Count > 0)
        return new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(linearGradient.GradientStops[0].Color) };

      RadialGradientBrush radialGradient = brush as RadialGradientBrush;
      if (radialGradient != null && radialGradient.GradientStops.Count > 0)
        return new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(radialGradient.GradientStops[0].Color) };

      return null;
    }

    /// <summary>
    /// A solid brush becomes a solid pattern, and a gradient brush becomes a gradient with its
    /// stops copied. Any other brush gives a Fill with neither part set.
    /// </summary>
    MindFusion.Excel.Silverlight.Fill BrushToFill(Brush brush, System.Windows.Size size)
    {
      Fill fill = new Fill();

      SolidColorBrush solidColor = brush as SolidColorBrush;
      if (solidColor != null)
        fill.PatternFill = new Pattern() { ForegroundColor = new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(solidColor.Color) }, PatternType = PatternType.Solid };

      RadialGradientBrush radialGradient = brush as RadialGradientBrush;
      if (radialGradient != null && radialGradient.GradientStops.Count > 0)
      {
        Gradient gradient = new Gradient() { GradientType = GradientType.Radial };
        foreach (System.Windows.Media.GradientStop stop in radialGradient.GradientStops)
        {
          gradient.Stops.Add(new MindFusion.Excel.Silverlight.GradientStop() { Color = new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(stop.Color) }, Position = stop.Offset });
        }
        fill.GradientFill = gradient;
      }

      LinearGradientBrush linearGradient = brush as LinearGradientBrush;
      if (linearGradient != null && linearGradient.GradientStops.Count > 0)
      {
        Point p1, p2;

        // Handle relative mapping mode
        if (linearGradient.MappingMode == BrushMappingMode.RelativeToBoundingBox)
        {
          p1 = new Point(linearGradient.StartPoint.X * size.Width, linearGradient.StartPoint.Y * size.Height);
          p2 = new Point(linearGradient.EndPoint.X * size.Width, linearGradient.EndPoint.Y * size.Height);
        }
        else
        {
          p1 = linearGradient.StartPoint;
          p2 = linearGradient.EndPoint;
        }

        Gradient gradient = new Gradient() { GradientType = GradientType.Linear, GradientAngle = AngleFromPoints(p1, p2) };
        foreach (System.Windows.Media.GradientStop stop in linearGradient.GradientStops)
        {
          gradient.Stops.Add(new MindFusion.Excel.Silverlight.GradientStop() { Color = new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(stop.Color) }, Position = stop.Offset });
        }
        fill.GradientFill = gradient;
      }

      return fill;
    }

    /// <summary>
    /// Returns the direction from start to end in degrees, measured clockwise from the positive x
    /// axis in screen coordinates, where y points down. Right is 0, down is 90 and up is -90.
    /// Pointing left adds 180 before the final negation, so left gives -180. Equal points give 0.
    /// </summary>
    double AngleFromPoints(Point start, Point end)
    {
      if (start == end) return 0.0f;

      double dX = end.X - start.X;
      double dY = end.Y - start.Y;

      // When dX is 0, the division produces an infinity and Atan gives plus or minus 90 degrees,
      // so vertical lines need no separate case.
      double ang = Math.Atan(-dY / dX) * (180.0 / Math.PI);

      if (dX < 0)
        ang += 180.0;

      return -ang;
    }

    /// <summary>
    /// Maps thickness in bands: [0,1) gives Dashed, [1,2) Thin and [2,3) Medium. Everything else,
    /// including 3 and above or negative values, gives Thick.
    /// </summary>
    LineStyle ThicknessToLineStyle(double thickness)
    {
      if (thickness >= 0 && thickness < 1)
        return LineStyle.Dashed;

      if (thickness >= 1 && thickness < 2)
        return LineStyle.Thin;

      if (thickness >= 2 && thickness < 3)
        return LineStyle.Medium;
      
      return LineStyle.Thick;
    }

    /// <summary>
    /// A, R, G and B extract one channel from an ARGB value packed as in ColorToRgb, with alpha in
    /// the top byte.
    /// </summary>
    private static uint A(uint argb)
    {
      return ((argb & 0xFF000000) >> 24);
    }

    private static uint R(uint argb)
    {
      return (byte)((argb & 0x00FF0000) >> 16);
    }

    private static uint G(uint argb)
    {
      return (byte)((argb & 0x0000FF00) >> 8);
    }

    private static uint B(uint argb)
    {
      return (byte)((argb & 0x000000FF));
    }

    /// <summary>
    /// Mixes the source semi-transparent color with the destination color.
    /// </summary>
    MindFusion.Excel.Silverlight.Color MixColors(MindFusion.Excel.Silverlight.Color source, MindFusion.Excel.Silverlight.Color destination)
    {
      // A missing colour on either side yields null, and a missing Rgb value returns the source
      // unchanged.
      if (source == null || destination == null)
        return null;

      if (!source.Rgb.HasValue || !destination.Rgb.HasValue)
        return source;

      // An opaque source covers the destination completely, so no blending is needed.
      if (A(source.Rgb.Value) == 255)
        return source;

      // Standard alpha blend with integer truncation. The result is opaque, and the destination's
      // own alpha is ignored. For example, 0x80FF0000 over white gives red 255*128/255 +
      // 255*127/255 = 255 and green 0 + 255*127/255 = 127, so the result is 0xFFFF7F7F.
      uint a = 255;
      uint red = R(source.Rgb.Value) * A(source.Rgb.Value) / 255 + R(destination.Rgb.Value) * (255 - A(source.Rgb.Value)) / 255;
      uint green = G(source.Rgb.Value) * A(source.Rgb.Value) / 255 + G(destination.Rgb.Value) * (255 - A(source.Rgb.Value)) / 255;
      uint blue = B(source.Rgb.Value) * A(source.Rgb.Value) / 255 + B(destination.Rgb.Value) * (255 - A(source.Rgb.Value)) / 255;

      MindFusion.Excel.Silverlight.Color result = new MindFusion.Excel.Silverlight.Color() { Rgb = (a << 24 | red << 16 | green << 8 | blue) };
      return result;
    }

    /// <summary>
    /// Mixes the source semi-transparent fill with the destination fill. Gradient takes precendence over pattern.
    /// </summary>
    MindFusion.Excel.Silverlight.Fill MixFills(MindFusion.Excel.Silverlight.Fill source, MindFusion.Excel.Silverlight.Fill destination)
    {
      // A cell without a fill is treated as opaque white.
      if (destination == null)
        destination = new MindFusion.Excel.Silverlight.Fill() { PatternFill = new Pattern() { ForegroundColor = new MindFusion.Excel.Silverlight.Color() { Rgb = ColorToRgb(Colors.White) }, PatternType = PatternType.Solid } };

      if (source == null)
        return destination;

      Pattern pattern = null;
      Gradient gradient = null;

      // A gradient over a gradient keeps the source unmixed. A gradient over a pattern blends each
      // stop over the pattern colour. A pattern over a gradient blends the pattern colour over
      // each stop. A pattern over a pattern becomes one blended solid colour.
      if (source.GradientFill != null)
      {
        if (destination.GradientFill != null)
          gradient = source.GradientFill;
        else if (destination.PatternFill != null)
          gradient = MixFills(source.GradientFill, destination.PatternFill);
        else
          gradient = source.GradientFill;
      }
      else if (source.PatternFill != null)
      {
        if (destination.GradientFill != null)
          gradient = MixFills(source.PatternFill, destination.GradientFill);
        else if (destination.PatternFill != null)
          pattern = new Pattern() { ForegroundColor = MixColors(source.PatternFill.ForegroundColor, destination.PatternFill.ForegroundColor), PatternType = PatternType.Solid };
        else
          pattern = source.PatternFill;
      }

      // At most one of the two parts is set, and neither is set when the source has neither a
      // pattern nor a gradient.
      return new Fill() { PatternFill = pattern, GradientFill = gradient };
    }

    /// <summary>
    /// Keeps the destination gradient's type, angle and stop positions, and blends the source
    /// colour over each stop's colour.
    /// </summary>
    Gradient MixFills(Pattern source, Gradient destination)
    {
      Gradient result = new Gradient() { GradientType = destination.GradientType, GradientAngle = destination.GradientAngle };

      foreach (MindFusion.Excel.Silverlight.GradientStop stop in destination.Stops)
      {
        result.Stops.Add(new MindFusion.Excel.Silverlight.GradientStop() { Position = stop.Position, Color = MixColors(source.ForegroundColor, stop.Color) });
      }
      return result;
    }

    /// <summary>
    /// Keeps the source gradient's geometry and blends each of its stops over the destination
    /// pattern's colour.
    /// </summary>
    Gradient MixFills(Gradient source, Pattern destintaion)
    {
      Gradient result = new Gradient() { GradientType = source.GradientType, GradientAngle = source.GradientAngle };

      foreach (MindFusion.Excel.Silverlight.GradientStop stop in source.Stops)
      {
        result.Stops.Add(new MindFusion.Excel.Silverlight.GradientStop() { Position = stop.Position, Color = MixColors(stop.Color, destintaion.ForegroundColor) });
      }

      return result;
    }

    /// <summary>
    /// Packs the colour as ARGB, with alpha in the highest byte and blue in the lowest.
    /// </summary>
    uint ColorToRgb(System.Windows.Media.Color color)
    {
      return (uint)((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B));
    }

    /// <summary>
    /// A formatted result holds one rich-text run per Run or line break; the plain form holds just
    /// the concatenated text.
    /// </summary>
    StringItem BuildStringItem(InlineCollection inlines)
    {
      if (HasFormatting(inlines))
      {
        StringItem result = new StringItem();
        FetchInlineText(inlines, result);
        return result;
      }
      else
        return new StringItem(FetchInlineText(inlines));
    }

    /// <summary>
    /// Only values set directly on a Run count; inherited or styled values do not. Spans are
    /// searched recursively, but a Span's own local values are not checked, and line breaks are
    /// skipped.
    /// </summary>
    bool HasFormatting(InlineCollection inlines)
    {
      foreach (Inline inline in inlines)
      {
        LineBreak lineBreak = inline as LineBreak;
        if (lineBreak == null)
        {
          Run run = inline as Run;
          if (run != null)
          {
            bool fontFamily = run.ReadLocalValue(Inline.FontFamilyProperty) != DependencyProperty.UnsetValue;
            bool fontSize = run.ReadLocalValue(Inline.FontSizeProperty) != DependencyProperty.UnsetValue;
            bool fontStyle = run.ReadLocalValue(Inline.FontStyleProperty) != DependencyProperty.UnsetValue;
            bool fontWeight = run.ReadLocalValue(Inline.FontWeightProperty) != DependencyProperty.UnsetValue;
            bool foreground = run.ReadLocalValue(Inline.ForegroundProperty) != DependencyProperty.UnsetValue;
            bool decorations = run.ReadLocalValue(Inline.TextDecorationsProperty) != DependencyProperty.UnsetValue;

            if (fontFamily || fontSize || fontStyle || fontWeight || foreground || decorations)
              return true;
          }
          else
          {
            Span span = inline as Span;
            if (span != null)
            {
              if (HasFormatting(span.Inlines))
                return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Flattens nested Spans into one ordered list of runs. Each Run carries its effective font,
    /// size in points, colour and style, and each LineBreak becomes a newline run.
    /// </summary>
    void FetchInlineText(InlineCollection inlines, StringItem item)
    {
      foreach (Inline inline in inlines)
      {
        LineBreak lineBreak = inline as LineBreak;
        if (lineBreak != null)
          item.Items.Add(new RichTextRun() { Value = "\n" });
        else
        {
          Run run = inline as Run;
          if (run != null)
          {
            RichTextRun text = new RichTextRun() { Value = run.Text, RunProperties = new RunProperties() };
            text.RunProperties.Font = run.FontFamily.Source;
            text.RunProperties.FontSize = run.FontSize * 72 / 96;
            text.RunProperties.Color = BrushToColor(run.Foreground);
            if (run.FontStyle == FontStyles.Italic)
              text.RunProperties.Italic = true;

            // Only exactly Bold sets bold here, unlike the TextBlock font, where SemiBold and
            // ExtraBold also count.
            if (run.FontWeight == FontWeights.Bold)
              text.RunProperties.Bold = true;

            if (run.TextDecorations == TextDecorations.Underline)
              text.RunProperties.Underline = true;
            
            item.Items.Add(text);
          }
          else
          {
            Span span = inline as Span;
            if (span != null)
              FetchInlineText(span.Inlines, item);
          }
        }
      }
    }

    /// <summary>
    /// Builds the plain text by appending Run text and a newline for each LineBreak, recursing into
    /// Spans. Any other inline type adds nothing.
    /// </summary>
    string FetchInlineText(InlineCollection inlines)
    {
      StringBuilder result = new StringBuilder();
      foreach (Inline inline in inlines)
      {
        LineBreak lineBreak = inline as LineBreak;
        if (lineBreak != null)
          result.Append("\n");
        else
        {
          Run run = inline as Run;
          if (run != null)
            result.Append(run.Text);
          else
          {
            Span span = inline as Span;
            if (span != null)
              result.Append(FetchInlineText(span.Inlines));
          }
        }
      }
      return result.ToString();
    }

#endregion
  }
}
