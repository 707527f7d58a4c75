using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System;
using System.IO;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Clase de reglas de negocios de plantillas
    /// </summary>
    public class Templates : ITemplates
    {
        #region Miembros

        /// <summary>
        /// instancia del contexto
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Instancia de datos de la plantilla
        /// </summary>
        private readonly Lazy<TemplateDAO> lazyModuleTemplate;

        /// <summary>
        /// Instancia de datos de la plantilla
        /// </summary>
        private TemplateDAO moduleTemplate
        {
            get
            {
                return lazyModuleTemplate.Value;
            }
        }

        #endregion Miembros

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">data context</param>
        public Templates(
            BaseContext _context
            , Lazy<TemplateDAO> _lazyModuleTemplate) 
        {
            context = _context;
            lazyModuleTemplate = _lazyModuleTemplate;
        }
        #endregion Constructor

        #region Consultar

        /// <summary>
        /// Obtiene un listado de plantillas
        /// </summary>
        /// <returns>Retorna un listado de plantillas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TemplateInfo> List()
        {
            return moduleTemplate.List();
        }

        /// <summary>
        /// obtiene una lista de plantillas por tipo
        /// </summary>
        /// <param name="type">tipo de plantilla</param>
        /// <returns>lista encontrada</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<TemplateInfo> ListbyType(RenlazaType type)
        {
            // The predicate is handed to the DAO unchanged and selects templates of this type.
            return moduleTemplate.List(x => x.Type == type);
        }

        #endregion Consultar

        #region Eliminar

        /// <summary>
        /// Elimina una plantilla
        /// </summary>
        /// <param name="id">Plantilla identificador</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Delete(int id)
        {
            // Only Delete is wrapped in a transaction here; Add and Update call the DAO directly.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleTemplate.Delete(id);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        #endregion //Eliminar

        #region Modificar

        /// <summary>
        /// Obtiene una plantilla base
        /// </summary>
        /// <param name="id">id plantilla</param>
        /// <returns>plantilla encontrada</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public TemplateInfo GetObject(int id)
        {
            return moduleTemplate.GetObject(id);
        }


        /// <summary>
        /// Actualiza una plantilla existente
        /// </summary>
        /// <param name="item">plantilla a actualizar</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Update(TemplateInfo item)
        {
            moduleTemplate.Update(item);
        }

        /// <summary>
        /// Agrega una plantilla
        /// </summary>
        /// <param name="item">plantilla</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Add(TemplateInfo item)
        {
            moduleTemplate.Add(item);
        }

        /// <summary>
        /// Agrega una plantilla cuyo texto se lee de un flujo
        /// </summary>
        /// <param name="name">nombre de la plantilla</param>
        /// <param name="type">tipo de plantilla</param>
        /// <param name="input">flujo con el texto de la plantilla</param>
        /// <returns>identificador de la plantilla creada</returns>
        public int Add(string name, RenlazaType type, Stream input)
        {
            // Disposing the StreamReader also closes the input stream, so the caller cannot reuse
            // it afterwards. The whole text is read into memory, and the encoding is detected by
            // StreamReader, with UTF-8 as its default.
            var temp = new TemplateInfo();
            temp.Name = name;
            temp.Type = type;
            using (var reader = new StreamReader(input))
            {
                temp.Text = reader.ReadToEnd();
            }
            moduleTemplate.Add(temp);
            // Relies on the DAO assigning Id during Add. `.Value` throws InvalidOperationException
            // if it is still null.
            return temp.Id.Value;
        }

        /// <summary>
        /// An unknown id writes nothing. The writer is not disposed, so the output stream stays
        /// open for the caller.
        /// </summary>
        public void Get(int id, Stream output)
        {
            var template = moduleTemplate.GetObject(id);
            if (template != null)
            {
                var writer = new StreamWriter(output);
                writer.Write(template.Text);
                // StreamWriter buffers, so Flush is what pushes the text into output before the
                // method returns.
                writer.Flush();
            }
        }

        #endregion //Modificar
    }
}
