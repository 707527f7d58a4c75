// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.ICellValue (Telerik RadSpreadProcessing).
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Valor de una celda.
    /// </summary>
    public interface ICellValue
    {
        /// <summary>
        /// Valor como texto.
        /// </summary>
        string RawValue { get; }
    }
}
