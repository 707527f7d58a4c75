/*
 * Stages items from an uploaded spreadsheet and walks them through a mapping wizard before turning
 * them into real items. LoadFile empties the staging store, reads the first worksheet into
 * ItemImportInfo rows, and moves each spreadsheet id into its Old* field while clearing the
 * current id. The Update* methods fill the current ids by matching Old* values against
 * caller-supplied replacements, and CurrentStep infers from the first staged row how far that
 * mapping has got. Import then copies each staged row into an ItemInfo, adds or updates it through
 * IItems, and deletes the staged row.
 */
namespace Renlaza.QUAMELIO.Business.Rules;

using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using CommonEntities = Renlaza.Common.Entities;
using ExceptionClass = System.Exception;
using System;
using System.Collections.Generic;
using System.IO;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

public class ItemImport : IItemImport
{
    /// <summary>
    /// Shared context on which every Update* method calls SaveChanges once it has edited the staged
    /// rows.
    /// </summary>
    private readonly QUAMELIOContext context;
    /// <summary>
    /// Each collaborator is wrapped in Lazy, so it is only resolved the first time one of the
    /// properties below reads its Value.
    /// </summary>
    private readonly Lazy<ItemImportDAO> lazyModuleImport;
    private readonly Lazy<IModel> lazyModuleModel;
    private readonly Lazy<ISetting> lazyModuleSetting;
    private readonly Lazy<IItems> lazyModuleItems;
    private readonly Lazy<IService> lazyModuleService;

    /// <summary>
    /// Shorthand accessors that resolve the matching lazy dependency on first use.
    /// </summary>
    private ItemImportDAO moduleImport =>
        this.lazyModuleImport.Value;

    private IModel moduleModel =>
        this.lazyModuleModel.Value;

    private ISetting moduleSetting =>
        this.lazyModuleSetting.Value;

    private IItems moduleItems =>
        this.lazyModuleItems.Value;

    private IService moduleService =>
        this.lazyModuleService.Value;

    public ItemImport(
        QUAMELIOContext _context,
        Lazy<ItemImportDAO> _lazyModuleImport,
        Lazy<IModel> _lazyModuleModel,
        Lazy<ISetting> _lazyModuleSetting,
        Lazy<IItems> _lazyModuleItems,
        Lazy<IService> _lazyModuleService)
    {
        this.context = _context;
        this.lazyModuleImport = _lazyModuleImport;
        this.lazyModuleModel = _lazyModuleModel;
        this.lazyModuleSetting = _lazyModuleSetting;
        this.lazyModuleItems = _lazyModuleItems;
        this.lazyModuleService = _lazyModuleService;
    }

    /// <summary>
    /// Clears the staging store without importing anything; LoadFile does the same truncation
    /// before it reads a new file.
    /// </summary>
    public void Clean()
    {
        this.moduleImport.Truncate();
    }

    /// <summary>
    /// Maps staged rows to a category, service and model. For each replacement, an explicit
    /// ServiceId or the project's DefaultService setting supplies a service. When no CategoryId was
    /// chosen, the category is taken from that service's type. Example: ServiceId null, default 7,
    /// CategoryId null leads to GetType(7, Type); if that returns CategoryId 12, rows with the
    /// matching old service and category get CategoryId 12, ServiceId 7 and the default model of
    /// category 12.
    /// </summary>
    public void UpdateCategories(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        // Loads the staged rows once and edits them in memory; every replacement below searches
        // this same list.
        var imports = this.moduleImport.List();
        int? defaultServiceId = this.moduleSetting.GetValue<int?>(
            "DefaultService",
            CommonEntities.ApplicationCode.Request,
            projectId,
            type);

        foreach (var replace in replaces)
        {
            // A category can only be derived when some service is known, whether explicit or the
            // project default.
            if (replace.ServiceId.HasValue || defaultServiceId.HasValue)
            {
                if (!replace.CategoryId.HasValue)
                {
                    // replace.CategoryId is written back on the caller's object, so the check
                    // below sees the derived value.
                    var serviceId = this.moduleService.GetType(replace.ServiceId ?? defaultServiceId.Value, replace.Type);
                    if (serviceId != null)
                    {
                        replace.CategoryId = serviceId.CategoryId;
                    }
                }
            }

            if (replace.CategoryId != null)
            {
                // Without a default model for the category and type, the matching rows are left
                // untouched, including their CategoryId and ServiceId.
                var model = this.moduleModel.GetDefault(replace.CategoryId.Value, replace.Type);
                if (model != null)
                {
                    // Rows are matched on the pair of old service and old category ids. Because
                    // these are nullable comparisons, a null old id matches rows whose old id is
                    // also null.
                    foreach (var import in imports.FindAll(x =>
                        x.OldServiceId == replace.OldServiceId &&
                        x.OldCategoryId == replace.OldCategoryId))
                    {
                        import.CategoryId = replace.CategoryId.Value;
                        import.ServiceId = replace.ServiceId ?? defaultServiceId;
                        import.ModelId = model.Id;
                        import.ModelName = model.Name;
                    }
                }
            }
        }

        // SaveChanges runs once, after every replacement has been applied.
        this.context.SaveChanges();
    }

