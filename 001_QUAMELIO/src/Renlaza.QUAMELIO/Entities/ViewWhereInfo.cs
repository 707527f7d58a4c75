using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Clase que contiene la relacion de campos y condiciones para los filtros de las vistas
    /// </summary>
    [Serializable]
    public class ViewWhereInfo : SearchCondition
    {
        /// <summary>
        /// Constructor de la clase ViewWhereInfo
        /// </summary>
        public ViewWhereInfo()
        {
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="condition">Clase padre</param>
        public ViewWhereInfo(SearchCondition condition)
        {
            // The SearchCondition constructors run before this call, so any fields the call does
            // not assign keep their base defaults.
            Generic.CopyValues<ViewWhereInfo, SearchCondition>(condition, this);
        }
    }
}
