using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data access for SurveyData
    /// </summary>
    public class SurveyDataDAO : BaseDAO<SurveyDataInfo, BaseContext>
    {
        /// <summary>
        /// Constructor SurveyDataDAO
        /// </summary>
        /// <param name="context">Context</param>
        public SurveyDataDAO(BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// Delete data
        /// </summary>
        /// <param name="item">Item will be deleted</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public override void Delete(SurveyDataInfo item)
        {
            // Reuses an instance the context already tracks with the same key (SurveyId, ItemId,
            // Type). Attaching a second object with that key would make Entity Framework throw.
            SurveyDataInfo entity = context.SurveyDatas.Local.FirstOrDefault(x => x.SurveyId == item.SurveyId && x.ItemId == item.ItemId
                    && x.Type == item.Type);

            // If nothing is tracked, the passed object is attached and deleted by its key values,
            // so the row is never loaded first.
            if (entity == null)
                entity = item;

            context.Entry(entity).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Update data
        /// </summary>
        /// <param name="item">Item will be updated</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public override void Update(SurveyDataInfo item)
        {
            SurveyDataInfo entity = context.SurveyDatas.Local.FirstOrDefault(x => x.SurveyId == item.SurveyId && x.ItemId == item.ItemId
                && x.Type == item.Type);

            // A tracked copy takes the new values, which avoids a duplicate-key attach. Otherwise
            // the passed object is attached as Modified, so all of its columns are written.
            if (entity != null)
                context.Entry(entity).CurrentValues.SetValues(item);
            else
                context.Entry(item).State = EntityState.Modified;

            context.SaveChanges();
        }

        /// <summary>
        /// Method that allow list all datas by item type and id
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item type</param>
        /// <returns></returns>
        public List<SurveyDataInfo> ListbyItem(int itemId, RenlazaType type)
        {
            return List(x => x.ItemId == itemId && x.Type == type);
        }

        /// <summary>
        /// Method that allows obtain a survey by state
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item Type</param>
        /// <param name="stateId">State Id</param>
        /// <returns>Return survey</returns>
        public SurveyDataInfo GetbyState(int itemId, RenlazaType type, int stateId)
        {
            // If several rows share item, type and state, no order is given, so which one is
            // returned is not fixed. Returns null when none match.
            return context.SurveyDatas.Where(x => x.ItemId == itemId && x.Type == type && x.StatusId == stateId).FirstOrDefault();
        }

        /// <summary>
        /// Metodo que allows obtain a survey by token
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns>Return SurveyDataInfo</returns>
        public SurveyDataInfo GetbyToken(string token)
        {
            // Returns null when no row has this token.
            return context.SurveyDatas.Where(x => x.Token == token).FirstOrDefault();
        }

        /// <summary>
        /// Method that allow delete surveydata by survey id
        /// </summary>
        /// <param name="surveyId">Survey id</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public void DeletebySurvey(int surveyId)
        {
            // Matching rows are loaded and then deleted one by one on save. If none match, nothing
            // is written.
            context.SurveyDatas.RemoveRange(context.SurveyDatas.Where(x => x.SurveyId == surveyId));
            context.SaveChanges();
        }

        /// <summary>
        /// Method that allow delete surveydata by item id and type
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Item type</param>
        [ExceptionCallHandler(PolicyType.BUSINESS)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            context.SurveyDatas.RemoveRange(context.SurveyDatas.Where(x => x.ItemId == itemId && x.Type == type));
            context.SaveChanges();
        }
    }
}