    /// <summary>
    /// Assigns new states. Rows are matched on both the old state id and ModelId, so the same old
    /// state can map differently per model. ModelId is assigned by UpdateCategories in this class,
    /// so this step depends on categories having been mapped first.
    /// </summary>
    public void UpdateStates(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldStateId == replace.OldStateId &&
                x.ModelId == replace.ModelId))
            {
                import.StateId = replace.StateId;
            }
        }

        this.context.SaveChanges();
    }

    /// <summary>
    /// Replaces old impact ids with new ones. If two replacements share an old id, the later one in
    /// the list wins. The same pattern is used for SLAs, UCs, OLAs, urgencies, priorities and
    /// registry types below.
    /// </summary>
    public void UpdateImpacts(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldImpactId == replace.OldImpactId))
            {
                import.ImpactId = replace.ImpactId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdateSlas(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldSlaId == replace.OldSlaId))
            {
                import.SlaId = replace.SlaId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdateUcs(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldUcId == replace.OldUcId))
            {
                import.UcId = replace.UcId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdateOlas(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldOlaId == replace.OldOlaId))
            {
                import.OlaId = replace.OlaId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdateUrgencies(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldUrgencyId == replace.OldUrgencyId))
            {
                import.UrgencyId = replace.UrgencyId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdatePriorities(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldPriorityId == replace.OldPriorityId))
            {
                import.PriorityId = replace.PriorityId;
            }
        }

        this.context.SaveChanges();
    }

    public void UpdateRegistryTypes(List<ItemImportInfo> replaces, int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List();
        foreach (var replace in replaces)
        {
            foreach (var import in imports.FindAll(x =>
                x.OldRegistryTypeId == replace.OldRegistryTypeId))
            {
                import.RegistryTypeId = replace.RegistryTypeId;
            }
        }

        this.context.SaveChanges();
    }

    /// <summary>
    /// Reads an xlsx stream into the staging store for one project and item type, replacing
    /// whatever was staged before.
    /// </summary>
    [ExceptionCallHandler(PolicyType.Business)]
    public void LoadFile(Stream input, int projectId, RenlazaType type)
    {
        this.moduleImport.Truncate();

        var formatProvider = new XlsxFormatProvider();
        // Only the first worksheet of the workbook is read.
        Worksheet worksheet = formatProvider.Import(input).Worksheets[0];
        // Column names common to every item type, taken from the ItemImportInfo property names so
        // renaming a property changes the expected header.
        List<string> headers = new List<string>
        {
            nameof(ItemImportInfo.IdbyProject),
            nameof(ItemImportInfo.OpenedDate),
            nameof(ItemImportInfo.ClosedDate),
            nameof(ItemImportInfo.Subject),
            nameof(ItemImportInfo.ModifiedDate),
            nameof(ItemImportInfo.Cost),
            nameof(ItemImportInfo.Price),
            nameof(ItemImportInfo.Effort),
            nameof(ItemImportInfo.ResponsibleName),
            nameof(ItemImportInfo.AuthorName),
            nameof(ItemImportInfo.ModifierName),
            nameof(ItemImportInfo.GroupName),
            nameof(ItemImportInfo.ServiceId),
            nameof(ItemImportInfo.ServiceName),
            nameof(ItemImportInfo.CategoryId),
            nameof(ItemImportInfo.CategoryName),
            nameof(ItemImportInfo.CategoryHierarchy),
            nameof(ItemImportInfo.StateId),
            nameof(ItemImportInfo.StateName),
            nameof(ItemImportInfo.ReasonName),
            nameof(ItemImportInfo.ImpactId),
            nameof(ItemImportInfo.ImpactName),
            nameof(ItemImportInfo.UrgencyId),
            nameof(ItemImportInfo.UrgencyName),
            nameof(ItemImportInfo.PriorityId),
            nameof(ItemImportInfo.PriorityName),
            nameof(ItemImportInfo.CiName),
            nameof(ItemImportInfo.CustomerName),
            nameof(ItemImportInfo.CompanyName),
            nameof(ItemImportInfo.ProviderName),
            nameof(ItemImportInfo.UnitName),
            nameof(ItemImportInfo.SlaId),
            nameof(ItemImportInfo.SlaName),
            nameof(ItemImportInfo.UcId),
            nameof(ItemImportInfo.UcName),
            nameof(ItemImportInfo.OlaId),
            nameof(ItemImportInfo.OlaName),
            nameof(ItemImportInfo.RegistryTypeId),
            nameof(ItemImportInfo.RegistryTypeName),
            nameof(ItemImportInfo.Description),
            nameof(ItemImportInfo.Commentary),
        };

        // Extra columns depend on the item type and are appended after the common ones; Problem
        // and Change share AddInt1, and any other type adds none.
        switch (type)
        {
            case RenlazaType.Request:
                headers.Add(nameof(ItemImportInfo.AddStr1));
                break;
            case RenlazaType.Ticket:
                headers.Add(nameof(ItemImportInfo.AddBool1));
                headers.Add(nameof(ItemImportInfo.AddBool2));
                headers.Add(nameof(ItemImportInfo.AddBool3));
                headers.Add(nameof(ItemImportInfo.AddStr2));
                headers.Add(nameof(ItemImportInfo.AddStr3));
                headers.Add(nameof(ItemImportInfo.AddStr4));
                headers.Add(nameof(ItemImportInfo.AddStr5));
                break;
            case RenlazaType.Incident:
                headers.Add(nameof(ItemImportInfo.AddDate1));
                headers.Add(nameof(ItemImportInfo.AddDate2));
                headers.Add(nameof(ItemImportInfo.AddDate3));
                headers.Add(nameof(ItemImportInfo.AddDate4));
                headers.Add(nameof(ItemImportInfo.AddDate5));
                headers.Add(nameof(ItemImportInfo.AddDate6));
                headers.Add(nameof(ItemImportInfo.AddDate7));
                headers.Add(nameof(ItemImportInfo.AddDate8));
                headers.Add(nameof(ItemImportInfo.AddInt1));
                break;
            case RenlazaType.Problem:
            case RenlazaType.Change:
                headers.Add(nameof(ItemImportInfo.AddInt1));
                break;
        }

        // Builds one ItemImportInfo per worksheet row from the worksheet and the header list.
        List<ItemImportInfo> items = Generic.WorkSheettoList<ItemImportInfo>(worksheet, headers);

        foreach (var item in items)
        {
            item.ProjectId = projectId;
            item.Type = type;
            // Each spreadsheet id moves to its Old* field and the current id is cleared, so later
            // mapping steps start from null. CurrentStep relies on this: a freshly loaded row
            // reports step 1.
            item.OldCategoryId = item.CategoryId;
            item.CategoryId = null;
            item.OldServiceId = item.ServiceId;
            item.ServiceId = null;
            item.OldStateId = item.StateId;
            item.StateId = null;
            item.OldImpactId = item.ImpactId;
            item.ImpactId = null;
            item.OldUrgencyId = item.UrgencyId;
            item.UrgencyId = null;
            item.OldPriorityId = item.PriorityId;
            item.PriorityId = null;
            item.OldRegistryTypeId = item.RegistryTypeId;
            item.RegistryTypeId = null;
            item.OldSlaId = item.SlaId;
            item.SlaId = null;
            item.OldUcId = item.UcId;
            item.UcId = null;
            item.OldOlaId = item.OlaId;
            item.OlaId = null;
            // The NoHtml fields start as plain copies of the raw text.
            item.DescriptionNoHtml = item.Description;
            item.CommentaryNoHtml = item.Commentary;

            this.moduleImport.Add(item);
        }
    }

    /// <summary>
    /// Creates or updates items from the staged rows of one project and type, in the order the DAO
    /// lists them.
    /// </summary>
    public void Import(int projectId, RenlazaType type)
    {
        var imports = this.moduleImport.List(projectId, type);
        // Tracks the previous row's item, so that rows without their own IdbyProject are applied
        // to the item created just before them.
        ItemInfo father = null;
        foreach (var import in imports)
        {
            try
            {
                ItemInfo item = new ItemInfo();
                Generic.CopyValues(import, item);
                // A row with an IdbyProject starts a new item: the Id is reset to 0 before
                // AddImport.
                if (!string.IsNullOrEmpty(item.IdbyProject))
                {
                    item.Id = 0;
                    this.moduleItems.AddImport(item, projectId);
                }
                else if (father != null && father.Id != 0)
                {
                    item.Id = father.Id;
                    item.OpenedDate = null;
                    this.moduleItems.UpdateImport(item, projectId);
                }

                // The continuation row becomes the new father and carries the same Id, so a run of
                // continuation rows all update the one item.
                father = item;
                // Each staged row is deleted only after it has been handled. If a row throws, the
                // loop stops, and the rows after it stay staged.
                this.moduleImport.Delete(import);
            }
            catch (ExceptionClass)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// These mapper and list methods pass straight through to the DAO with the same project and
    /// type filter and add no logic of their own.
    /// </summary>
    public List<ItemImportInfo> ListCategoriesMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListCategoriesMappers(projectId, type);
    }

    public List<ItemImportInfo> ListStatesMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListStatesMappers(projectId, type);
    }

    public List<ItemImportInfo> ListImpactsMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListImpactsMappers(projectId, type);
    }

    public List<ItemImportInfo> ListUrgenciesMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListUrgenciesMappers(projectId, type);
    }

    public List<ItemImportInfo> ListPrioritiesMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListPrioritiesMappers(projectId, type);
    }

    public List<ItemImportInfo> ListSlasMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListSlasMappers(projectId, type);
    }

    public List<ItemImportInfo> ListUcsMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListUcsMappers(projectId, type);
    }

    public List<ItemImportInfo> ListOlasMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListOlasMappers(projectId, type);
    }

    public List<ItemImportInfo> ListRegistryTypesMappers(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListRegistryTypesMappers(projectId, type);
    }

    public List<ItemImportInfo> ListCategories(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListCategories(projectId, type);
    }

    public List<ItemImportInfo> ListModels(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListModels(projectId, type);
    }

    public List<ItemImportInfo> ListStates(int projectId, RenlazaType type)
    {
        // The DAO method is named ListSates.
        return this.moduleImport.ListSates(projectId, type);
    }

    public List<ItemImportInfo> ListImpacts(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListImpacts(projectId, type);
    }

    public List<ItemImportInfo> ListUrgencies(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListUrgencies(projectId, type);
    }

    public List<ItemImportInfo> ListPriorities(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListPriorities(projectId, type);
    }

    public List<ItemImportInfo> ListRegistryTypes(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListRegistryTypes(projectId, type);
    }

    public List<ItemImportInfo> ListSlas(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListSlas(projectId, type);
    }

    public List<ItemImportInfo> ListUcs(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListUcs(projectId, type);
    }

    public List<ItemImportInfo> ListOlas(int projectId, RenlazaType type)
    {
        return this.moduleImport.ListOlas(projectId, type);
    }

    /// <summary>
    /// Derives the wizard step from the first staged row only: ImpactId set gives 4, otherwise
    /// StateId gives 3, ServiceId gives 2, any other row gives 1, and no staged row gives 0.
    /// </summary>
    public int CurrentStep(int projectId, RenlazaType type)
    {
        int step = 0;
        var import = this.moduleImport.GetFirst(projectId, type);
        if (import != null)
        {
            if (import.ImpactId != null)
            {
                step = 4;
            }
            else if (import.StateId != null)
            {
                step = 3;
            }
            else if (import.ServiceId != null)
            {
                // ServiceId is filled by UpdateCategories, so a category mapping that left it null
                // still reports step 1.
                step = 2;
            }
            else
            {
                step = 1;
            }
        }

        return step;
    }
}
