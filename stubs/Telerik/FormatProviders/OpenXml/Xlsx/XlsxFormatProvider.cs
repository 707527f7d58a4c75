// Stand-in for Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider (Telerik RadSpreadProcessing); reads and writes xlsx with ClosedXML.
using System.IO;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    /// <summary>
    /// Lee y escribe libros xlsx.
    /// </summary>
    public class XlsxFormatProvider : IWorkbookFormatProvider
    {
        /// <summary>
        /// Lee un libro xlsx de un flujo.
        /// </summary>
        public Workbook Import(Stream input)
        {
            return new Workbook(new XLWorkbook(input));
        }

        /// <summary>
        /// Escribe un libro xlsx en un flujo.
        /// </summary>
        public void Export(Workbook workbook, Stream output)
        {
            workbook.Book.SaveAs(output);
        }
    }
}
