using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Data.Access;
using System.Security.Permissions;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Interfaces;

namespace Renlaza.QUAMELIO.Business.Rules
{
    public class Metrics : IMetrics
    {
        private readonly QUAMELIOContext context;
        private readonly Lazy<MetricDAO> lazyModuleMetric;
        private readonly Lazy<MetricDataDAO> lazyModuleMetricData;
        private readonly Lazy<SlaMetricOpenedDAO> lazyModuleSlaMetricOpened;
        private readonly Lazy<SlaMetricClosedDAO> lazyModuleSlaMetricClosed;
        private readonly Lazy<ISla> lazyModuleSla;
        private readonly Lazy<ISchedule> lazyModuleSchedule;
        private readonly IUnityContainer Container;

        private MetricDAO moduleMetric => lazyModuleMetric.Value;

        private MetricDataDAO moduleMetricData => lazyModuleMetricData.Value;

        private SlaMetricOpenedDAO moduleSlaMetricOpened => lazyModuleSlaMetricOpened.Value;

        private SlaMetricClosedDAO moduleSlaMetricClosed => lazyModuleSlaMetricClosed.Value;

        private ISla moduleSla => lazyModuleSla.Value;

        private ISchedule moduleSchedule => lazyModuleSchedule.Value;

        public Metrics(
            QUAMELIOContext _context,
            Lazy<MetricDAO> _lazyModuleMetric,
            Lazy<MetricDataDAO> _lazyModuleMetricData,
            Lazy<SlaMetricOpenedDAO> _lazyModuleSlaMetricOpened,
            Lazy<SlaMetricClosedDAO> _lazyModuleSlaMetricClosed,
            Lazy<ISla> _lazyModuleSla,
            Lazy<ISchedule> _lazyModuleSchedule,
            IUnityContainer _Container)
        {
            this.context = _context;
            this.lazyModuleMetric = _lazyModuleMetric;
            this.lazyModuleMetricData = _lazyModuleMetricData;
            this.lazyModuleSlaMetricOpened = _lazyModuleSlaMetricOpened;
            this.lazyModuleSlaMetricClosed = _lazyModuleSlaMetricClosed;
            this.lazyModuleSla = _lazyModuleSla;
            this.lazyModuleSchedule = _lazyModuleSchedule;
            this.Container = _Container;
        }

        /// <summary>
        /// Obtiene una lista de métricas
        /// </summary>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<MetricInfo> List()
        {
            return moduleMetric.List();
        }

        /// <summary>
        /// Obtiene la información de la métrica
        /// </summary>
        /// <param name="id">Id de la métrica</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Metrics.GetObject")]
        public MetricInfo GetObject(int id)
        {
            var result = moduleMetric.GetObject(id);

            if (result != null)
            {
                if(result.ScheduleId.HasValue)
                    result.Schedule = moduleSchedule.Get(result.ScheduleId.Value);
            }

            return result;
        }

