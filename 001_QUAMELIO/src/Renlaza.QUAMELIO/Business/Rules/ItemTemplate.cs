using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Reglas de las plantillas de casos: los valores con que se precarga un caso nuevo.
    /// </summary>
    public class ItemTemplate : IItemTemplate
    {
        private readonly Lazy<ItemTemplateDAO> lazyModuleTemplate;

        private ItemTemplateDAO moduleTemplate => lazyModuleTemplate.Value;

        /// <summary>
        /// Crea una nueva instancia de <see cref="ItemTemplate"/>.
        /// </summary>
        /// <param name="_lazyModuleTemplate">Acceso a datos de las plantillas</param>
        public ItemTemplate(Lazy<ItemTemplateDAO> _lazyModuleTemplate)
        {
            lazyModuleTemplate = _lazyModuleTemplate;
        }

        /// <summary>
        /// Añade una plantilla.
        /// </summary>
        [ExceptionCallHandler]
        public void Add(ItemTemplateInfo item)
        {
            moduleTemplate.Add(item);
        }

        /// <summary>
        /// Añade una plantilla del usuario actual con los campos del caso.
        /// </summary>
        /// <param name="name">Nombre de la plantilla</param>
        /// <param name="item">Caso del que se toman los campos</param>
        [ExceptionCallHandler]
        public void AddTemplate(string name, ItemOpened item)
        {
            moduleTemplate.Add(new ItemTemplateInfo
            {
                Name = name,
                UserId = Generic.GetCurrentUser(),
                CaseType = item.Type,
                ProjectId = item.ProjectId,
                CategoryId = item.CategoryId,
                ResponsibleId = item.ResponsibleId,
                GroupId = item.GroupId,
                ServiceId = item.ServiceId,
                ImpactId = item.ImpactId,
                UrgencyId = item.UrgencyId,
                PriorityId = item.PriorityId,
                CustomerId = item.CustomerId,
                CompanyId = item.CompanyId,
                CiId = item.CiId
            });
        }

        /// <summary>
        /// Obtiene una plantilla con los nombres de sus valores.
        /// </summary>
        [ExceptionCallHandler]
        public ItemTemplateInfo GetObject(int templateId)
        {
            return moduleTemplate.GetObject(templateId);
        }

        /// <summary>
        /// Obtiene un caso nuevo con los valores de la plantilla, o null si no existe.
        /// </summary>
        [ExceptionCallHandler]
        public ItemInfo GetObjectfromTemplate(int id)
        {
            var template = moduleTemplate.GetObject(id);
            if (template == null)
                return null;

            var item = new ItemInfo
            {
                ProjectId = template.ProjectId,
                CategoryId = template.CategoryId,
                CategoryName = template.CategoryName,
                ResponsibleId = template.ResponsibleId,
                ResponsibleName = template.ResponsibleName,
                GroupId = template.GroupId,
                GroupName = template.GroupName,
                ServiceId = template.ServiceId,
                ServiceName = template.ServiceName,
                ImpactId = template.ImpactId,
                UrgencyId = template.UrgencyId,
                PriorityId = template.PriorityId,
                CustomerId = template.CustomerId,
                CustomerName = template.CustomerName,
                CompanyId = template.CompanyId,
                CompanyName = template.CompanyName,
                CiId = template.CiId,
                CiName = template.CiName
            };
            if (template.CaseType.HasValue)
                item.Type = template.CaseType.Value;
            return item;
        }

        /// <summary>
        /// Actualiza una plantilla.
        /// </summary>
        [ExceptionCallHandler]
        public void Update(ItemTemplateInfo item)
        {
            moduleTemplate.Update(item);
        }

        /// <summary>
        /// Borra una plantilla.
        /// </summary>
        [ExceptionCallHandler]
        public void Delete(int templateId)
        {
            moduleTemplate.Delete(templateId);
        }

        /// <summary>
        /// Lista las plantillas de un proyecto para un tipo de caso.
        /// </summary>
        [ExceptionCallHandler]
        public List<ItemTemplateInfo> ListbyProject(int projectId, RenlazaType caseType)
        {
            return moduleTemplate.ListbyProject(projectId, caseType);
        }
    }
}
