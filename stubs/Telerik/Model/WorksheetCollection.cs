// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.WorksheetCollection (Telerik RadSpreadProcessing), over ClosedXML's worksheets.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Hojas de un libro.
    /// </summary>
    public class WorksheetCollection
    {
        private readonly XLWorkbook book;

        internal WorksheetCollection(XLWorkbook book)
        {
            this.book = book;
        }

        /// <summary>
        /// Hoja por posicion (desde 0).
        /// </summary>
        public Worksheet this[int index] => new Worksheet(book.Worksheet(index + 1));

        /// <summary>
        /// Agrega una hoja nueva (Sheet1, Sheet2, ...) al final del libro.
        /// </summary>
        public Worksheet Add()
        {
            return new Worksheet(book.Worksheets.Add("Sheet" + (book.Worksheets.Count + 1)));
        }
    }
}