        /// <summary>
        /// Obtiene la lista de información de métrica del servicio y las reglas con los valores de métrica actual en el último día según los sla's
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <returns></returns>
        public List<MetricDataInfo> ListDatabyService(int serviceId)
        {
            var result = new List<MetricDataInfo>();

            var metrics = moduleMetricData.ListLastbyService(serviceId);

            var slasRelations = moduleSla.ListRelationbyService(serviceId).DistinctBy(x => x.SlaId).ToList();

            var rules = new List<SlaMetricOpenedInfo>();

            foreach (var slaRelation in slasRelations)
            {
                if (slaRelation.SlaId != null)
                {
                    rules.AddRange(moduleSlaMetricOpened.ListRulesbySLA(slaRelation.SlaId.Value));
                }
            }

            foreach (var rule in rules)
            {
                var info = new MetricDataInfo();
                info.ServiceId = serviceId;
                info.MetricId = rule.MetricId;
                info.LastDate = rule.LastDate;
                info.Limit = rule.Limit;
                info.LimitType = rule.LimitType;

                var item = metrics.Find(x => x.MetricId == rule.MetricId);
                if (item != null)
                {
                    info.Date = item.Date;
                    info.Value = item.Value;
                }

                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// Procesa la métrica con la programación indicada
        /// </summary>
        /// <param name="scheduleId">Id del programador</param>
        [ExceptionCallHandler]
        public void ProcessSchedule(int scheduleId)
        {
            var date = DateTime.Now;
            date = date.AddMilliseconds(date.Millisecond * -1)
                .AddSeconds(date.Second * -1);//Eliminar segundos

            var metric = moduleMetric.GetbySchedule(scheduleId);

            if (metric != null)
            {
                var evaluable = Container.Resolve<IEvaluable>(RenlazaType.Service.ToString());
                var slasMetric = moduleSlaMetricOpened.ListRulesbyMetric(metric.Id);
                var relations = new List<SlaRelationInfo>();

                foreach (var item in slasMetric)
                {
                    relations.AddRange(moduleSla.ListRelationbySLA(item.SlaId));
                }

                relations = relations.DistinctBy(x => x.ServiceId).ToList();

                foreach (var item in relations)
                {
                    evaluable.EvaluateRules(item.ServiceId);
                }

                metric.LastDate = date; //Asigna fecha del último proceso
                moduleMetric.UpdateDate(metric);
            }
        }

        #region Crud

        /// <summary>
        /// Agregar información de métrica al servicio
        /// </summary>
        /// <param name="item">Información de la métrica</param>
        [ExceptionCallHandler]
        public void AddData(MetricDataInfo item)
        {
            var date = DateTime.Now;

            item.Date = date;

            //Guarda información
            moduleMetricData.Add(item);

            //Procesa Reglas
            var evaluable = Container.Resolve<IEvaluable>(RenlazaType.Service.ToString());
            evaluable.EvaluateRules(item.ServiceId);
        }

        /// <summary>
        /// Agregar métrica.
        /// </summary>
        /// <param name="item">Información de la métrica.</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Metrics.Add")]
        public void Add(MetricInfo item)
        {
            if (item.Schedule != null)
            {
                item.Schedule.Name = "Metric Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = (int)ProcessType.Metric;
                item.Schedule.ApplicationId = ApplicationCode.ServiceCenter;

                item.Schedule = moduleSchedule.Create(item.Schedule);

                if(item.Schedule != null)
                    item.ScheduleId = item.Schedule.Id;
            }

            moduleMetric.Add(item);
        }

        /// <summary>
        /// Actualizar información de métrica.
        /// </summary>
        /// <param name="item">Información de la métrica.</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Metrics.Update")]
        public void Update(MetricInfo item)
        {
            if (item.Schedule != null)
            {
                item.Schedule.Name = "Metric Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = (int)ProcessType.Metric;
                item.Schedule.ApplicationId = ApplicationCode.ServiceCenter;

                if (item.Schedule.Id > 0)
                {
                    item.ScheduleId = item.Schedule.Id;
                    moduleSchedule.Update(item.Schedule);
                }
                else
                {
                    var metricSchedule = moduleSchedule.Create(item.Schedule);
                    if(metricSchedule != null)
                        item.ScheduleId = metricSchedule.Id;
                }
            }

            moduleMetric.Update(item);
        }

        /// <summary>
        /// Eliminar métrica.
        /// </summary>
        /// <param name="id">Id de la métrica.</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Metrics.Delete")]
        public void Delete(int id)
        {
            var item = moduleMetric.GetObject(id);
            int? scheduleId = null;

            if (item != null)
            {
                scheduleId = item.ScheduleId;

                moduleMetric.Delete(item);
            }

            if (scheduleId != null)
            {
                moduleSchedule.Delete(scheduleId.Value);
            }
        }

        #endregion

        #region Sla

        /// <summary>
        /// Agrega una regla a la métrica
        /// </summary>
        /// <param name="item">Información de la regla</param>
        [ExceptionCallHandler]
        public void AddSla(SlaMetricInfo item)
        {
            moduleSlaMetricOpened.Add(new SlaMetricOpenedInfo(item));
        }

        /// <summary>
        /// Elimina la regla a la métrica
        /// </summary>
        /// <param name="metricId">Id de la métrica</param>
        /// <param name="slaId">Id del sla</param>
        [ExceptionCallHandler]
        public void DeleteSla(int metricId, int slaId)
        {
            moduleSlaMetricOpened.Delete(metricId, slaId);
        }

        /// <summary>
        /// Actualiza una regla a la métrica
        /// </summary>
        /// <param name="item">Información de la regla</param>
        [ExceptionCallHandler]
        public void UpdateSla(SlaMetricInfo item)
        {
            moduleSlaMetricOpened.Update(new SlaMetricOpenedInfo(item));
        }

        /// <summary>
        /// Obtiene las reglas de un sla
        /// </summary>
        /// <param name="slaId">Id de sla</param>
        /// <param name="closed">Indica si es una regla abierta o no</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<SlaMetricInfo> ListbySLA(int slaId, bool closed = false)
        {
            var result = new List<SlaMetricInfo>();
            if (closed)
            {
                result = moduleSlaMetricClosed.ListbySLA(slaId).Select(x => (SlaMetricInfo)x).ToList();
            }
            else
            {
                result = moduleSlaMetricOpened.ListbySLA(slaId).Select(x => (SlaMetricInfo)x).ToList();
            }

            return result;
        }

        /// <summary>
        /// Obtiene los sla's de la métrica
        /// </summary>
        /// <param name="metricId">Id de la métrica</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<SlaMetricInfo> ListbyMetric(int metricId)
        {
            return moduleSlaMetricOpened.ListbyMetric(metricId).Select(x => (SlaMetricInfo)x).ToList();
        }

        #endregion

        /// <summary>
        /// Busqueda de métrica que no tienen set un sla
        /// </summary>
        /// <param name="filter">Texto a filtrar en la configuración</param>
        /// <param name="slaId">Id del sla</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<MetricInfo> SearchnoSLA(string filter, int slaId)
        {
            return moduleMetric.SearchnoSLA(filter, slaId);
        }

        /// <summary>
        /// Busqueda de métrica
        /// </summary>
        /// <param name="filter">Texto a filtrar en la configuración</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<MetricInfo> Search(string filter)
        {
            return moduleMetric.Search(filter);
        }


        #region Search

        /// <summary>
        /// Obtiene la lista de los campos que se relacionan con las métricas
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de condición</param>
        /// <returns>Lista de campos</returns>
        [ExceptionCallHandler]
        public List<SearchField> ListSearchFieldbyProject(int projectId, SearchConditionTable type)
        {
            var fields = new List<SearchField>();

            var metrics = moduleMetric.List();

            foreach (var _metric in metrics)
            {
                var field = new SearchField();
                field.Id = _metric.Id;
                field.Name = _metric.Name;

                switch (type)
                {
                    case SearchConditionTable.MetricValue:
                        field.Type = FieldType.DecimalHelper;
                        field.Member = "GetValue(" + _metric.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.MetricHasData:
                        field.Type = FieldType.Boolean;
                        field.Member = "HasData(" + _metric.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.MetricExceedsLimit:
                        field.Type = FieldType.Boolean;
                        field.Member = "ExceedsLimit(" + _metric.Id.ToString() + ")";
                        break;
                }

                fields.Add(field);
            }

            return fields;
        }
        #endregion
    }
}
