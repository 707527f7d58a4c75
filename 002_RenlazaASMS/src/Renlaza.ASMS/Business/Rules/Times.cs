namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Tiempos acordados (SLA, OLA, UC) de los modelos y sus relojes en cada item. Un tiempo se mide desde que el
    /// item llega a su estado inicial hasta que llega a su estado final; el reloj sólo corre en los estados marcados
    /// con Timer y en las horas laborales del calendario del acuerdo (todo el tiempo si no hay calendario).
    /// Las metas y los tiempos se expresan en minutos; el progreso es el porcentaje consumido de la meta.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.ITimes" />
    public class Times : ITimes
    {
        /// <summary>
        /// Estado del reloj de un tiempo: detenido.
        /// </summary>
        private const int Stopped = 0;

        /// <summary>
        /// Estado del reloj de un tiempo: corriendo.
        /// </summary>
        private const int Running = 1;

        #region Attributes

        private readonly BaseContext context;
        private readonly Lazy<TimeDAO> lazyModuleTime;
        private readonly Lazy<TimeStatusDAO> lazyModuleTimeStatus;
        private readonly Lazy<TimeSlaOpenedDAO> lazyModuleSlaOpened;
        private readonly Lazy<TimeSlaClosedDAO> lazyModuleSlaClosed;
        private readonly Lazy<TimeOpenedDataDAO> lazyModuleOpenedData;
        private readonly Lazy<TimeClosedDataDAO> lazyModuleClosedData;
        private readonly Lazy<ICalendar> lazyModuleCalendar;

        private TimeDAO moduleTime
        {
            get { return lazyModuleTime.Value; }
        }

        private TimeStatusDAO moduleTimeStatus
        {
            get { return lazyModuleTimeStatus.Value; }
        }

        private TimeSlaOpenedDAO moduleSlaOpened
        {
            get { return lazyModuleSlaOpened.Value; }
        }

        private TimeSlaClosedDAO moduleSlaClosed
        {
            get { return lazyModuleSlaClosed.Value; }
        }

        private TimeOpenedDataDAO moduleOpenedData
        {
            get { return lazyModuleOpenedData.Value; }
        }

        private TimeClosedDataDAO moduleClosedData
        {
            get { return lazyModuleClosedData.Value; }
        }

        private ICalendar moduleCalendar
        {
            get { return lazyModuleCalendar.Value; }
        }

        #endregion

        /// <summary>
        /// Se produce cuando <see cref="Process"/> hace avanzar los relojes de los items.
        /// </summary>
        public event TimesEventHandler TimesChanged;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Times"/> class.
        /// </summary>
        public Times(
            BaseContext _context,
            Lazy<TimeDAO> _lazyModuleTime,
            Lazy<TimeStatusDAO> _lazyModuleTimeStatus,
            Lazy<TimeSlaOpenedDAO> _lazyModuleSlaOpened,
            Lazy<TimeSlaClosedDAO> _lazyModuleSlaClosed,
            Lazy<TimeOpenedDataDAO> _lazyModuleOpenedData,
            Lazy<TimeClosedDataDAO> _lazyModuleClosedData,
            Lazy<ICalendar> _lazyModuleCalendar)
        {
            context = _context;
            lazyModuleTime = _lazyModuleTime;
            lazyModuleTimeStatus = _lazyModuleTimeStatus;
            lazyModuleSlaOpened = _lazyModuleSlaOpened;
            lazyModuleSlaClosed = _lazyModuleSlaClosed;
            lazyModuleOpenedData = _lazyModuleOpenedData;
            lazyModuleClosedData = _lazyModuleClosedData;
            lazyModuleCalendar = _lazyModuleCalendar;
        }

        #endregion

        #region Times of the models

        /// <summary>
        /// Agrega un tiempo a un modelo, con su configuración por estado y su meta en los acuerdos de su tipo.
        /// </summary>
        /// <param name="item">Tiempo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(TimeInfo item)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    AddInternal(item);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        private void AddInternal(TimeInfo item)
        {
            moduleTime.Add(item);
            moduleTimeStatus.AddbyTime(item.Id, item.ModelId);
            if (item.ContractType.HasValue)
            {
                moduleSlaOpened.AddbyTime(item.Id, item.Target, item.Compliance, item.Priority, item.ContractType.Value);
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(TimeInfo item)
        {
            moduleTime.Update(item);
        }

        /// <summary>
        /// Elimina un tiempo con su configuración, sus metas y sus relojes abiertos.
        /// </summary>
        /// <param name="id">Id del tiempo</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Delete(int id)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    DeleteInternal(id);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        private void DeleteInternal(int id)
        {
            moduleTimeStatus.DeletebyTime(id);
            moduleSlaOpened.DeletebyTime(id);
            moduleSlaClosed.DeletebyTime(id);
            moduleOpenedData.DeletebyTime(id);
            moduleTime.Delete(id);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public TimeInfo GetObject(int id)
        {
            return moduleTime.GetObject(id);
        }

        /// <summary>
        /// Indica si el reloj de un tiempo corre en un estado.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateStatus(TimeStatusInfo item)
        {
            moduleTimeStatus.Update(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeInfo> ListbyModel(int modelId)
        {
            return moduleTime.ListbyModel(modelId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeInfo> ListbyType(RenlazaType type)
        {
            return moduleTime.ListbyType(type);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeStatusInfo> ListStatusbyTime(int itemId)
        {
            return moduleTimeStatus.ListbyTime(itemId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeStatusInfo> ListStatusbyStatus(int statusId)
        {
            return moduleTimeStatus.ListbyStatus(statusId);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeStatusInfo> ListStatusbyModel(int modelId)
        {
            return moduleTimeStatus.ListbyModel(modelId);
        }

        /// <summary>
        /// Agrega a un modelo los tiempos integrados de su tipo de item.
        /// </summary>
        public void AddbyModel(RenlazaType type, int modelId)
        {
            foreach (var builtin in context.TimeBuiltins.Where(x => x.Type == type).ToList())
            {
                AddInternal(new TimeInfo { Name = builtin.Name, ModelId = modelId, BuiltinId = builtin.Id, ContractType = builtin.ContractType });
            }
        }

        /// <summary>
        /// Elimina los tiempos de un modelo.
        /// </summary>
        public void DeletebyModel(int modelId)
        {
            foreach (var id in moduleTime.ListSearchIds(x => x.ModelId == modelId))
            {
                DeleteInternal(id);
            }
        }

        /// <summary>
        /// Agrega al modelo importado sus tiempos (los integrados ya existen: se actualizan) y la configuración de
        /// sus estados; cambia el tiempo por defecto del modelo por el nuevo.
        /// </summary>
        /// <param name="item">Modelo importado, con los estados ya importados</param>
        public void ImportModel(ModelInfo item)
        {
            var ids = new Dictionary<int, int>();
            foreach (var time in item.Times)
            {
                int oldId = time.Id;
                time.ModelId = item.Id;
                if (time.BuiltinId.HasValue)
                {
                    time.Id = 0;
                    moduleTime.Update(time);
                }
                else
                {
                    AddInternal(time);
                }
                ids[oldId] = time.Id;
            }

            if (item.TimeId.HasValue && ids.ContainsKey(item.TimeId.Value))
            {
                item.TimeId = ids[item.TimeId.Value];
            }
            foreach (var status in item.TimeStatus.Where(x => ids.ContainsKey(x.TimeId)))
            {
                status.TimeId = ids[status.TimeId];
                moduleTimeStatus.Update(status);
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SearchField> ListSearchField(RenlazaType caseType)
        {
            return moduleTime.ListSearchField(caseType);
        }

        /// <summary>
        /// Lista los tiempos de un modelo como campos de búsqueda del dato indicado (tiempo, progreso, fecha
        /// estimada, fecha real o cumplimiento).
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SearchField> ListSearchField(int modelId, SearchConditionTable type)
        {
            var result = moduleTime.ListSearchField(modelId);
            foreach (var item in result)
            {
                switch (type)
                {
                    case SearchConditionTable.Time:
                        item.Type = FieldType.Numeric;
                        item.Member = "GetTime(" + item.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.Progress:
                        item.Type = FieldType.Numeric;
                        item.Member = "GetProgress(" + item.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.ExpectedDate:
                        item.Type = FieldType.Datetime;
                        item.Member = "GetEstimatedDate(" + item.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.RealDate:
                        item.Type = FieldType.Datetime;
                        item.Member = "GetEndDate(" + item.Id.ToString() + ")";
                        break;
                    case SearchConditionTable.Compliance:
                        item.Type = FieldType.CheckBox;
                        item.Member = "GetComplies(" + item.Id.ToString() + ")";
                        break;
                }
            }
            return result;
        }

        #endregion

        #region Targets of the agreements

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeSlaInfo> ListTargetbySLA(int slaId)
        {
            return moduleSlaOpened.ListbySLA(slaId).Cast<TimeSlaInfo>().ToList();
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeSlaInfo> ListTargetbySLA(int slaId, int modelId, bool closed = false)
        {
            return closed
                ? moduleSlaClosed.ListbySLA(slaId, modelId).Cast<TimeSlaInfo>().ToList()
                : moduleSlaOpened.ListbySLA(slaId, modelId).Cast<TimeSlaInfo>().ToList();
        }

        /// <summary>
        /// Agrega a un acuerdo las metas por defecto de los tiempos de su tipo.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddbySla(int slaId, RenlazaType contractType)
        {
            moduleSlaOpened.AddbySla(slaId, contractType);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeletebySla(int slaId)
        {
            moduleSlaOpened.DeletebySla(slaId);
        }

        #endregion

        #region Clocks of the items

        /// <summary>
        /// Crea los relojes de un item para los tiempos de su modelo (y categoría), con las metas de sus acuerdos
        /// para su prioridad; reemplaza los que tuviera.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddbyItem(int itemId, RenlazaType type, int? slaId, int? olaId, int? ucId, int statusId, int? calendarSlaId, int? calendarOlaId, int? calendarUcId, int modelId, int? categoryId, int? priorityId, DateTime startDate)
        {
            moduleOpenedData.DeletebyItem(itemId, type);
            foreach (var time in moduleTime.ListbyModel(modelId, categoryId))
            {
                var data = new TimeOpenedDataInfo
                {
                    ItemId = itemId,
                    TimeId = time.Id,
                    Type = type,
                    ContractType = time.ContractType,
                    StartStatusId = time.StartStatusId,
                    EndStatusId = time.EndStatusId,
                    Time = 0
                };
                SetAgreement(data, time, slaId, olaId, ucId, calendarSlaId, calendarOlaId, calendarUcId, priorityId);
                SetStatus(data, statusId, startDate);
                moduleOpenedData.Add(data);
            }
        }

        /// <summary>
        /// Lleva los relojes de un item hasta la fecha y les aplica su nuevo estado: arranca los que empiezan en
        /// él, termina los que acaban en él y corre o detiene cada reloj según el estado. Con recalculate vuelve a
        /// tomar los acuerdos, calendarios y la prioridad del item.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdatebyItem(int itemId, RenlazaType type, int? slaId, int? olaId, int? ucId, int statusId, int previuosStatusId, int? calendarSlaId, int? calendarOlaId, int? calendarUcId, int? priorityId, DateTime currentDate, bool recalculate = false)
        {
            foreach (var data in moduleOpenedData.ListbyItem(itemId, type))
            {
                Shot(data, currentDate);
                if (recalculate)
                {
                    SetAgreement(data, moduleTime.GetObject(data.TimeId), slaId, olaId, ucId, calendarSlaId, calendarOlaId, calendarUcId, priorityId);
                }
                SetStatus(data, statusId, currentDate);
                moduleOpenedData.Update(data);
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            moduleOpenedData.DeletebyItem(itemId, type);
        }

        /// <summary>
        /// Pasa los relojes de un item a los tiempos de items cerrados.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Close(int itemId, RenlazaType type)
        {
            foreach (var item in moduleOpenedData.ListbyItem(itemId, type))
            {
                moduleClosedData.Add(new TimeClosedDataInfo(item));
                moduleOpenedData.Delete(item);
            }
        }

        /// <summary>
        /// Devuelve a un item reabierto los relojes que tenía al cerrarse.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void ReOpen(int itemId, int closedItemId, RenlazaType type)
        {
            foreach (var item in moduleClosedData.ListbyItem(closedItemId, type))
            {
                var opened = new TimeOpenedDataInfo(item);
                opened.ItemId = itemId;
                moduleOpenedData.Add(opened);
                moduleClosedData.Delete(item);
            }
        }

        /// <summary>
        /// Lleva hasta ahora los relojes que corren y avisa con <see cref="TimesChanged"/> los que avanzaron.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Process()
        {
            var now = DateTime.Now;
            var changed = new List<TimeDataInfo>();
            foreach (var data in moduleOpenedData.List(x => x.StatusType == Running && x.StartDate != null && x.EndDate == null))
            {
                var time = data.Time;
                Shot(data, now);
                if (data.Time != time)
                {
                    moduleOpenedData.Update(data);
                    changed.Add(data);
                }
            }

            if (changed.Count > 0 && TimesChanged != null)
            {
                TimesChanged(this, new TimesEventArgs { Data = changed });
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeDataInfo> ListData(int itemId, RenlazaType type, bool closed = false)
        {
            return closed
                ? moduleClosedData.ListbyItem(itemId, type).Cast<TimeDataInfo>().ToList()
                : moduleOpenedData.ListbyItem(itemId, type).Cast<TimeDataInfo>().ToList();
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeDataInfo> ListDatabyItem(int itemId, RenlazaType type)
        {
            return moduleOpenedData.ListbyItem(itemId, type).Cast<TimeDataInfo>().ToList();
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<TimeDataInfo> ListDatabyItems(List<int> ids)
        {
            return moduleOpenedData.ListbyItems(ids).Cast<TimeDataInfo>().ToList();
        }

        /// <summary>
        /// Toma del acuerdo del tipo del tiempo (SLA, OLA o UC) el calendario y la meta del reloj: la de la
        /// prioridad del item si el acuerdo la tiene, si no la general. Un tiempo sin tipo de acuerdo usa sus
        /// propias metas y el calendario del SLA; uno cuyo acuerdo falta no tiene meta.
        /// </summary>
        private void SetAgreement(TimeDataInfo data, TimeInfo time, int? slaId, int? olaId, int? ucId, int? calendarSlaId, int? calendarOlaId, int? calendarUcId, int? priorityId)
        {
            int? agreementId = slaId;
            data.CalendarId = calendarSlaId;
            if (time.ContractType == RenlazaType.OLA)
            {
                agreementId = olaId;
                data.CalendarId = calendarOlaId;
            }
            else if (time.ContractType == RenlazaType.UC)
            {
                agreementId = ucId;
                data.CalendarId = calendarUcId;
            }

            TimeSlaInfo target = null;
            if (!time.ContractType.HasValue)
            {
                target = new TimeSlaInfo { Target = time.Target, Priority = time.Priority };
            }
            else if (agreementId.HasValue)
            {
                target = moduleSlaOpened.List(x => x.SlaId == agreementId && x.TimeId == time.Id).FirstOrDefault();
            }

            data.EstimatedTime = null;
            if (target != null)
            {
                var byPriority = target.Priorities.Find(x => x.PriorityId == priorityId);
                data.EstimatedTime = byPriority != null && byPriority.Target.HasValue ? byPriority.Target : target.Target;
            }
            SetProgress(data);
        }

        /// <summary>
        /// Aplica al reloj el estado del item.
        /// </summary>
        private void SetStatus(TimeDataInfo data, int statusId, DateTime date)
        {
            if (!data.StartDate.HasValue && statusId == data.StartStatusId)
            {
                data.StartDate = date;
                data.Time = 0;
            }
            else if (data.StartDate.HasValue && !data.EndDate.HasValue && statusId == data.EndStatusId)
            {
                data.EndDate = date;
                data.EndTime = data.Time;
                data.Complies = data.EstimatedTime.HasValue ? data.Time <= data.EstimatedTime : (bool?)null;
            }

            bool running = data.StartDate.HasValue && !data.EndDate.HasValue && moduleTimeStatus.GetTimer(statusId, data.TimeId);
            data.StatusType = running ? Running : Stopped;
            data.LastShot = date;
            SetProgress(data);
            if (running && data.EstimatedTime.HasValue)
            {
                var remaining = TimeSpan.FromMinutes(Math.Max(0, data.EstimatedTime.Value - data.Time.GetValueOrDefault()));
                data.EstimatedDate = data.CalendarId.HasValue
                    ? moduleCalendar.FinalDateInternal(data.CalendarId.Value, remaining, date)
                    : date + remaining;
            }
        }

        /// <summary>
        /// Suma al reloj, si corre, el tiempo laboral transcurrido desde la última toma.
        /// </summary>
        private void Shot(TimeDataInfo data, DateTime now)
        {
            if (data.StatusType == Running && data.LastShot.HasValue && now > data.LastShot.Value)
            {
                var elapsed = data.CalendarId.HasValue
                    ? moduleCalendar.TotalTime(data.CalendarId.Value, data.LastShot.Value, now)
                    : now - data.LastShot.Value;
                data.Time = data.Time.GetValueOrDefault() + elapsed.TotalMinutes;
                data.LastShot = now;
                SetProgress(data);
            }
        }

        /// <summary>
        /// Progreso: porcentaje de la meta consumido por el reloj.
        /// </summary>
        private static void SetProgress(TimeDataInfo data)
        {
            data.Progress = data.EstimatedTime > 0 ? data.Time.GetValueOrDefault() * 100 / data.EstimatedTime.Value : (double?)null;
        }

        #endregion
    }
}
