// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.RadHorizontalAlignment (Telerik RadSpreadProcessing).
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Alineacion horizontal de una celda.
    /// </summary>
    public enum RadHorizontalAlignment
    {
        /// <summary>
        /// Centrado.
        /// </summary>
        Center
    }
}
