using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
  public class BaseLineDAO : BaseDAO<BaseLineInfo, CMDBContext>
  {
    public BaseLineDAO(CMDBContext context)
      : base(context)
    {
    }

    /// <summary>
    /// Metodo que retorna una lista de Líneas Base que cumplen un filtro
    /// </summary>
    /// <param name="filter"> Expresion linq que limita la lista  </param>
    /// <returns> Lista de líneas base que cumple el filtro </returns>
    [ExceptionCallHandler]
    public override List<BaseLineInfo> List(Expression<System.Func<BaseLineInfo, bool>> filter = null)
    {

      if (filter == null)
      {
        filter = x => true;
      }

      // A base line whose UserId matches no user is dropped.
      var result = from x in context.BaseLines.Where(filter)
                   join y in context.Users
                     on x.UserId equals y.Id
                   select new { x, UserName = y.Name };

      // Runs the query, then builds BaseLineInfo and sorts newest first in memory; only these five
      // fields are set.
      return result.ToList()
                   .Select(z => new BaseLineInfo { Id = z.x.Id, CreateDate = z.x.CreateDate, UserId = z.x.UserId, UserName = z.UserName, Description = z.x.Description })
                   .OrderByDescending(x => x.CreateDate).ToList();
    }

    /// <summary>
    /// Retorna una lista de la base de datos de las líneas base asociadas a un CI
    /// </summary>
    /// <param name="ciId">Identificador del CI</param>
    /// <returns>Coleccion de BaseLine</returns>
    public List<BaseLineInfo> ListbyCI(int ciId)
    {
      // Matches through BaseLineCIs; duplicate links yield no duplicate rows.
      return this.List(x => context.BaseLineCIs.Where(y => y.CIId == ciId).Select(y => y.BaseLineId).Contains(x.Id));
    }

    /// <summary>
    /// Methodo que elimina las líneas base de la base de datos por CI
    /// </summary>
    /// <param name="ciId">Identificador del CI</param>
    [ExceptionCallHandler]
    public virtual void DeletebyCI(int ciId)
    {
      // Also removes base lines that other CIs still link to.
      context.BaseLines.RemoveRange(context.BaseLines.Where(x => context.BaseLineCIs.Where(y => y.CIId == ciId).Select(y => y.BaseLineId).Contains(x.Id)));
      // Commits every pending change in the context, not just these.
      context.SaveChanges();
    }

    /// <summary>
    /// Methodo que retorna el ultimo BaseLine de un CI por CI
    /// </summary>
    /// <param name="ciId">Identificador del CI</param>
    [ExceptionCallHandler]
    public virtual BaseLineInfo GetLast(int ciId)
    {
      // Null when the CI has no base line; UserName stays unset, since no user join is done.
      return context.BaseLines.Where(x => context.BaseLineCIs.Where(y => y.CIId == ciId).Select(y => y.BaseLineId).Contains(x.Id)).OrderByDescending(x => x.CreateDate).FirstOrDefault();
    }
  }
}
