/*
 * Carries a changed cell's row, column, old value and new value as untyped objects for matrix
 * cell-changed event handlers.
 */
using System;

namespace Estruturas
{
    public class MatrixCellChangedEventArgs : EventArgs
    {
        public object Row
        {
            get;
            // Private setters leave the constructor as the only place that assigns these values.
            private set;
        }

        public object Column
        {
            get;
            private set;
        }

        public object OldValue
        {
            get;
            private set;
        }

        public object NewValue
        {
            get;
            private set;
        }

        public MatrixCellChangedEventArgs(object row, object column, object oldValue, object newValue)
        {
            Row = row;
            Column = column;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
