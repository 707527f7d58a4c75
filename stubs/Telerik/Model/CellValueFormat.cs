// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.CellValueFormat (Telerik RadSpreadProcessing).
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Formato de numero de una celda (codigo de formato de Excel).
    /// </summary>
    public class CellValueFormat
    {
        /// <summary>
        /// Crea el formato.
        /// </summary>
        /// <param name="formatString">codigo de formato, p. ej. "@"</param>
        public CellValueFormat(string formatString)
        {
            FormatString = formatString;
        }

        /// <summary>
        /// Codigo de formato.
        /// </summary>
        public string FormatString { get; }
    }
}
