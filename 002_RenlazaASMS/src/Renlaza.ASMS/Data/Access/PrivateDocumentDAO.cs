using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// class PrivateDocumentDAO
    /// </summary>
    public class PrivateDocumentDAO:BaseDAO<PrivateDocumentInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivateDocumentDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public PrivateDocumentDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // Only the Id is set on the stub, so nothing is read from the database before the
            // delete.
            Delete(
                new PrivateDocumentInfo
                {
                    Id = id
                });
        }

        /// <summary>
        /// Adds the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Add(int id)
        {
            // The new entity carries only the Id. Any other column takes its default.
            var item = new PrivateDocumentInfo
            {
                Id = id
            };
            // This looks for an existing row with the same Id, so adding an Id twice replaces the
            // row instead of adding a second one.
            var itemDB = context.PrivateDocuments.Where(x => x.Id.Equals(id)).FirstOrDefault();
            if (itemDB != null)
            {
               // The stored row is only marked for removal here. Nothing is written until the
               // SaveChanges below.
               context.PrivateDocuments.Remove(itemDB);
            }
            context.Entry(item).State = EntityState.Added;
            // One SaveChanges writes both the removal and the insert.
            context.SaveChanges();
        }

        /// <summary>
        /// Lists the given ids that are stored.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns>list of ids</returns>
        public List<int> LisbyIds(List<int> ids) 
        {
            // Only the given ids that have a stored row are returned, in no guaranteed order. A
            // null list throws; an empty list returns an empty result.
            return context.PrivateDocuments.Where(x=> ids.Contains(x.Id)).Select(x => x.Id).ToList();
        }

        /// <summary>
        /// Checks whether the specified identifier exists.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>exist document</returns>
        public bool Exist(int id) 
        {
            var result = false;
            // The whole entity is loaded just to test it against null. The method returns true
            // only when a row with this Id exists.
            if (context.PrivateDocuments.Where(x => x.Id.Equals(id)).FirstOrDefault() != null)
            {
                result = true;
            }
            return result;
        }
    }
}
