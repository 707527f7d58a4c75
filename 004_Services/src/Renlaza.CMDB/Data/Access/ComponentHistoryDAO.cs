using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
  public class ComponentHistoryDAO : BaseDAO<ComponentHistoryInfo, CMDBContext>
  {
    public ComponentHistoryDAO(CMDBContext context)
      : base(context)
    {
    }

    /// <summary>
    /// Obtiene una collecion de todos los ComponentHistory con un ciId determinado
    /// </summary>
    /// <param name="ciId">Parametro de busqueda en la base de datos </param>
    /// <returns> lista de ComponenteHistory</returns>
    public List<ComponentHistoryInfo> ListbyCI(int ciId)
    {
      // Rows of every base line for the CI are returned.
      return List(x => x.CIId == ciId);
    }

    /// <summary>
    /// Obtiene una collecion de todos los ComponentHistory con un ciId y baseLineId determinado
    /// </summary>
    /// <param name="ciId">Parametro de busqueda en la base de datos </param>
    /// <param name="baseLineId">Parametro de busqueda en la base de datos </param>
    /// <returns> lista de ComponenteHistory </returns>
    public List<ComponentHistoryInfo> ListbyBaseLine(int baseLineId, int ciId)
    {
      // Both ids must match; note baseLineId comes before ciId.
      return List(x => x.BaseLineId == baseLineId && x.CIId == ciId);
    }

    /// <summary>
    /// Methodo que elimina los items de componente de la base de datos por CI
    /// </summary>
    /// <param name="ciId">Identificador del CI</param>
    [ExceptionCallHandler]
    public virtual void DeletebyCI(int ciId)
    {

      // Removes every history row of the CI across all base lines; when none match, nothing is
      // deleted.
      context.ComponentHistorys.RemoveRange(context.ComponentHistorys.Where(x => x.CIId == ciId));
      // Commits all pending changes in the shared context, not only these deletions.
      context.SaveChanges();

    }
  }
}
