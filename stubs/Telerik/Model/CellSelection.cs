// Stand-in for Telerik.Windows.Documents.Spreadsheet.Model.CellSelection (Telerik RadSpreadProcessing), over a ClosedXML IXLCell.
using System;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// Una celda de una hoja.
    /// </summary>
    public class CellSelection
    {
        private readonly IXLCell cell;

        internal CellSelection(IXLCell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// Valor de la celda; RawValue es el texto; el numero (fechas como numero de serie) en la cultura actual; TRUE/FALSE; o vacio.
        /// </summary>
        public RangePropertyValue<ICellValue> GetValue()
        {
            XLCellValue value = cell.Value;
            string raw;
            if (value.IsBlank)
                raw = string.Empty;
            else if (value.IsText)
                raw = value.GetText();
            else if (value.IsUnifiedNumber)
                raw = value.GetUnifiedNumber().ToString();
            else
                raw = value.ToString();
            return new RangePropertyValue<ICellValue>(new RawCellValue(raw));
        }

        /// <summary>
        /// Escribe un texto.
        /// </summary>
        public void SetValue(string value) => cell.Value = value;

        /// <summary>
        /// Escribe un booleano.
        /// </summary>
        public void SetValue(bool value) => cell.Value = value;

        /// <summary>
        /// Escribe una fecha.
        /// </summary>
        public void SetValue(DateTime value) => cell.Value = value;

        /// <summary>
        /// Escribe un numero.
        /// </summary>
        public void SetValue(double value) => cell.Value = value;

        /// <summary>
        /// Aplica un formato de numero.
        /// </summary>
        public void SetFormat(CellValueFormat format) => cell.Style.NumberFormat.Format = format.FormatString;

        /// <summary>
        /// Pone o quita la negrita.
        /// </summary>
        public void SetIsBold(bool value) => cell.Style.Font.Bold = value;

        /// <summary>
        /// Aplica la alineacion horizontal.
        /// </summary>
        public void SetHorizontalAlignment(RadHorizontalAlignment value)
        {
            if (value == RadHorizontalAlignment.Center)
                cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
        }

        private class RawCellValue : ICellValue
        {
            public RawCellValue(string rawValue)
            {
                RawValue = rawValue;
            }

            public string RawValue { get; }
        }
    }
}
