// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.Rows (Telerik RadSpreadProcessing).
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Filas de una hoja.
    /// </summary>
    public class Rows
    {
        /// <summary>
        /// Numero de filas de la hoja (todas las que admite xlsx, no solo las usadas).
        /// </summary>
        public int Count => XLHelper.MaxRowNumber;
    }
}
