using System.Collections.Generic;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
	/// Clase que representa el data access object para la tabla Sla_Metric_Closed
	/// </summary>
	public class SlaMetricClosedDAO : BaseDAO<SlaMetricClosedInfo, QUAMELIOContext>
	{
		/// <summary>
		/// Constructor de la clase que recibe como parámetro el contexto
		/// </summary>
		/// <param name="context"></param>
		public SlaMetricClosedDAO(QUAMELIOContext context) : base(context)
		{
		}

		/// <summary>
		/// Filters closed metric rows by SlaId only. No ordering is applied here, so the order is
		/// whatever the base List returns.
		/// </summary>
		public List<SlaMetricClosedInfo> ListbySLA(int slaId)
		{
			return List(x => x.SlaId == slaId);
		}
	}
}
