// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.ColumnSelection (Telerik RadSpreadProcessing), over a ClosedXML IXLColumn.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Una columna de una hoja.
    /// </summary>
    public class ColumnSelection
    {
        private readonly IXLColumn column;

        internal ColumnSelection(IXLColumn column)
        {
            this.column = column;
        }

        /// <summary>
        /// Ajusta el ancho de la columna a su contenido.
        /// </summary>
        public void AutoFitWidth()
        {
            column.AdjustToContents();
        }
    }
}
