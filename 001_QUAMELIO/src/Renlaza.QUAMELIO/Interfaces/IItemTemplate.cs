using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;


namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Item Template Interface
    /// </summary>
    public interface IItemTemplate
    {
        /// <summary>
        /// Adds an item template.
        /// </summary>
        void Add(ItemTemplateInfo item);
        /// <summary>
        /// To add Template from fields of item.
        /// </summary>
        /// <param name="name">Template name</param>
        /// <param name="item">Item Information.<see cref="ItemOpened"/></param>
        void AddTemplate(string name, ItemOpened item);
        /// <summary>
        /// To get a template from Identity
        /// </summary>
        /// <param name="templateId">Identity Template</param>
        /// <returns>Template<see cref="ItemTemplateInfo"/></returns>
        ItemTemplateInfo GetObject(int templateId);
        /// <summary>
        /// To get an item from Template
        /// </summary>
        /// <param name="id">Identity</param>
        /// <returns>Item<see cref="ItemInfo"/></returns>
        ItemInfo GetObjectfromTemplate(int id);
        /// <summary>
        /// Updates an item Template
        /// </summary>
        /// <param name="item">Template information.<see cref="ItemTemplateInfo"/></param>
        void Update(ItemTemplateInfo item);
        /// <summary>
        /// Deletes an item template.
        /// </summary>
        /// <param name="templateId">Identity of the item template.</param>
        void Delete(int templateId);
        /// <summary>
        /// Lists item templates.
        /// </summary>
        /// <param name="projectId">Identity of the project.</param>
        /// <param name="caseType">Identity of the item type.</param> 
        /// <returns>List of item templates. <see cref="List{ItemTemplateInfo}"/></returns>
        List<ItemTemplateInfo> ListbyProject(int projectId, RenlazaType caseType);
    }
}
