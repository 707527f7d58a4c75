using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reglas de negocio de los formularios
    /// </summary>
    public class Form : IForm
    {
        /// <summary>
        /// Gets Context data access
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The DAO is created only on first use.
        /// </summary>
        private readonly Lazy<FormDAO> lazyModuleForm;
        private FormDAO moduleForm
        {
            get { return lazyModuleForm.Value; }
        }

        public Form(BaseContext _context, Lazy<FormDAO> _lazyModuleForm)
        {
            context = _context;
            lazyModuleForm = _lazyModuleForm;
        }

        /// <summary>
        /// Adds a new item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Add(FormInfo item)
        {
            // The insert runs in its own transaction. Any exception rolls it back and is rethrown
            // unchanged.
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleForm.Add(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Delete(int id)
        {
            // The delete follows the same rule: commit on success, roll back and rethrow on any
            // failure.
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleForm.Delete(id);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The form object</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public FormInfo GetObject(int id)
        {
            return moduleForm.GetObject(id);
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Update(FormInfo item)
        {
            // Unlike Add and Delete, no explicit transaction is opened here.
            moduleForm.Update(item);
        }

        /// <summary>
        /// Lista de Formularios
        /// </summary>
        /// <returns>The Forms list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<FormInfo> ListbyProject(RenlazaType type, int projectId)
        {
            // The model id is null, so only the project filter is passed to the DAO.
            return moduleForm.List(type, projectId, null);
        }

        /// <summary>
        /// Lista de Formularios
        /// </summary>
        /// <returns>The Forms list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<FormInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // The project id is null, so only the model filter is passed to the DAO.
            return moduleForm.List(type, null, modelId);
        }

        /// <summary>
        /// Busca los Formularios que cumplan el texto a buscar
        /// </summary>
        /// <param name="text">Condición de busqueda</param>
        /// <returns>The list of array to search</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<FormInfo> Search(string text, RenlazaType? type = null, int? projectId = null, int? modelId = null)
        {
            // Every filter other than text is optional and is passed through as given, null
            // included.
            return moduleForm.Search(text, type, projectId, modelId);
        }
    }
}
