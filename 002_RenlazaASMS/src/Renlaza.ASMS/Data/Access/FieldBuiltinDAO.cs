namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using Entities;

    /// <summary>
    /// Lists FieldBuiltinInfo records by Type; the filtering itself is done by the inherited List.
    /// </summary>
    public class FieldBuiltinDAO : BaseDAO<FieldBuiltinInfo, Context.BaseContext>
    {
        public FieldBuiltinDAO(Context.BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Realiza una lista de todos los elementosque pertenezcan a una tipificación específica
        /// </summary>
        /// <param name="type">Tipo que debe tener el elemento a listar</param>
        /// <returns>lista de elementos con el tipo indicado</returns>
        public List<FieldBuiltinInfo> ListbyType(RenlazaType type)
        {
            return List(x => x.Type == type);
        }

        /// <summary>
        /// Realiza una lista de todos los elementos que pertenezcan a alguna de las tipificaciones especificas
        /// </summary>
        /// <param name="types">lista de los tipos que debe tener el elemento</param>
        /// <returns>lista de elementos con el tipo indicado</returns>
        public List<FieldBuiltinInfo> ListbyTypes(List<RenlazaType> types)
        {
            // The list becomes part of the query, so an empty list returns no elements.
            return List(x => types.Contains(x.Type));
        }
    }
}
