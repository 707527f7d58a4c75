// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.Workbook (Telerik RadSpreadProcessing); the book is a ClosedXML XLWorkbook.
using ClosedXML.Excel;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Libro de calculo.
    /// </summary>
    public class Workbook
    {
        internal readonly XLWorkbook Book;

        /// <summary>
        /// Crea un libro sin hojas.
        /// </summary>
        public Workbook() : this(new XLWorkbook())
        {
        }

        internal Workbook(XLWorkbook book)
        {
            Book = book;
            Worksheets = new WorksheetCollection(book);
        }

        /// <summary>
        /// Hojas del libro.
        /// </summary>
        public WorksheetCollection Worksheets { get; }
    }
}
