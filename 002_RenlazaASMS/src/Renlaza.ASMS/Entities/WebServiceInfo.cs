using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que define una URL o un
    /// </summary>
    public class WebServiceInfo
    {
        /// <summary>
        /// Identificado de la url
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Url donde esta alojado el servicio
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// tipo de url que se agrego
        /// </summary>
        public RenlazaType Type { get; set; }
        /// <summary>
        /// identificador de la informacion de Url 
        /// </summary>
        public int ItemId { get; set; }
        /// <summary>
        /// valor de la url
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Usuario de acceso a la url 
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Password de acceso a la url 
        /// </summary>
        public string Paswword { get; set; }
    }
}
