namespace Renlaza.Common.Util
{
    /// <summary>
    /// Contexto (tipo de objeto) sobre el que se evalua una regla
    /// </summary>
    public enum RuleContext
    {
        /// <summary>
        /// Caso (ItemInfo)
        /// </summary>
        ItemInfo = 1,
        /// <summary>
        /// Articulo (ArticleInfo)
        /// </summary>
        ArticleInfo = 2,
        /// <summary>
        /// Elemento de configuracion (CIInfo)
        /// </summary>
        CIInfo = 3,
        /// <summary>
        /// Servicio (ServiceInfo)
        /// </summary>
        ServiceInfo = 4,
        /// <summary>
        /// Evento (EventInfo)
        /// </summary>
        EventInfo = 5,
        /// <summary>
        /// Atributos de reglas asignados a un area
        /// </summary>
        RulesAttributesAssignedToArea = 6,
        /// <summary>
        /// Atributos de reglas asignados a una persona
        /// </summary>
        RuleAttributesAssignedToPerson = 7
    }
}
