/*
 * Private helpers of the item business rules that fill in, renumber and relink work items through
 * the data modules and the shared context. SetDefaults walks a fixed chain from service to
 * category, model, status, group, responsible, priority, company, agreements and calendars, and
 * each step reads fields that earlier steps may have filled, so the order matters. GetResponsible
 * picks a specialist by the balancing mode stored in settings; in dynamic mode UpdateLoad writes
 * round-robin marks back. GetId consumes a per-project, per-type counter and formats it with a
 * configurable template, and ChangeType calls it again when an item changes type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Exceptions;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Entities;
using Tuple = System.Tuple;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.QUAMELIO.Business.Rules
{
    public partial class Items : IItems
    {
        /// <summary>
        /// Moves every CI relation of the closed item onto the item with itemId. Each relation is
        /// copied into an opened relation, and the closed row is deleted only when the add
        /// succeeds.
        /// </summary>
        private void ReOpenRelatedCIs(int itemId, int closedItemId)
        {
            List<CIItemClosedInfo> ciClosed = moduleCIClosed.ListbyParent(closedItemId);
            bool insert = false;
            foreach (CIItemClosedInfo ci in ciClosed)
            {
                CIItemOpenedInfo relation = new CIItemOpenedInfo(ci);
                relation.ParentId = itemId;

                try
                {
                    moduleCIOpened.Add(relation);
                    insert = true;
                }
                catch (Exception)
                {
                    context.Entry(relation).State = System.Data.Entity.EntityState.Detached;
                    insert = false;
                }

                if (insert)
                {
                    moduleCIClosed.Delete(ci);
                }
            }
        }

        /// <summary>
        /// Does the same as ReOpenRelatedCIs for event relations. Here the closed item sits on the
        /// child side, so ChildId is re-pointed instead of ParentId.
        /// </summary>
        private void ReOpenRelatedEvents(int itemId, int closedItemId)
        {
            List<EventItemClosedInfo> evClosed = moduleEventClosed.ListbyChild(closedItemId);
            bool insert = false;
            foreach (EventItemClosedInfo e in evClosed)
            {
                EventItemOpenedInfo relation = new EventItemOpenedInfo(e);
                relation.ChildId = itemId;

                try
                {
                    moduleEventOpened.Add(relation);
                    insert = true;
                }
                catch (Exception)
                {
                    context.Entry(relation).State = System.Data.Entity.EntityState.Detached;
                    insert = false;
                }

                if (insert)
                {
                    moduleEventClosed.Delete(e);
                }
            }
        }

        /// <summary>
        /// Returns null when the item has no project. Otherwise it advances the counter for the
        /// item's project and type and formats the new value. The counter is saved before the
        /// template is read, so the number is used up even if formatting fails later.
        /// </summary>
        private string GetId(ItemInfo itemp)
        {
            string result = null;
            if (itemp.ProjectId.HasValue)
            {
                ItemIdsInfo itemIds = moduleIds.GetObject(itemp.ProjectId.Value, itemp.Type);

                if (itemIds != null && itemp.ProjectId != null)
                {
                    // A stored counter with a null value restarts at 1. Otherwise it goes up by
                    // one, for example from 41 to 42.
                    itemIds.ItemId = itemIds.ItemId == null ? 1 : itemIds.ItemId + 1;
                    moduleIds.Update(itemIds);
                }
                else
                {
                    itemIds = new ItemIdsInfo { ProjectId = itemp.ProjectId.Value, Type = itemp.Type, ItemId = 1 };
                    moduleIds.Add(itemIds);
                }

                string idTemplate = this.moduleSetting.GetValue<string>("IdTemplate", ApplicationCode.QUAMELIO, itemp.ProjectId, itemp.Type);
                if (!string.IsNullOrWhiteSpace(idTemplate))
                {
                    // Matches padded placeholders such as {{IdbyProject4}}. The digits become the
                    // width of a "D" format, so counter 7 renders as "0007".
                    MatchCollection matches = Regex.Matches(idTemplate, @"{{IdbyProject(?<value>\d+)}}");

                    result = idTemplate;
                    foreach (Match match in matches)
                    {
                        string value = match.Groups["value"].Value;
                        result = result.Replace(match.Value, itemIds.ItemId.Value.ToString("D" + value));
                    }

                    // After the padded placeholders are replaced, the bare placeholder gets the
                    // unpadded counter. The text is then passed with the item to
                    // Generic.ReplaceText.
                    result = result.Replace("{{IdbyProject}}", itemIds.ItemId.Value.ToString());
                    result = Generic.ReplaceText(itemp, result);
                }
                else
                {
                    result = itemIds.ItemId.Value.ToString();
                }

            }

            return result;
        }

        /// <summary>
        /// Looks up the impact/urgency matrix cell for the project and type. It returns null when
        /// no cell exists, so the item's priority stays unset.
        /// </summary>
        private int? GetPriority(int impactId, int urgencyId, int projectId, RenlazaType type)
        {
            int? result = null;
            MatrixInfo matrix = moduleMatrix.GetObject(impactId, urgencyId, projectId, type);
            if (matrix != null)
            {
                result = matrix.PriorityId;
            }
            return result;
        }

        /// <summary>
        /// Picks the user with the lowest load. A user with no load entry, or with a null Load,
        /// counts as 0. Because the test is strict &lt;, ties go to the earliest user in the list.
        /// An empty user list yields null.
        /// </summary>
        private int? GetResponsible(List<UserInfo> users, List<ItemLoadInfo> loads)
        {
            int? result = null;
            int load = 0;
            int lowLoad = int.MaxValue;
            ItemLoadInfo userLoad = null;
            foreach (UserInfo user in users)
            {
                userLoad = loads.Find(x => x.UserId == user.Id);
                load = ((userLoad != null) && userLoad.Load != null) ? userLoad.Load.Value : 0;

                if (load < lowLoad)
                {
                    lowLoad = load;
                    result = user.Id;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the assignment mode to decide how loads are read. A null mode, or any value not
        /// listed, falls to the default case, which uses the group's own UserId.
        /// </summary>
        private int? GetResponsible(int groupId, int projectId, RenlazaType type, BalanceType? assigType)
        {
            int? result = null;

            List<UserInfo> users = new List<UserInfo>();
            List<ItemLoadInfo> loads = new List<ItemLoadInfo>();

            switch (assigType)
            {
                case BalanceType.Count:
                    users = moduleUsers.ListAvailableSpecialistbyGroup(groupId, projectId);
                    loads = this.moduleLoad.ListCaseCount(groupId, projectId, type);
                    result = GetResponsible(users, loads);
                    break;

                case BalanceType.Load:
                    users = moduleUsers.ListAvailableSpecialistbyGroup(groupId, projectId);
                    // Load mode passes a per-type number from GetBuiltinTime to ListCaseLoad.
                    loads = moduleLoad.ListCaseLoad(groupId, projectId, type, GetBuiltinTime(type));
                    result = GetResponsible(users, loads);
                    break;

                case BalanceType.Dynamic:
                    users = moduleUsers.ListAvailableSpecialistbyGroup(groupId, projectId);
                    loads = moduleLoad.List(groupId, projectId, type);
                    result = GetResponsible(users, loads);
                    // Only dynamic mode records the choice, so the next call skips users already
                    // marked.
                    UpdateLoad(groupId, projectId, type, result, loads, users);
                    break;

                default:
                    GroupInfo group = moduleGroup.GetObject(groupId);
                    if (group != null)
                    {
                        result = group.UserId;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Marks the chosen user with Load 1 so later picks prefer users still at 0. When this pick
        /// would leave every user marked, all load rows are deleted so the next round starts fresh.
        /// Example: 3 users, 2 already at 1, third chosen: 3 == 2 + 1, so the loads are cleared.
        /// </summary>
        private void UpdateLoad(int? groupId, int projectId, RenlazaType type, int? userId, List<ItemLoadInfo> loads, List<UserInfo> users)
        {
            if (userId.HasValue)
            {
                // The + 1 counts the user just chosen, who is still unmarked at this point.
                if (users.Count == loads.Where(x => x.Load == 1).Count() + 1)
                {
                    //Clean loads
                    moduleLoad.Delete(loads);
                    return;
                }
                var load = loads.Find(x => x.UserId == userId.Value);
                if (load != null)
                {
                    load.Load = 1;
                    moduleLoad.Update(load);
                    return;
                }

                // The chosen user has no load row yet, so one is created already marked.
                load = new ItemLoadInfo { GroupId = groupId, ProjectId = projectId, Type = type, UserId = userId, Load = 1 };
                moduleLoad.Add(load);
            }


        }

        /// <summary>
        /// Reads the CaseAssignment setting as an integer and casts it to BalanceType. A missing
        /// setting becomes a null mode and takes the group-owner path.
        /// </summary>
        private int? GetResponsible(int groupId, int projectId, RenlazaType type)
        {
            int? assigType = moduleSetting.GetValue<int?>("CaseAssignment", ApplicationCode.QUAMELIO, projectId, type);
            BalanceType? assigTypeEnum = (assigType == null) ? null : (BalanceType?)assigType;
            return GetResponsible(groupId, projectId, type, assigTypeEnum);
        }

        /// <summary>
        /// Returns the per-type number used by load balancing. Change and every type not listed get
        /// 2.
        /// </summary>
        private int GetBuiltinTime(RenlazaType type)
        {
            int result = 2;
            switch (type)
            {
                case RenlazaType.Change:
                    result = 2;
                    break;
                case RenlazaType.Problem:
                    result = 4;
                    break;
                case RenlazaType.ServiceOrder:
                    result = 6;
                    break;
                case RenlazaType.Task:
                    result = 9;
                    break;
                case RenlazaType.Purchase:
                    result = 14;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the first company the search finds for the customer in the project, using an
        /// empty filter. There is no customer or match, so null is returned.
        /// </summary>
        private int? GetCompany(int projectId, int? customerId)
        {
            int? result = null;

            if (customerId != null)
            {
                string compFilter = string.Empty;
                List<CompanyInfo> infoCompanies = moduleCompanies.SearchCompanybyClient(compFilter, customerId.Value, projectId);
                if (infoCompanies.Count > 0)
                {
                    result = infoCompanies.FirstOrDefault().Id;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the first non-null id is looked up, in the order customer, company, CI. If a
        /// customer is given but has no SLA relation, company and CI are not tried and the result
        /// is null.
        /// </summary>
        private int? GetSla(int serviceId, int? customerId, int? companyId, int? ciId)
        {
            int? result = null;
            SlaRelationInfo sla = null;

            if (customerId != null)
            {
                sla = moduleSla.GetbyServiceandItem(serviceId, customerId.Value, RenlazaType.Client);
            }
            else if (companyId != null)
            {
                sla = moduleSla.GetbyServiceandItem(serviceId, companyId.Value, RenlazaType.Company);
            }
            else if (ciId != null)
            {
                sla = moduleSla.GetbyServiceandItem(serviceId, ciId.Value, RenlazaType.ConfigurationItem);
            }

            if (sla != null)
            {
                result = sla.SlaId;
            }

            return result;
        }

        /// <summary>
        /// Returns the SLA id related to the service and provider area, or null.
        /// </summary>
        private int? GetUc(int serviceId, int providerId)
        {
            int? result = null;
            SlaRelationInfo sla = moduleSla.GetbyServiceandItem(serviceId, providerId, RenlazaType.ProviderArea);

            if (sla != null)
            {
                result = sla.SlaId;
            }
            return result;
        }

        /// <summary>
        /// Returns the SLA id related to the service and area, or null.
        /// </summary>
        private int? GetOla(int serviceId, int areaId)
        {
            int? result = null;
            SlaRelationInfo sla = moduleSla.GetbyServiceandItem(serviceId, areaId, RenlazaType.Area);

            if (sla != null)
            {
                result = sla.SlaId;
            }
            return result;
        }

        /// <summary>
        /// Takes the first initial status the module lists for the model. A model with no initial
        /// status yields null.
        /// </summary>
        private int? GetStatus(int modelId, RenlazaType type)
        {
            int? result = null;

            List<StatusInfo> infoStates = moduleStatus.ListInitialbyModel(type, modelId);
            if (infoStates.Count > 0)
            {
                result = infoStates[0].Id;
            }

            return result;
        }

        /// <summary>
        /// Prepares an item whose Type has already changed. It takes a new per-project id from the
        /// new type's counter and drops links that may not hold for that type.
        /// </summary>
        private void ChangeType(ItemInfo item)
        {
            item.IdbyProject = GetId(item);

            if (item.ProjectId != null && item.ServiceId != null)
            {
                List<ServiceInfo> services = moduleService.ListActive(item.ProjectId, item.Type);

                // A service not active for the new type invalidates everything derived from it, so
                // those fields are cleared together.
                if (!services.Exists(x => x.Id == item.ServiceId.Value))
                {
                    item.ServiceId = null;
                    item.CategoryId = null;
                    item.ImpactId = null;
                    item.PriorityId = null;
                    item.GroupId = null;
                    item.SlaId = null;
                    item.UcId = null;
                    item.OlaId = null;
                }
                else
                {

                    // The service is still valid, but the category must also belong to it for the
                    // new type.
                    if (item.CategoryId != null && !moduleCategory.ListbyServiceandRegistry(item.ServiceId.Value, item.Type).
                        Exists(x => x.Id == item.CategoryId.Value))
                    {
                        item.CategoryId = null;
                    }
                }

            }

            // Model, state and reason are always cleared, because they depend on the type's
            // workflow.
            item.ModelId = null;
            item.StateId = null;
            item.ReasonId = null;
        }

        /// <summary>
        /// Fills only fields that are still null, in dependency order. Moving a step can break a
        /// later one; for example, priority needs the impact from the service, and the SLA lookup
        /// needs the company.
        /// </summary>
        private void SetDefaults(ItemInfo item)
        {
            ServiceInfo service = null;
            bool assGroup = false, fGroup = false;

            if (item.ServiceId == null && item.ProjectId != null)
            {
                // Setting a default service marks assGroup, so a preset group is checked against
                // that service further down.
                item.ServiceId = moduleSetting.GetValue<int?>("DefaultService", ApplicationCode.QUAMELIO, item.ProjectId.Value, item.Type);

                if (item.ServiceId != null)
                {
                    assGroup = true;
                }

            }

            // The service is loaded only when at least one field it can supply is missing. Later
            // fallbacks test service != null for this reason.
            if (item.ServiceId != null
                && (item.ImpactId == null || item.GroupId == null || item.SlaId == null
                  || item.UcId == null || item.OlaId == null || item.CostCenterId == null || item.IncomeCenterId == null))
            {
                service = moduleService.GetObject(item.ServiceId.Value);
            }

            if (item.ServiceId != null && item.CategoryId == null)
            {
                ServiceTypeInfo serType = moduleService.GetType(item.ServiceId.Value, item.Type);

                if (serType != null)
                {
                    item.CategoryId = serType.CategoryId;
                }
            }

            if (item.CategoryId != null && (item.ModelId == null || item.CostModelId == null))
            {
                CategoryTypeInfo catType = moduleCategory.GetType(item.CategoryId.Value, item.Type);

                if (catType != null)
                {
                    if (item.ModelId == null)
                    {
                        item.ModelId = catType.ModelId;
                    }
                    if (item.CostModelId == null)
                    {
                        item.CostModelId = catType.CostModelId;
                    }
                }
            }

            if (item.StateId == null && item.ModelId != null)
            {
                item.StateId = GetStatus(item.ModelId.Value, item.Type);
            }

            // Drops a preset group that is not valid for the default service in the item's state.
            // The responsible step can then refill it from the service.
            if (assGroup && item.ServiceId != null && item.GroupId != null
                && !moduleGroup.ListGroupbyServiceState(item.ServiceId.Value, item.StateId).
                Exists(x => x.Id == item.GroupId.Value))
            {
                item.GroupId = null;
            }


            if (item.ServiceId != null)
            {
                ServiceAccountingInfo accinfo = moduleService.GetAccounting(item.ServiceId.Value, item.Type);

                if (accinfo != null)
                {
                    // Each flag is true only for a value above zero. If the service has no
                    // accounting data, the flags are left as they are.
                    item.AvailableCost = accinfo.Cost > 0;
                    item.AvailablePrice = accinfo.Price > 0;
                    item.AvailableEffort = accinfo.Effort > 0;
                    item.AvailableCount = accinfo.Count > 0;
                }
            }

            if (item.ImpactId == null && service != null)
            {
                item.ImpactId = service.ImpactId;
            }

            if (item.GroupId == null && service != null)
            {
                item.GroupId = service.GroupId;
                fGroup = true;
            }

            // When the group came from the service, a preset responsible who is not an available
            // specialist in that group is cleared, so the balancing rules can pick one.
            if (fGroup && item.GroupId != null && item.ResponsibleId != null && item.ProjectId != null
                && !moduleUsers.ListAvailableSpecialistbyGroup(item.GroupId.Value, item.ProjectId.Value).Exists(x => x.Id == item.ResponsibleId.Value))
            {
                item.ResponsibleId = null;
            }

            if (item.ResponsibleId == null && item.GroupId != null && item.ProjectId != null)
            {
                item.ResponsibleId = GetResponsible(item.GroupId.Value, item.ProjectId.Value, item.Type);
            }

            if (item.PriorityId == null && item.ImpactId != null && item.UrgencyId != null && item.ProjectId != null)
            {
                item.PriorityId = GetPriority(item.ImpactId.Value, item.UrgencyId.Value, item.ProjectId.Value, item.Type);
            }

            if (item.CompanyId == null && item.ProjectId != null)
            {
                item.CompanyId = GetCompany(item.ProjectId.Value, item.CustomerId);
            }

            // Agreements found through specific relations (customer, company, CI, provider, unit)
            // are tried first. The service's own SLA, UC and OLA only fill what is still null.
            if (item.SlaId == null && item.ServiceId != null)
            {
                item.SlaId = GetSla(item.ServiceId.Value, item.CustomerId, item.CompanyId, item.CiId);
            }

            if (item.UcId == null && item.ServiceId != null && item.ProviderId != null)
            {
                item.UcId = GetUc(item.ServiceId.Value, item.ProviderId.Value);
            }

            if (item.OlaId == null && item.ServiceId != null && item.UnitId != null)
            {
                item.OlaId = GetOla(item.ServiceId.Value, item.UnitId.Value);
            }

            if (item.SlaId == null && service != null)
            {
                item.SlaId = service.SlaId;
            }

            // A service UC or OLA is used only when the item has a provider or unit. Without one,
            // the agreement stays null.
            if (item.UcId == null && service != null && item.ProviderId != null)
            {
                item.UcId = service.UcId;
            }

            if (item.OlaId == null && service != null && item.UnitId != null)
            {
                item.OlaId = service.OlaId;
            }

            if (item.CostCenterId == null && service != null)
            {
                item.CostCenterId = service.CostCenterId;
            }

            if (item.IncomeCenterId == null && service != null)
            {
                item.IncomeCenterId = service.IncomeCenterId;
            }

            if (item.CalendarSlaId == null && item.SlaId != null)
            {
                SlaInfo sla = moduleSla.GetObject(item.SlaId.Value);

                if (sla != null)
                {
                    item.CalendarSlaId = sla.CalendarId;
                }
            }

            // OLA and UC calendars are cleared when their agreement is null. The SLA calendar is
            // only ever filled, never cleared.
            if (item.CalendarOlaId == null && item.OlaId != null)
            {
                SlaInfo ola = moduleSla.GetObject(item.OlaId.Value);

                if (ola != null)
                {
                    item.CalendarOlaId = ola.CalendarId;
                }
            }
            else if (item.CalendarOlaId != null && item.OlaId == null)
            {
                item.CalendarOlaId = null;
            }
            if (item.CalendarUcId == null && item.UcId != null)
            {
                SlaInfo uc = moduleSla.GetObject(item.UcId.Value);

                if (uc != null)
                {
                    item.CalendarUcId = uc.CalendarId;
                }
            }
            else if (item.CalendarUcId != null && item.UcId == null)
            {
                item.CalendarUcId = null;
            }

            // With a start date and a duration in minutes, the end date is computed on the SLA
            // calendar. TimeSpan(0, AddInt1, 0) means 0 hours and AddInt1 minutes, so 150 becomes
            // 2:30.
            if (item.AddDate2 == null && item.CalendarSlaId != null && item.AddInt1 != null && item.AddDate1 != null)
            {
                item.AddDate2 = moduleCalendar.FinalDateInternal(item.CalendarSlaId.Value, new TimeSpan(0,item.AddInt1.Value, 0), item.AddDate1.Value);
            }
            else if (item.AddInt1 == null && item.CalendarSlaId != null && item.AddDate2 != null && item.AddDate1 != null)
            {
                // The reverse case: with both dates known, the calendar time between them is cast
                // to whole minutes, which truncates, so 90.7 minutes becomes 90.
                item.AddInt1 = (int)moduleCalendar.
                    TotalTime(item.CalendarSlaId.Value, item.AddDate1.Value, item.AddDate2.Value).TotalMinutes;
            }

        }

    }
}
