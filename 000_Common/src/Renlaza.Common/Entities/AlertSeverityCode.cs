namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Severidad de una alerta; el valor numerico lo define el parametro "severity" de la accion de alarma
    /// </summary>
    public enum AlertSeverityCode
    {
    }
}
