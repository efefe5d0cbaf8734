/*
 * Lets the user select whole DataGrid columns by pressing on a column header and dragging across
 * others. Mouse down, move and up handlers are registered on the grid with handledEventsToo set,
 * so they run even when the grid's own header handling has marked the events handled. A press on a
 * header records the drag start. Each move during a drag builds a rectangle from that start to the
 * pointer and hit-tests it to collect the column headers it touches. The grid's selected cells are
 * then replaced by every item's cell in those columns, and releasing a button ends the drag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Behavior to select columns by dragging it
    /// </summary>
    /// <remarks>
    /// &lt;DataGrid
    ///        SelectionMode = "Extended"
    ///        SelectionUnit = "Cell"
    ///        CellStyle = "{StaticResource NoOutline}" &gt;
    ///        &lt;i:Interaction.Behaviors&gt;
    ///            &lt;behaviors:DataGridColumnSelectionBehavior /&gt;
    ///        &lt;/i:Interaction.Behaviors&gt;
    ///        &lt;DataGrid.Columns&gt;
    ///            &lt;DataGridTextColumn Header="Name"
    ///                                        Width="*"
    ///                                        IsReadOnly = "True"
    ///                                        Binding = "{Binding}" /&gt;
    ///            &lt;DataGridTextColumn Header="October"
    ///                                        Width="*"
    ///                                        IsReadOnly = "True"
    ///                                        Binding = "{Binding}" /&gt;
    ///            &lt;DataGridTextColumn Header="Orders"
    ///                                        Width="*"
    ///                                        IsReadOnly = &quot;True&quot;
    ///                                        Binding = &quot;{Binding}&quot; /&gt;
    ///                                 &lt;/DataGrid.Columns&gt;
    ///                             &lt;/DataGrid&gt;
    ///                             </remarks>
    public class DataGridColumnSelectionBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Grid-relative point where the drag began; null while no drag is in progress, which makes
        /// OnMouseMove ignore moves.
        /// </summary>
        Point? _dragStart = null;
        /// <summary>
        /// Headers touched by the latest hit test; emptied and refilled on every
        /// HandleColumnSelection call, and the hit-test callback keeps it free of duplicates.
        /// </summary>
        readonly List<DataGridColumnHeader> _columns = new List<DataGridColumnHeader>();

        /// <summary>
        /// Delegates are kept in fields so RemoveHandler receives the same handler instances that
        /// AddHandler registered.
        /// </summary>
        readonly RoutedEventHandler _mouseDownEventHandler;
        readonly RoutedEventHandler _mouseMoveEventHandler;
        readonly RoutedEventHandler _mouseUpEventHandler;

        public DataGridColumnSelectionBehavior()
        {
            _mouseDownEventHandler = this.OnMouseDown;
            _mouseMoveEventHandler = this.OnMouseMove;
            _mouseUpEventHandler = this.OnMouseUp;
        }

        // event attach and detach
        protected override void OnAttached()
        {
            base.OnAttached();
            // Passing true also delivers events already marked handled, such as header presses the
            // DataGrid consumes itself.
            AssociatedObject.AddHandler(UIElement.MouseDownEvent, _mouseDownEventHandler, true);
            AssociatedObject.AddHandler(UIElement.MouseMoveEvent, _mouseMoveEventHandler, true);
            AssociatedObject.AddHandler(UIElement.MouseUpEvent, _mouseUpEventHandler, true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.RemoveHandler(UIElement.MouseDownEvent, _mouseDownEventHandler);
            AssociatedObject.RemoveHandler(UIElement.MouseMoveEvent, _mouseMoveEventHandler);
            AssociatedObject.RemoveHandler(UIElement.MouseUpEvent, _mouseUpEventHandler);
        }

        private void OnMouseDown(object sender, RoutedEventArgs e)
        {
            // The cast holds because this handler is registered only for MouseDownEvent, which
            // carries MouseButtonEventArgs.
            var args = (MouseButtonEventArgs)e;
            // Only presses on or inside a column header start a drag; presses on cells leave
            // selection to the grid.
            if (FindColumnHeader(e.OriginalSource as DependencyObject) != null)
            {
                this._dragStart = args.GetPosition(this.AssociatedObject);
                // Selects the pressed column at once, since start and end coincide and the
                // rectangle is widened to 1 by 1.
                this.HandleColumnSelection(args);
            }
        }

        private void OnMouseMove(object sender, RoutedEventArgs e)
        {
            var args = (MouseEventArgs)e;
            // A button released outside the grid sends no MouseUp here, so a move with no button
            // held ends the drag too.
            if (args.LeftButton == MouseButtonState.Released && args.RightButton == MouseButtonState.Released && args.MiddleButton == MouseButtonState.Released)
                this._dragStart = null;
            if (this._dragStart != null)
            {
                this.HandleColumnSelection(args);
            }
        }

        private void OnMouseUp(object sender, RoutedEventArgs e)
        {
            this._dragStart = null;
        }

        private HitTestFilterBehavior ColumnHitTestFilterCallback(DependencyObject potentialhittesttarget)
        {
            return HitTestFilterBehavior.Continue;
        }

        private HitTestResultBehavior ColumnHitTestResultCallback(HitTestResult result)
        {
            // VisualHit may be an element inside a header, so the search walks up to the header
            // itself.
            var header = FindColumnHeader(result.VisualHit);
            if (header != null && !_columns.Contains(header))
            {
                this._columns.Add(header);
            }

            // Continue makes the hit test report every visual under the rectangle, not only the
            // topmost one.
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Walks from obj up through visual parents and returns the first DataGridColumnHeader, or
        /// null when obj is null or the root is passed.
        /// </summary>
        static DataGridColumnHeader FindColumnHeader(DependencyObject obj)
        {
            if (obj == null)
            {
                return null;
            }

            var header = obj as DataGridColumnHeader;
            if (header != null)
            {
                return header;
            }

            return FindColumnHeader(VisualTreeHelper.GetParent(obj));
        }

       //the one code that I have modified a little - so that if elements are resized, we don't have
       //a rectangle with zero width or height
        void HandleColumnSelection(MouseEventArgs args)
        {
            this._columns.Clear();
            var dragEnd = args.GetPosition(this.AssociatedObject);

            // Rect orders the two corners itself, so dragging left or up yields the same rectangle
            // as the opposite direction.
            var rect = new Rect(this._dragStart.Value, dragEnd);
            // A purely horizontal drag, e.g. from (10,5) to (80,5), has height 0; widening to 1
            // gives the geometry an area to hit-test.
            if (rect.Width == 0)
            {
                rect.Width = 1;
            }

            if (rect.Height == 0)
            {
                rect.Height = 1;
            }

            // With a null filter every visual is tested; each hit goes to
            // ColumnHitTestResultCallback, which fills _columns.
            VisualTreeHelper.HitTest(
                AssociatedObject,
                null,
                ColumnHitTestResultCallback,
                new GeometryHitTestParameters(new RectangleGeometry(rect)));

            // Clearing first makes the selection exactly the dragged columns, dropping columns the
            // pointer has moved back out of.
            this.AssociatedObject.SelectedCells.Clear();
            foreach (var header in this._columns)
            {
                foreach (var o in this.AssociatedObject.Items)
                {
                    // Headers with no Column are skipped.
                    if (header.Column != null)
                    {
                        // One cell per item and column is added; e.g. 3 headers over 100 items
                        // select 300 cells.
                        this.AssociatedObject.SelectedCells.Add(new DataGridCellInfo(o, header.Column));
                    }
                }
            }
        }
    }
}
