/*
 * Reads and removes brand console rows through ASMSContext. A row with a null BrandId is the
 * default for a console type, and a row with a BrandId belongs to that brand.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class BrandConsoleDAO : BaseDAO<BrandConsoleInfo, ASMSContext>
    {

        public BrandConsoleDAO(ASMSContext context)
               : base(context)
        { }

        public void Delete(int id)
        {
            Delete(new BrandConsoleInfo()
            {
                Id = id
            });
        }

        public void DeletebyBrand(int brandId)
        {
            // RemoveRange only marks the matching rows as deleted in the context. They leave the
            // database when the context saves, and this method does not save.
            context.BrandConsoles.RemoveRange(context.BrandConsoles.Where((x) => x.BrandId == brandId));

        }

        public BrandConsoleInfo GetConsole(int brandId, RenlazaConsoleType consoleId)
        {
            return context.BrandConsoles.Where((x) => x.BrandId == brandId && x.ConsoleType == consoleId).FirstOrDefault();
        }

        public BrandConsoleInfo GetDefaultConsole(RenlazaConsoleType consoleId)
        {
            // Returns null when no default row exists for that console type.
            return context.BrandConsoles.Where((x) => !x.BrandId.HasValue && x.ConsoleType == consoleId).FirstOrDefault();
        }

        public List<BrandConsoleInfo> GetDefaults()
        {
            return context.BrandConsoles.Where((x) => !x.BrandId.HasValue && x.isBuiltin==true).ToList();
        }

        public List<BrandConsoleInfo> GetConsoles(int brandId)
        {
            // Rows with a null BrandId never match, and rows whose isBuiltin is true are left out.
            return context.BrandConsoles.Where((x) => x.BrandId==brandId && x.isBuiltin == false).ToList();
        }


    }
}
