namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Per-task settings for a status: whether the task blocks and whether it depends on the
    /// previous task.
    /// </summary>
    public class TaskStatusInfo
    {
        public TaskStatusInfo()
        {

        }
        /// <summary>
        /// Identificador del estado
        /// </summary>
        public int StatusId { get; set; }
        /// <summary>
        /// Nombre del estado
        /// </summary>
        public string StatusName { get; set; }
        /// <summary>
        /// Identificador de la Tarea
        /// </summary>
        public int TaskId { get; set; }
        /// <summary>
        /// Nombre de la Tarea
        /// </summary>
        public string TaskName { get; set; }
        /// <summary>
        /// Indica si se bloquea
        /// </summary>
        public bool Block { get; set; }
        /// <summary>
        /// Indica si depende de la tarea anterior
        /// </summary>
        public bool Depend { get; set; }

        /// <summary>
        /// Campo que contiene el color del estado en formato Aarrggbb
        /// Ex. FF0000FF = Color Azul.
        /// </summary>
        public string StringStatusColor
        {
            // Has no getter. The color can only be read back through StatusColor.
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        /// <summary>
        /// Campo que contiene el color del estado
        /// </summary>
        public System.Drawing.Color StatusColor { get; set; }
    }
}
