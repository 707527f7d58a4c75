using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
	/// <summary>
	/// Base del DAO implementando las opreaciones básicas
	/// </summary>
	/// <typeparam name="TEntityType">Tipo de la entidad</typeparam>
	/// <typeparam name="TContextType">Tipo del contexto que puede definir el usuario</typeparam>
	public abstract class BaseDAO<TEntityType, TContextType> where TEntityType : class where TContextType : DbContext
	{
		#region Properties

		/// <summary>
		/// Gets or sets contexto
		/// </summary>
		protected TContextType context = null;

		#endregion Properties

		#region Protected Properties

		/// <summary>
		/// Obtiene el contexto ObjectContext
		/// </summary>
		protected System.Data.Entity.Core.Objects.ObjectContext ObjectContext
		{
			get 
			{
				// The DbContext wraps this ObjectContext and shares its state manager, so state
				// changes made here are saved by context.SaveChanges.
				return ((IObjectContextAdapter)this.context).ObjectContext;
			}
		}

		/// <summary>
		/// Obtiene el contenedor de tablas
		/// </summary>
		protected EntityContainer Container
		{
			get
			{
				// Conceptual-model (CSpace) container. Entity sets are looked up in it by CLR type
				// name.
				return this.ObjectContext.MetadataWorkspace.GetEntityContainer(this.ObjectContext.DefaultContainerName, DataSpace.CSpace);
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="contextp">Contexto de datos</param>
		protected BaseDAO(TContextType contextp)
		{
			context = contextp;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Obtiene el nombre de la entidades
		/// </summary>
		/// <returns>retorna el nombre del conjunto de entidades</returns>
		protected string GetEntitySetName()
		{
			string className = typeof(TEntityType).Name;

			// Matches on the simple type name only. First throws if no entity set has this element
			// type.
			return this.Container.BaseEntitySets.Where(meta => meta.ElementType.Name == className).Select(meta => meta.Name).First();
		}

		/// <summary>
		/// Metodo para obtener la llave de una entidad
		/// </summary>
		/// <param name="keyValues">valores de la entidad</param>
		/// <returns>retorna la llave de la entidad</returns>
		protected EntityKey GetEntityKey(params object[] keyValues)
		{
			EntityKey entityKey = null;

			string entityKeyName = this.GetEntitySetName();

			// Key member names are paired with the values in declared key order, so callers must
			// pass the values in that order. Zip stops at the shorter sequence. With key members A
			// and B, values (5, 9) give A=5 and B=9, while a single value (5) gives only A=5.
			IEnumerable<KeyValuePair<string, object>> keyValuePairs =
				   this.Container.GetEntitySetByName(entityKeyName, true)
					   .ElementType
					   .KeyMembers.Select(m => m.Name)
					   .ToList().Zip(keyValues, (name, value) => new KeyValuePair<string, object>(name, value));

			// A null among the values yields a null key instead of a partial one.
			if (keyValues.All(v => v != null))
			{
				entityKey = new EntityKey(this.ObjectContext.DefaultContainerName + "." + entityKeyName, keyValuePairs);
			}

			return entityKey;
		}

		/// <summary>
		/// Metodo para obtener la llave de una entidad
		/// </summary>
		/// <param name="record">objeto al cual se le obtiene la llave</param>
		/// <returns>retorna la llave de la entidad</returns>
		protected EntityKey GetEntityKey(TEntityType record)
		{
			string entityKeyName = this.GetEntitySetName();
			return this.ObjectContext.CreateEntityKey(entityKeyName, record);
		}

		/// <summary>
		/// Obtiene la entityType a partir de la llave
		/// </summary>
		/// <param name="entityKey">llave del registro</param>
		/// <returns>retorna la entidad</returns>
		protected TEntityType GetObject(EntityKey entityKey)
		{
			// Builds a stub that carries only the key properties, so a delete can be issued
			// without loading the row. Key names with no writable property of the same name are
			// skipped.
			TEntityType newEntity = (TEntityType)Activator.CreateInstance(typeof(TEntityType));
			Type type = typeof(TEntityType);

			foreach (EntityKeyMember keyValue in entityKey.EntityKeyValues)
			{
				System.Reflection.PropertyInfo propertyInfo = type.GetProperty(keyValue.Key);

				if (propertyInfo != null && propertyInfo.CanWrite)
				{
					propertyInfo.SetValue(newEntity, keyValue.Value);
				}
			}

			return newEntity;
		}

		#endregion

		#region Methods/Public

		/// <summary>
		/// Eliminar un registro
		/// </summary>
		/// <param name="keyValues">llave del registro a eliminar</param>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual void Delete(params object[] keyValues)
		{
			EntityState entityState = EntityState.Unchanged;
			ObjectStateEntry objEntity = null;

			EntityKey entityKey = this.GetEntityKey(keyValues);
			TEntityType objectDelete = this.GetObject(entityKey);

			// If an instance with this key is already tracked, its entry is switched to Deleted.
			// Attaching the stub next to it would make EF throw for a duplicate key.
			if (this.ObjectContext.ObjectStateManager.TryGetObjectStateEntry(entityKey, out objEntity))
			{
				entityState = objEntity.State;
				objEntity.ChangeState(EntityState.Deleted);
			}
			else
			{
				// Entry on an untracked stub reports Detached. That is the state restored on
				// failure, which removes the stub again.
				entityState = this.context.Entry(objectDelete).State;
				this.context.Entry(objectDelete).State = EntityState.Deleted;
			}

			try
			{
				this.context.SaveChanges();
			}
			catch (Exception)
			{
				// On failure the previous state is put back, so the next SaveChanges on this
				// shared context does not retry the delete. The exception is then rethrown
				// unchanged.
				if (objEntity != null)
				{
					objEntity.ChangeState(entityState);
				}
				else
				{ // Entidad nueva no adjunta al contexto
					this.context.Entry<TEntityType>(objectDelete).State = entityState;
				}

				throw;
			}
		}

		/// <summary>
		/// Elimina la entidad
		/// </summary>
		/// <param name="record">Entity que se eliminará</param>        
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual void Delete(TEntityType record)
		{
			EntityState entityState = EntityState.Unchanged;
			ObjectStateEntry objEntity = null;

			EntityKey entityKey = this.GetEntityKey(record);

			// Same tracked and untracked split as the key-based Delete, using the key values held
			// in the record.
			if (this.ObjectContext.ObjectStateManager.TryGetObjectStateEntry(entityKey, out objEntity))
			{
				entityState = objEntity.State;
				objEntity.ChangeState(EntityState.Deleted);
			}
			else
			{
				entityState = this.context.Entry(record).State;
				this.context.Entry(record).State = EntityState.Deleted;
			}

			try
			{
				this.context.SaveChanges();
			}
			catch (Exception)
			{
				if (objEntity != null)
				{
					objEntity.ChangeState(entityState);
				}
				else
				{ // Entidad nueva no adjunta al contexto
					this.context.Entry<TEntityType>(record).State = entityState;
				}

				throw;
			}
		}

		/// <summary>
		/// Obtiene la entityType a partir de la llave
		/// </summary>
		/// <param name="keys">llave del registro</param>
		/// <returns>retorna la entidad</returns>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual TEntityType GetObject(params object[] keys)
		{
			return this.context.Set<TEntityType>().Find(keys);
		}

		/// <summary>
		/// Adicionar un registro
		/// </summary>
		/// <param name="item">Entidad</param>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual void Add(TEntityType item)
		{

			try
			{
				// Se debe dejar esta linea para se visible el atruburo Metadata sino sera null
				this.context.Entry<TEntityType>(item).State = EntityState.Added;
				this.context.SaveChanges();
			}
			catch (Exception)
			{
				// Detaching drops the failed insert, so a later SaveChanges does not try it again.
				this.context.Entry<TEntityType>(item).State = EntityState.Detached;
				throw;
			}

		}

		/// <summary>
		/// Metodo para actualizar un objeto dependiendo de su estado
		/// </summary>
		/// <param name="record">objeto que se quiere actualizar</param>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual void Update(TEntityType record)
		{
			EntityState entityState = EntityState.Unchanged;
			ObjectStateEntry objEntity = null;

			EntityKey entityKey = this.GetEntityKey(record);

			if (this.ObjectContext.ObjectStateManager.TryGetObjectStateEntry(entityKey, out objEntity))
			{
				entityState = objEntity.State;
				// Copies the record's scalar values onto the tracked instance. Modified then marks
				// every property for update, not only the ones that changed.
				objEntity.ApplyCurrentValues(record);
				objEntity.ChangeState(EntityState.Modified);
			}
			else
			{ // Entidad nueva no adjunta al contexto
				entityState = this.context.Entry(record).State;
				// An untracked record is attached as Modified, so all of its columns are written.
				this.context.Entry(record).State = EntityState.Modified;
			}

			try
			{
				this.context.SaveChanges();
			}
			catch (Exception)
			{
				if (objEntity != null)
				{
					// Restores the state held before the update, then rethrows.
					objEntity.ChangeState(entityState);
				}
				else
				{ // Entidad nueva no adjunta al contexto
					this.context.Entry<TEntityType>(record).State = entityState;
				}
				throw;
			}
		}

		/// <summary>
		/// Listar objetos
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <returns>lista de entidades coicidentes</returns>        
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual List<TEntityType> List(Expression<Func<TEntityType, bool>> filter = null)
		{
			List<TEntityType> list = new List<TEntityType>();

			if (filter == null)
			{
				// A null filter means every row matches.
				filter = x => true;
			}

			return this.context.Set<TEntityType>().Where(filter).ToList();
		}

		/// <summary>
		/// Listar objetos (con o sin tracking)
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="tracking">True para listar con tracking</param>
		/// <returns>lista de entidades coicidentes</returns>
		public virtual List<TEntityType> List(bool tracking, Expression<Func<TEntityType, bool>> filter = null)
		{
			List<TEntityType> list = new List<TEntityType>();
			try
			{
				if (filter == null)
				{
					filter = x => true;
				}

				if (tracking)
				{
					list = this.context.Set<TEntityType>().Where(filter).ToList();
				}
				else
				{
					// The context does not track these instances, so edits to them are saved only
					// if they are passed to Update.
					list = this.context.Set<TEntityType>().AsNoTracking().Where(filter).ToList();
				}
			}
			catch (Exception ex)
			{
				// If the handler returns, the list built so far is returned, which is empty when
				// the query failed.
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}
			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction">Dirección de la ordenación</param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		/// <typeparam name="TKey">Tipo</typeparam>
		public virtual List<TEntityType> List<TKey>(Expression<Func<TEntityType, bool>> filter,
														Expression<Func<TEntityType, TKey>> order,
														SortDirectionCode direction,
														int min,
														int pageSize,
														out int count,
														bool isBig = false)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;
			try
			{
				IQueryable<TEntityType> query = this.context.Set<TEntityType>();

				if (filter != null)
				{
					query = query.Where(filter);
				}

				// Captured before ordering and paging, so count is the total number of matches
				// rather than the page size.
				IQueryable<TEntityType> queryC = query;

				if (order != null)
				{
					if (direction == SortDirectionCode.Asc)
					{
						query = query.OrderBy(order);
					}
					else
					{
						query = query.OrderByDescending(order);
					}

					// Paging is applied only when an order is given, because EF requires an
					// ordered query before Skip. min is zero-based: min 20 with pageSize 10
					// returns matches 21 to 30.
					if (pageSize > 0 && min >= 0)
					{
						query = query.Skip(min).Take(pageSize);
					}
				}

				if (isBig)
					list = ListBig(query);
				else
					list = List(query);

				// Without an order, a positive page size and a non-negative min, no count is run
				// and count stays 0.
				if (order != null && pageSize > 0 && min >= 0)
				{
					count = queryC.Count();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}

			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction">Dirección de la ordenación</param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		/// <typeparam name="TKey">Tipo</typeparam>
		public virtual List<TEntityType> ListBase<TKey>(Expression<Func<TEntityType, bool>> filter,
														Expression<Func<TEntityType, TKey>> order,
														SortDirectionCode direction,
														int min,
														int pageSize,
														out int count)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;
			try
			{
				IQueryable<TEntityType> query = this.context.Set<TEntityType>();

				if (filter != null)
				{
					query = query.Where(filter);
				}

				IQueryable<TEntityType> queryC = query;

				if (order != null)
				{
					if (direction == SortDirectionCode.Asc)
					{
						query = query.OrderBy(order);
					}
					else
					{
						query = query.OrderByDescending(order);
					}

					if (pageSize > 0 && min >= 0)
					{
						query = query.Skip(min).Take(pageSize);
					}
				}

				list = query.ToList();

				if (order != null && pageSize > 0 && min >= 0)
				{
					count = queryC.Count();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}

			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction">Dirección de la ordenación</param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		/// <typeparam name="TKey">Tipo</typeparam>
		public virtual List<TEntityType> List<TKey>(Expression<Func<TEntityType, bool>> filter,
														Expression<Func<TEntityType, TKey>> order,
														SortDirectionCode direction,
														int min,
														int pageSize,
														out int count,
														int userId)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;
			try
			{
				IQueryable<TEntityType> query = this.context.Set<TEntityType>();

				if (filter != null)
				{
					query = query.Where(filter);
				}

				IQueryable<TEntityType> queryC = query;

				if (order != null)
				{
					if (direction == SortDirectionCode.Asc)
					{
						query = query.OrderBy(order);
					}
					else
					{
						query = query.OrderByDescending(order);
					}

					if (pageSize > 0 && min >= 0)
					{
						query = query.Skip(min).Take(pageSize);
					}
				}

				list = List(query, userId);

				if (order != null && pageSize > 0 && min >= 0)
				{
					count = queryC.Count();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}

			return list;
		}

		/// <summary>
		/// Listar Objetos con paginado pero con tracking
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction"></param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		/// <typeparam name="TKey">Tipo</typeparam>
		public virtual List<TEntityType> List<TKey>(bool tracking,
													Expression<Func<TEntityType, bool>> filter,
													Expression<Func<TEntityType, TKey>> order,
													SortDirectionCode direction,
													int min,
													int pageSize,
													out int count)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;
			try
			{
				if (filter == null)
				{
					filter = x => true;
				}

				if (direction == SortDirectionCode.Asc)
				{
					if (tracking)
					{
						// This overload always pages, so pageSize 0 returns an empty list, and
						// order must not be null.
						list = this.context.Set<TEntityType>().Where(filter).OrderBy(order).Skip(min).Take(pageSize).ToList();
					}
					else
					{
						list = this.context.Set<TEntityType>().AsNoTracking().Where(filter).OrderBy(order).Skip(min).Take(pageSize).ToList();
					}
				}
				else
				{
					if (tracking)
					{
						list = this.context.Set<TEntityType>().Where(filter).OrderByDescending(order).Skip(min).Take(pageSize).ToList();
					}
					else
					{
						list = this.context.Set<TEntityType>().AsNoTracking().Where(filter).OrderByDescending(order).Skip(min).Take(pageSize).ToList();
					}
				}

				// Count is always computed here, over the filter alone and regardless of tracking.
				count = this.context.Set<TEntityType>().Where(filter).Count();
			}

			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}
			return list;
		}

		/// <summary>
		/// Listar Objetos con paginado y con ordenamiento dinámico
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction"></param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		public virtual List<TEntityType> List(bool tracking,
													Expression<Func<TEntityType, bool>> filter,
													string order,
													SortDirectionCode direction,
													int min,
													int pageSize,
													out int count)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;

			// OrderClause needs the exact property type as TKey, so the type of the named property
			// selects the generic overload. ParseLambda fails when asked for a different result
			// type.
			Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
			if (orderType == typeof(string))
				list = List<string>(tracking, filter, OrderClause<string>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(int))
				list = List<int>(tracking, filter, OrderClause<int>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(int?))
				list = List<int?>(tracking, filter, OrderClause<int?>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(DateTime))
				list = List<DateTime>(tracking, filter, OrderClause<DateTime>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(DateTime?))
				list = List<DateTime?>(tracking, filter, OrderClause<DateTime?>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(double))
				list = List<double>(tracking, filter, OrderClause<double>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(double?))
				list = List<double?>(tracking, filter, OrderClause<double?>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(bool))
				list = List<bool>(tracking, filter, OrderClause<bool>(order), direction, min, pageSize, out count);
			else if (orderType == typeof(bool?))
				list = List<bool?>(tracking, filter, OrderClause<bool?>(order), direction, min, pageSize, out count);
			else
			{
				try
				{
					if (filter == null)
					{
						filter = x => true;
					}

					IQueryable<TEntityType> query = tracking ? (IQueryable<TEntityType>)this.context.Set<TEntityType>() : this.context.Set<TEntityType>().AsNoTracking();
					// Other property types are ordered through the Dynamic LINQ string syntax, for
					// example "Name desc".
					list = query.Where(filter).OrderBy(order + (direction == SortDirectionCode.Asc ? " asc" : " desc")).Skip(min).Take(pageSize).ToList();
					count = this.context.Set<TEntityType>().Where(filter).Count();
				}
				catch (Exception ex)
				{
					ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
				}
			}

			return list;
		}

		/// <summary>
		/// Listar Objetos con paginado y con ordenamiento dinámico
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula</param>
		/// <param name="order">Expresión lamda o proyección de la clausula para ordenar</param>
		/// <param name="direction"></param>
		/// <param name="min">Registro inicial</param>
		/// <param name="pageSize">Tamaño del paginado</param>
		/// <param name="count">Count out</param>
		/// <returns>lista de entidades coicidentes</returns>
		public virtual List<TEntityType> List(Expression<Func<TEntityType, bool>> filter,
													string order,
													SortDirectionCode direction,
													int min,
													int pageSize,
													out int count,
													bool isBig = false)
		{
			List<TEntityType> list = new List<TEntityType>();
			count = 0;

			Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
			if (orderType == typeof(string))
				list = List<string>(filter, OrderClause<string>(order), direction, min, pageSize, out count,isBig);
			else if (orderType == typeof(int))
				list = List<int>(filter, OrderClause<int>(order), direction, min, pageSize, out count,isBig);
			else if (orderType == typeof(int?))
				list = List<int?>(filter, OrderClause<int?>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(DateTime))
				list = List<DateTime>(filter, OrderClause<DateTime>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(DateTime?))
				list = List<DateTime?>(filter, OrderClause<DateTime?>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(double))
				list = List<double>(filter, OrderClause<double>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(double?))
				list = List<double?>(filter, OrderClause<double?>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(bool))
				list = List<bool>(filter, OrderClause<bool>(order), direction, min, pageSize, out count, isBig);
			else if (orderType == typeof(bool?))
				list = List<bool?>(filter, OrderClause<bool?>(order), direction, min, pageSize, out count, isBig);
			else
			{
				try
				{
					IQueryable<TEntityType> query = this.context.Set<TEntityType>();
					if (filter != null)
					{
						query = query.Where(filter);
					}

					IQueryable<TEntityType> queryC = query;
					// Same string ordering. With pageSize 0 or a negative min, every match is
					// returned and count stays 0.
					query = query.OrderBy(order + (direction == SortDirectionCode.Asc ? " asc" : " desc"));
					if (pageSize > 0 && min >= 0)
					{
						query = query.Skip(min).Take(pageSize);
					}

					list = isBig ? ListBig(query) : List(query);

					if (pageSize > 0 && min >= 0)
					{
						count = queryC.Count();
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
				}
			}

			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula o id de la consulta</param>
		/// <param name="pageinfo">información del paginado</param>
		/// <returns>lista de entidades coincidentes</returns>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual List<TEntityType> List(Expression<Func<TEntityType, bool>> filter, PageInfo pageinfo = null, bool isBig = false)
		{
			List<TEntityType> list = new List<TEntityType>();

			// Order comes from the first word of PageInfo.OrderBy. Direction comes from Direction,
			// or else from the second word of OrderBy.
			string order = this.GetOrder(pageinfo);
			SortDirectionCode direction = this.GetDirection(pageinfo);
			int count = 0;
			int min = 0;
			int pagesize = 0;

			if (pageinfo != null)
			{
				pagesize = pageinfo.PageSize;
				min = pageinfo.StartIndex;
			}

			if (!string.IsNullOrEmpty(order))
			{
				Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
				if (orderType == typeof(string))
					list = List<string>(filter, OrderClause<string>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(int))
					list = List<int>(filter, OrderClause<int>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(int?))
					list = List<int?>(filter, OrderClause<int?>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(DateTime))
					list = List<DateTime>(filter, OrderClause<DateTime>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(DateTime?))
					list = List<DateTime?>(filter, OrderClause<DateTime?>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(double))
					list = List<double>(filter, OrderClause<double>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(double?))
					list = List<double?>(filter, OrderClause<double?>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(bool))
					list = List<bool>(filter, OrderClause<bool>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(bool?))
					list = List<bool?>(filter, OrderClause<bool?>(order), direction, min, pagesize, out count, isBig);
				else if (orderType == typeof(RenlazaType))
					list = List<RenlazaType>(filter, OrderClause<RenlazaType>(order), direction, min, pagesize, out count, isBig);
				else
					list = List<string>(filter, null, direction, min, pagesize, out count, isBig);
			}
			else
			{
				// A null key selector turns paging off, so all matches are returned and
				// PageInfo.Count is set to 0. Property types outside the list above end the same
				// way.
				list = List<string>(filter, null, direction, min, pagesize, out count, isBig);
			}

			if (pageinfo != null)
			{
				// The count is written back onto the caller's PageInfo.
				pageinfo.Count = count;
			}

			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula o id de la consulta</param>
		/// <param name="pageinfo">información del paginado</param>
		/// <returns>lista de entidades coincidentes</returns>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual List<TEntityType> ListBase(Expression<Func<TEntityType, bool>> filter, PageInfo pageinfo = null)
		{
			List<TEntityType> list = new List<TEntityType>();

			string order = this.GetOrder(pageinfo);
			SortDirectionCode direction = this.GetDirection(pageinfo);
			int count = 0;
			int min = 0;
			int pagesize = 0;

			if (pageinfo != null)
			{
				pagesize = pageinfo.PageSize;
				min = pageinfo.StartIndex;
			}

			if (!string.IsNullOrEmpty(order))
			{
				Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
				if (orderType == typeof(string))
					list = ListBase<string>(filter, OrderClause<string>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(int))
					list = ListBase<int>(filter, OrderClause<int>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(int?))
					list = ListBase<int?>(filter, OrderClause<int?>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(DateTime))
					list = ListBase<DateTime>(filter, OrderClause<DateTime>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(DateTime?))
					list = ListBase<DateTime?>(filter, OrderClause<DateTime?>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(double))
					list = ListBase<double>(filter, OrderClause<double>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(double?))
					list = ListBase<double?>(filter, OrderClause<double?>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(bool))
					list = ListBase<bool>(filter, OrderClause<bool>(order), direction, min, pagesize, out count);
				else if (orderType == typeof(bool?))
					list = ListBase<bool?>(filter, OrderClause<bool?>(order), direction, min, pagesize, out count);
				else
					list = ListBase<string>(filter, null, direction, min, pagesize, out count);
			}
			else
			{
				list = ListBase<string>(filter, null, direction, min, pagesize, out count);
			}

			if (pageinfo != null)
			{
				pageinfo.Count = count;
			}

			return list;
		}

		/// <summary>
		/// Listar objetos con paginado
		/// </summary>
		/// <param name="filter">Expresión lamda o proyección de la clausula o id de la consulta</param>
		/// <param name="pageinfo">información del paginado</param>
		/// <returns>lista de entidades coicidentes</returns>
		[ExceptionCallHandler(PolicyType.CommonDataAccessPolicy)]
		public virtual List<TEntityType> List(Expression<Func<TEntityType, bool>> filter, int userId, PageInfo pageinfo = null)
		{
			List<TEntityType> list = new List<TEntityType>();

			string order = this.GetOrder(pageinfo);
			SortDirectionCode direction = this.GetDirection(pageinfo);
			int count = 0;
			int min = 0;
			int pagesize = 0;

			if (pageinfo != null)
			{
				pagesize = pageinfo.PageSize;
				min = pageinfo.StartIndex;
			}

			if (!string.IsNullOrEmpty(order))
			{
				Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
				if (orderType == typeof(string))
					list = List<string>(filter, OrderClause<string>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(int))
					list = List<int>(filter, OrderClause<int>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(int?))
					list = List<int?>(filter, OrderClause<int?>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(DateTime))
					list = List<DateTime>(filter, OrderClause<DateTime>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(DateTime?))
					list = List<DateTime?>(filter, OrderClause<DateTime?>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(double))
					list = List<double>(filter, OrderClause<double>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(double?))
					list = List<double?>(filter, OrderClause<double?>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(bool))
					list = List<bool>(filter, OrderClause<bool>(order), direction, min, pagesize, out count, userId);
				else if (orderType == typeof(bool?))
					list = List<bool?>(filter, OrderClause<bool?>(order), direction, min, pagesize, out count, userId);
				else
					list = List<string>(filter, null, direction, min, pagesize, out count, userId);
			}
			else
			{
				list = List<string>(filter, null, direction, min, pagesize, out count, userId);
			}

			if (pageinfo != null)
			{
				pageinfo.Count = count;
			}

			return list;
		}

		/// <summary>
		/// Método para contar los resultados de la búsqueda
		/// </summary>
		/// <param name="filter">Filtro de búsqueda</param>
		/// <returns>retorna un valor entero con la cantidad de registros que coincidieron con el filtro</returns>
		public virtual int ListCountSearch(Expression<Func<TEntityType, bool>> filter)
		{
			int count = 0;
			try
			{
				if (filter == null)
				{
					filter = x => true;
				}

				count = this.context.Set<TEntityType>().Where(filter).Count();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}

			return count;
		}

		/// <summary>
		/// Agrupa y cuenta por un campo determinado una entidad
		/// </summary>
		/// <typeparam name="TSelectorType">tipo del campo</typeparam>
		/// <param name="keySelector">selector del campo</param>
		/// <param name="filter">condición</param>
		/// <returns>diccionario con el grupo y el conteo</returns>
		public Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<TEntityType, TSelectorType>> keySelector, Expression<Func<TEntityType, bool>> filter)
		{
			Dictionary<TSelectorType, int> dicRes = new Dictionary<TSelectorType, int>();
			try
			{
				if (filter == null)
				{
					filter = x => true;
				}

                var query = this.context.Set<TEntityType>().Where(filter).GroupBy(keySelector);

                // Each group key appears only once, so ToDictionary receives distinct keys. A null
                // key makes it throw, which leads to the handler and leaves the dictionary empty.
                dicRes = query.Select(g => new { g.Key, Count = g.Count() }).ToDictionary(k => k.Key, i => i.Count);

            }
            catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
			}

			return dicRes;
		}

		/// <summary>
		/// Obtiene la expresión de clausula dinamicamente
		/// </summary>
		/// <param name="text">Texto a evaluar Ej: Id == 1 && IsEnabled == true</param>
		/// <returns>Retorna expresión</returns>
		public virtual Expression<Func<TEntityType, bool>> ParsedClause(string text)
		{
			// A null text gives a match-all clause. The text uses Dynamic LINQ syntax, for example
			// "Id == 1 && IsEnabled == true".
			return (text != null) ? DynamicExpressionParser.ParseLambda<TEntityType, bool>(ParsingConfig.Default, false, text) : (x) => true;
		}

		/// <summary>
		/// Obtiene la expresión de clausula dinamicamente
		/// </summary>
		/// <typeparam name="TKey">Campo por el cual se ordena la consulta</typeparam>
		/// <param name="text">Texto a evaluar Ej: Id == 1 && IsEnabled == true</param>
		/// <returns>Retorna expresión</returns>
		public virtual Expression<Func<TEntityType, TKey>> OrderClause<TKey>(string text)
		{
			// TKey must match the type of the parsed expression, which is why callers resolve the
			// property type first.
			return DynamicExpressionParser.ParseLambda<TEntityType, TKey>(ParsingConfig.Default, false, text);
		}

		/// <summary>
		/// Obtiene la expresión de clausula dinamicamente
		/// </summary>
		/// <typeparam name="TResult">Resultado de la consulta expresión</typeparam>
		/// <param name="text">Texto a evaluar Ej: Id == 1 && IsEnabled == true</param>
		/// <returns>Retorna expresión</returns>
		public Expression<Func<TEntityType, TResult>> SelectClause<TResult>(string text)
		{
			return DynamicExpressionParser.ParseLambda<TEntityType, TResult>(ParsingConfig.Default, false, text);
		}

        /// <summary>
        /// Metodo para obtener una lista de entidades
        /// </summary>
        /// <param name="tracking">indica si se hace seguimiento</param>
        /// <param name="filter">filtro</param>
        /// <param name="order">ordenamiento</param>
        /// <param name="direction">dirección</param>
        /// <returns>la lista de objetos</returns>
        public virtual List<TEntityType> List(bool tracking, Expression<Func<TEntityType, bool>> filter, string order, SortDirectionCode direction)
        {
            List<TEntityType> list = new List<TEntityType>();
            Type orderType = ASMS.Entities.Generic.GetType(typeof(TEntityType), order);
            if (orderType == typeof(string))
                list = List<string>(tracking, filter, OrderClause<string>(order), direction);
            else if (orderType == typeof(int))
                list = List<int>(tracking, filter, OrderClause<int>(order), direction);
            else if (orderType == typeof(int?))
                list = List<int?>(tracking, filter, OrderClause<int?>(order), direction);
            else if (orderType == typeof(DateTime))
                list = List<DateTime>(tracking, filter, OrderClause<DateTime>(order), direction);
            else if (orderType == typeof(DateTime?))
                list = List<DateTime?>(tracking, filter, OrderClause<DateTime?>(order), direction);
            else if (orderType == typeof(double))
                list = List<double>(tracking, filter, OrderClause<double>(order), direction);
            else if (orderType == typeof(double?))
                list = List<double?>(tracking, filter, OrderClause<double?>(order), direction);
            else if (orderType == typeof(bool))
                list = List<bool>(tracking, filter, OrderClause<bool>(order), direction);
            else if (orderType == typeof(bool?))
                list = List<bool?>(tracking, filter, OrderClause<bool?>(order), direction);
            // Property types outside the listed ones leave the list empty.
            return list;
        }

        /// <summary>
        /// Metodo para obtener una lista de entidades
        /// </summary>
        /// <typeparam name="TKey">Tipo</typeparam>
        /// <param name="filter">filtro</param>
        /// <param name="order">ordenamiento</param>
        /// <param name="direction">dirección</param>
        /// <returns>la lista de objetos</returns>
        public virtual List<TEntityType> List<TKey>(Expression<Func<TEntityType, bool>> filter, Expression<Func<TEntityType, TKey>> order, SortDirectionCode direction)
        {
            List<TEntityType> list = new List<TEntityType>();
            try
            {
                if (filter == null)
                {
                    filter = x => true;
                }

                // No paging here: the whole filtered set is loaded, and order must not be null.
                if (direction == SortDirectionCode.Asc)
                {
                    list = this.context.Set<TEntityType>().Where(filter).OrderBy(order).ToList();
                }
                else
                {
                    list = this.context.Set<TEntityType>().Where(filter).OrderByDescending(order).ToList();
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
            }
            return list;
        }

        /// <summary>
        /// Metodo para obtener una lista de entidades
        /// </summary>
        /// <typeparam name="TKey">Tipo</typeparam>
        /// <param name="tracking">indica si realiza seguimiento</param>
        /// <param name="filter">filtro</param>
        /// <param name="order">ordenamiento</param>
        /// <param name="direction">dirección</param>
        /// <returns>la lista de objetos</returns>
        public virtual List<TEntityType> List<TKey>(bool tracking, Expression<Func<TEntityType, bool>> filter, Expression<Func<TEntityType, TKey>> order, SortDirectionCode direction)
        {
            List<TEntityType> list = new List<TEntityType>();
            try
            {
                if (filter == null)
                {
                    filter = x => true;
                }

                if (direction == SortDirectionCode.Asc)
                {
                    if (tracking)
                    {
                        list = this.context.Set<TEntityType>().Where(filter).OrderBy(order).ToList();
                    }
                    else
                    {
                        list = this.context.Set<TEntityType>().AsNoTracking().Where(filter).OrderBy(order).ToList();
                    }
                }
                else
                {
                    if (tracking)
                    {
                        list = this.context.Set<TEntityType>().Where(filter).OrderByDescending(order).ToList();
                    }
                    else
                    {
                        list = this.context.Set<TEntityType>().AsNoTracking().Where(filter).OrderByDescending(order).ToList();
                    }
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.CommonDataAccessPolicy, true);
            }
            return list;
        }
        #endregion Methods

        /// <summary>
        /// Obtiene el campo por el cual se aplica el filtro
        /// </summary>
        /// <param name="pageinfo">informacion con el filtro</param>
        /// <returns>retorna el campo</returns>
        protected string GetOrder(PageInfo pageinfo)
		{
			string order = "";
			if (pageinfo != null && pageinfo.OrderBy != null)
			{
				// Only the first space-separated word is used, so "Name ASC" gives "Name". An
				// empty OrderBy gives "", which callers treat as unordered.
				string[] orders = pageinfo.OrderBy.Split(' ');
				if (orders.Length > 0)
				{
					order = orders[0];
				}
			}

			return order;
		}

		/// <summary>
		/// Obtiene la dirección predificinada
		/// </summary>
		/// <param name="pageinfo">informacion con el filtro</param>
		/// <returns>retorna la dirección</returns>
		protected SortDirectionCode GetDirection(PageInfo pageinfo)
		{
			// Desc is the default. An explicit Direction wins over the text. Otherwise only an
			// exact upper-case second word "ASC" gives Asc, so "Name asc" and "Name" both sort
			// descending.
			SortDirectionCode direction = SortDirectionCode.Desc;
			if (pageinfo != null)
			{
				if (pageinfo.Direction != null)
				{
					direction = (SortDirectionCode)pageinfo.Direction.Value;
				}
				else
				{
					string sort = "DESC";
					if (pageinfo.OrderBy != null)
					{
						string[] orders = pageinfo.OrderBy.Split(' ');
						if (orders.Length > 1)
						{
							sort = orders[1];
						}
					}

					if (sort == "ASC")
					{
						direction = SortDirectionCode.Asc;
					}
				}
			}

			return direction;
		}

		/// <summary>
		/// Lista los objetos de una consulta para un usuario
		/// </summary>
		/// <param name="query">consulta a ejecutar</param>
		/// <param name="userId">usuario autenticado</param>
		/// <returns>lista de entidades</returns>
		public virtual List<TEntityType> List(IQueryable<TEntityType> query, int userId)
		{
			// userId is not used here. The method is virtual, so derived DAOs can filter by user.
			return query.ToList();
		}

		public virtual List<TEntityType> ListBig(IQueryable<TEntityType> query)
		{
			// Delegates to List(query) unless a derived DAO overrides it.
			return List(query);
		}

		public virtual List<TEntityType> List(IQueryable<TEntityType> query)
		{
			return query.ToList();
		}
	}
}
