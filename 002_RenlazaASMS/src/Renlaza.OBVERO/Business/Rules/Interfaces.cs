namespace Renlaza.OBVERO.Business.Rules
{
    using System.Collections.Generic;
    using Renlaza.Common.Exceptions;
    using Renlaza.ASMS.Data.Context;
    using System;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Entities;
    using System.Xml.Serialization;
    using System.Xml.Xsl;
    using Renlaza.ASMS.Data.Access;
    using System.Security.Permissions;
    using System.Linq.Expressions;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Interfaces are per-project or per-model overrides of builtin fields, each with per-status
    /// settings. The DAOs are wrapped in Lazy, so each is created on first use by a method.
    /// </summary>
    public class Interfaces : Renlaza.ASMS.Interfaces.IInterfaces
	{
        private readonly BaseContext context;

        private readonly Lazy<InterfaceDAO> lazyModuleInterface;

        private readonly Lazy<InterfaceBuiltinDAO> lazyModuleBuiltin;

        private readonly Lazy<InterfaceStatusDAO> lazyModuleStatus;

        /// <summary>
        /// Resolves ISearchable implementations by the registration name stored in a builtin's
        /// ClassName.
        /// </summary>
        private readonly IUnityContainer Container;

        private InterfaceDAO moduleInterface
        {
            get
            {
                return this.lazyModuleInterface.Value;
            }
        }

        private InterfaceBuiltinDAO moduleBuiltin
        {
            get
            {
                return this.lazyModuleBuiltin.Value;
            }
        }

        private InterfaceStatusDAO moduleStatus
        {
            get
            {
                return this.lazyModuleStatus.Value;
            }
        }

        public Interfaces(BaseContext _context, Lazy<InterfaceDAO> _lazyModuleInterface, Lazy<InterfaceBuiltinDAO> _lazyModuleBuiltin, Lazy<InterfaceStatusDAO> _lazyModuleStatus, IUnityContainer _Container)
        {
            this.context = _context;
            this.lazyModuleInterface = _lazyModuleInterface;
            this.lazyModuleBuiltin = _lazyModuleBuiltin;
            this.lazyModuleStatus = _lazyModuleStatus;
            this.Container = _Container;
        }

        /// <summary>
        ///  Lista los campos de una tabla pero por proyecto (Busqueda avanzada)
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type"> Renlaza Type (Problem, etc)</param>
        /// <returns>Lista con la información de la Busqueda</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchField> ListSearchFieldbyProject(int projectId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search)
        {
            var listSearchFields = new List<SearchField>();

            // KnownError has no fields of its own. It uses the Problem builtins and the Problem
            // interfaces of the project.
            if (type == RenlazaType.KnownError)
                type = RenlazaType.Problem;

            // The builtin list is the full field set. Project interfaces can only rename fields;
            // they never add or remove one.
            listSearchFields = this.moduleBuiltin.ListSearchField(type, interfaceType);

            var listInterfaces = this.moduleInterface.List(x => x.ProjectId == projectId && x.Type == type);

            foreach (var searchField in listSearchFields)
            {
                // Matched on BuiltinId. Find takes the first match, so when several interfaces
                // share a builtin only the first name applies. A field with no match keeps its
                // builtin name.
                var interfaceAvaliable = listInterfaces.Find(x => x.BuiltinId == searchField.Id);

                // The field objects returned by the builtin DAO are changed in place.
                if (interfaceAvaliable != null)
                    searchField.Name = interfaceAvaliable.Name;
            }

            return listSearchFields;
        }

        /// <summary>
        ///  Lista los campos de una tabla pero por modelo (Busqueda avanzada)
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <param name="type"> Renlaza Type (Problem, etc)</param>
        /// <returns>Lista con la información de la Busqueda</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchField> ListSearchFieldbyModel(int modelId, RenlazaType type, InterfaceType interfaceType = InterfaceType.Search)
        {
            var listSearchFields = new List<SearchField>();

            // Same KnownError to Problem mapping as in the project variant.
            if (type == RenlazaType.KnownError)
                type = RenlazaType.Problem;

            listSearchFields = this.moduleBuiltin.ListSearchField(type, interfaceType);

            // Same merge as in the project variant, filtered by model instead.
            var listInterfaces = this.moduleInterface.List(x => x.ModelId == modelId && x.Type == type);

            foreach (var searchField in listSearchFields)
            {
                var interfaceAvaliable = listInterfaces.Find(x => x.BuiltinId == searchField.Id);

                if (interfaceAvaliable != null)
                    searchField.Name = interfaceAvaliable.Name;
            }

            return listSearchFields;
        }

        /// <summary>
        ///  Lista los campos de una tabla (Busqueda Avanzada)
        /// </summary>
        /// <param name="type"> Renlaza Type (Problem, etc)</param>
        /// <returns>Lista con la información de la Busqueda</returns>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchField> ListSearchField(RenlazaType type, InterfaceType interfaceType = InterfaceType.Search)
        {
            new List<SearchField>();

            // Same KnownError to Problem mapping. The builtin fields are returned with no
            // renaming.
            if (type == RenlazaType.KnownError)
                type = RenlazaType.Problem;

            return this.moduleBuiltin.ListSearchField(type, interfaceType);
        }

        /// <summary>
        ///  Obtiene el objeto a través de su Id (Busqueda Avanzada)
        /// </summary>
        /// <param name="id"> Id que identifica el objeto </param>
        /// <returns>Campo de búsqueda del objeto</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public SearchField GetSearchField(int id)
        {
            SearchField field = null;

            var builtin = this.moduleBuiltin.GetObject(id);

            // Null when no builtin has this id.
            if (builtin != null)
                field = builtin.GetSearchField();
            return field;
        }

        /// <summary>
        ///  Función que lista los operadores validos de acuerdo al tipo
        /// de campo (Busqueda Avanzada)
        /// </summary>
        /// <param name="fieldType"> Tipo del campo </param>
        /// <returns>lista con los operadores</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchOperator> ListSearchOperators(FieldType fieldType)
        {
            return this.moduleInterface.ListSearchOperators(fieldType);
        }

        /// <summary>
        ///  Lista de operadores que se inicializan con valores (Busqueda Avanzada)
        /// </summary>
        /// <param name="fieldType"> Tipo del campo </param>
        /// <returns>Lista con la informacion de los elementos</returns>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchValue> ListSearchConstants(FieldType fieldType)
        {
            return this.moduleInterface.ListSearchConstants(fieldType);
        }

        /// <summary>
        ///  Lista que indica las funciones disponibles (Busqueda Avanzada)
        /// </summary>
        /// <param name="fieldType"> Tipo del campo </param>
        /// <returns>Lista con la informacion de los elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceFunctionInfo> ListSearchFunctions(FieldType fieldType)
        {
            return this.moduleInterface.ListSearchFunctions(fieldType);
        }

        /// <summary>
        ///  Lista recurcivas de operadores que se inicializan con valores (Busqueda Avanzada)
        /// </summary>
        /// <param name="fieldType"> Tipo del campo </param>
        /// <returns>Lista con la informacion de los elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchValue> ListSearchRecursiveConstants(FieldType fieldType)
        {
            return this.moduleInterface.ListSearchRecursiveConstants(fieldType);
        }

        /// <summary>
        ///  Lista de interfaces configuradas por modelo para listado 
        /// </summary>        
        /// <param name="modelId">Id del modelo</param>
        /// <param name="type">Tipo de los datos en el parámetro</param>
        /// <returns>Lista con la informacion de los elementos</returns> 
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceDataInfo> ListDatabyModel(int modelId, RenlazaType type, int idState, RenlazaConsoleType typeConsole)
        {
            // Filters by type and model here. idState and typeConsole are handed to the DAO to
            // choose the status-specific data.
            return this.moduleInterface.ListData(x => x.Type ==  type && x.ModelId == modelId, idState, typeConsole);
        }

        /// <summary>
        ///  Lista de interfaces configuradas por proyecto para listado 
        /// </summary>        
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de los datos en el parámetro</param>
        /// <returns>Lista con la informacion de los elementos</returns> 
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceDataInfo> ListDatabyProject(int projectId, RenlazaType type, int idState, RenlazaConsoleType typeConsole)
        {
            return this.moduleInterface.ListData(x => x.Type == type && x.ProjectId == projectId, idState, typeConsole);
        }

        /// <summary>
        ///  Lista todas las interfaces configuradas por modelo para Form
        /// </summary>        
        /// <param name="modelId">Id del modelo</param>
        /// <param name="type">Tipo de los datos en el parámetro</param>
        /// <returns>Lista con la informacion de los elementos</returns>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceInfo> ListbyModel(int modelId, RenlazaType type)
        {
            return this.moduleInterface.ListbyModel(type, modelId);
        }

        /// <summary>
        ///  Lista todas las interfaces configuradas por proyecto para Form
        /// </summary>        
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de los datos en el parámetro</param>
        /// <returns>Lista con la informacion de los elementos</returns>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Interface.List")]
        public List<InterfaceInfo> ListbyProject(int projectId, RenlazaType type)
        {
            return this.moduleInterface.List(x => x.Type == type && x.ProjectId == projectId);
        }

        /// <summary>
        ///  Lista de interfaces y su configuración de estado desde Interfaz administración
        /// </summary>
        /// <param name="interfaceId">Id de la interfaz</param>
        /// <param name="consoleType">Tipo de consola</param>
        /// <returns>Lista con la informacion de los elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceStatusInfo> ListStatus(int interfaceId, RenlazaConsoleType consoleType)
        {
            return moduleStatus.List(x => x.InterfaceId == interfaceId && x.ConsoleType == consoleType);
        }

        /// <summary>
        ///  Actualiza el nombre de una interface
        /// </summary>
        /// <param name="item">Objeto que contiene guarda la info</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Interface.Update")]
        public void Update(InterfaceInfo item)
        {
            // The role demand applies only to this overload. The two-argument overload, used by
            // ImportModel, carries no demand.
            DateTime now = DateTime.Now;
            this.Update(item, now);
        }

        /// <summary>
        ///  Actualiza el nombre de una interface
        /// </summary>
        /// <param name="item">Objeto que contiene guarda la info</param>
        public void Update(InterfaceInfo item, DateTime now)
        {
            this.moduleInterface.Update(item);
        }

        /// <summary>
        ///  Actualiza la información del estado espesifico de la interfaz
        /// </summary>
        /// <param name="item">Objeto que contiene guarda la info</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void UpdateStatus(InterfaceStatusInfo item)
        {
            DateTime now = DateTime.Now;
            this.UpdateStatus(item, now);
        }

        public void UpdateStatus(InterfaceStatusInfo item, DateTime now)
        {
            this.moduleStatus.Update(item);
        }

        /// <summary>
        ///  Lista de interfaces configuradas por estado
        /// </summary>
        /// <param name="statusId">Id del estado</param>
        /// <returns>Lista con la información delos elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceStatusInfo> ListStatusbyStatus(int statusId)
        {
            return this.moduleStatus.List(x => x.StatusId == statusId);
        }

        /// <summary>
        ///  Lista de interfaces configuradas por modelo
        /// </summary>
        /// <returns>Lista con información delos elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<InterfaceStatusInfo> ListStatusbyModel(RenlazaType type, int modelId)
        {
            return this.moduleStatus.ListbyModel(type, modelId);
        }

        /// <summary>
        /// Obtiene toda la información de la interfaz
        /// </summary>
        /// <param name="id">id de la interfaz</param>
        /// <returns>Contiene la información de la interfaz</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Interface.GetObject")]
        public InterfaceInfo GetObject(int id)
        {
            return this.moduleInterface.GetObject(id);
        }

        /// <summary>
        /// Agrega una interfaz a un modelo
        /// </summary>
        /// <param name="type">Tipo de datos al que pertenece el modelo</param>
        /// <param name="modelId">Id del modelo</param>
        public void AddbyModel(RenlazaType type, int modelId)
        {
            // Creates one interface per Form builtin of the type. Each has an empty label, is
            // bound to the model, and gets its status rows through Add.
            var interfaces = this.moduleBuiltin.ListbyType(type, InterfaceType.Form);

            DateTime now = DateTime.Now;

            foreach (var item in interfaces)
            {
                var auxInterface = new InterfaceInfo();                
                auxInterface.Label = "";
                auxInterface.ModelId = modelId;
                auxInterface.BuiltinId = item.Id;
                auxInterface.Type = item.Type;
                this.Add(auxInterface, now);
            }
        }

        /// <summary>
        /// Agrega una interfaz a un proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        public void AddbyProject(int projectId)
        {            
            // Only these eight types get project-level interfaces.
            var interfaces = this.moduleBuiltin.ListbyTypes(new List<RenlazaType>() { RenlazaType.Service, RenlazaType.SLA, RenlazaType.UC, RenlazaType.OLA, RenlazaType.Client, RenlazaType.Specialist, RenlazaType.Company, RenlazaType.Provider }, InterfaceType.Form);

            var now = DateTime.Now;

            foreach (var item in interfaces)
            {
                var auxInterface = new InterfaceInfo();
                auxInterface.Label = "";
                auxInterface.ProjectId = projectId;
                auxInterface.BuiltinId = item.Id;
                auxInterface.Type = item.Type;
                this.Add(auxInterface, now);
            }   
        }

        /// <summary>
        /// Agrega una interfaz
        /// </summary>
        /// <param name="item">Objeto que  con la información de la interface</param>
        public void Add(InterfaceInfo item, DateTime now)
        {
            // Add must run first: it is expected to fill item.Id. If Id is still null, Id.Value
            // throws and no status rows are created.
            this.moduleInterface.Add(item);
            // Status rows are created for whichever of ProjectId or ModelId the interface carries.
            this.moduleStatus.AddbyInterface(item.Id.Value, item.Type, item.ProjectId, item.ModelId);
        }

        /// <summary>
        /// Elimina la info del estado de la interfaz y la de interfaz
        /// </summary>
        /// <param name="interfaceId">Id de la interfaz</param>
        public void Delete(int interfaceId, DateTime now)
        {
            // Status rows go first because they refer to the interface by InterfaceId.
            this.moduleStatus.DeletebyInterface(interfaceId);
            this.moduleInterface.Delete(interfaceId);
        }

        /// <summary>
        /// Elimina las interfaces de un modelo
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        public void DeletebyModel(int modelId)
        {
            DateTime now = DateTime.Now;

            // Ids are listed first, then each interface is deleted with its status rows through
            // separate DAO calls.
            var listIdInterfaces = this.moduleInterface.ListSearchIds(x => x.ModelId == modelId);

            foreach (var item in listIdInterfaces)
            {
                this.Delete(item, now);
            }
        }

        /// <summary>
        /// Elimina las interfaces de un proyecto
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        public void DeletebyProject(int projectId)
        {
            DateTime now = DateTime.Now;

            // For projects, only interfaces tied to a builtin are removed. Model deletion removes
            // every interface of the model.
            var listIdInterfaces = this.moduleInterface.ListSearchIds(x => x.ProjectId == projectId && x.BuiltinId != null);

            foreach (var item in listIdInterfaces)
            {
                this.Delete(item, now);
            }   
        }

        /// <summary>
        ///  Obtiene los elementos a mostrar en el combo de Búsqueda Avanzada
        /// </summary>
        /// <param name="id">Id del builtin relacionado</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="itemType">Id del tipo de elemento en la que se encuentra</param>
        /// <returns>Lista con la información delos elementos</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<SearchValue> ListSearchValues(string filter,int id, int projectId,int modelId, RenlazaType itemType)
        {
            List<SearchValue> listResult = new List<SearchValue>();
            // An unknown builtin id yields an empty list. Otherwise the builtin's ClassName
            // selects the registered ISearchable, and Resolve throws if no registration has that
            // name.
            var builtin = this.moduleBuiltin.GetObject(id);
            if (builtin != null)
            {
                Renlaza.ASMS.Interfaces.ISearchable instance = Container.Resolve<Renlaza.ASMS.Interfaces.ISearchable>(builtin.ClassName);
                // builtin.Member tells the implementation which member to list values for.
                listResult = instance.ListSearchValues(filter, projectId, modelId, itemType, builtin.Member);
            }
            return listResult;
        }

        /// <summary>
        ///  Actualiza la Configuracion de un campo en frontend
        /// </summary>
        /// <param name="userId"> Id del Usuario </param>
        /// <param name="tableId"> Id de la Tabla </param>
        /// <param name="fieldId"> Id del Campo </param>
        /// <param name="visible"> Indicador de visibilidad </param>
        /// <returns> Booleano indicando de la opercación fue existosa o no </returns>
        public bool UpdateConfigFrontEnd(int userId, int tableId, int fieldId, int visible, int searcher)
        {
            return true;
        }

        /// <summary>
        ///  Actualiza la Configuracion del searcher de un campo en frontend
        /// </summary>
        /// <param name="userId"> Id del Usuario </param>
        /// <param name="type"> Tipo de tabla validar con el enumerador renlaza type </param>
        /// <param name="searcher"> Text para actualizar en searcher </param>
        /// <returns> Booleano indicando de la opercación fue existosa o no </returns>
        public bool UpdateConfigFrontEnd(int userId, RenlazaType type, int searcher)
        {
            return true;
        }

        /// <summary>
        ///  Lista de campos a mostrar por usuario y por tabla en buscador y en columnas
        /// </summary>
        /// <param name="userId"> Id del usuario </param>
        /// <param name="tableId"> Id de la tabla </param>
        /// <returns> Lista de tipo SearchField con los campos de la Tabla </returns>
        public List<SearchField> ListFieldSearcherByUser(int userId, int tableId)
        {
            return new List<SearchField>();
        }

        /// <summary>
        /// Retorna un listado con los campos de búsqueda configuradas por el usuario según el tipo de dato
        /// </summary>
        /// <param name="userId"> Id del usuario </param>
        /// <param name="type"> Tipo de dato al que se le quiere obtener los campos de búsqueda </param>
        /// <returns> Lista de campos de búsqueda </returns>
        public List<SearchField> ListFieldSearcherByUser(int userId, RenlazaType type)
        {
            return new List<SearchField>();
        }

        /// <summary>
        /// Elimina todo la información básica de un modelo y lo ingresa de nuevo.
        /// </summary>        
        public void ImportModel(ModelInfo item)
        {
            // Each imported interface is stored as new under this model and type. The status rows
            // are then rewritten to point at the new interface ids.
            var now = DateTime.Now;            
            
            int interfaceActualId, interfaceNewId;
            foreach (var itemInterface in item.Interfaces)
            {                
                // Interface Id is nullable here; the cast throws when it is null.
                interfaceActualId = (int)itemInterface.Id;

                itemInterface.Id = 0;
                itemInterface.ModelId = item.Id;
                itemInterface.Type = item.Type;

                this.Update(itemInterface, now);

                // The Id read after the save is taken as the interface's new id.
                interfaceNewId = (int)itemInterface.Id;

                // Status rows are remapped while the old id is still known, before the next
                // interface is processed.
                foreach (var itemInterfaceState in item.InterfaceStatus)
                {                    
                    if (itemInterfaceState.InterfaceId == interfaceActualId)
                        itemInterfaceState.InterfaceId = interfaceNewId;
                }
            }            
            // Statuses are saved only after all interfaces, so each carries its remapped
            // InterfaceId.
            foreach (var itemInterfaceState in item.InterfaceStatus)
            {
                UpdateStatus(itemInterfaceState, now);
            }
        }

    }
}
