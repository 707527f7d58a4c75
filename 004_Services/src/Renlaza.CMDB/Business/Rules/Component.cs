using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Business.Rules
{
    /// <summary>
    /// Defines the <see cref="Component" />
    /// </summary>
    public class Component : IComponent
    {  
        /// <summary>
        /// Defines the context
        /// </summary>
        private readonly CMDBContext context;

        /// <summary>
        /// Defines the lazyModuleComponentOpened
        /// </summary>
        private readonly Lazy<ComponentOpenedDAO> lazyModuleComponentOpened;

        /// <summary>
        /// Defines the lazyModuleComponentClosed
        /// </summary>
        private readonly Lazy<ComponentClosedDAO> lazyModuleComponentClosed;

        /// <summary>
        /// Defines the lazyModuleComponentHistory
        /// </summary>
        private readonly Lazy<ComponentHistoryDAO> lazyModuleComponentHistory;

        /// <summary>
        /// The moduleComponentOpened
        /// </summary>
        /// <returns>The <see cref="ComponentOpenedDAO"/></returns>
        ComponentOpenedDAO moduleComponentOpened => lazyModuleComponentOpened.Value;

        /// <summary>
        /// The moduleComponentClosed
        /// </summary>
        /// <returns>The <see cref="ComponentClosedDAO"/></returns>
        ComponentClosedDAO moduleComponentClosed => lazyModuleComponentClosed.Value;

        /// <summary>
        /// The moduleComponentHistory
        /// </summary>
        /// <returns>The <see cref="ComponentHistoryDAO"/></returns>
        ComponentHistoryDAO moduleComponentHistory => lazyModuleComponentHistory.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class
        /// </summary>
        /// <param name="_context">The _context<see cref="CMDBContext"/></param>
        /// <param name="_lazyModuleComponentOpened">The _lazyModuleComponentOpened<see cref="Lazy{ComponentOpenedDAO}"/></param>
        /// <param name="_lazyModuleComponentClosed">The _lazyModuleComponentClosed<see cref="Lazy{ComponentClosedDAO}"/></param>
        /// <param name="_lazyModuleComponentHistory">The _lazyModuleComponentHistory<see cref="Lazy{ComponentHistoryDAO}"/></param>
        public Component(CMDBContext _context, Lazy<ComponentOpenedDAO> _lazyModuleComponentOpened,
            Lazy<ComponentClosedDAO> _lazyModuleComponentClosed, Lazy<ComponentHistoryDAO> _lazyModuleComponentHistory)
        {
            // Each DAO stays unbuilt until the matching property first reads its Lazy value, so a
            // call that uses only one DAO never creates the other two.
            this.context = _context;
            this.lazyModuleComponentOpened = _lazyModuleComponentOpened;
            this.lazyModuleComponentClosed = _lazyModuleComponentClosed;
            this.lazyModuleComponentHistory = _lazyModuleComponentHistory;
        }

        /// <summary>
        /// The Add
        /// </summary>
        /// <param name="component">The component<see cref="ComponentInfo"/></param>
        [ExceptionCallHandler(PolicyType.Client)]
        public void Add(ComponentInfo component)
        {
            // New components are always wrapped as ComponentOpenedInfo and stored through the
            // opened DAO, never the closed or history one.
            ComponentOpenedInfo componentNew = new ComponentOpenedInfo(component);
            moduleComponentOpened.Add(componentNew);           
        }

        /// <summary>
        /// The Update
        /// </summary>
        /// <param name="component">The component<see cref="ComponentInfo"/></param>
        [ExceptionCallHandler(PolicyType.Client)]
        public void Update(ComponentInfo component)
        {
            // Updates go only to the opened set, so a component that exists only as closed or
            // history is not changed here.
            ComponentOpenedInfo componentNew = new ComponentOpenedInfo(component);
            moduleComponentOpened.Update(componentNew);          
        }

        /// <summary>
        /// The Delete
        /// </summary>
        /// <param name="componentId">The componentId<see cref="int"/></param>
        [ExceptionCallHandler(PolicyType.Client)]
        public void Delete(int componentId)
        {
            // The delete runs in a transaction on the shared context, so everything the opened DAO
            // removes for this id commits or rolls back together.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleComponentOpened.Delete(componentId);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    // The bare throw rethrows the original exception with its stack trace, so the
                    // caller and ExceptionCallHandler see the real failure after rollback.
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// The Get
        /// </summary>
        /// <param name="componentId">The componentId<see cref="int"/></param>
        /// <returns>The <see cref="ComponentInfo"/></returns>
        [ExceptionCallHandler(PolicyType.Client)]
        public ComponentInfo Get(int componentId)
        {
            // Only opened components are looked up, so a closed component's id gives no closed
            // record here.
            return moduleComponentOpened.GetObject(componentId);
        }

        /// <summary>
        /// The ListbyCI
        /// </summary>
        /// <param name="ciId">The ciId<see cref="int"/></param>
        /// <param name="closed">The closed<see cref="bool"/></param>
        /// <returns>The <see cref="System.Collections.Generic.List{ComponentInfo}"/></returns>
        [ExceptionCallHandler(PolicyType.Client)]
        public System.Collections.Generic.List<ComponentInfo> ListbyCI(int ciId, bool closed = false)
        {
            System.Collections.Generic.List<ComponentInfo> list = new System.Collections.Generic.List<ComponentInfo>();
            // The flag picks the source: true reads the closed DAO, and the default false reads
            // the opened one. Either way each row is cast to ComponentInfo.
            if (closed)
            {
                list = moduleComponentClosed.ListbyCI(ciId).Select(x => (ComponentInfo)x).ToList();
            } else
            {
                list = moduleComponentOpened.ListbyCI(ciId).Select(x => (ComponentInfo)x).ToList();
            }
            return list;
        }

        /// <summary>
        /// The ListbyBaseLine
        /// </summary>
        /// <param name="baseLineId">The baseLineId<see cref="int"/></param>
        /// <param name="ciId">The ciId<see cref="int"/></param>
        /// <returns>The <see cref="System.Collections.Generic.List{ComponentInfo}"/></returns>
        [ExceptionCallHandler(PolicyType.Client)]
        public System.Collections.Generic.List<ComponentInfo> ListbyBaseLine(int baseLineId, int ciId)
        {         
            // Reads history rows for one baseline and CI, cast to ComponentInfo and copied into a
            // new list.
            return moduleComponentHistory.ListbyBaseLine(baseLineId, ciId).Select(x => (ComponentInfo)x).ToList();
        }
    }
}
