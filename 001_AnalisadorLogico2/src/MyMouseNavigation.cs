/*
 * Mouse navigation for a DynamicDataDisplay plotter. Dragging marks a vertical band over a time
 * range. The band is shown as an adorner rectangle with start, end and width labels in
 * milliseconds. Releasing with left Ctrl held zooms to the band, and the wheel zooms the X axis.
 * Dragging writes SelectedScreenRect, and its change callback converts that to SelectedDataRect
 * and calls RefreshVisual, which redraws the adorner and labels. When the visible range changes,
 * the stored data rectangle is mapped back to the screen, so the band stays fixed to the data
 * while zooming or panning.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Common;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using System.Windows.Documents;

namespace AnalisadorLogico2
{
    /// <summary>
    /// MouseNavigation class part to customize the modifications made to the dependency library.
    /// </summary>
    class MyMouseNavigation : MouseNavigationBase
    {
        /// <summary>
        /// The adorner draws the selection rectangle above the plot and is created in OnLoaded.
        /// </summary>
        AdornerLayer adornerLayer;
        RectangleSelectionAdorner selectionAdorner;

        /// <summary>
        /// Hosts the labels, arrows and line, placed in data coordinates. It stays null until the
        /// first mouse press.
        /// </summary>
        ViewportHostPanel viewportHostPanel; // To show the current selection and their positions

        TextBlock tMinElement;
        TextBlock tMaxElement;
        TextBlock tDeltaElement;

        /// <summary>
        /// The two arrows and the line between them form a dimension marker spanning the
        /// selection's width.
        /// </summary>
        Path arrowLeftElement;
        Path arrowRightElement;
        Line horizLineElement;

        private Point startSelectionPoint;
        private Point endSelectionPoint;
        /// <summary>
        /// True only between a press and its release, so mouse moves update the selection only
        /// while dragging.
        /// </summary>
        private bool isSelecting;

        public MyMouseNavigation()
        {
            // The adorner layer is looked up after Loaded because it is reached through the
            // element's visual ancestors.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            adornerLayer = AdornerLayer.GetAdornerLayer(this);
            // Making the layer ignore hit testing keeps the rectangle from catching mouse input
            // meant for the plotter.
            adornerLayer.IsHitTestVisible = false;
            selectionAdorner = new RectangleSelectionAdorner(this);
            adornerLayer.Add(selectionAdorner);
        }

        protected override void OnPlotterMouseDown(MouseButtonEventArgs e)
        {
            base.OnPlotterMouseDown(e);

            // Coloca os elementos graficos para mostrar os dados de largura temporal
            if (viewportHostPanel == null)
                InitTextElements();

            // Limpa a selecao atual
            ClearSelection();

            isSelecting = true;
            // The start point is in this element's screen coordinates, the same space as
            // SelectedScreenRect.
            startSelectionPoint = e.GetPosition(this);
        }

        protected override void OnPlotterMouseMove(MouseEventArgs e)
        {
            base.OnPlotterMouseMove(e);

            if (isSelecting)
            {
                endSelectionPoint = e.GetPosition(this);
                // Y always spans the full output height, whatever the mouse height, so only the X
                // range dragged matters. Rect(p1, p2) normalizes the corners, so dragging right to
                // left works too.
                Point p1 = new Point(startSelectionPoint.X, Viewport.Output.Top);
                Point p2 = new Point(endSelectionPoint.X, Viewport.Output.Bottom);

                // SetCurrentValue keeps any binding on the property and fires
                // OnSelectedScreenRectPropertyChanged, which converts the rectangle and refreshes
                // the visuals.
                SetCurrentValue(SelectedScreenRectProperty, new Rect(p1, p2));
            }
        }

        protected override void OnPlotterMouseUp(MouseButtonEventArgs e)
        {
            base.OnPlotterMouseUp(e);
            isSelecting = false;

            // Only the left Ctrl key triggers zooming to the selection. The adorner border is the
            // last screen rectangle drawn, converted to data coordinates; a click with no drag
            // leaves it without width and does not zoom.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && selectionAdorner.Border.Value.Width > 0)
            {
                // CoerceVisible returns its argument unchanged, so the viewport shows the
                // converted rectangle as it is.
                Viewport.Visible = CoerceVisible(selectionAdorner.Border.Value.ScreenToViewport(Viewport.Transform));
                ClearSelection();
            }
        }

        protected override void OnPlotterMouseWheel(MouseWheelEventArgs e)
        {
            try
            {
                base.OnPlotterMouseWheel(e);
                Point p0 = e.GetPosition(this);

                // Forces mouse wheel up = zoom in (smaller viewport) and vice versa
                int delta = -e.Delta;

                // This point, converted to viewport coordinates, is the anchor passed to ZoomX.
                Point p = p0.ScreenToViewport(Viewport.Transform);
                // Each 120-unit notch compounds a factor of 1.2: one notch gives 1.2, two in one
                // event give 1.44, and a part of a notch gives a part of the step.
                double zoomFactor = Math.Pow(1.2, Math.Abs(delta / 120.0));

                // Inverting the factor makes wheel-up shrink the visible X range (zoom in) and
                // wheel-down enlarge it. Any exception that results is swallowed by the empty catch.
                if (delta < 0)
                    zoomFactor = 1 / zoomFactor;

                Viewport.Visible = CoerceVisible(Viewport.Visible.ZoomX(p, zoomFactor));
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnVisibleChanged(DataRect newRect, DataRect oldRect)
        {
            base.OnVisibleChanged(newRect, oldRect);

            // Setting the screen rectangle fires its change callback, which converts it back to
            // data and redraws the labels. This keeps the selection with the data after a zoom or
            // pan.
            if (SelectedDataRect.IsEmpty)
            {
                SetCurrentValue(SelectedScreenRectProperty, Rect.Empty);
            }
            else
            {
                Point p1 = SelectedDataRect.TopLeft;
                Point p2 = SelectedDataRect.BottomRight;

                p1 = p1.DataToScreen(Viewport.Transform);
                p2 = p2.DataToScreen(Viewport.Transform);

                SetCurrentValue(SelectedScreenRectProperty, new Rect(p1, p2));
            }
        }

        /// <summary>
        /// Coloca os elementos na tela que mostram a selecao
        /// </summary>
        private void InitTextElements()
        {
            // Setting Focusable to false keeps the panel from taking keyboard focus away from the
            // plotter.
            viewportHostPanel = new ViewportHostPanel() { Focusable = false };

            tMinElement = new TextBlock() { Margin = new Thickness(3, 1, 1, 1) };
            tMaxElement = new TextBlock() { TextAlignment = TextAlignment.Right, Margin = new Thickness(1) };
            tDeltaElement = new TextBlock() { TextAlignment = TextAlignment.Center, Margin = new Thickness(1, 1, 3, 1) };

            PathFigure figure = new PathFigure();
            // The arrowhead is drawn in a unit box, from (1,0) to (0,0.5) to (1,1), pointing left.
            // Stretch.Fill scales it to whatever viewport bounds RefreshVisual assigns.
            figure.StartPoint = new Point(1, 0);
            figure.Segments.Add(new LineSegment(new Point(0, 0.5), true));
            figure.Segments.Add(new LineSegment(new Point(1, 1), true));

            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);

            arrowLeftElement = new Path();
            arrowLeftElement.Data = geometry;
            arrowLeftElement.Stretch = Stretch.Fill;
            arrowLeftElement.Stroke = Brushes.Blue;
            arrowLeftElement.StrokeThickness = 2;

            PathFigure figure1 = new PathFigure();
            // This is the mirror figure, (0,0) to (1,0.5) to (0,1), pointing right.
            figure1.StartPoint = new Point(0, 0);
            figure1.Segments.Add(new LineSegment(new Point(1, 0.5), true));
            figure1.Segments.Add(new LineSegment(new Point(0, 1), true));

            PathGeometry geometry1 = new PathGeometry();
            geometry1.Figures.Add(figure1);

            arrowRightElement = new Path();
            arrowRightElement.Data = geometry1;
            arrowRightElement.Stretch = Stretch.Fill;
            arrowRightElement.Stroke = Brushes.Blue;
            arrowRightElement.StrokeThickness = 2;

            // A line across the middle of the unit box joins the two arrow tips once stretched.
            horizLineElement = new Line();
            horizLineElement.X1 = 0;
            horizLineElement.X2 = 1;
            horizLineElement.Y1 = 0.5;
            horizLineElement.Y2 = 0.5;
            horizLineElement.Stretch = Stretch.Fill;
            horizLineElement.Stroke = Brushes.Blue;
            horizLineElement.StrokeThickness = 2;

            viewportHostPanel.Children.Add(tMinElement);
            viewportHostPanel.Children.Add(tMaxElement);
            viewportHostPanel.Children.Add(tDeltaElement);
            viewportHostPanel.Children.Add(arrowLeftElement);
            viewportHostPanel.Children.Add(arrowRightElement);
            viewportHostPanel.Children.Add(horizLineElement);
            viewportHostPanel.AddToPlotter(Plotter);
        }

        private void RefreshVisual()
        {
            // If either rectangle is empty, infinite or NaN in any component, the refresh stops
            // and the previous visuals stay as they were.
            if (SelectedDataRect.IsEmpty || SelectedDataRect.X.IsInfinite() || SelectedDataRect.Y.IsInfinite() ||
                SelectedDataRect.Width.IsInfinite() || SelectedDataRect.Height.IsInfinite() ||
                SelectedDataRect.X.IsNaN() || SelectedDataRect.Y.IsNaN() || SelectedDataRect.Width.IsNaN() ||
                SelectedDataRect.Height.IsNaN() || SelectedScreenRect.IsEmpty || SelectedScreenRect.X.IsInfinite() ||
                SelectedScreenRect.Y.IsInfinite() || SelectedScreenRect.Width.IsInfinite() ||
                SelectedScreenRect.Height.IsInfinite() || SelectedScreenRect.X.IsNaN() || SelectedScreenRect.Y.IsNaN() ||
                SelectedScreenRect.Width.IsNaN() || SelectedScreenRect.Height.IsNaN())
            {
                return;
            }

            if (selectionAdorner != null)
            {
                selectionAdorner.Border = SelectedScreenRect;
                selectionAdorner.InvalidateVisual();
            }

            // The adorner can be updated before the labels exist. The labels are skipped until
            // InitTextElements has run.
            if (viewportHostPanel == null)
                return;

            Rect d = SelectedDataRect;

            tMinElement.Visibility = Visibility.Visible;
            tMaxElement.Visibility = Visibility.Visible;
            tDeltaElement.Visibility = Visibility.Visible;
            arrowLeftElement.Visibility = Visibility.Visible;
            arrowRightElement.Visibility = Visibility.Visible;
            horizLineElement.Visibility = Visibility.Visible;

            // X values are multiplied by 1e3 and shown as milliseconds. For example, d.X = 0.0125
            // and d.Width = 0.002 give "12.500ms", "14.500ms" and "2.000ms". The decimal separator
            // follows the current culture.
            string tMin = string.Format("{0:0.000}ms", d.X * 1e3);
            string tMax = string.Format("{0:0.000}ms", (d.X + d.Width) * 1e3);
            string tDelta = string.Format("{0:0.000}ms", d.Width * 1e3);

            tMinElement.Text = tMin;
            tMaxElement.Text = tMax;
            tDeltaElement.Text = tDelta;

            // The labels are 55 by 20 pixels and the arrows 20 by 20. Only the Width and Height of
            // their data-space conversions are used below, so the elements keep the same screen
            // size at any zoom.
            Rect textSize = new Rect(0, 0, 55, 20);
            Rect arrowSize = new Rect(0, 0, textSize.Height, textSize.Height);

            Rect textDataSize = textSize.ScreenToData(Viewport.Transform);
            Rect arrowDataSize = arrowSize.ScreenToData(Viewport.Transform);

            DataRect selMinBounds = new DataRect(), selMaxBounds = new DataRect(), deltaBounds = new DataRect(),
                leftBounds = new DataRect(), rightBounds = new DataRect(), boundsHoriz = new DataRect();
            //yDataPos is y coordinate where to display all labels
            var yDataPos = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) ?
                Mouse.GetPosition(this).ScreenToData(Viewport.Transform).Y + arrowDataSize.Height / 2 : Viewport.Visible.YMax;

            // The start label sits just left of the selection's left edge, and the end label
            // starts at its right edge.
            selMinBounds.XMin = d.X - textDataSize.Width;
            selMinBounds.YMin = yDataPos - textDataSize.Height;
            selMinBounds.Width = textDataSize.Width;
            selMinBounds.Height = textDataSize.Height;

            selMaxBounds.XMin = d.X + d.Width;
            selMaxBounds.YMin = yDataPos - textDataSize.Height;
            selMaxBounds.Width = textDataSize.Width;
            selMaxBounds.Height = textDataSize.Height;

            deltaBounds.XMin = d.X + d.Width / 2 - textDataSize.Width / 2;
            // The delta label is centred on the selection. Because arrow and text heights are both
            // 20 pixels, its top falls at the arrow row's mid-height, just under the horizontal
            // line.
            deltaBounds.YMin = yDataPos - textDataSize.Height - arrowDataSize.Height / 2;
            deltaBounds.Width = textDataSize.Width;
            deltaBounds.Height = textDataSize.Height;

            leftBounds.XMin = d.X;
            leftBounds.YMin = yDataPos - textDataSize.Height;
            leftBounds.Width = arrowDataSize.Width;
            leftBounds.Height = arrowDataSize.Height;

            rightBounds.XMin = d.X + d.Width - arrowDataSize.Width;
            rightBounds.YMin = yDataPos - textDataSize.Height;
            rightBounds.Width = arrowDataSize.Width;
            rightBounds.Height = arrowDataSize.Height;

            boundsHoriz.XMin = d.X;
            boundsHoriz.YMin = yDataPos - textDataSize.Height;
            boundsHoriz.Width = d.Width;
            boundsHoriz.Height = arrowDataSize.Height;

            // If the centred delta label would overlap either arrow, it drops one full text height
            // below the arrow row.
            if (deltaBounds.XMin < leftBounds.XMax || deltaBounds.XMax > rightBounds.XMin)
            {
                deltaBounds.YMin = rightBounds.YMin - textDataSize.Height;
            }

            // If the two arrows would overlap, which happens when the selection is under 40 pixels
            // wide, they move outside the band. The left-pointing arrow then sits past the right
            // edge and the right-pointing one before the left edge, so both point inward, and the
            // time labels move out beyond them. For example, a 30-pixel band has the left arrow
            // ending at X+20 px and the right arrow starting at X+10 px, so the arrows move
            // outside.
            if (leftBounds.XMax > rightBounds.XMin)
            {
                leftBounds.XMin = d.X + d.Width;
                rightBounds.XMin = d.X - rightBounds.Width;
                selMinBounds.XMin = rightBounds.XMin - textDataSize.Width;
                selMaxBounds.XMin = leftBounds.XMax;
            }

            ViewportPanel.SetViewportBounds(tMinElement, selMinBounds);
            ViewportPanel.SetViewportBounds(tMaxElement, selMaxBounds);
            ViewportPanel.SetViewportBounds(tDeltaElement, deltaBounds);
            ViewportPanel.SetViewportBounds(arrowLeftElement, leftBounds);
            ViewportPanel.SetViewportBounds(arrowRightElement, rightBounds);
            ViewportPanel.SetViewportBounds(horizLineElement, boundsHoriz);
        }

        protected void ClearSelection()
        {
            if (selectionAdorner == null)
                return;

            // A zero-size border makes the Ctrl zoom test in OnPlotterMouseUp fail until a new
            // drag sets a width.
            selectionAdorner.Border = new Rect();
            selectionAdorner.InvalidateVisual();

            tMinElement.Visibility = Visibility.Hidden;
            tMaxElement.Visibility = Visibility.Hidden;
            tDeltaElement.Visibility = Visibility.Hidden;
            arrowLeftElement.Visibility = Visibility.Hidden;
            arrowRightElement.Visibility = Visibility.Hidden;
            horizLineElement.Visibility = Visibility.Hidden;

            // Only the data rectangle is reset here. SelectedScreenRect keeps its last value.
            SetCurrentValue(SelectedDataRectProperty, Rect.Empty);
        }

        /// <summary>
        /// Returns the rectangle unchanged, so every zoom goes straight to the viewport.
        /// </summary>
        private DataRect CoerceVisible(DataRect visible)
        {
            return visible;
        }

        #region Selection Stuff

        /// <summary>
        /// Defaults to Rect.Empty. Every change runs the conversion to data and RefreshVisual.
        /// </summary>
        public static readonly DependencyProperty SelectedScreenRectProperty =
          DependencyProperty.Register(
            "SelectedScreenRect",
            typeof(Rect),
            typeof(MyMouseNavigation),
            new PropertyMetadata(Rect.Empty, OnSelectedScreenRectPropertyChanged));

        private static void OnSelectedScreenRectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MyMouseNavigation sender = d as MyMouseNavigation;
            if (sender == null)
                return;

            sender.OnSelectedScreenRectPropertyChanged((Rect)e.OldValue, (Rect)e.NewValue);
        }

        private void OnSelectedScreenRectPropertyChanged(Rect oldValue, Rect newValue)
        {
            // The conversion uses the viewport transform at the moment of the change.
            SetCurrentValue(SelectedDataRectProperty, newValue.ScreenToData(Viewport.Transform));
            RefreshVisual();
        }

        public Rect SelectedScreenRect
        {
            get { return (Rect)GetValue(SelectedScreenRectProperty); }
            set { SetValue(SelectedScreenRectProperty, value); }
        }

        /// <summary>
        /// This property has no change callback, so setting it alone redraws nothing.
        /// </summary>
        public static readonly DependencyProperty SelectedDataRectProperty =
          DependencyProperty.Register("SelectedDataRect", typeof(Rect), typeof(MyMouseNavigation));

        /// <summary>
        /// Gets or sets data of selected rect
        /// </summary>
        public Rect SelectedDataRect
        {
            get { return (Rect)GetValue(SelectedDataRectProperty); }
            set { SetValue(SelectedDataRectProperty, value); }
        }

        #endregion
    }
}
