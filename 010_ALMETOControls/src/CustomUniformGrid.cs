using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    public class CustomUniformGrid : Panel
    {
        /// <summary>
        /// Filled by MeasureOverride and read by ArrangeOverride, which relies on both skipping the
        /// same collapsed children.
        /// </summary>
        private readonly List<double> _columnWidths = new List<double>();
        private readonly List<double> _rowHeights = new List<double>();

        protected override Size MeasureOverride(Size availableSize)
        {
            //mede os controles
            var infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            var xGap = 75;
            
            _columnWidths.Clear();
            _rowHeights.Clear();

            foreach (UIElement child in InternalChildren)
            {
                if (AnalyzeChild(child))
                {
                    // Infinite size lets each child report its natural size.
                    child.Measure(infiniteSize);
                }
            }

            //encaixa colunas de acordo com o tamanho da janela
            var enumerator = InternalChildren.GetEnumerator();
            double width = 0;

            // One column is added per visible child while the running sum is below the width. The
            // child that crosses the width is still added, so children of 200 each in 500 give
            // three columns (600), which the next loop trims to two. The first visible child always
            // makes a column, even in no width.
            while ((width < availableSize.Width || _columnWidths.Count == 0) && enumerator.MoveNext())
                if (AnalyzeChild((UIElement)enumerator.Current))
                {
                    var desiredSize = ((UIElement)enumerator.Current).DesiredSize;
                    width += desiredSize.Width;
                    _columnWidths.Add(desiredSize.Width);
                }

            var index = 0;

            //Tenta arrumar as colunas para caber na tela
            while (!IsWidthValid(availableSize))
            {
                // Each call leaves the enumerator on the current child, so the following loop
                // resumes with the next child.
                index = DecreaseColumnCount((UIElement)enumerator.Current, enumerator, ((UIElement)enumerator.Current).DesiredSize.Width);
            }

            //seta largura dos elementos de acordo com o tamanho dos maiores controles e arruma para caber na tela
            while (enumerator.MoveNext())
            {
                if (AnalyzeChild((UIElement)enumerator.Current))
                {
                    var desiredSize = ((UIElement)enumerator.Current).DesiredSize;
                    // Size is a struct, so the gap changes only this copy, not the child's
                    // DesiredSize.
                    desiredSize.Width += xGap;

                    if (desiredSize.Width > _columnWidths[index])
                    {
                        _columnWidths[index] = desiredSize.Width;

                        while (!IsWidthValid(availableSize))
                        {
                            index = DecreaseColumnCount((UIElement)enumerator.Current, enumerator, desiredSize.Width);
                        }
                    }

                    index++;

                    // Wraps to the first column, so the k-th visible child goes to column k mod
                    // count.
                    if (index >= _columnWidths.Count) index = 0;
                }
            }
            
            enumerator.Reset();

            double height = 0;
            index = 0;

            //seta a altura das linhas de acordo com o tamanho dos maiores controles
            while (enumerator.MoveNext())
            {
                if (AnalyzeChild((UIElement) enumerator.Current))
                {
                    Size desiredSize = ((UIElement) enumerator.Current).DesiredSize;

                    if (desiredSize.Height > height)
                    {
                        height = desiredSize.Height;
                    }

                    index += 1;

                    // Every _columnWidths.Count visible children close a row sized by its tallest
                    // child.
                    if (index >= _columnWidths.Count)
                    {
                        _rowHeights.Add(height);
                        index = 0;
                        height = 0;
                    }
                }
            }

            // Keeps the last, partly filled row.
            if (index != 0) _rowHeights.Add(height);

            return new Size
            {
                Width = _columnWidths.Sum(),
                Height = _rowHeights.Sum()
            };
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            //arruma os controles em suas devidas posições de acordo com os colunas e larguras

            var columnOffsets = new List<double>(_columnWidths.Count);
            double currentX = 0.0;

            // Offsets are running sums, so widths 100 and 150 give offsets 0 and 100.
            foreach (var columnWidth in _columnWidths)
            {
                columnOffsets.Add(currentX);
                currentX += columnWidth;
            }

            var rowOffsets = new List<double>(_rowHeights.Count);
            double currentY = 0.0;

            foreach (var rowHeight in _rowHeights)
            {
                rowOffsets.Add(currentY);
                currentY += rowHeight;
            }
            var row = 0;
            var column = 0;

            foreach (UIElement child in InternalChildren)
            {
                if (AnalyzeChild(child))
                {
                    child.Arrange(new Rect(columnOffsets[column], rowOffsets[row],
                        _columnWidths[column++], _rowHeights[row]));
                    if (column >= _columnWidths.Count)
                    {
                        column = 0;
                        row++;
                    }
                }
            }

            return finalSize;
        }

        private bool IsWidthValid(Size availableSize)
        {
            // A single column always counts as valid, even when wider than the space, so the
            // shrinking loops stop at one column; so does none, when every child is collapsed.
            return _columnWidths.Count <= 1 || (_columnWidths.Sum() < availableSize.Width);
        }

        /// <summary>
        /// Rebuilds widths for one fewer column by replaying the visible children before child
        /// round-robin, then fits child into its column. Returns that column's index.
        /// </summary>
        private int DecreaseColumnCount(UIElement child, IEnumerator enumerator, double childWidth)
        {
            var index = _columnWidths.Count - 1;

            _columnWidths.RemoveAt(index);

            for (var z = 0; z < index; z++)
            {
                _columnWidths[z] = 0;
            }
            
            enumerator.Reset();

            var columnIndex = 0;

            while (enumerator.MoveNext() && enumerator.Current != child)
            {
                if (AnalyzeChild((UIElement)enumerator.Current))
                {
                    Size desiredSize = ((UIElement)enumerator.Current).DesiredSize;

                    if (desiredSize.Width > _columnWidths[columnIndex])
                    {
                        _columnWidths[columnIndex] = desiredSize.Width;
                    }

                    ++columnIndex;

                    if (columnIndex == _columnWidths.Count) columnIndex = 0;
                }
            }

            if (childWidth > _columnWidths[columnIndex])
            {
                _columnWidths[columnIndex] = childWidth;
            }

            return columnIndex;
        }

        private bool AnalyzeChild(UIElement child)
        {
            return !(child.Visibility == Visibility.Collapsed);
        }
    }
}
