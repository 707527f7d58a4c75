namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de balanceo de carga de los enrutamientos.
    /// </summary>
    public enum BalanceType
    {
        /// <summary>
        /// Por cantidad de casos.
        /// </summary>
        Count = 1,

        /// <summary>
        /// Por carga de trabajo.
        /// </summary>
        Load = 2,

        /// <summary>
        /// Dinámico.
        /// </summary>
        Dynamic = 3,

        /// <summary>
        /// Por usuarios.
        /// </summary>
        Users = 4,

        /// <summary>
        /// Por semana.
        /// </summary>
        Week = 5,

        /// <summary>
        /// Por mes.
        /// </summary>
        Month = 6,

        /// <summary>
        /// Por rol.
        /// </summary>
        Role = 7
    }
}
