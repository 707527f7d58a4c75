using Renlaza.ASMS.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using System.Collections.Generic;

namespace Renlaza.CMDB.Data.Access
{
	/// <summary>
	/// Clase de acceso a datos del acceso de los componentes cerrados
	/// </summary>
	public class ComponentClosedDAO : BaseDAO<ComponentClosedInfo, CMDBContext>
	{
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		/// <param name="context">Contexto de la recarga de cmdb</param>
		public ComponentClosedDAO(CMDBContext context) : base(context) { }

		/// <summary>
		/// Obtiene la lista de componentes de un CI Cerrado
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		/// <returns>Lista de componentes</returns>
		public List<ComponentClosedInfo> ListbyCI(int ciId)
		{
			// Matches on CIId alone, so every component row tied to this CI comes back, in the
			// order the base List yields them; no other field narrows the result.
			return List(x => x.CIId == ciId); ;
		}
	}
}
