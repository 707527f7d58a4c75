namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Estados de las encuestas.
    /// </summary>
    public enum SurveyStatusCode
    {
        /// <summary>
        /// Activa.
        /// </summary>
        Active = 1,

        /// <summary>
        /// Inactiva.
        /// </summary>
        Inactive = 2
    }
}
