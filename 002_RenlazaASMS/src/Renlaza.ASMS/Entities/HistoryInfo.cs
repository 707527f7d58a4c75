using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de la llamada a  una nota.
    /// </summary>
    public class HistoryInfo
    {
        #region Construcctores
        /// <summary>
        /// Constructor de la llamada de nota.
        /// </summary>
        public HistoryInfo()
        {
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Identificador de la Nota
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del usuario que genero la nota.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Tipo de la Nota.
        /// </summary>
        public NoteType Type { get; set; }

        /// <summary>
        /// Fecha de la creación.
        /// </summary>
        public DateTime? Date { get; set; }

        private string description;
        /// <summary>
        /// Descripción de la Nota.
        /// </summary>
        public string Description
        {
            get
            {
                if (Type == NoteType.Note || Type == NoteType.Baseline)
                {
                    return description;
                }
                else
                {
                    return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(Details);
                }
            }
            set
            {
                description = value;
                if (value != null && Type != NoteType.Note && Type != NoteType.Baseline)
                {
                    try
                    {
                        Details = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<HistoryDetailInfo>>(value);
                    }
                    catch(System.Exception) { }
                    
                }
            }
        }

        /// <summary>
        /// Identificador del elemento que se le agrego la nota.
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Revision del elemento.
        /// </summary>
        public int? ItemRev { get; set; }

        /// <summary>
        /// Tipo de elemento que se le agrego la nota.
        /// </summary>
        public RenlazaType ItemType { get; set; }

        /// <summary>
        /// Indica si la nota es visible.
        /// </summary>
        public bool Visible { get; set; }

        private string actionName;
        /// <summary>
        /// Descripción del tipo de la nota.
        /// </summary>
        public string ActionName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(actionName))
                {
                    actionName = Type.ToString();
                }
                return actionName;
            }
            set
            {
                actionName = value;
            }
        }

        /// <summary>
        /// Nombre del usuario que genero la nota.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the description no HTML.
        /// </summary>
        /// <value>The description no HTML.</value>
        public string DescriptionNoHtml { get; set; }

        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>The details.</value>
        public List<HistoryDetailInfo> Details { get; set; }
        #endregion
    }
}
