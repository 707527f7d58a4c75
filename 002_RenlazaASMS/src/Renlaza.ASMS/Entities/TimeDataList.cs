using System;
using System.Collections.Generic;
using System.Web;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Tiempos.
    /// </summary>
    [Serializable]
    public class TimeDataList
    {
        /// <summary>
        /// Tiempos
        /// </summary>
        public List<TimeDataInfo> Times { get; set; }

        /// <summary>
        /// Tiempo Tiempo total.
        /// </summary>
        public short Time { get; set; }

        /// <summary>
        /// Progreso en Tiempo, actividad que el sistema no calca y se maneja por el cliente desde la Aplicación.
        /// </summary>
        public short TimeProgress { get; set; }

        /// <summary>
        /// Fecha estimada de cumplimiento en Tiempo.
        /// </summary>
        public DateTime TimeEstimatedDate { get; set; }

        /// <summary>
        /// Fecha de cumplimiento en Tiempo
        /// </summary>
        public DateTime TimeEndDate { get; set; }

        /// <summary>
        /// Flag de cumplimiento en Tiempo.
        /// </summary>
        public int TimeComplies { get; set; }

        /// <summary>
        /// Constructor por defecto.
        /// </summary>
        public TimeDataList()
        { }

        /// <summary>
        /// Constructor alterno, que agrega un parametro.
        /// </summary>
        /// <param name="list">Tiempos</param>
        public TimeDataList(List<TimeDataInfo> list)
        {
            // The caller's list is kept by reference, not copied, so later changes to it show
            // here.
            Times = list;
        }

        /// <summary>
        /// Retorna un tiempo
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        private TimeDataInfo GetItem(int timeId)
        {
            // Returns null both when Times is null and when no entry matches.
            TimeDataInfo result = null;
            if (Times != null)
            {
                // Find returns the first match, so if a TimeId appears twice, only the earlier
                // entry is ever read.
                result = Times.Find(x => x.TimeId == timeId);
            }
            return result;
        }

        /// <summary>
        /// Retorna un tiempo.
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public int? GetTime(int timeId)
        {
            int? result = null;
            TimeDataInfo item = GetItem(timeId);
            if (item != null)
            {
                // Null comes back both for a missing entry and for an entry without a value, so
                // callers cannot tell these apart.
                result = item.Time.HasValue?(int)item.Time.GetValueOrDefault():(int?)null;
            }
            return result;
        }

        /// <summary>
        /// Retorna el progreso.
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public int? GetProgress(int timeId)
        {
            int? result = null;
            TimeDataInfo item = GetItem(timeId);
            if (item != null)
            {
                // Same rule as GetTime: a missing entry and an empty Progress both give null.
                result = item.Progress.HasValue ? (int)item.Progress.GetValueOrDefault() : (int?)null;
                
            }
            return result;
        }

        /// <summary>
        /// Retorna el cumplimiento
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public bool? GetComplies(int timeId)
        {
            bool? result = null;

            TimeDataInfo item = GetItem(timeId);
            if (item != null)
            {
                // A missing entry gives null rather than false.
                result = item.Complies;
            }
            return result;
        }

        /// <summary>
        /// Retorna la FechaEstimada
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public DateTime? GetEstimatedDate(int timeId)
        {
            DateTime? result = null;

            TimeDataInfo item = GetItem(timeId);
            if (item != null)
            {
                // A missing entry gives null, never DateTime.MinValue.
                result = item.EstimatedDate;
            }
            return result;
        }

        /// <summary>
        /// Retorna FechaTerminado
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public DateTime? GetEndDate(int timeId)
        {
            DateTime? result = null;

            TimeDataInfo item = GetItem(timeId);
            if (item != null)
            {
                // A missing entry gives null, never DateTime.MinValue.
                result = item.EndDate;
            }
            return result;
        }
    }
}
