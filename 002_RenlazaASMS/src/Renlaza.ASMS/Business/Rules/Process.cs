/*
 * Keeps process definitions through DAOs and runs their instances with the
 * Org.Reddragonit.BpmEngine library. GetProcess parses a stored model XML into a BusinessProcess,
 * caches it, and hands out a clone with this class's task handlers attached. StartProcess and
 * CompleteUserTask run that clone until WaitForCompletion returns, suspend it, and save its state
 * XML on a ProcessInstanceInfo row. The next call reloads that state instead of keeping a live
 * process. Update drops the cached definition so the next GetProcess rebuilds it. Add, Delete,
 * AddService and DeleteService run their DAO calls in one database transaction, which is rolled
 * back and rethrown on failure.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Org.Reddragonit.BpmEngine;
using Org.Reddragonit.BpmEngine.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Permissions;
using System.Xml;
using Renlaza.Common.Data.Access;

namespace Renlaza.ASMS.Business.Rules
{
	public class Process : IProcess
	{
		private readonly BaseContext context;
		private readonly Lazy<ProcessDAO> lazymoduleProcess;
		private readonly Lazy<ProcessProjectDAO> lazymoduleProject;
		private readonly Lazy<ProcessInstanceDAO> lazymoduleInstance;
		private readonly Lazy<ServiceProcessOpenedDAO> lazymoduleServiceOpened;

		private ProcessDAO moduleProcess => lazymoduleProcess.Value;
		private ProcessProjectDAO moduleProject => lazymoduleProject.Value;
		private ProcessInstanceDAO moduleInstance => lazymoduleInstance.Value;
		private ServiceProcessOpenedDAO moduleServiceOpened => lazymoduleServiceOpened.Value;

		public Process(BaseContext _context, Lazy<ProcessDAO> _lazymoduleProcess, Lazy<ProcessProjectDAO> _lazymoduleProject, Lazy<ServiceProcessOpenedDAO> _lazymoduleServiceOpened, Lazy<ProcessInstanceDAO> _lazymoduleInstance)
		{
			context = _context;
			lazymoduleProcess = _lazymoduleProcess;
			lazymoduleProject = _lazymoduleProject;
			lazymoduleServiceOpened = _lazymoduleServiceOpened;
			lazymoduleInstance = _lazymoduleInstance;
		}

		[ExceptionCallHandler]
		[PrincipalPermission(SecurityAction.Demand, Role = "BusinessProcess.Update")]
		public void Update(ProcessInfo item)
		{
			moduleProcess.Update(item);
			// The key must match the one built in GetProcess. Otherwise the old model keeps being
			// served for as long as the sliding expiry keeps renewing it.
			CacheFactory.Provider.Remove(typeof(BusinessProcess).FullName + "." + item.Id.ToString());
		}

		private BusinessProcess GetProcess(int id)
		{
			BusinessProcess result = null;
			BusinessProcess process = null;
			string key = typeof(BusinessProcess).FullName + "." + id.ToString();
			// A cache miss is taken to come back as null, which sends the lookup to the DAO.
			result = (BusinessProcess)CacheFactory.Provider[key];
			if (result == null)
			{
				ProcessInfo dalProcess = moduleProcess.GetObject(id);
				if (dalProcess != null)
				{
					XmlDocument doc = new XmlDocument();
					// If Model is not well-formed XML, LoadXml throws before anything is cached.
					doc.LoadXml(dalProcess.Model);
					result = new BusinessProcess(doc);
					// With a sliding expiry, the entry stays cached as long as it is read at least
					// once a day.
					CacheFactory.Provider.Set(key, result,
						new System.Runtime.Caching.CacheItemPolicy
						{
							SlidingExpiration = TimeSpan.FromDays(1)
						});
				}
			}
			if (result != null)
			{
				// Callers get a clone, and the two handlers are set on that clone, not on the
				// cached object.
				process = result.Clone(false, false);
				process.BeginUserTask = new BeginUserTask(_BeginUserTask);
				process.ProcessSendTask = new ProcessSendTask(_ProcessSendTask);
			}
			// Null when no process row exists for the id.
			return process;
		}

		/// <summary>
		/// Returns the new instance id. Returns 0 when the process is not found or there is no
		/// current user, and then no instance row is written.
		/// </summary>
		public int StartProcess(int processId, Dictionary<string, object> parameters)
		{
			int result = 0;
			int? user_id = Entities.Generic.GetCurrentUser();
			DateTime start_date = DateTime.Now;
			var process = GetProcess(processId);
			if (process != null && user_id != null)
			{
				var instance = new ProcessInstanceInfo();
				instance.State = process.State.Document.OuterXml;
				instance.ProcessId = processId;
				instance.UserId = user_id.Value;
				instance.StartDate = start_date;
				// Add must run before the variables are built, because instance.Id is read after
				// it for the result and for instance_id.
				moduleInstance.Add(instance);
				result = instance.Id;
				ProcessVariablesContainer variables = new ProcessVariablesContainer();
				foreach (var pair in parameters)
				{
					// Caller parameters are copied first, so the four fixed keys set below
					// override any caller entries with the same names.
					variables[pair.Key] = pair.Value;
				}
				variables["process_id"] = processId;
				variables["instance_id"] = instance.Id;
				variables["author_id"] = user_id.Value;
				variables["start_date"] = start_date;
				// The state read after Suspend is what the second write stores, replacing the
				// initial state saved by Add.
				process.BeginProcess(variables);
				process.WaitForCompletion();
				process.Suspend();
				instance.State = process.State.Document.OuterXml;
				instance.ModifierId = user_id.Value;
				instance.ModifiedDate = DateTime.Now;
				moduleInstance.Update(instance);
			}
			return result;
		}

		/// <summary>
		/// Does nothing when the instance or its process is not found.
		/// </summary>
		public void CompleteUserTask(int instanceId, string taskId, Dictionary<string, object> variables)
		{
			var instanceDal = moduleInstance.GetObject(instanceId);
			if (instanceDal != null)
			{
				var process = GetProcess(instanceDal.ProcessId);
				if (process != null)
				{
					// Unlike StartProcess, a null current user is not rejected here. It reaches
					// the engine as an empty string and is stored as a null ModifierId.
					int? user_id = Entities.Generic.GetCurrentUser();
					ProcessVariablesContainer vars = new ProcessVariablesContainer();
					foreach (var pair in variables)
					{
						vars[pair.Key] = pair.Value;
					}
					XmlDocument state = new XmlDocument();
					state.LoadXml(instanceDal.State);
					// The saved state must be loaded before Resume and CompleteUserTask, so the
					// task is completed against this instance's position, not the fresh clone's.
					process.LoadState(state);
					process.Resume();
					process.CompleteUserTask(taskId, vars, user_id.ToString());
					process.WaitForCompletion();
					process.Suspend();
					instanceDal.State = process.State.Document.OuterXml;
					instanceDal.ModifierId = user_id;
					instanceDal.ModifiedDate = DateTime.Now;
					moduleInstance.Update(instanceDal);
				}
			}
		}

		private static void _ProcessSendTask(IStepElement task, ref ProcessVariablesContainer variables)
		{
			// Variables are passed by ref, so values set by a Prompt flow back to the engine.
			_ProcessExtension(task.ExtensionElement, ref variables);
		}

		private void _BeginUserTask(IStepElement task, ProcessVariablesContainer variables, CompleteUserTask completeCallback, ErrorUserTask errorCallBack)
		{
		}

		/// <summary>
		/// Handles the element children of a task's extension: Display, Prompt and Clear. Other
		/// names are ignored, and a null extension does nothing.
		/// </summary>
		private static void _ProcessExtension(IElement extensionElement, ref ProcessVariablesContainer variables)
		{
			if (extensionElement != null)
			{
				foreach (XmlNode node in extensionElement.SubNodes)
				{
					if (node.NodeType == XmlNodeType.Element)
					{
						switch (node.Name)
						{
							case "Display":
								string text = node.InnerText;
								foreach (string key in variables.FullKeys)
								{
									// Each $key$ token is replaced by that variable's text, or by
									// an empty string when it is null. For example, "Total:
									// $count$" with count = 3 prints "Total: 3".
									text = text.Replace(string.Format("${0}$", key),
										variables[key] == null ? "" : variables[key].ToString());
								}
								Console.WriteLine(text);
								break;
							case "Prompt":
								string question = null;
								string variable = null;
								foreach (XmlNode node3 in node.ChildNodes)
								{
									if (node3.NodeType == XmlNodeType.Element)
									{
										switch (node3.Name)
										{
											case "Question":
												question = node3.InnerText;
												break;
											case "Variable":
												variable = node3.InnerText;
												break;
											default:
												break;
										}
									}
								}
								// When Question or Variable appears more than once, the last one
								// read wins.
								if (question != null)
								{
									Console.WriteLine(question);
								}
								// A line is read even with no Question. Without a Variable the
								// input is discarded.
								string input = Console.ReadLine();
								if (variable != null)
								{
									variables[variable] = input;
								}
								break;
							case "Clear":
								Console.Clear();
								break;
							default:
								break;
						}
					}
				}
			}
		}

		[ExceptionCallHandler]
		[PrincipalPermission(SecurityAction.Demand, Role = "BusinessProcess.Add")]
		public void Add(ProcessInfo item, int? projectId = null)
		{
			using (var contextMark = context.Database.BeginTransaction())
			{
				try
				{
					// The process row is inserted first, because its Id is needed for the project
					// link.
					moduleProcess.Add(item);
					if (projectId != null)
					{
						moduleProject.Add(item.Id, projectId.Value);
					}
					contextMark.Commit();
				}
				catch (Exception)
				{
					contextMark.Rollback();
					throw;
				}
			}
		}

		[ExceptionCallHandler]
		[PrincipalPermission(SecurityAction.Demand, Role = "BusinessProcess.Delete")]
		public void Delete(int processId, int? projectId = null)
		{
			using (var contextMark = context.Database.BeginTransaction())
			{
				try
				{
					// When projectId is null, only the process row is deleted here.
					if (projectId != null)
					{                        
                        moduleProject.Delete(processId, projectId.Value);
					}
					moduleProcess.Delete(processId);

					contextMark.Commit();
				}
				catch (Exception)
				{
					contextMark.Rollback();
					throw;
				}
			}
		}

		[ExceptionCallHandler]
		[PrincipalPermission(SecurityAction.Demand, Role = "BusinessProcess.GetObject")]
		public ProcessInfo GetObject(int id)
		{
			return moduleProcess.GetObject(id);
		}

		[ExceptionCallHandler]        
        public List<ProcessInfo> ListbyService(int serviceId,bool closed=false)
        {
            var result= new List<ProcessInfo>();
            // The closed flag only chooses which DAO query is run.
            if (closed)
            {
                result= moduleProcess.ListbyClosedService(serviceId);
            }
            else
            {
                result = moduleProcess.ListbyService(serviceId);
            }
			return result;
        }
        
        [ExceptionCallHandler]
		public List<ProcessInfo> ListbyProject(int projectId)
		{
			return moduleProcess.ListbyProject(projectId);
		}

		/// <summary>
		/// Runs the same DAO query as Search.
		/// </summary>
		[ExceptionCallHandler]
		public List<ProcessInfo> ListSearch(string filter)
		{
			return moduleProcess.Search(filter);
		}

		[ExceptionCallHandler]
		public List<ProcessInfo> Search(string filter)
		{
			return moduleProcess.Search(filter);
		}

		[ExceptionCallHandler]
		public List<ProcessInfo> SearchnoProject(string filter, int projectId)
		{
			return moduleProcess.SearchnoProject(filter, projectId);
		}

		[ExceptionCallHandler]
		public List<ProcessInfo> SearchbyProject(string filter, int projectId)
		{
			return moduleProcess.SearchbyProject(filter, projectId);
		}


        [ExceptionCallHandler]
        public List<ProcessInfo> SearchnoService(string filter, int projectId, int serviceId)
        {
            return moduleProcess.SearchnoService(filter, projectId, serviceId);
        }

        [ExceptionCallHandler]
        public void DeleteService(int processId, int serviceId, int relationId)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                     // The DAO takes serviceId before processId, the reverse of this method's
                     // parameters.
                     moduleServiceOpened.Delete(serviceId, processId, relationId);
                   
                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }

        [ExceptionCallHandler]
        public void AddService(int processId, int serviceId, int relationId)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                    var creationdate = DateTime.Now;
                    // With no current user, userId.Value throws InvalidOperationException, which
                    // rolls back and rethrows.
                    var userId = Entities.Generic.GetCurrentUser();
                    moduleServiceOpened.Add(serviceId, processId, relationId, userId.Value, creationdate);

                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike Add, this link is written without a transaction of its own.
        /// </summary>
        [ExceptionCallHandler]
		public void AddProject(int processId, int projectId)
		{
			moduleProject.Add(processId, projectId);
		}

		[ExceptionCallHandler]
		public void DeleteProject(int processId, int projectId)
		{
			moduleProject.Delete(processId, projectId);
		}
	}
}
