using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    ///Class in charge to interact with data base table IMEVENT for historys 
    /// </summary>
    public class HistoryOpenedDAO : BaseDAO<HistoryOpenedInfo, BaseContext>
    {
        /// <summary>
        /// Constructor of noteopenedDAO
        /// </summary>
        /// <param name="context">DB context</param>
        public HistoryOpenedDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Remove transactional note by id
        /// </summary>
        /// <param name="id">Transactional note's Id</param>
        public void Delete(int id)
        {
            // This passes a stub that carries only the key. The overload below swaps it for an
            // already tracked instance when there is one.
            Delete(new HistoryOpenedInfo() { Id = id });
        }

        /// <summary>
        /// Update Transactional note
        /// </summary>
        /// <param name="item">Transactional note's object</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Tracing)]
        public override void Update(HistoryOpenedInfo item)
        {
            // The context's tracked entries are checked first. In EF6, attaching a second instance
            // with the same key as a tracked one throws, so the values are copied onto the tracked
            // instance instead.
            var local = context.HistoryOpenedNotes.Local.FirstOrDefault(x => x.Id == item.Id);
            if (local != null)
                context.Entry(local).CurrentValues.SetValues(item);
            else
            {
                local = item;
                // An untracked item is attached as Modified, which marks every property modified.
                // Every column is then written from item, including fields the caller left at
                // their defaults.
                context.Entry(local).State = EntityState.Modified;
            }

            // Each call commits on its own and also saves any other pending changes in the
            // context.
            context.SaveChanges();
        }

        /// <summary>
        /// Delete Transactional note
        /// </summary>
        /// <param name="item">Transactional Note's object</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Tracing)]
        public override void Delete(HistoryOpenedInfo item)
        {
            var local = context.HistoryOpenedNotes.Local.FirstOrDefault(x => x.Id == item.Id);
            if (local == null)
                local = item;

            // Setting Deleted attaches an untracked stub. If no row has that key, EF6 reports a
            // concurrency exception on save.
            context.Entry(local).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// List Transactional notes by filter
        /// if the filter is null return all notes
        /// </summary>
        /// <param name="filter">Filter criteria</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Tracing)]
        public override List<HistoryOpenedInfo> List(Expression<System.Func<HistoryOpenedInfo, bool>> filter = null)
        {
            if (filter == null)
                filter = x => true;

            // These rows are untracked, so a later Update or Delete of them takes the "not in
            // Local" path.
            var query = context.HistoryOpenedNotes.AsNoTracking().Where(filter);

            // This is an inner join, so a note whose UserId has no user row is left out of the
            // result. Ordering runs in the database. The copy into HistoryOpenedInfo happens only
            // after materializing, because EF6 cannot build a mapped entity type inside the query.
            var response = query.Join(context.Users,
                note => note.UserId,
                user => user.Id,
                (note, user) => new
                {
                    note = note,
                    AuthorName = user.Name
                }).OrderByDescending(x => x.note.Date).ThenByDescending(x => x.note.Id).ThenByDescending(x => x.note.Type).ToList().Select(y => new HistoryOpenedInfo
                {
                    Id = y.note.Id,
                    UserId = y.note.UserId,
                    Type = y.note.Type,
                    Date = y.note.Date,
                    Description = y.note.Description,
                    ItemId = y.note.ItemId,
                    ItemRev = y.note.ItemRev,
                    ItemType = y.note.ItemType,
                    Visible = y.note.Visible,
                    DescriptionNoHtml = y.note.DescriptionNoHtml,
                    UserName = y.AuthorName
                });
            // The Select above is lazy; this runs it once.
            return response.ToList();
        }

        /// <summary>
        /// Returns the list of notes associated with an interaction
        /// </summary>
        /// <param name="type">interaction type</param>
        /// <param name="itemId">interaction's id</param>
        public List<HistoryOpenedInfo> List(RenlazaType type, int itemId, bool onlyPublic = false)
        {
            // This goes through the overridden List, so the result is sorted and carries UserName,
            // and notes without a matching user are dropped.
            Expression<System.Func<HistoryOpenedInfo, bool>> filter = x => x.ItemType == type && x.ItemId == itemId;

            if (onlyPublic)
                filter = filter.And(x => x.Visible == true);

            return List(filter);
        }

        /// <summary>
        /// Returns the list of notes associated with an list of interactions
        /// </summary>
        /// <param name="types">List interaction type</param>
        /// <param name="itemId">interaction's id</param>
        public List<HistoryOpenedInfo> List(List<RenlazaType> types, int itemId, bool onlyPublic = false)
        {
            // An empty types list gives an empty result.
            Expression<System.Func<HistoryOpenedInfo, bool>> filter = x => types.Contains(x.ItemType) && x.ItemId == itemId;

            if (onlyPublic)
                filter = filter.And(x => x.Visible == true);

            return List(filter);
        }

        /// <summary>
        /// Returns the last seen transactional note  of type Note specfied
        /// </summary>
        /// <param name="type">interaction type</param>
        /// <param name="itemId">interaction's id</param>
        /// <param name="onlyPublic">Only visible notes, default false</param>
        public HistoryOpenedInfo GetLastNote(RenlazaType type, int itemId, bool onlyPublic = false)
        {
            Expression<System.Func<HistoryOpenedInfo, bool>> filter = x => x.ItemType == type && x.ItemId == itemId && x.Type == NoteType.Note;

            if (onlyPublic)
                filter = filter.And(x => x.Visible == true);

            // Unlike List, this query is tracked and has no user join. It orders only by Date, so
            // among notes with the same date the one returned is not fixed. It returns null when
            // nothing matches.
            return context.HistoryOpenedNotes.Where(filter).OrderByDescending(x => x.Date).FirstOrDefault();
        }

        /// <summary>
        /// Delete multiple transaction notes from specific interaction
        /// </summary>
        /// <param name="itemId">Interaction id</param>
        /// <param name="type">Interaction type</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.Tracing)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            // RemoveRange first loads the matching rows, and the save then deletes them one by
            // one. When nothing matches, nothing is removed.
            context.HistoryOpenedNotes.RemoveRange(context.HistoryOpenedNotes.Where(x => x.ItemId == itemId && x.ItemType == type));
            context.SaveChanges();
        }
    }
}
