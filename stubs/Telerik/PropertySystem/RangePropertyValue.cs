// Stand-in for Telerik.Windows.Documents.Spreadsheet.PropertySystem.RangePropertyValue<T> (Telerik RadSpreadProcessing).
namespace Telerik.Windows.Documents.Spreadsheet.PropertySystem
{
    /// <summary>
    /// Valor de una propiedad de una seleccion de celdas.
    /// </summary>
    /// <typeparam name="T">tipo del valor</typeparam>
    public class RangePropertyValue<T>
    {
        internal RangePropertyValue(T value)
        {
            Value = value;
        }

        /// <summary>
        /// Valor.
        /// </summary>
        public T Value { get; }
    }
}
