namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Tipo de Depreciacion para el modelo
    /// </summary>
    public enum DepreciationType
    {
        /// <summary>
        /// Linea recta
        /// </summary>
        StraightLine = 1,
        /// <summary>
        /// Suma de digitos
        /// </summary>
        AmountDigits = 2
    }
}
