namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Unidades de los detalles de los modelos de costos.
    /// </summary>
    public enum CostModelDetailUnit
    {
        /// <summary>
        /// Valor base del caso.
        /// </summary>
        BaseTikect = 1,

        /// <summary>
        /// Esfuerzo variable.
        /// </summary>
        VariableEffort = 2,

        /// <summary>
        /// Costo operativo variable.
        /// </summary>
        VariableOperativeCost = 3,

        /// <summary>
        /// Costo variable.
        /// </summary>
        VariableCost = 4,

        /// <summary>
        /// Por unidad.
        /// </summary>
        Unit = 5,

        /// <summary>
        /// Por empresa.
        /// </summary>
        Company = 6,

        /// <summary>
        /// Por cliente.
        /// </summary>
        Customer = 7,

        /// <summary>
        /// Por proveedor.
        /// </summary>
        Provider = 8,

        /// <summary>
        /// Por país.
        /// </summary>
        Country = 9,

        /// <summary>
        /// Por ciudad.
        /// </summary>
        City = 10,

        /// <summary>
        /// Por activo.
        /// </summary>
        Ci = 11,

        /// <summary>
        /// Por SLA.
        /// </summary>
        Sla = 12,

        /// <summary>
        /// Por OLA.
        /// </summary>
        Ola = 13,

        /// <summary>
        /// Por UC.
        /// </summary>
        Uc = 14
    }
}
