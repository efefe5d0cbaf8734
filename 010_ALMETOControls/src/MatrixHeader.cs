using System.Windows.Controls;

namespace ALMETO.Controls {
    /// <summary>
    /// Represents the header cell of a matrix row or column.
    /// </summary>
    public class MatrixHeader : ContentControl {
    }
}
