namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipos de datos de los campos (atributos) de los flujos.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// Texto corto.
        /// </summary>
        ShortText = 1,

        /// <summary>
        /// Texto largo.
        /// </summary>
        LongText = 2,

        /// <summary>
        /// Número entero.
        /// </summary>
        Numeric = 3,

        /// <summary>
        /// Número decimal.
        /// </summary>
        Decimal = 4,

        /// <summary>
        /// Moneda.
        /// </summary>
        Currency = 5,

        /// <summary>
        /// Fecha.
        /// </summary>
        Date = 6,

        /// <summary>
        /// Fecha y hora.
        /// </summary>
        Datetime = 7,

        /// <summary>
        /// Fecha y hora (mismo valor que <see cref="Datetime"/>).
        /// </summary>
        DateTime = 7,

        /// <summary>
        /// Hora.
        /// </summary>
        Time = 8,

        /// <summary>
        /// Casilla de verificación.
        /// </summary>
        CheckBox = 9,

        /// <summary>
        /// Valor verdadero o falso.
        /// </summary>
        Boolean = 10,

        /// <summary>
        /// Lista de valores.
        /// </summary>
        List = 11,

        /// <summary>
        /// Lista de valores dependiente.
        /// </summary>
        List2 = 12,

        /// <summary>
        /// Lista recursiva (árbol de valores).
        /// </summary>
        Recursive = 13,

        /// <summary>
        /// Lista de un catálogo.
        /// </summary>
        CatalogList = 14,

        /// <summary>
        /// Árbol de un catálogo.
        /// </summary>
        CatalogTree = 15,

        /// <summary>
        /// Lista desplegable.
        /// </summary>
        DropdownList = 16,

        /// <summary>
        /// Lista desplegable con filtro.
        /// </summary>
        DropdownListFilter = 17,

        /// <summary>
        /// Múltiples valores.
        /// </summary>
        MultiValue = 18,

        /// <summary>
        /// Archivo adjunto.
        /// </summary>
        File = 19,

        /// <summary>
        /// Enlace.
        /// </summary>
        Link = 20,

        /// <summary>
        /// Posición geográfica.
        /// </summary>
        Position = 21,

        /// <summary>
        /// Fecha con zona horaria.
        /// </summary>
        TimeZone = 22,

        /// <summary>
        /// Fecha de un correo electrónico.
        /// </summary>
        EmailDate = 23,

        /// <summary>
        /// Fecha y hora sin zona horaria.
        /// </summary>
        DateTimeNoTimeZone = 24,

        /// <summary>
        /// Fecha y hora que incluye el día actual.
        /// </summary>
        DateTimeIncludeToday = 25,

        /// <summary>
        /// Decimal auxiliar (valores calculados de las métricas).
        /// </summary>
        DecimalHelper = 26
    }
}
