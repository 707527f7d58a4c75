/*
 * Two DAOs with the same shape manage service-to-CI links, one for closed links and one for opened
 * links, over the shared base context. Add and Delete build an entity from the two ids and pass it
 * to the inherited overloads. ListbyCI and ListbyService filter on one side of the link.
 * DeletebyCI removes all links for one CI and saves them in the same call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    public class ServiceCIClosedDAO : BaseDAO<ServiceCIClosedInfo, BaseContext>
    {
        public ServiceCIClosedDAO(BaseContext context) : base(context)
        {
        }

        public void Add(int serviceId, int ciId)
        {            
            // Only the two ids are set on the new entity.
            Add(new ServiceCIClosedInfo
            {
                ServiceId = serviceId,
                CIId = ciId
            });
        }
        
        public void Delete(int serviceId, int ciId)
        {            
            Delete(new ServiceCIClosedInfo
            {
                ServiceId = serviceId,
                CIId = ciId
            });
        }

        public void DeletebyCI(int ciId)
        {
            try
            {
                // SaveChanges runs right after RemoveRange, so callers need no separate save; a CI
                // with no links removes nothing.
                context.ServiceCICloseds.RemoveRange(context.ServiceCICloseds.Where(x => x.CIId == ciId));
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                // Any failure in the query or the save goes to the shared handler with the default
                // policy and a true flag.
                ExceptionHandler.HandleException(ex, default(PolicyType), true);
            }
        }

        public List<ServiceCIClosedInfo> ListbyCI(int ciId)
        {
            return List(x => x.CIId == ciId);
        }

        public List<ServiceCIClosedInfo> ListbyService(int serviceId)
        {
            return List(x => x.ServiceId == serviceId);
        }
    }

    public class ServiceCIOpenedDAO : BaseDAO<ServiceCIOpenedInfo, BaseContext>
    {
        public ServiceCIOpenedDAO(BaseContext context) : base(context)
        {
        }

        public void Add(int serviceId, int ciId)
        {
            Add(new ServiceCIOpenedInfo
            {
                ServiceId = serviceId,
                CIId = ciId
            });
        }

        public void Delete(int serviceId, int ciId)
        {
            Delete(new ServiceCIOpenedInfo
            {
                ServiceId = serviceId,
                CIId = ciId
            });
        }
        
        /// <summary>
        /// Unlike the closed DAO's version, this one is virtual and has no try/catch of its own.
        /// </summary>
        [ExceptionCallHandler]
        public virtual void DeletebyCI(int ciId)
        {
            context.ServiceCIOpeneds.RemoveRange(context.ServiceCIOpeneds.Where(x => x.CIId == ciId));
            context.SaveChanges();
        }
        public List<ServiceCIOpenedInfo> ListbyCI(int ciId)
        {
            return List(x => x.CIId == ciId);
        }

        public List<ServiceCIOpenedInfo> ListbyService(int serviceId)
        {
            return List(x => x.ServiceId == serviceId);
        }
    }
}
