using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Cola de llamadas a servicios web: la accion WebServiceAction la llena y el modulo WebServiceModule la consume.
    /// </summary>
    public class WebService : IWebService
    {
        #region Miembros

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de llamadas a servicios web
        /// </summary>
        private readonly Lazy<WebServiceDAO> lazyModuleWebService;

        /// <summary>
        /// Modulo de llamadas a servicios web
        /// </summary>
        private WebServiceDAO moduleWebService { get { return this.lazyModuleWebService.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleWebService">Modulo de llamadas a servicios web</param>
        public WebService(BaseContext _context, Lazy<WebServiceDAO> _lazyModuleWebService)
        {
            this.context = _context;
            this.lazyModuleWebService = _lazyModuleWebService;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Encola una llamada
        /// </summary>
        /// <param name="FileServer">Llamada</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Add(WebServiceInfo FileServer)
        {
            this.moduleWebService.Add(FileServer);
        }

        /// <summary>
        /// Actualiza una llamada
        /// </summary>
        /// <param name="FileServer">Llamada</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Update(WebServiceInfo FileServer)
        {
            this.moduleWebService.Update(FileServer);
        }

        /// <summary>
        /// Lista las llamadas encoladas, en el orden en que llegaron
        /// </summary>
        /// <returns>Llamadas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WebServiceInfo> List()
        {
            return this.moduleWebService.List(x => true, x => x.Id, SortDirectionCode.Asc);
        }

        /// <summary>
        /// Lista las llamadas encoladas de unos tipos, en el orden en que llegaron
        /// </summary>
        /// <param name="types">Tipos de elemento</param>
        /// <returns>Llamadas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<WebServiceInfo> List(List<RenlazaType> types)
        {
            return this.moduleWebService.List(x => types.Contains(x.Type), x => x.Id, SortDirectionCode.Asc);
        }

        /// <summary>
        /// Obtiene una llamada
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Llamada</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public WebServiceInfo Get(int id)
        {
            return this.moduleWebService.GetObject(id);
        }

        /// <summary>
        /// Saca una llamada de la cola
        /// </summary>
        /// <param name="id">Identificador</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Delete(int id)
        {
            this.moduleWebService.Delete(id);
        }

        /// <summary>
        /// Saca una llamada de la cola
        /// </summary>
        /// <param name="item">Llamada</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void Delete(WebServiceInfo item)
        {
            this.moduleWebService.Delete(item);
        }

        #endregion
    }
}
