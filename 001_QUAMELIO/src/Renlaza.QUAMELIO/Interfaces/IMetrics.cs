using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Opciones de creación y consulta de metricas
    /// </summary>
    public interface IMetrics
    {
        /// <summary>
        /// Añade nuevas métricas
        /// </summary>
        /// <param name="item">Objeto a Añadir</param>
        void Add(MetricInfo item);

        /// <summary>
        /// Actualiza métricas
        /// </summary>
        /// <param name="item">Objeto a actualizar</param>
        void Update(MetricInfo item);

        /// <summary>
        /// Borra el objeto
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);
        /// <summary>
        /// Obtiene objeto por su id
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Objeto</returns>
        MetricInfo GetObject(int id);
        /// <summary>
        /// Lista de métricas
        /// </summary>
        /// <returns></returns>
        List<MetricInfo> List();
        /// <summary>
        /// Busca las metricas
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <returns>Lista de metricas que coincidan con el filtro</returns>
        List<MetricInfo> Search(string filter);
        /// <summary>
        /// Busca las métricas sin SLA
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="slaId">identificador del SLA</param>
        /// <returns>Lista de Metricas con SLA</returns>
        List<MetricInfo> SearchnoSLA(string filter, int slaId);
        /// <summary>
        /// Agrega SLA
        /// </summary>
        /// <param name="item">Métrica con el SLA</param>
        void AddSla(SlaMetricInfo item);
        /// <summary>
        /// Elimina SLA
        /// </summary>
        /// <param name="metricId">Identificador métrica</param>
        /// <param name="slaId">Identificador SLA</param>
        void DeleteSla(int metricId, int slaId);
        /// <summary>
        /// Actualiza SLA
        /// </summary>
        /// <param name="item">Métrica con el SLA</param>
        void UpdateSla(SlaMetricInfo item);
        /// <summary>
        /// Lista de métricas por SLA
        /// </summary>
        /// <param name="slaId">Identificador SLA</param>
        /// <param name="closed">Únicamente activos</param>
        /// <returns>Lista de métricas con el SLA</returns>
        List<SlaMetricInfo> ListbySLA(int slaId, bool closed = false);
        /// <summary>
        /// Lista de SLA por métrica
        /// </summary>
        /// <param name="metricId">Identificador métrica</param>
        /// <returns>Lista de SLA con la métrica</returns>
        List<SlaMetricInfo> ListbyMetric(int metricId);

        /// <summary>
        /// Agrega data
        /// </summary>
        /// <param name="item">Dato</param>
        void AddData(MetricDataInfo item);

        /// <summary>
        /// Procesa task schedule
        /// </summary>
        /// <param name="scheduleId"></param>
        void ProcessSchedule(int scheduleId);

        List<SearchField> ListSearchFieldbyProject(int projectId, SearchConditionTable type);
       
        List<MetricDataInfo> ListDatabyService(int serviceId);
        
    }
}
