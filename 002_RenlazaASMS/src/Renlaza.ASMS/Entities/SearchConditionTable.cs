namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tabla u objeto sobre el que se evalúa una condición de búsqueda (o el conector And/Or entre condiciones).
    /// </summary>
    public enum SearchConditionTable
    {
        /// <summary>Conector Y</summary>
        And = 1,
        /// <summary>Conector O</summary>
        Or = 2,
        /// <summary>Cliente</summary>
        Client = 3,
        /// <summary>Compañía</summary>
        Company = 4,
        /// <summary>Elemento de configuración</summary>
        CI = 5,
        /// <summary>Tiempo</summary>
        Time = 6,
        /// <summary>Progreso del tiempo</summary>
        Progress = 7,
        /// <summary>Fecha estimada</summary>
        ExpectedDate = 8,
        /// <summary>Fecha real</summary>
        RealDate = 9,
        /// <summary>Cumplimiento</summary>
        Compliance = 10,
        /// <summary>Datos adicionales (campos)</summary>
        AditionalData = 11,
        /// <summary>Encuesta</summary>
        Survey = 12,
        /// <summary>Métricas</summary>
        Metrics = 13,
        /// <summary>La métrica excede el límite</summary>
        MetricExceedsLimit = 14,
        /// <summary>La métrica tiene datos</summary>
        MetricHasData = 15,
        /// <summary>Valor de la métrica</summary>
        MetricValue = 16,
        /// <summary>Casos del servicio</summary>
        ServiceCases = 17,
        /// <summary>Costo del servicio</summary>
        ServiceCost = 18,
        /// <summary>Esfuerzo del servicio</summary>
        ServiceEffort = 19,
        /// <summary>Precio del servicio</summary>
        ServicePrice = 20
    }
}
