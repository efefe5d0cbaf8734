using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace ALMETO.Controls {
    /// <summary>
    /// Represents a Matrix Cell control.
    /// </summary>
    public class MatrixCell : ContentControl {
        /// <summary>
        /// Identifies the matrix cell Selected routed event.
        /// </summary>
        public static RoutedEvent SelectedEvent = Selector.SelectedEvent.AddOwner(typeof(MatrixCell));

        /// <summary>
        /// Occurs when a matrix cell is selected.
        /// </summary>
        public event RoutedEventHandler Selected {
            add {
                base.AddHandler(MatrixCell.SelectedEvent, value);
            }
            remove {
                base.RemoveHandler(MatrixCell.SelectedEvent, value);
            }
        }

        /// <summary>
        /// Identifies the matrix cell Unselected routed event.
        /// </summary>
        public static readonly RoutedEvent UnselectedEvent = Selector.UnselectedEvent.AddOwner(typeof(MatrixCell));

        /// <summary>
        /// Occurs when a matrix cell is unselected.
        /// </summary>
        public event RoutedEventHandler Unselected {
            add {
                base.AddHandler(MatrixCell.UnselectedEvent, value);
            }
            remove {
                base.RemoveHandler(MatrixCell.UnselectedEvent, value);
            }
        }

        /// <summary>
        /// Identifies the IsSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(MatrixCell), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(MatrixCell.OnIsSelectedChanged)));

        /// <summary>
        /// Get or sets the IsSelected property value.
        /// </summary>
        public bool IsSelected {
            get {
                // The metadata default of false means this unboxing never sees null.
                return (bool)base.GetValue(IsSelectedProperty);
            }
            set {
                base.SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Called when the IsSelected property value changes.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            // This cast holds because the callback is attached only through MatrixCell's own
            // metadata.
            MatrixCell matrixCell = (MatrixCell)target;
            // The change raises Selected when the new value is true and Unselected when it is
            // false, with the cell as source. Both events are shared with Selector through
            // AddOwner, so handlers written for Selector.Selected or Selector.Unselected receive
            // them too.
            RoutedEvent eventID = ((bool)e.NewValue ? MatrixCell.SelectedEvent : MatrixCell.UnselectedEvent);
            matrixCell.RaiseEvent(new RoutedEventArgs(eventID, matrixCell));
        }

        /// <summary>
        /// Identifies the row header dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderProperty = DependencyProperty.Register("RowHeader", typeof(MatrixHeader), typeof(MatrixCell), new PropertyMetadata(null));

        /// <summary>
        /// Get or sets the row header property value.
        /// </summary>
        public MatrixHeader RowHeader {
            get {
                return (MatrixHeader)base.GetValue(MatrixCell.RowHeaderProperty);
            }
            set {
                base.SetValue(MatrixCell.RowHeaderProperty, value);
            }
        }

        /// <summary>
        /// Identifies the column header dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderProperty = DependencyProperty.Register("ColumnHeader", typeof(MatrixHeader), typeof(MatrixCell), new PropertyMetadata(null));

        /// <summary>
        /// Get or sets the column header property value.
        /// </summary>
        public MatrixHeader ColumnHeader {
            get {
                return (MatrixHeader)base.GetValue(MatrixCell.ColumnHeaderProperty);
            }
            set {
                base.SetValue(MatrixCell.ColumnHeaderProperty, value);
            }
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static MatrixCell() {
            // Without this override the cell would keep ContentControl's style rather than the
            // theme style keyed by MatrixCell.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixCell), new FrameworkPropertyMetadata(typeof(MatrixCell)));
        }

        /// <summary>
        /// Defines the content of a hit test on the System.Windows.Media.Visual object
        /// for the System.Windows.Media.PointHitTestParameters specified.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters) {
            Point cursorPosition = hitTestParameters.HitPoint;
            // The bounds cover everything the cell's descendants draw, so a point over a
            // transparent gap inside the cell still counts as a hit. Returning null for points
            // outside lets hit testing continue to the visuals behind the cell.
            if(!VisualTreeHelper.GetDescendantBounds(this).Contains(cursorPosition)) {
                return null;
            }
            return new PointHitTestResult(this, cursorPosition);
        }

        /// <summary>
        /// Defines the content of a hit test on the System.Windows.Media.Visual object
        /// for the System.Windows.Media.GeometryHitTestParameters specified.
        /// </summary>
        protected override GeometryHitTestResult HitTestCore(GeometryHitTestParameters hitTestParameters) {
            Geometry cellBounds = new RectangleGeometry(VisualTreeHelper.GetDescendantBounds(this));
            // FillContainsWithDetail reports Empty when the geometry misses the cell, and
            // Intersects, FullyInside or FullyContains otherwise, judged against the whole
            // rectangle rather than the drawn pixels.
            return new GeometryHitTestResult(this, cellBounds.FillContainsWithDetail(hitTestParameters.HitGeometry));
        }
    }
}
