// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.Worksheet (Telerik RadSpreadProcessing), over a ClosedXML IXLWorksheet.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Hoja de calculo; filas y columnas se cuentan desde 0.
    /// </summary>
    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            Cells = new Cells(sheet);
            Rows = new Rows();
            Columns = new Columns(sheet);
        }

        /// <summary>
        /// Celdas de la hoja.
        /// </summary>
        public Cells Cells { get; }

        /// <summary>
        /// Filas de la hoja.
        /// </summary>
        public Rows Rows { get; }

        /// <summary>
        /// Columnas de la hoja.
        /// </summary>
        public Columns Columns { get; }
    }
}
