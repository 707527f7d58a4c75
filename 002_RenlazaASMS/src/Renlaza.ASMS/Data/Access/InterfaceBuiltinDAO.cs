using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{

    /// <summary>
    /// Class in charge to interact with table INTERFTYP for interfaces
    /// </summary>
    public class InterfaceBuiltinDAO : BaseDAO<InterfaceBuiltinInfo, BaseContext>
    {
        /// <summary>
        /// Constructor of InterfaceBuiltinDAO
        /// </summary>
        /// <param name="context">DB context</param>
        public InterfaceBuiltinDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// List Interfaces builltins by filter
        /// </summary>
        /// <param name="filter">Filter criteria interfaces</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Tracing)]
        public virtual List<InterfaceBuiltinInfo> List(Expression<System.Func<InterfaceTypeInfo, bool>> filter = null)
        {
            // The filter applies to interface type rows, not to builtins; null keeps all types.
            if (filter == null)
                filter = x => true;

            // This is an inner join. A builtin appears once for each matching type row, and
            // builtins with no matching type are dropped. Type comes from the type row. The
            // projection runs after ToList because EF6 cannot construct a mapped entity inside the
            // query.
            var query = context.InterfaceBuiltins.Join(
                    context.InterfaceTypes.Where(filter),
                    inte => inte.Id,
                    typ => typ.InterfaceId,
                    (inte, typ) => new
                    {
                        inte.Id,
                        inte.Resource,
                        inte.Member,
                        inte.SelectMember,
                        inte.FieldType,
                        typ.Type
                    }).ToList().Select(y => new InterfaceBuiltinInfo
                    {
                        Id = y.Id,
                        Resource = y.Resource,
                        Member = y.Member,
                        SelectMember = y.SelectMember,
                        FieldType = y.FieldType,
                        Type = y.Type
                    });

            return query.ToList();
        }

        /// <summary>
        /// List Interfaces by interface type and abstraction type
        /// </summary>
        /// <param name="type">Interface type Modeltype</param>
        /// <param name="interfaceType">Interface type InterfaceType</param>
        public List<InterfaceBuiltinInfo> ListbyType(RenlazaType type, InterfaceType interfaceType)
        {
            return List(x => x.Type == type && x.InterfaceType == interfaceType);
        }

        /// <summary>
        /// List Interfaces by Interface type and abstraction type
        /// </summary>
        /// <param name="types">Interface type Modeltype</param>
        /// <param name="interfaceType">Interface type InterfaceType</param>
        public List<InterfaceBuiltinInfo> ListbyTypes(List<RenlazaType> types, InterfaceType interfaceType)
        {
            // An empty types list matches no type rows, so the result is empty.
            return List(x => types.Contains(x.Type) && x.InterfaceType == interfaceType);
        }

        /// <summary>
        /// List Interfaces by interface type and abstraction type and conver in searchfield
        /// </summary>
        /// <param name="type">Interface type Modeltype</param>
        /// <param name="interfaceType">Interface type InterfaceType</param>
        public List<SearchField> ListSearchField(RenlazaType type, InterfaceType interfaceType)
        {
            // Each builtin row returned by ListbyType is turned into one SearchField, keeping
            // duplicates and order.
            return ListbyType(type, interfaceType).Select(y => y.GetSearchField()).ToList();
        }
    }
}
