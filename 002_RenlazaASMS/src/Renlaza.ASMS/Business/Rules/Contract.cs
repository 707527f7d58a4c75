/*
 * Business rules for contracts and related documents, sitting between callers and a set of data
 * access objects and modules that are only created when first used. Reads, searches and link
 * changes pass straight through to one DAO each. Add, Update and Delete instead open a transaction
 * on the injected context and chain several steps inside it: the contract row, its project link,
 * its cost center, its additional fields and a history note. Add and Update re-read the saved
 * contract and hand the old and new versions to the history module, with GetExclutions naming the
 * properties that must stay out of the notes. Of all the public methods, only Get, Add, Update and
 * Delete demand a role from the current principal.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Regla de negocio asociada a la lógica de Contrato
    /// </summary>
    public class Contract : Interfaces.IContract
    {
        #region Attributes

        /// <summary>
        /// In this class the context is used only to begin the transactions in Add, Update and
        /// Delete.
        /// </summary>
        private readonly Data.Context.BaseContext context;
        /// <summary>
        /// Every dependency is held as a Lazy, so a DAO or module is built only when its property
        /// below is first read; a plain List call, for example, never creates the project, SLA,
        /// history or cost center instances.
        /// </summary>
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractDAO> lazyModuleContract;
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractProjectDAO> lazyModuleContractProject;
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractSelfDAO> lazyModulContractSelf;
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractSlaOpenedDAO> lazyModuleContractSla;
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractServiceOpenedDAO> lazyModuleContractServiceOpened;
        private readonly Lazy<Renlaza.ASMS.Data.Access.ContractCIOpenedDAO> lazyModuleContractCIOpened;
        private readonly Lazy<Interfaces.IFields> lazyModuleFields;
        private readonly Lazy<Interfaces.IHistory> lazyModuleHistory;
        private readonly Lazy<Common.Interfaces.ISchedule> lazyModuleSchedule;
        private readonly Lazy<Interfaces.ICostCenters> lazyModuleCostCenters;

        /// <summary>
        /// Each of these properties unwraps its Lazy field: the first read creates the instance and
        /// later reads return that same instance.
        /// </summary>
        private Renlaza.ASMS.Data.Access.ContractDAO moduleContract
        {
            get { return lazyModuleContract.Value; }
        }

        private Renlaza.ASMS.Data.Access.ContractProjectDAO moduleContractProject
        {
            get { return lazyModuleContractProject.Value; }
        }

        private Renlaza.ASMS.Data.Access.ContractSelfDAO moduleContractSelf
        {
            get { return lazyModulContractSelf.Value; }
        }

        private Renlaza.ASMS.Data.Access.ContractSlaOpenedDAO moduleContractSla
        {
            get { return lazyModuleContractSla.Value; }
        }

        private Renlaza.ASMS.Data.Access.ContractServiceOpenedDAO moduleContractServiceOpened
        {
            get { return lazyModuleContractServiceOpened.Value; }
        }

        private Renlaza.ASMS.Data.Access.ContractCIOpenedDAO moduleContractCIOpened
        {
            get { return lazyModuleContractCIOpened.Value; }
        }

        private Renlaza.ASMS.Interfaces.IFields moduleFields
        {
            get { return lazyModuleFields.Value; }
        }

        private Renlaza.ASMS.Interfaces.IHistory moduleHistory
        {
            get { return lazyModuleHistory.Value; }
        }

        private Common.Interfaces.ISchedule moduleSchedule
        {
            get { return lazyModuleSchedule.Value; }
        }

        private Renlaza.ASMS.Interfaces.ICostCenters moduleCostCenters
        {
            get { return lazyModuleCostCenters.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the context and the lazy wrappers without reading their values, so building a
        /// Contract creates none of the DAOs or modules.
        /// </summary>
        public Contract(
            Renlaza.ASMS.Data.Context.BaseContext _context,
            Lazy<Renlaza.ASMS.Data.Access.ContractDAO> _lazyModuleContract,
            Lazy<Renlaza.ASMS.Data.Access.ContractProjectDAO> _lazyModuleContractProject,
            Lazy<Renlaza.ASMS.Data.Access.ContractSelfDAO> _lazyModulContractSelf,
            Lazy<Renlaza.ASMS.Data.Access.ContractSlaOpenedDAO> _lazyModuleContractSla,
            Lazy<Renlaza.ASMS.Data.Access.ContractServiceOpenedDAO> _lazyModuleContractServiceOpened,
            Lazy<Renlaza.ASMS.Data.Access.ContractCIOpenedDAO> _lazyModuleContractCIOpened,
            Lazy<Interfaces.IFields> _lazyModuleFields,
            Lazy<Interfaces.IHistory> _lazyModuleHistory,
            Lazy<Common.Interfaces.ISchedule> _lazyModuleSchedule,
            Lazy<Interfaces.ICostCenters> _lazyModuleCostCenters)
        {
            context = _context;
            lazyModuleContract = _lazyModuleContract;
            lazyModuleContractProject = _lazyModuleContractProject;
            lazyModulContractSelf = _lazyModulContractSelf;
            lazyModuleContractSla = _lazyModuleContractSla;
            lazyModuleContractServiceOpened = _lazyModuleContractServiceOpened;
            lazyModuleContractCIOpened = _lazyModuleContractCIOpened;
            lazyModuleFields = _lazyModuleFields;
            lazyModuleHistory = _lazyModuleHistory;
            lazyModuleSchedule = _lazyModuleSchedule;
            lazyModuleCostCenters = _lazyModuleCostCenters;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Passes the id and type straight to the DAO and, unlike Get, demands no role.
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<ASMS.Entities.ContractInfo> ListbyContract(int contractId, Entities.RenlazaType type)
        {
            return this.moduleContract.ListbyContract(contractId, type);
        }

        /// <summary>
        /// Obtiene el contrato que corresponda con el id especificado
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <returns>Objeto ContractInfo con el contrato que corresponda con el id especificado</returns>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Contracts.GetObject")]
        public Entities.ContractInfo Get(int contractId)
        {
            // The PrincipalPermission demand runs before this body, so a caller whose principal
            // lacks the Contracts.GetObject role gets a security exception and the DAO is never
            // reached.
            return moduleContract.GetObject(contractId);
        }

        /// <summary>
        /// Obtiene el conjuto de contratos existentes en la base de datos
        /// </summary>
        /// <returns>Conjunto de ContractInfo con la lista de contratos existentes en la base de datos</returns>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> List()
        {
            // Returns the DAO's full list with no filter and no role check.
            return this.moduleContract.List();
        }

        /// <summary>
        /// Agrega un contrato a la base de datos
        /// </summary>
        /// <param name="contract">Objeto ContractInfo con el contrato que se desea agregar</param>
        /// <param name="projectId">Identificador del proyecto asociado al contrato</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Contracts.Add")]
        public void Add(Entities.ContractInfo contract, int? projectId = null)
        {
            // One timestamp is taken up front so ModifiedDate, the note's Date and the date handed
            // to AddNote all carry the same value.
            DateTime now = DateTime.Now;

            Entities.ContractInfo newitem = null;

            // Any exception thrown between here and Commit lands in the catch below, which rolls
            // the transaction back before rethrowing.
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // actualiza la propiedad ModifiedDate
                    contract.ModifiedDate = now;
                    // GetCurrentUser returns a nullable id; when it is null, ModifierId.Value in
                    // the note below throws, which leads to a rollback.
                    contract.ModifierId = Entities.Generic.GetCurrentUser();

                    this.moduleContract.Add(contract);

                    // The re-read uses contract.Id right after the add, so the DAO's Add must have
                    // filled in the new key by then; this stored copy, not the caller's object, is
                    // what the history compares.
                    newitem = this.moduleContract.GetObject(contract.Id);

                    if (projectId != null)
                    {
                        // The project link is created only when a project id is given; with null
                        // the contract is saved without one.
                        this.moduleContractProject.Add(contract.Id, projectId.Value);
                    }

                    // Calcular las diferencias entre el nuevo item y el historico
                    List<Entities.HistoryDetailInfo> diffs = moduleHistory.GetDiferences(null, newitem, GetExclutions(newitem.Type));

                    // Si se agregaron campos adicionales se procesan y se agrega el historico para los mismos
                    if (contract.Additionals != null)
                    {
                        // Additional fields are saved through the fields module, which returns its
                        // own history details; these are appended to the property diffs so a
                        // single note covers both kinds of change.
                        List<Entities.HistoryDetailInfo> additionalDiffs = moduleFields.UpdatebyItem(contract.Additionals, contract.Id, contract.Type, null, contract.ModelId);
                        diffs.AddRange(additionalDiffs);
                        newitem.Additionals = contract.Additionals;
                    }

                    // Se genera la nota historico de creación del caso
                    Entities.HistoryInfo history = new Entities.HistoryInfo()
                                    {
                                        Date = now,
                                        Type = Entities.NoteType.Created,
                                        UserId = contract.ModifierId.Value,
                                        ItemId = contract.Id,
                                        Visible = true,
                                        ItemType = contract.Type,
                                        Details = diffs,
                                    };

                    // Add always writes a Created note, even when diffs is empty, whereas Update
                    // writes a note only when something changed.
                    moduleHistory.AddNote(history, now);

                    // Commit comes after the note, so the note insert is part of the same
                    // transaction as the contract.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // throw without an argument rethrows the original exception with its stack
                    // trace intact after the rollback.
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza un contrato completo
        /// </summary>
        /// <param name="item">Objeto ContractInfo con el contrato que se desea actualizar</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Contracts.Update")]
        public void Update(Entities.ContractInfo item)
        {
            // As in Add, one timestamp is shared by ModifiedDate and the history note.
            DateTime now = DateTime.Now;

            Entities.ContractInfo newitem = null;

            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // The stored version is read before anything is saved so it can serve as the
                    // old side of the comparison and supply the note's ItemId and ItemType.
                    Entities.ContractInfo itemContract = this.moduleContract.GetObject(item.Id);
                    int? idSchedule = null;

                    // actualiza la propiedad ModifiedDate
                    item.ModifiedDate = now;
                    // A null current user makes ModifierId.Value fail when the note is built,
                    // which rolls the update back.
                    item.ModifierId = Entities.Generic.GetCurrentUser();

                    // For example, a contract with an alarm whose EndDate is next month has
                    // ScheduleFlag cleared before saving; one without an alarm, or whose end date
                    // is already past, keeps whatever flag the caller sent.
                    if (item.HasAlarm && item.EndDate > now)
                    {
                        item.ScheduleFlag = false;
                    }

                    this.moduleContract.Update(item);

                    // Re-read after the save so the comparison reflects what the store now holds
                    // rather than the caller's object.
                    newitem = this.moduleContract.GetObject(item.Id);

                    // se actualiza el centro de costo
                    string name = item.Type.ToString() + ": " + item.CompanyName + " - " + item.Name;
                    // For an Invoice with CompanyName "North" and Name "Support" the name is
                    // "Invoice: North - Support"; it, the value and the start date are pushed to
                    // the cost center keyed by id and type on every update, whether or not they
                    // changed.
                    moduleCostCenters.UpdatebyItem(item.Id, item.Type, item.Value, name, item.StartDate);

                    // Calcular las diferencias entre el nuevo item y el historico
                    List<Entities.HistoryDetailInfo> diffs = moduleHistory.GetDiferences(itemContract, newitem, GetExclutions(newitem.Type));

                    // Si se actualizaron campos adicionales se procesan y se agrega el historico para los mismos
                    if (item.Additionals != null)
                    {
                        // As in Add, the details from the fields module are merged into diffs so
                        // field changes and property changes share one note.
                        List<Entities.HistoryDetailInfo> additionalDiffs = moduleFields.UpdatebyItem(item.Additionals, item.Id, item.Type, null, item.ModelId);
                        diffs.AddRange(additionalDiffs);
                        newitem.Additionals = item.Additionals;
                    }

                    // Si se detectaron cambios entre el objeto y el historico se genera la nota historica
                    if (diffs.Count > 0)
                    {
                        // ItemId and ItemType come from the version read before the save.
                        Entities.HistoryInfo history = new Entities.HistoryInfo()
                                    {
                                        Date = now,
                                        Type = Entities.NoteType.Modified,
                                        UserId = item.ModifierId.Value,
                                        ItemId = itemContract.Id,
                                        Visible = true,
                                        ItemType = itemContract.Type,
                                        Details = diffs,
                                    };

                        // AddNote receives the same timestamp as the note's Date.
                        moduleHistory.AddNote(history, now);
                    }

                    // Commit is reached only after the contract, cost center, fields and optional
                    // note steps have all returned without throwing.
                    tran.Commit();

                    if (idSchedule != null)
                    {
                        this.moduleSchedule.Delete(idSchedule.Value);
                    }
                }
                catch (Exception)
                {
                    // Rollback then rethrow, as in Add.
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina los campos que no se desean guardar en el histórico
        /// </summary>
        /// <param name="type">Tipo de casos que se están modificando o eliminando</param>
        /// <returns>List&lt; System.String &gt;</returns>
        private List<string> GetExclutions(Entities.RenlazaType type)
        {
            // Names of properties left out of every contract's history; they are compared as
            // strings, so renaming a property requires renaming it here too.
            List<string> exclutions = new List<string>()
                {
                    "StringStatusColor",
                    "StatusColor",
                    "Fields",
                    "ModifiedDate",
                    "Alarm",
                    "Day",
                };

            // Invoices and other documents also drop HasAlarm and StateName, so changes to those
            // never appear in their notes.
            if (type == Entities.RenlazaType.Invoice || type == Entities.RenlazaType.OtherDocument)
            {
                exclutions.Add("HasAlarm");
                exclutions.Add("StateName");
            }

            // Every ContractInfo property name ending in "Id" is excluded, which keeps ModifierId
            // and reference keys out of the notes.
            exclutions.AddRange(Entities.Generic.GetProperties(typeof(Entities.ContractInfo)).FindAll(x => x.EndsWith("Id")));

            // Property names starting with "Add" are dropped as well; a property named Additionals
            // would match this prefix, which leaves additional-field changes to the details
            // returned by the fields module.
            exclutions.AddRange(Entities.Generic.GetProperties(typeof(Entities.ContractInfo)).FindAll(x => x.StartsWith("Add")));

            return exclutions;
        }

        /// <summary>
        /// Removes the contract's additional fields, the optional project link, its cost center and
        /// finally the contract row, all inside one transaction; no history note is written.
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Contracts.Delete")]
        public void Delete(int contractId, int? projectId = null)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    // GetObject2, not GetObject, loads the contract here; its Type is needed to
                    // address the fields and cost center, and a null result makes the next line
                    // throw, which triggers the rollback.
                    Entities.ContractInfo itemContract = this.moduleContract.GetObject2(contractId);

                    this.moduleFields.DeletebyItem(contractId, itemContract.Type);

                    if (projectId != null)
                    {
                        // With a null projectId no project link is removed here.
                        this.moduleContractProject.Delete(contractId, projectId.Value);
                    }

                    this.moduleCostCenters.DeletebyItem(itemContract.Id, itemContract.Type);

                    // The contract row is removed last, after the rows keyed by its id and type.
                    this.moduleContract.Delete(itemContract);

                    // Commit only after all four removals have returned.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Rollback then rethrow, as in Add and Update.
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// The condition list is turned into a single filter string before the DAO search.
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListSearch(List<Entities.SearchCondition> lstItem)
        {
            string filterQuery = Entities.SearchCondition.GetFilterQueryList(lstItem);
            return this.moduleContract.Search(filterQuery);
        }

        /// <summary>
        /// Follows exactly the same path as the condition-list ListSearch: same conversion, same
        /// DAO call.
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListSearchAll(List<Entities.SearchCondition> lstItem)
        {
            string filterQuery = Entities.SearchCondition.GetFilterQueryList(lstItem);
            return this.moduleContract.Search(filterQuery);
        }

        /// <summary>
        /// Quita la relación entre dos contratos
        /// </summary>
        /// <param name="parentId">Identificador del contrato padre</param>
        /// <param name="childId">Identificador del contrato hijo</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void DeleteContract(int parentId, int childId)
        {
            // Removes the parent and child link through the self-relation DAO, passing the ids in
            // the same parent, child order.
            this.moduleContractSelf.Delete(parentId, childId);
        }

        /// <summary>
        /// Crea la relación entre dos contratos
        /// </summary>
        /// <param name="parentId">Identificador del contrato padre</param>
        /// <param name="childId">Identificador del contrato hijo</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void AddContract(int parentId, int childId)
        {
            // Adds the link with the ids in the same parent, child order; no history note is
            // written for it.
            this.moduleContractSelf.Add(parentId, childId);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListByProject(int projectId, Entities.RenlazaType type)
        {
            // Passes the project id and type straight to the DAO.
            return this.moduleContract.ListByProject(projectId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListToExpiry(int projectId)
        {
            // Hands only the project id to the DAO.
            return this.moduleContract.ListToExpiry(projectId);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListbyOtherDocs(int documentId, int typeId)
        {
            // Passes the document id and its numeric type id to the DAO without conversion.
            return this.moduleContract.ListbyOtherDocs(documentId, typeId);
        }

        /// <summary>
        /// Quita la relación entre un contrato y un proyecto
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void DeleteProject(int contractId, int projectId)
        {
            // Uses the same project link DAO that Delete uses when it is given a project id.
            this.moduleContractProject.Delete(contractId, projectId);
        }

        /// <summary>
        /// Crea la relación entre un contrato y un proyecto
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="projectId">Identificador del proyecto</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void AddProject(int contractId, int projectId)
        {
            // Uses the same project link DAO that Add uses when it is given a project id, outside
            // any transaction.
            this.moduleContractProject.Add(contractId, projectId);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListByProvider(int providerId, int projectId)
        {
            // Passes the provider and project ids straight through.
            return this.moduleContract.ListByProvider(providerId, projectId);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListbySLA(int slaId, Entities.RenlazaType type, bool closed = false)
        {
            // The empty list is always replaced by one of the two DAO results; closed defaults to
            // false, so callers get the open SLA query unless they ask otherwise.
            List<Entities.ContractInfo> lstContracts = new List<Entities.ContractInfo>();

            if (closed)
            {
                lstContracts = this.moduleContract.ListbyClosedSLA(slaId, type);
            }
            else
            {
                lstContracts = this.moduleContract.ListbySLA(slaId, type);
            }

            return lstContracts;
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListbyService(int serviceId, Entities.RenlazaType type, bool closed = false)
        {
            // Same pattern as ListbySLA: closed picks the closed-service query, otherwise the open
            // one.
            List<Entities.ContractInfo> lstContracts = new List<Entities.ContractInfo>();

            if (closed)
            {
                lstContracts = this.moduleContract.ListbyClosedService(serviceId, type);
            }
            else
            {
                lstContracts = this.moduleContract.ListbyService(serviceId, type);
            }

            return lstContracts;
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListbyCi(int ciId, Entities.RenlazaType type, bool closed = false)
        {
            // Same pattern again for CIs, with the empty list always overwritten by one branch.
            List<Entities.ContractInfo> lstContracts = new List<Entities.ContractInfo>();

            if (closed)
            {
                lstContracts = this.moduleContract.ListbyClosedCi(ciId, type);
            }
            else
            {
                lstContracts = this.moduleContract.ListbyCi(ciId, type);
            }

            return lstContracts;
        }

        /// <summary>
        /// Asocia el sla al contrato
        /// </summary>
        /// <param name="slaId">Id del SLA que se va a asociar al contrato</param>
        /// <param name="contractId">id del contrato a asociar al sla</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void AddSla(int slaId, int contractId)
        {
            // The DAO takes the contract id first, so the arguments are swapped relative to this
            // method's signature.
            this.moduleContractSla.Add(contractId, slaId);
        }

        /// <summary>
        /// Asocia el servicio al contrato
        /// </summary>
        /// <param name="serviceId">Id del servicio que se va a asociar al contrato</param>
        /// <param name="contractId">id del contrato a asociar al servicio</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void AddService(int serviceId, int contractId)
        {
            // Contract id first, service id second, again reversed from the method's parameters.
            this.moduleContractServiceOpened.Add(contractId, serviceId);
        }

        /// <summary>
        /// Asocia el ci al contrato
        /// </summary>
        /// <param name="ciId">Id del ci que se va a asociar al contrato</param>
        /// <param name="contractId">id del contrato a asociar al ci</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void AddCi(int ciId, int contractId)
        {
            // Contract id first, CI id second, reversed from the method's parameters.
            this.moduleContractCIOpened.Add(contractId, ciId);
        }


        /// <summary>
        /// Desasocia el sla del contrato
        /// </summary>
        /// <param name="slaId">Id del SLA</param>
        /// <param name="contractId">id del contrato a desasociar del sla</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void DeleteSla(int slaId, int contractId)
        {
            // Same contract-first order as AddSla.
            this.moduleContractSla.Delete(contractId, slaId);
        }

        /// <summary>
        /// Desasocia el servicio del contrato
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="contractId">id del contrato a desasociar del servicio</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void DeleteService(int serviceId, int contractId)
        {
            // Same contract-first order as AddService.
            this.moduleContractServiceOpened.Delete(contractId, serviceId);
        }

        /// <summary>
        /// Desasocia el ci del contrato
        /// </summary>
        /// <param name="ciId">Identificador del CI</param>
        /// <param name="contractId">id del contrato a desasociar del ci</param>
        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public void DeleteCi(int ciId, int contractId)
        {
            // Same contract-first order as AddCi.
            this.moduleContractCIOpened.Delete(contractId, ciId);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchnoSLA(string filter, int projectId, int slaId, Entities.RenlazaType type)
        {
            // Passes the filter, project, SLA and type straight to the DAO.
            return this.moduleContract.SearchnoSLA(filter, projectId, slaId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchnoService(string filter, int projectId, int serviceId, Entities.RenlazaType type)
        {
            // Same pass-through shape as SearchnoSLA, keyed by service.
            return this.moduleContract.SearchnoService(filter, projectId, serviceId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchnoCi(string filter, int projectId, int ciId, Entities.RenlazaType type)
        {
            // Same pass-through shape, keyed by CI.
            return this.moduleContract.SearchnoCi(filter, projectId, ciId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchnoContract(string filter, int projectId, int contractId, Entities.RenlazaType type)
        {
            // Same pass-through shape, keyed by the contract id.
            return this.moduleContract.SearchnoContract(filter, projectId, contractId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListSearch(string filter)
        {
            // Hands the raw filter string to the same DAO Search used by the condition-list
            // overloads, skipping the conversion step.
            return this.moduleContract.Search(filter);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> Search(string filter)
        {
            // Same DAO call as the string ListSearch overload.
            return this.moduleContract.Search(filter);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchnoProject(string filter, int projectId, Entities.RenlazaType type)
        {
            // Passes the filter, project and type straight to the DAO.
            return this.moduleContract.SearchnoProject(filter, projectId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> SearchbyProject(string filter, int projectId, Entities.RenlazaType type)
        {
            // Same arguments as SearchnoProject, sent to the DAO's SearchbyProject.
            return this.moduleContract.SearchbyProject(filter, projectId, type);
        }

        [ExceptionCallHandler(PolicyType.BusinessGlobal)]
        public List<Entities.ContractInfo> ListPending(DateTime now)
        {
            // The reference time comes from the caller rather than DateTime.Now, so the DAO
            // compares against whatever moment the caller supplies.
            return this.moduleContract.ListPending(now);
        }
        #endregion Methods
    }
}
