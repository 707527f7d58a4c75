namespace Renlaza.ASS.Modules
{
    using ASMS.Entities;
    using ASMS.Modules;
    using ASS.Entities;
    using Interfaces;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Parent class of compiled actions
    /// </summary>
    public class CompiledAction : ASMS.Modules.CompiledAction
    {
        #region Properties
        /// <summary>
        /// Lazy de instance of Article
        /// </summary>
        private readonly Lazy<IArticle> lazyModule;

        /// <summary>
        /// Propiedad privada que contiene una instancia del módulo
        /// </summary>
        private IArticle module
        {
            get
            {
                return lazyModule.Value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CompiledAction()
        {
            // The article module is resolved lazily, so it is only built the first time UpdateDB
            // needs it.
            lazyModule = this.Container.Resolve<Lazy<IArticle>>();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Update the record in database
        /// </summary>
        /// <param name="context">current object in context</param>
        /// <param name="parameters">parameters for update method</param>
        public override void UpdateDB(object context, Dictionary<string, string> parameters)
        {
            Type type = context.GetType();
            // Only a context whose runtime type is named exactly ArticleOpenedInfo is updated; any
            // other context is ignored without error.
            if (type.Name == "ArticleOpenedInfo")
            {
                ArticleInfo parentEntity = (ArticleInfo)context;
                // The values returned by Update are copied back into the caller's object, so the
                // context reflects the saved record.
                Generic.CopyValues(module.Update(parentEntity), parentEntity);
            }
        }
        #endregion     
    }
}
