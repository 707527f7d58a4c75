// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.Cells (Telerik RadSpreadProcessing), over a ClosedXML IXLWorksheet.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Celdas de una hoja.
    /// </summary>
    public class Cells
    {
        private readonly IXLWorksheet sheet;

        internal Cells(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// Celda por fila y columna (desde 0).
        /// </summary>
        public CellSelection this[int rowIndex, int columnIndex] => new CellSelection(sheet.Cell(rowIndex + 1, columnIndex + 1));
    }
}
