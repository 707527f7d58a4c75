/*
 * Loads the open CI records whose ids are given and returns them as CIOpenedInfo objects, with
 * each lookup name filled in alongside the stored ids. A single query links each CI to its status,
 * its model and three user records, then to its reason, provider and manufacturer companies, cost
 * center, and four catalog values (impact, brand, model and unit). The query runs once when ToList
 * is called. The flat result objects are then built in memory by unwrapping the nested anonymous
 * rows that the chain of joins produces.
 */
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{

    /// <summary>
    /// Data access for CI objects.
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// Gets a list of CIs with all properties full.
        /// </summary>
        /// <param name="ids">List of IDs.</param>
        /// <returns>Complete CI info list.</returns>
        public virtual List<CIOpenedInfo> ListCompleteObjects(List<int> ids)
        {
            // Rows are filtered by ids first, so an empty list yields no rows, and a repeated id
            // does not repeat a CI. The five Join calls are inner joins: a CI whose StateId,
            // CategoryId, ResponsibleId, AuthorId or ModifierId has no matching row is dropped
            // from the result entirely. Each GroupJoin with DefaultIfEmpty and SelectMany that
            // follows acts as a left join. It keeps the CI even when ReasonId, ProviderId,
            // ManufacturerId, CostCenterId, ImpactId, BrandId, ModelId or UnitId finds nothing.
            // Each step wraps the previous row in a new anonymous object, named x for inner joins
            // and n for left joins, so every key path grows one level deeper per step.
            var Cis = context.CIOpeneds
                .Where(x => ids.Contains(x.Id))
                .Join(context.Status, x => x.StateId, y => y.Id, (x, y) => new
                {
                    x,
                    StateName = y.Name,
                    StringStatusColor = y.BackgroundColorRgb,
                    FinalStatus = y.Final
                })
                .Join(context.Models, x => x.x.CategoryId, y => y.Id, (x, y) => new
                {
                    x,
                    CategoryName = y.Name,
                    CategoryImage = y.Script // Image of model
                })
                .Join(context.Users, x => x.x.x.ResponsibleId, y => y.Id, (x, y) => new
                {
                    x,
                    ResponsibleName = y.Name
                })
                .Join(context.Users, x => x.x.x.x.AuthorId, y => y.Id, (x, y) => new
                {
                    x,
                    AuthorName = y.Name
                })
                .Join(context.Users, x => x.x.x.x.x.ModifierId, y => y.Id, (x, y) => new
                {
                    x,
                    ModifierName = y.Name
                })
                .GroupJoin(context.Reasons, a => a.x.x.x.x.x.ReasonId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    ReasonName = m.Name
                }))
                .GroupJoin(context.Companies, a => a.n.x.x.x.x.x.ProviderId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    ProviderName = m.Name
                }))
                .GroupJoin(context.Companies, a => a.n.n.x.x.x.x.x.ManufacturerId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    ManufacturerName = m.Name
                }))
                .GroupJoin(context.CostCenters, a => a.n.n.n.x.x.x.x.x.CostCenterId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    CostCenterName = m.Name
                }))
                .GroupJoin(context.CatalogValues, a => a.n.n.n.n.x.x.x.x.x.ImpactId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    ImpactName = m.Value
                }))
                .GroupJoin(context.CatalogValues, a => a.n.n.n.n.n.x.x.x.x.x.BrandId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    BrandName = m.Value
                }))
                .GroupJoin(context.CatalogValues, a => a.n.n.n.n.n.n.x.x.x.x.x.ModelId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    ModelName = m.Value
                }))
                .GroupJoin(context.CatalogValues, a => a.n.n.n.n.n.n.n.x.x.x.x.x.UnitId, b => b.Id, (a, c) => new
                {
                    a,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(z => z.c.Select(m => new
                {
                    n = z.a,
                    UnitName = m.Value
                }));

            // ToList runs the query and brings the rows into memory before the CIOpenedInfo
            // objects are built. The base CI sits under eight n wrappers from the left joins and
            // five x wrappers from the inner joins, so its columns are read as z followed by eight
            // n and five x. A looked-up name is reached by peeling wrappers from the outside.
            // UnitName, added last, is on z itself, ModelName is one n in, and ImpactName is three
            // n in. StateName, from the first join, is eight n and four x deep. Adding, removing
            // or reordering any join shifts every one of these paths.
            return Cis.ToList().Select(z => new CIOpenedInfo()
            {
                Id = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Id,
                Name = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Name,
                CategoryId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.CategoryId,
                BarCode = z.n.n.n.n.n.n.n.n.x.x.x.x.x.BarCode,
                RFID = z.n.n.n.n.n.n.n.n.x.x.x.x.x.RFID,
                Serial = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Serial,
                AssetTag = z.n.n.n.n.n.n.n.n.x.x.x.x.x.AssetTag,
                Description = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Description,
                InterfaceId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.InterfaceId,
                ModifierId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ModifierId,
                ModelId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ModelId,
                ModelName = z.n.ModelName,
                Price = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Price,
                ImpactId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ImpactId,
                ImpactName = z.n.n.n.ImpactName,
                BrandId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.BrandId,
                BrandName = z.n.n.BrandName,
                ManufacturerId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ManufacturerId,
                ManufacturerName = z.n.n.n.n.n.ManufacturerName,
                ProviderId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ProviderId,
                ProviderName = z.n.n.n.n.n.n.ProviderName,
                UnitId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.UnitId,
                UnitName = z.UnitName,
                UnitSize = z.n.n.n.n.n.n.n.n.x.x.x.x.x.UnitSize,
                InstallationDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.InstallationDate,
                ResponsibleId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ResponsibleId,
                ResponsibleName = z.n.n.n.n.n.n.n.n.x.x.ResponsibleName,
                AuthorName = z.n.n.n.n.n.n.n.n.x.AuthorName,
                ModifierName = z.n.n.n.n.n.n.n.n.ModifierName,
                ReponsibleDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ReponsibleDate,
                CheckinDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.CheckinDate,
                AcceptDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.AcceptDate,
                LicenseNumber = z.n.n.n.n.n.n.n.n.x.x.x.x.x.LicenseNumber,
                UsefulLife = z.n.n.n.n.n.n.n.n.x.x.x.x.x.UsefulLife,
                DepreciationMethod = z.n.n.n.n.n.n.n.n.x.x.x.x.x.DepreciationMethod,
                ResidualValue = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ResidualValue,
                CheckOutDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.CheckOutDate,
                ImageFileName = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ImageFileName,
                CostCenterId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.CostCenterId,
                CostCenterName = z.n.n.n.n.CostCenterName,
                CreatedDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.CreatedDate,
                ModifiedDate = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ModifiedDate,
                AuthorId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.AuthorId,
                Version = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Version,
                Type = z.n.n.n.n.n.n.n.n.x.x.x.x.x.Type,
                StateId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.StateId,
                PreviousStateId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.PreviousStateId,
                StateName = z.n.n.n.n.n.n.n.n.x.x.x.x.StateName,
                StringStatusColor = z.n.n.n.n.n.n.n.n.x.x.x.x.StringStatusColor,
                FinalStatus = z.n.n.n.n.n.n.n.n.x.x.x.x.FinalStatus,
                ReasonId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.ReasonId,
                RiskLevel = z.n.n.n.n.n.n.n.n.x.x.x.x.x.RiskLevel,
                IntegrationId = z.n.n.n.n.n.n.n.n.x.x.x.x.x.IntegrationId,
                ReasonName = z.n.n.n.n.n.n.n.ReasonName,
                CategoryName = z.n.n.n.n.n.n.n.n.x.x.x.CategoryName,
                CategoryImage = z.n.n.n.n.n.n.n.n.x.x.x.CategoryImage

            }).ToList();
        }
    }
}
