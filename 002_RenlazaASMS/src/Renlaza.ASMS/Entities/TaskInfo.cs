using System;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class TaskInfo
    {
        public TaskInfo()
        {
        }

        private DateTime endDate;
        private DateTime startDate;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? Duration { get; set; }
        public int? Offset { get; set; }
        public int? ModelId { get; set; }
        /// <summary>
        /// Indica la plantilla de la tarea cuando el elemento es un servicio
        /// </summary>
        public int? TaskModelId { get; set; }
        public int? ProfileId { get; set; }
        /// <summary>
        /// Campo que denota la fecha final del trigger
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                // Without a set end date, it is derived only when Offset and Duration both exist:
                // Offset 60 and Duration 30 give today 01:35.
                if (endDate != default(DateTime) || !this.Offset.HasValue || !this.Duration.HasValue)
                    return endDate;
                var startTime = DateTime.Today;
                startTime = startTime.AddMinutes(this.Offset.Value + 5);
                return startTime.AddMinutes(this.Duration.Value);
            }
            set { endDate = value; }
        }
        /// <summary>
        /// Campo que determinn la fecha inicial del trigger
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                // The derived start is local midnight today plus Offset plus five minutes (Offset
                // 60 gives 01:05). It is recomputed on every read, and assigning default(DateTime)
                // restores it.
                if (startDate != default(DateTime) || !this.Offset.HasValue)
                    return startDate;
                var startTime = DateTime.Today;
                return startTime.AddMinutes(this.Offset.Value + 5);
            }
            set { startDate = value; }
        }
    }
}
