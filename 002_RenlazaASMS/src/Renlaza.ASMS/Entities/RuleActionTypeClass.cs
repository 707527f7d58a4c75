namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clases de los tipos de acciones de las reglas: la acción de regla (RuleActionContext) {Clase}Action que ejecuta el
    /// tipo; si varios productos la tienen (MailAction, CompiledAction, WebServiceAction), la del producto del registro evaluado.
    /// </summary>
    public enum RuleActionTypeClass
    {
        /// <summary>
        /// ItemAction: actualiza, crea o relaciona casos.
        /// </summary>
        Item = 1,

        /// <summary>
        /// TaskAction: actualiza o crea tareas del caso.
        /// </summary>
        Task = 2,

        /// <summary>
        /// ServiceAction: actualiza servicios.
        /// </summary>
        Service = 3,

        /// <summary>
        /// AccountingAction: contabiliza costos del caso.
        /// </summary>
        Accounting = 4,

        /// <summary>
        /// EventAction: crea, actualiza o relaciona eventos.
        /// </summary>
        Event = 5,

        /// <summary>
        /// CompiledAction: ejecuta código compilado sobre el registro.
        /// </summary>
        Compiled = 6,

        /// <summary>
        /// MailAction: envía correos.
        /// </summary>
        Mail = 7,

        /// <summary>
        /// WebServiceAction: encola una llamada a un servicio web.
        /// </summary>
        WebService = 8,

        /// <summary>
        /// AlarmAction: crea alarmas.
        /// </summary>
        Alarm = 9,

        /// <summary>
        /// ArticleAction: crea, actualiza o relaciona artículos.
        /// </summary>
        Article = 10,

        /// <summary>
        /// CIAction: actualiza elementos de configuración.
        /// </summary>
        CI = 11,

        /// <summary>
        /// BaseLineAction: guarda o restaura líneas base de elementos de configuración.
        /// </summary>
        BaseLine = 12
    }
}
