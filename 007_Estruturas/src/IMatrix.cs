/*
 * Declares a typed matrix indexer atop an untyped object indexer and a cell-change notification
 * event.
 */
using System;

namespace Estruturas
{
    public interface IMatrix<TRow, TColumn, TReturn> : IMatrix
    {
        TReturn this[TRow row, TColumn column] { get; set; }
    }

    public interface IMatrix
    {
        object this[object row, object column] { get; set; }

        event EventHandler<MatrixCellChangedEventArgs> MatrixCellChanged;
    }
}
