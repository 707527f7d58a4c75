/*
 * Data access for stored files. Its List override reads only the Id, Name, Size and Type columns,
 * so every other FileInfo property stays at its default.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class FileDAO : BaseDAO<FileInfo, BaseContext>
    {

        public FileDAO(BaseContext context)
               : base(context)
        { }

        public void Delete(int id)
        {
            Delete(new FileInfo() { Id = id });
        }

        public override List<FileInfo> List(IQueryable<FileInfo> query)
        {
            // Projects to an anonymous type first because LINQ to Entities cannot construct a
            // mapped entity type inside a query. ToList runs the SQL here.
            var result = (from z in query
                          select new
                          {
                              Id = z.Id,
                              Name = z.Name,
                              Size = z.Size,
                              Type = z.Type
                          }).ToList();

            // These FileInfo instances are built in memory, so the context does not track them.
            var attachment = (from z in result
                              select new FileInfo()
                              {
                                  Id = z.Id,
                                  Name = z.Name,
                                  Size = z.Size,
                                  Type = z.Type,

                              }).ToList();

            return attachment;
        }

    }
}
