using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reglas de negocio de las posiciones
    /// </summary>
    public class Positions : IPositions
    {
        /// <summary>
        /// Gets Context data access
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The history DAO and the last-position DAO are each created on first use.
        /// </summary>
        private readonly Lazy<PositionHistDAO> lazyModulePositionHist;
        private PositionHistDAO modulePositionHist
        {
            get { return lazyModulePositionHist.Value; }
        }
        private readonly Lazy<PositionLastDAO> lazyModulePositionLast;
        private PositionLastDAO modulePositionLast
        {
            get { return lazyModulePositionLast.Value; }
        }
        /// <summary>
        /// Used after the commit to resolve the rule evaluator registered under the item type's
        /// name.
        /// </summary>
        private readonly IUnityContainer Container;

        public Positions(BaseContext _context, Lazy<PositionHistDAO> _lazyModulePositionHist, Lazy<PositionLastDAO> _lazyModulePositionLast, IUnityContainer _Container)
        {
            context = _context;
            lazyModulePositionHist = _lazyModulePositionHist;
            lazyModulePositionLast = _lazyModulePositionLast;
            Container = _Container;
        }

        /// <summary>
        /// Get posittions list
        /// </summary>
        /// <returns>The Position list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<PositionInfo> List(RenlazaType type, int id)
        {
            return modulePositionHist.List(x => x.ItemType == type && x.ItemId == id).Select(x => (PositionInfo)x).ToList();
        }

        /// <summary>
        /// Get posittions list
        /// </summary>
        /// <returns>The Position list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<PositionInfo> List(RenlazaType type, int id, DateTime startDate, DateTime endDate)
        {
            // Both date bounds are inclusive and are compared against ServerDate, which Add stamps
            // on insert.
            return modulePositionHist.List(x => x.ItemType == type && x.ItemId == id && x.ServerDate >= startDate && x.ServerDate <= endDate).Select(x => (PositionInfo)x).ToList();
        }

        /// <summary>
        /// Elimina en la base de datos una Position
        /// </summary>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Delete(int id)
        {
            // Acts on the history table only. The last-position row is left as it is.
            modulePositionHist.Delete(id);
        }

        /// <summary>
        /// Obtiene el objeto Position por el id
        /// </summary>
        /// <param name="id">id de Position requerido</param>
        /// <returns>The Position object</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public PositionInfo GetObject(int id)
        {
            return modulePositionHist.GetObject(id);
        }

        /// <summary>
        /// Obtiene la última Position del elemento
        /// </summary>
        /// <param name="type">Tipo del elemento</param>
        /// <param name="id">id del elemento</param>
        /// <returns>The Position object</returns>
        public PositionInfo GetLast(RenlazaType type, int id)
        {
            // Reads the separate last-position table, not the history.
            return modulePositionLast.Get(type, id);
        }

        /// <summary>
        /// Inserta o actualiza en la base de datos
        /// </summary>
        /// <param name="item">Datos de la Position</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Add(PositionInfo item)
        {
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Uses local server time. It is set before copying so that the history and
                    // last-position rows carry the same stamp.
                    item.ServerDate = DateTime.Now;
                    PositionHistInfo positionhist = new PositionHistInfo(item);
                    modulePositionHist.Add(positionhist);
                    // The last-position row is replaced only when the history insert produced a
                    // positive Id.
                    if (positionhist.Id > 0)
                    {
                        try
                        {
                            // Any failure here is swallowed, and the new last position is still
                            // added.
                            modulePositionLast.Delete(positionhist.ItemType, positionhist.ItemId);
                        }
                        catch (Exception)
                        {
                        }
                        PositionLastInfo positionlast = new PositionLastInfo(positionhist);
                        modulePositionLast.Add(positionlast);
                    }
                    transaction.Commit();
                    // Rules are evaluated only for Ci items, and only after the commit.
                    if (item.ItemType == RenlazaType.Ci)
                    {
                        // The evaluator is resolved by name, for example "Ci" for RenlazaType.Ci.
                        Container.Resolve<IEvaluable>(item.ItemType.ToString()).EvaluateRules(item.ItemId);
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
    }
}
