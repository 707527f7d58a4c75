using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Configuraciones de importacion de los proveedores LDAP (tabla AFW_LDAP_CONFIGURATIONS); la programacion de la
    /// sincronizacion se guarda y se elimina con la configuracion (tabla AFW_SCHEDULES).
    /// </summary>
    public class LdapConfiguration : ILdapConfiguration
    {
        private readonly BaseContext context;
        private readonly Lazy<LdapConfigurationDAO> lazyModuleConfig;
        private readonly Lazy<ScheduleDAO> lazyModuleSchedule;

        private LdapConfigurationDAO moduleConfig => lazyModuleConfig.Value;

        private ScheduleDAO moduleSchedule => lazyModuleSchedule.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="LdapConfiguration"/>.
        /// </summary>
        /// <param name="_context">Contexto de base de datos</param>
        /// <param name="_lazyModuleConfig">Acceso a las configuraciones</param>
        /// <param name="_lazyModuleSchedule">Acceso a las programaciones</param>
        public LdapConfiguration(BaseContext _context, Lazy<LdapConfigurationDAO> _lazyModuleConfig, Lazy<ScheduleDAO> _lazyModuleSchedule)
        {
            context = _context;
            lazyModuleConfig = _lazyModuleConfig;
            lazyModuleSchedule = _lazyModuleSchedule;
        }

        /// <inheritdoc />
        public List<LdapConfigurationInfo> GetConfig(int ldapId)
        {
            var list = moduleConfig.List(x => x.LdapId == ldapId);
            foreach (var item in list)
            {
                item.Schedule = item.ScheduleId.HasValue ? moduleSchedule.GetObject(item.ScheduleId.Value) : null;
            }
            return list;
        }

        /// <inheritdoc />
        public LdapConfigurationInfo Create(LdapConfigurationInfo item)
        {
            Save(item, moduleConfig.Add);
            return item;
        }

        /// <inheritdoc />
        public LdapConfigurationInfo Update(LdapConfigurationInfo item)
        {
            Save(item, moduleConfig.Update);
            return item;
        }

        /// <summary>
        /// Elimina una configuracion con su programacion.
        /// </summary>
        /// <param name="id">Identificador de la configuracion</param>
        public void Delete(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    int? scheduleId = moduleConfig.GetObject(id).ScheduleId;
                    moduleConfig.Delete(id);
                    if (scheduleId.HasValue)
                    {
                        moduleSchedule.Delete(scheduleId.Value);
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Guarda la programacion de la configuracion (la crea si es nueva) y la configuracion, en una transaccion.
        /// </summary>
        private void Save(LdapConfigurationInfo item, Action<LdapConfigurationInfo> save)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    if (item.Schedule != null)
                    {
                        if (item.Schedule.Id == 0)
                        {
                            moduleSchedule.Add(item.Schedule);
                        }
                        else
                        {
                            moduleSchedule.Update(item.Schedule);
                        }
                        item.ScheduleId = item.Schedule.Id;
                    }
                    save(item);
                    transaction.Commit();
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
