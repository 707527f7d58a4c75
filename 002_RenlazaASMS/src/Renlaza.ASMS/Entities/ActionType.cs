namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de acciones de las reglas (identificadores de la tabla de tipos de acciones).
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Actualizar el item.
        /// </summary>
        UpdateItem = 1,

        /// <summary>
        /// Actualizar los items hijos.
        /// </summary>
        UpdateItemChild = 2,

        /// <summary>
        /// Crear un item hijo.
        /// </summary>
        CreateItemChild = 3,

        /// <summary>
        /// Actualizar los artículos del item.
        /// </summary>
        UpdateItemArticle = 4,

        /// <summary>
        /// Actualizar los items relacionados.
        /// </summary>
        UpdateRelatedItem = 5,

        /// <summary>
        /// Actualizar los artículos relacionados.
        /// </summary>
        UpdateRelatedArticle = 6,

        /// <summary>
        /// Actualizar los eventos relacionados.
        /// </summary>
        UpdateRelatedEvent = 7,

        /// <summary>
        /// Actualizar los activos relacionados.
        /// </summary>
        UpdateRelatedCI = 8,

        /// <summary>
        /// Actualizar los activos (assets) relacionados.
        /// </summary>
        UpdateRelatedAsset = 9,

        /// <summary>
        /// Crear un incidente hijo.
        /// </summary>
        CreateChildIncident = 10,

        /// <summary>
        /// Crear un problema hijo.
        /// </summary>
        CreateChildProblem = 11,

        /// <summary>
        /// Crear un requerimiento hijo.
        /// </summary>
        CreateChildRequest = 12,

        /// <summary>
        /// Crear un caso hijo.
        /// </summary>
        CreateChildCase = 13,

        /// <summary>
        /// Crear una tarea hija.
        /// </summary>
        CreateChildTask = 14,

        /// <summary>
        /// Elemento creado.
        /// </summary>
        Created = 15,

        /// <summary>
        /// Crear la cuenta de cobro (contabilidad).
        /// </summary>
        BillCreate = 16,

        /// <summary>
        /// Notificar al sistema de origen (servicios web).
        /// </summary>
        NotifySource = 17,

        /// <summary>
        /// Abrir el evento.
        /// </summary>
        OpenEvent = 18,

        /// <summary>
        /// Actualizar el evento.
        /// </summary>
        UpdateEvent = 19,

        /// <summary>
        /// Cerrar el evento.
        /// </summary>
        CloseEvent = 20,

        /// <summary>
        /// Solucionar y cerrar el evento.
        /// </summary>
        ResolveCloseEvent = 21,

        /// <summary>
        /// Gestor auxiliar de eventos.
        /// </summary>
        AuxiliaryManagerEvent = 22,

        /// <summary>
        /// Actualizar los artículos directos.
        /// </summary>
        UpdateArticlesDirect = 23,

        /// <summary>
        /// Actualizar los artículos indirectos.
        /// </summary>
        UpdateArticlesIndirect = 24,

        /// <summary>
        /// Actualizar los artículos relacionados.
        /// </summary>
        UpdateArticlesRelated = 25,

        /// <summary>
        /// Crear artículos directos.
        /// </summary>
        CreateArticlesDirect = 26,

        /// <summary>
        /// Crear artículos indirectos.
        /// </summary>
        CreateArticlesIndirect = 27,

        /// <summary>
        /// Crear artículos relacionados.
        /// </summary>
        CreateArticlesRelated = 28,

        /// <summary>
        /// Cambiar un campo del activo.
        /// </summary>
        ChangeFieldCI = 29,

        /// <summary>
        /// Cambiar un campo de los activos padres.
        /// </summary>
        ChangeFieldParentCI = 30,

        /// <summary>
        /// Cambiar un campo de los activos hijos.
        /// </summary>
        ChangeFieldChildCI = 31,

        /// <summary>
        /// Cambiar un campo de los activos relacionados.
        /// </summary>
        ChangeFieldRelatedCI = 32,

        /// <summary>
        /// Agregar el activo a la línea base.
        /// </summary>
        OnChangeHistoryCIAdd = 33,

        /// <summary>
        /// Agregar los activos padres a la línea base.
        /// </summary>
        OnChangeHistoryCIAddParents = 34,

        /// <summary>
        /// Agregar los activos hijos a la línea base.
        /// </summary>
        OnChangeHistoryCIAddChilds = 35,

        /// <summary>
        /// Restaurar el activo desde la línea base.
        /// </summary>
        OnChangeHistoryCIRestore = 36,

        /// <summary>
        /// Restaurar los activos padres desde la línea base.
        /// </summary>
        OnChangeHistoryCIRestoreParents = 37,

        /// <summary>
        /// Restaurar los activos hijos desde la línea base.
        /// </summary>
        OnChangeHistoryCIRestoreChilds = 38,

        /// <summary>
        /// Agregar los artículos padres a la línea base.
        /// </summary>
        OnChangeHistoryArticleAddParents = 39,

        /// <summary>
        /// Agregar los artículos hijos a la línea base.
        /// </summary>
        OnChangeHistoryArticleAddChilds = 40,

        /// <summary>
        /// Restaurar los artículos padres desde la línea base.
        /// </summary>
        OnChangeHistoryArticleRestoreParents = 41,

        /// <summary>
        /// Restaurar los artículos hijos desde la línea base.
        /// </summary>
        OnChangeHistoryArticleRestoreChilds = 42,

        /// <summary>
        /// Enviar un correo.
        /// </summary>
        SendMail = 43,

        /// <summary>
        /// Ejecutar código compilado sobre el registro.
        /// </summary>
        ExecuteCode = 44,

        /// <summary>
        /// Crear una alarma.
        /// </summary>
        CreateAlarm = 45
    }
}
