/*
 * Declares the contract for time tracking against items. It covers time definitions, their status
 * rules, and SLA targets. Per-item timing data is added, updated, closed, reopened and deleted
 * with the item's ids. Changes are announced through the TimesChanged event, whose handler
 * delegate is declared at the bottom.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    public interface ITimes
    {
        void Add(TimeInfo item);
        void Update(TimeInfo item);
        void Delete(int id);
        TimeInfo GetObject(int id);
        void UpdateStatus(TimeStatusInfo item);

        List<TimeInfo> ListbyModel(int modelId);
        List<TimeInfo> ListbyType(RenlazaType type);

        /// <summary>
        /// closed is optional and defaults to false; ListTargetbySLA with a model id has the same
        /// default.
        /// </summary>
        List<TimeDataInfo> ListData(int itemId, RenlazaType type, bool closed = false);

        List<TimeStatusInfo> ListStatusbyTime(int itemId);
        List<TimeStatusInfo> ListStatusbyStatus(int statusId);

        List<TimeSlaInfo> ListTargetbySLA(int slaId);
        List<TimeSlaInfo> ListTargetbySLA(int slaId, int modelId, bool closed = false);

        List<SearchField> ListSearchField(RenlazaType caseType);
        /// <summary>
        /// The second ListSearchField overload selects by model id and a SearchConditionTable value
        /// instead of a case type.
        /// </summary>
        List<SearchField> ListSearchField(int modelId, SearchConditionTable type);
        void AddbyModel(RenlazaType type, int modelId);
        void DeletebyModel(int modelId);
        /// <summary>
        /// The SLA, OLA and UC ids, their calendars, and the category and priority are nullable so
        /// an item may lack any of them. statusId, modelId and startDate are required.
        /// </summary>
        void AddbyItem(int itemId, RenlazaType type, int? slaId, int? olaId, int? ucId, int statusId, int? calendarSlaId, int? calendarOlaId, int? calendarUcId, int modelId, int? categoryId, int? priorityId, DateTime startDate);
        /// <summary>
        /// Takes previuosStatusId in addition to statusId so both the old and new status reach the
        /// update. recalculate is optional and defaults to false.
        /// </summary>
        void UpdatebyItem(int itemId, RenlazaType type, int? slaId, int? olaId, int? ucId, int statusId, int previuosStatusId, int? calendarSlaId, int? calendarOlaId, int? calendarUcId, int? priorityId, DateTime currentDate, bool recalculate = false);
        void DeletebyItem(int itemId, RenlazaType type);
        void AddbySla(int slaId, RenlazaType contractType);
        void DeletebySla(int slaId);
        void Close(int itemId, RenlazaType type);
        /// <summary>
        /// ReOpen takes closedItemId alongside the item id.
        /// </summary>
        void ReOpen(int itemId, int closedItemId, RenlazaType type);
        /// <summary>
        /// Process takes no arguments and returns nothing.
        /// </summary>
        void Process();
        List<TimeDataInfo> ListDatabyItem(int itemId, RenlazaType type);
        List<TimeDataInfo> ListDatabyItems(List<int> ids);
        void ImportModel(ModelInfo item);
        List<TimeStatusInfo> ListStatusbyModel(int modelId);
        /// <summary>
        /// Subscribers receive a TimesEventArgs through the delegate declared below.
        /// </summary>
        event TimesEventHandler TimesChanged;
    }

    /// <summary>
    /// Follows the standard sender-plus-arguments event handler shape.
    /// </summary>
    public delegate void TimesEventHandler(object sender, TimesEventArgs e);
}
