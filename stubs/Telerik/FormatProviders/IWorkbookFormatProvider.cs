// Stand-in for Telerik.Windows.Documents.Spreadsheet.FormatProviders.IWorkbookFormatProvider (Telerik RadSpreadProcessing).
using System.IO;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    /// <summary>
    /// Lee y escribe libros en un formato de archivo.
    /// </summary>
    public interface IWorkbookFormatProvider
    {
        /// <summary>
        /// Lee un libro de un flujo.
        /// </summary>
        Workbook Import(Stream input);

        /// <summary>
        /// Escribe un libro en un flujo.
        /// </summary>
        void Export(Workbook workbook, Stream output);
    }
}
