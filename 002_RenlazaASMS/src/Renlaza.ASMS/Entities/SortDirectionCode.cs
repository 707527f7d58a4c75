namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Dirección de ordenamiento de una consulta.
    /// Los nombres alternos tienen el mismo valor que su dirección.
    /// </summary>
    public enum SortDirectionCode
    {
        /// <summary>Ascendente</summary>
        Asc = 0,
        /// <summary>Descendente</summary>
        Desc = 1,
        /// <summary>Ascendente (igual a <see cref="Asc"/>)</summary>
        Ascending = Asc,
        /// <summary>Descendente (igual a <see cref="Desc"/>)</summary>
        Descending = Desc,
        /// <summary>Ascendente (igual a <see cref="Asc"/>)</summary>
        ASC = Asc,
        /// <summary>Descendente (igual a <see cref="Desc"/>)</summary>
        DES = Desc
    }
}
