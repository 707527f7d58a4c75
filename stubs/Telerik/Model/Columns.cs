// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.Columns (Telerik RadSpreadProcessing), over a ClosedXML IXLWorksheet.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Columnas de una hoja.
    /// </summary>
    public class Columns
    {
        private readonly IXLWorksheet sheet;

        internal Columns(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// Columna por posicion (desde 0).
        /// </summary>
        public ColumnSelection this[int index] => new ColumnSelection(sheet.Column(index + 1));
    }
}
