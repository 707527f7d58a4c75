/*
 * Reads configuration items and projects them into lighter models for display and linking. List
 * takes rows from ListTags and copies each into a new CIOpenedInfo. Each generic method builds one
 * query over the shared `context`: either table joins (CIOpeneds, CIAudits, Catalogs, project and
 * folder links) or an id set from a context routine (GetChildCICasade, GetParentCI,
 * GetParentCIRelease, GetParentCIROP) used as a Contains filter. The rows become CIOpeneInfoModel
 * objects, which are cast to the caller's T and materialized by ToList. A caller must pass a T
 * that CIOpeneInfoModel can be cast to, or the cast fails when the list is built.
 */
using Renlaza.ASMS.Constants;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Enumerators;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Services.Enumerators;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Entities.Conditions;
using Renlaza.CMDB.Entities.Interfaces;
using Renlaza.CMDB.Entities.ViewModels;
using Renlaza.CMDB.Enums;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Implementa los Todos metodos para el acceso de los datos de la base de datos para la configuracion de los CIs
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        #region Métodos Dao

        /// <summary>
        /// Lista los CIs por tipo de CI o bien por etiqueta
        /// </summary>
        /// <param name="type">Tipo del Ci</param>
        /// <param name="ciId">Identificador del CI</param>
        /// <param name="filter">Lista para filtrar CIs, filtra por nombre, serial o Codigo Inventario</param>
        /// <returns>Lista de CIs</returns>
        public override List<CIOpenedInfo> List(RenlazaType type, int? ciId = null, string filter = null)
        {
            // Filtering by type, id and text is done inside ListTags. This method only reshapes
            // its result, so any change to which CIs match belongs there, not here.
            var ciValues = ListTags<CIOpenedInfo>(type, ciId, filter);

            // Each source row becomes a new CIOpenedInfo, so the caller gets fresh objects and not
            // the instances ListTags produced. Any member not assigned below keeps its default
            // value.
            return (from ci in ciValues
                select
                new CIOpenedInfo
                {
                    // FinalStatus is the only member copied through a cast, to int?. Every other
                    // member is assigned as it is. A new field on the source type is not carried
                    // over until it is added to this list.
                    Id = ci.Id,
                    Name = ci.Name,
                    CategoryId = ci.CategoryId,
                    BarCode = ci.BarCode,
                    RFID = ci.RFID,
                    Serial = ci.Serial,
                    AssetTag = ci.AssetTag,
                    Description = ci.Description,
                    InterfaceId = ci.InterfaceId,
                    ModifierId = ci.ModifierId,
                    ModelId = ci.ModelId,
                    ModelName = ci.ModelName,
                    Price = ci.Price,
                    ImpactId = ci.ImpactId,
                    ImpactName = ci.ImpactName,
                    BrandId = ci.BrandId,
                    BrandName = ci.BrandName,
                    ManufacturerId = ci.ManufacturerId,
                    ManufacturerName = ci.ManufacturerName,
                    ProviderId = ci.ProviderId,
                    ProviderName = ci.ProviderName,
                    UnitId = ci.UnitId,
                    UnitName = ci.UnitName,
                    UnitSize = ci.UnitSize,
                    InstallationDate = ci.InstallationDate,
                    ResponsibleId = ci.ResponsibleId,
                    ResponsibleName = ci.ResponsibleName,
                    AuthorName = ci.AuthorName,
                    ModifierName = ci.ModifierName,
                    ReponsibleDate = ci.ReponsibleDate,
                    CheckinDate = ci.CheckinDate,
                    AcceptDate = ci.AcceptDate,
                    LicenseNumber = ci.LicenseNumber,
                    UsefulLife = ci.UsefulLife,
                    DepreciationMethod = ci.DepreciationMethod,
                    ResidualValue = ci.ResidualValue,
                    CheckOutDate = ci.CheckOutDate,
                    ImageFileName = ci.ImageFileName,
                    CostCenterId = ci.CostCenterId,
                    CostCenterName = ci.CostCenterName,
                    CreatedDate = ci.CreatedDate,
                    ModifiedDate = ci.ModifiedDate,
                    AuthorId = ci.AuthorId,
                    Version = ci.Version,
                    Type = ci.Type,
                    StateId = ci.StateId,
                    PreviousStateId = ci.PreviousStateId,
                    StateName = ci.StateName,
                    StringStatusColor = ci.StringStatusColor,
                    FinalStatus = (int?) ci.FinalStatus,
                    ReasonId = ci.ReasonId,
                    RiskLevel = ci.RiskLevel,
                    IntegrationId = ci.IntegrationId,
                    ReasonName = ci.ReasonName,
                    CategoryName = ci.CategoryName,
                    CategoryImage = ci.CategoryImage

                }).ToList();
        }

        /// <summary>
        /// Retorna los CI más general
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <param name="auditId">Identificador Auditoria</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByAudit<T>(RenlazaType type, int auditId)
        {
            // CIService is folded into the CI type code before filtering, and every other type is
            // used as it is. For example, type = CIService makes the filter below compare
            // configItem.Type with (int)RenlazaType.CI, so service CIs are matched under the plain
            // CI code.
            var resultType = (type == RenlazaType.CIService) ? (int)RenlazaType.CI : (int)type;
            // This is an inner join on AuditCIValues, so only CIAudit rows with a value row for
            // this audit come back. A CIAudit row that matches several value rows for the same
            // audit appears once per match, because no Distinct is applied.
            var configItemQuery = from configItem in context.CIAudits
                                  join auditCIValue in context.AuditCIValues on configItem.Id equals auditCIValue.CIAuditId
                                  where auditCIValue.AuditId == auditId && (configItem.Type == resultType)
                                  select configItem;

            // The group join with DefaultIfEmpty makes this a left join. A CI whose CategoryId has
            // no Catalogs row is still returned, and in the database query cat.Value becomes null
            // instead of throwing. The query runs only when ToList is called.
            return (from x in configItemQuery
                    join cat in context.Catalogs on x.CategoryId equals cat.Id into categories
                    from cat in categories.DefaultIfEmpty()
                    select new CIOpeneInfoModel
                    {
                        // Only the identity, description and category fields are filled. All other
                        // CIOpeneInfoModel members stay at their defaults for audit listings.
                        Id = x.Id,
                        Name = x.Name,
                        Description = x.Description,
                        CategoryId = x.CategoryId,
                        CategoryName = cat.Value,
                    }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI dependiendo de la project y el folder
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="folderId">Identificador Folder</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByProjectFolder<T>(RenlazaType type, int projectId, int folderId)
        {
            // The folder join matches on a three-part anonymous key. Both sides need the same
            // member names, order and types, which is why ProjectId is cast to int? to match
            // folder.ProjectId. The last condition drops only CIs that are Closed and were
            // Canceled before closing. For example, StateId = Closed with PreviousStateId =
            // Canceled is excluded, but Closed with any other previous state is still listed.
            var configItems = from ci in context.CIOpeneds
                              join project in context.ProjectCIOpeneds on ci.Id equals project.CIId
                              join folder in context.FolderByEntityRelationships on
                                new { EntityId = ci.Id, Type = (int)type, ProjectId = (int?)project.ProjectId }
                                equals new { folder.EntityId, folder.Type, folder.ProjectId }
                              where
                                    project.ProjectId == projectId &&
                                    folder.FolderId == folderId && folder.Type == (int)type &&
                                    ((ci.StateId == (int)StateTypeBase.Closed && ci.PreviousStateId == (int)StateTypeBase.Canceled) == false)
                              select ci;

            // This uses the same left join to Catalogs as the audit listing, so CIs without a
            // category row are kept and their CategoryName is null.
            return (from x in configItems
                    join cat in context.Catalogs on x.CategoryId equals cat.Id into categories
                    from cat in categories.DefaultIfEmpty()
                    select new CIOpeneInfoModel
                    {
                        // The same five-field projection as the audit listing, so callers get
                        // identity and category data only.
                        Id = x.Id,
                        Name = x.Name,
                        Description = x.Description,
                        CategoryId = x.CategoryId,
                        CategoryName = cat.Value,
                    }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI con sus padres
        /// </summary>
        /// <param name="parentId">Identificador Padre</param>
        /// <param name="type">Tipo del padre</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="relationId">Identificador de realcion</param>
        /// <returns>Lista con los CI</returns>
        public override List<T> ListByParentCascade<T>(int parentId, RenlazaType type, int projectId, int relationId)
        {
            // The parent id is wrapped in a one-element array because GetChildCICasade takes a set
            // of ids. Only the Id of each returned row is kept, and it feeds the Contains filter
            // below.
            var childIds = context.GetChildCICasade(new int[] { parentId }, projectId, relationId).Select(x => x.Id);

            // Unlike ListByProjectFolder, this excludes every Closed CI, whatever its previous
            // state. There is no Catalogs join, so CategoryName is not filled in.
            return (from x in context.CIOpeneds
                    where childIds.Contains(x.Id) && x.StateId != (int)StateTypeBase.Closed
                    select new CIOpeneInfoModel
                    {
                        // Several members take differently named sources. ModifiedId comes from
                        // ModifierId, DateCreated from ReponsibleDate, ReleaseDate from
                        // AcceptDate, and DepretiationMethodValue from DepreciationMethod. A
                        // change to these pairs affects every method that shares this shape.
                        Id = x.Id,
                        Name = x.Name,
                        Serial = x.Serial,
                        CategoryId = x.CategoryId,
                        Description = x.Description,
                        StateId = x.StateId,
                        InterfaceId = x.InterfaceId,
                        RFID = x.RFID,
                        BarCode = x.BarCode,
                        AssetTag = x.AssetTag,
                        ResponsibleId = x.ResponsibleId,
                        ResponsibleName = x.ResponsibleName,
                        ResponsibleType = x.ResponsibleType,
                        BrandId = x.BrandId,
                        BrandName = x.BrandName,
                        ModelId = x.ModelId,
                        ModelName = x.ModelName,
                        ImpactId = x.ImpactId,
                        ImpactName = x.ImpactName,
                        LicenseNumber = x.LicenseNumber,
                        UnitId = x.UnitId,
                        UnitName = x.UnitName,
                        ImageFileName = x.ImageFileName,
                        ModifiedId = x.ModifierId,
                        ModifierName = x.ModifierName,
                        DateCreated = x.ReponsibleDate,
                        InstallationDate = x.InstallationDate,
                        CheckinDate = x.CheckinDate,
                        CheckOutDate = x.CheckOutDate,
                        ReleaseDate = x.AcceptDate,
                        UsefulLife = x.UsefulLife,
                        DepretiationMethodValue = x.DepreciationMethod,
                    }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI con sus hijos
        /// </summary>
        /// <param name="childId">Identificador hijo</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="relationId">Identificador Relacion</param>
        /// <returns>Lista los CI</returns>
        public override List<T> ListByChildCasdade<T>(int childId, RenlazaType type, int projectId, int relationId)
        {
            // GetParentCI takes a single id, not an array. Its result is used directly in Contains
            // against x.Id, with no Select, so it is already a sequence of ids.
            var childIds = context.GetParentCI(childId, projectId, relationId);

            // As in ListByParentCascade, Closed CIs are filtered out and no category name is
            // joined in.
            return (from x in context.CIOpeneds
                                  where childIds.Contains(x.Id) && x.StateId != (int)StateTypeBase.Closed
                                  select new CIOpeneInfoModel
                                  {
                                      // This projection is the same as the one in
                                      // ListByParentCascade, including the ReponsibleDate to
                                      // DateCreated and AcceptDate to ReleaseDate pairings.
                                      Id = x.Id,
                                      Name = x.Name,
                                      Serial = x.Serial,
                                      CategoryId = x.CategoryId,
                                      Description = x.Description,
                                      StateId = x.StateId,
                                      InterfaceId = x.InterfaceId,
                                      RFID = x.RFID,
                                      BarCode = x.BarCode,
                                      AssetTag = x.AssetTag,
                                      ResponsibleId = x.ResponsibleId,
                                      ResponsibleName = x.ResponsibleName,
                                      ResponsibleType = x.ResponsibleType,
                                      BrandId = x.BrandId,
                                      BrandName = x.BrandName,
                                      ModelId = x.ModelId,
                                      ModelName = x.ModelName,
                                      ImpactId = x.ImpactId,
                                      ImpactName = x.ImpactName,
                                      LicenseNumber = x.LicenseNumber,
                                      UnitId = x.UnitId,
                                      UnitName = x.UnitName,
                                      ImageFileName = x.ImageFileName,
                                      ModifiedId = x.ModifierId,
                                      ModifierName = x.ModifierName,
                                      DateCreated = x.ReponsibleDate,
                                      InstallationDate = x.InstallationDate,
                                      CheckinDate = x.CheckinDate,
                                      CheckOutDate = x.CheckOutDate,
                                      ReleaseDate = x.AcceptDate,
                                      UsefulLife = x.UsefulLife,
                                      DepretiationMethodValue = x.DepreciationMethod,
                                  }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI de una release
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="itemId">Identificador Item</param>
        /// <param name="relationId">Identificador de Relacion</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByRelease<T>(RenlazaType type, int projectId, int itemId, int relationId)
        {
            // The release item id is wrapped in a one-element array for GetParentCIRelease. Only
            // the Id of each returned row is kept for the Contains filter below.
            var ids = context.GetParentCIRelease(new[] { itemId }, projectId, relationId).Select(y => y.Id);

            // There is no state filter here, so Closed CIs linked to the release are returned too.
            // The left join to Catalogs keeps CIs with no category row and leaves their
            // CategoryName null.
            return (from x in context.CIOpeneds
                        join cat in context.Catalogs on x.CategoryId equals cat.Id into categories
                        from cat in categories.DefaultIfEmpty()
                        where ids.Contains(x.Id)
                        select new CIOpeneInfoModel
                        {
                            // This is the only full projection that sets CategoryName. Serial is
                            // not assigned here, so it keeps its default in release listings.
                            Id = x.Id,
                            Name = x.Name,
                            Description = x.Description,
                            CategoryId = x.CategoryId,
                            CategoryName = cat.Value,
                            StateId = x.StateId,
                            InterfaceId = x.InterfaceId,
                            RFID = x.RFID,
                            BarCode = x.BarCode,
                            AssetTag = x.AssetTag,
                            ResponsibleId = x.ResponsibleId,
                            ResponsibleName = x.ResponsibleName,
                            ResponsibleType = x.ResponsibleType,
                            BrandId = x.BrandId,
                            BrandName = x.BrandName,
                            ModelId = x.ModelId,
                            ModelName = x.ModelName,
                            ImpactId = x.ImpactId,
                            ImpactName = x.ImpactName,
                            LicenseNumber = x.LicenseNumber,
                            UnitId = x.UnitId,
                            UnitName = x.UnitName,
                            ImageFileName = x.ImageFileName,
                            ModifiedId = x.ModifierId,
                            ModifierName = x.ModifierName,
                            DateCreated = x.ReponsibleDate,
                            InstallationDate = x.InstallationDate,
                            CheckinDate = x.CheckinDate,
                            CheckOutDate = x.CheckOutDate,
                            ReleaseDate = x.AcceptDate,
                            UsefulLife = x.UsefulLife,
                            DepretiationMethodValue = x.DepreciationMethod,
                        }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI de un problema
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="eventId">Identificador evento</param>
        /// <param name="relationId">Identificador Relacion</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByProblem<T>(RenlazaType type, int projectId, int eventId, int relationId)
        {
            // The event id goes to GetParentCIROP as a one-element array. Its result is used
            // directly in Contains, without taking an Id property, so it yields ids itself.
            var ids = context.GetParentCIROP(new[] { eventId }, projectId, relationId);
            // No state filter and no Catalogs join are applied, so Closed CIs are included and
            // CategoryName stays unset.
            return (from x in context.CIOpeneds
                                  where ids.Contains(x.Id)
                                  select new CIOpeneInfoModel
                                  {
                                      // This uses the same field pairings as the cascade methods,
                                      // including ModifierId to ModifiedId and DepreciationMethod
                                      // to DepretiationMethodValue.
                                      Id = x.Id,
                                      Name = x.Name,
                                      Serial = x.Serial,
                                      CategoryId = x.CategoryId,
                                      Description = x.Description,
                                      StateId = x.StateId,
                                      InterfaceId = x.InterfaceId,
                                      RFID = x.RFID,
                                      BarCode = x.BarCode,
                                      AssetTag = x.AssetTag,
                                      ResponsibleId = x.ResponsibleId,
                                      ResponsibleName = x.ResponsibleName,
                                      ResponsibleType = x.ResponsibleType,
                                      BrandId = x.BrandId,
                                      BrandName = x.BrandName,
                                      ModelId = x.ModelId,
                                      ModelName = x.ModelName,
                                      ImpactId = x.ImpactId,
                                      ImpactName = x.ImpactName,
                                      LicenseNumber = x.LicenseNumber,
                                      UnitId = x.UnitId,
                                      UnitName = x.UnitName,
                                      ImageFileName = x.ImageFileName,
                                      ModifiedId = x.ModifierId,
                                      ModifierName = x.ModifierName,
                                      DateCreated = x.ReponsibleDate,
                                      InstallationDate = x.InstallationDate,
                                      CheckinDate = x.CheckinDate,
                                      CheckOutDate = x.CheckOutDate,
                                      ReleaseDate = x.AcceptDate,
                                      UsefulLife = x.UsefulLife,
                                      DepretiationMethodValue = x.DepreciationMethod,
                                  }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI de una nota de conocimiento
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Identificador Project</param>
        /// <param name="articleId">Identificador de articulo</param>
        /// <param name="relationId">Identificador de relacion</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByKnowledge<T>(RenlazaType type, int projectId, int articleId, int relationId)
        {
            // This calls the same GetParentCIROP routine as ListByProblem. The two methods differ
            // only in which id is passed, here the article id, and in the projectId and relationId
            // supplied.
            var ids = context.GetParentCIROP(new[] { articleId }, projectId, relationId);
            // As in ListByProblem, CIs in every state are returned and no category name is joined.
            return (from x in context.CIOpeneds
                                  where ids.Contains(x.Id)
                                  select new CIOpeneInfoModel
                                  {
                                      // The projection matches ListByProblem field for field, so a
                                      // change to one usually needs the same change in the other.
                                      Id = x.Id,
                                      Name = x.Name,
                                      Serial = x.Serial,
                                      CategoryId = x.CategoryId,
                                      Description = x.Description,
                                      StateId = x.StateId,
                                      InterfaceId = x.InterfaceId,
                                      RFID = x.RFID,
                                      BarCode = x.BarCode,
                                      AssetTag = x.AssetTag,
                                      ResponsibleId = x.ResponsibleId,
                                      ResponsibleName = x.ResponsibleName,
                                      ResponsibleType = x.ResponsibleType,
                                      BrandId = x.BrandId,
                                      BrandName = x.BrandName,
                                      ModelId = x.ModelId,
                                      ModelName = x.ModelName,
                                      ImpactId = x.ImpactId,
                                      ImpactName = x.ImpactName,
                                      LicenseNumber = x.LicenseNumber,
                                      UnitId = x.UnitId,
                                      UnitName = x.UnitName,
                                      ImageFileName = x.ImageFileName,
                                      ModifiedId = x.ModifierId,
                                      ModifierName = x.ModifierName,
                                      DateCreated = x.ReponsibleDate,
                                      InstallationDate = x.InstallationDate,
                                      CheckinDate = x.CheckinDate,
                                      CheckOutDate = x.CheckOutDate,
                                      ReleaseDate = x.AcceptDate,
                                      UsefulLife = x.UsefulLife,
                                      DepretiationMethodValue = x.DepreciationMethod,
                                  }).Cast<T>().ToList<T>();
        }

        /// <summary>
        /// Lista los CI de un proyecto
        /// </summary>
        /// <param name="projectId">Identificador Project</param>
        /// <returns>Lista de CI</returns>
        public override List<T> ListByProject<T>(int projectId)
        {
              // This is an inner join on ProjectCIOpeneds, so only CIs linked to the project are
              // returned. A CI with more than one link row for the same project appears once per
              // row. No state filter is applied, so Closed CIs are listed too.
              return (from configItem in context.CIOpeneds
                   join projectConfigItem in context.ProjectCIOpeneds on configItem.Id equals projectConfigItem.CIId
                    where projectConfigItem.ProjectId == projectId
                      select new CIOpeneInfoModel
                      {
                         // This uses the same member pairings as the cascade, problem and
                         // knowledge listings, with no CategoryName because there is no Catalogs
                         // join.
                         Id = configItem.Id,
                         Name = configItem.Name,
                         Serial = configItem.Serial,
                         CategoryId = configItem.CategoryId,
                         Description = configItem.Description,
                         StateId = configItem.StateId,
                         InterfaceId = configItem.InterfaceId,
                         RFID = configItem.RFID,
                         BarCode = configItem.BarCode,
                         AssetTag = configItem.AssetTag,
                         ResponsibleId = configItem.ResponsibleId,
                         ResponsibleName = configItem.ResponsibleName,
                         ResponsibleType = configItem.ResponsibleType,
                         BrandId = configItem.BrandId,
                         BrandName = configItem.BrandName,
                         ModelId = configItem.ModelId,
                         ModelName = configItem.ModelName,
                         ImpactId = configItem.ImpactId,
                         ImpactName = configItem.ImpactName,
                         LicenseNumber = configItem.LicenseNumber,
                         UnitId = configItem.UnitId,
                         UnitName = configItem.UnitName,
                         ImageFileName = configItem.ImageFileName,
                         ModifiedId = configItem.ModifierId,
                         ModifierName = configItem.ModifierName,
                         DateCreated = configItem.ReponsibleDate,
                         InstallationDate = configItem.InstallationDate,
                         CheckinDate = configItem.CheckinDate,
                         CheckOutDate = configItem.CheckOutDate,
                         ReleaseDate = configItem.AcceptDate,
                         UsefulLife = configItem.UsefulLife,
                         DepretiationMethodValue = configItem.DepreciationMethod,
                      }).Cast<T>().ToList<T>();
        }

        #endregion
    }
}
