namespace Renlaza.ASMS.Data.Access
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;
	using System.Linq.Expressions;
	using Renlaza.ASMS.Data.Context;
	using Renlaza.ASMS.Entities;
	using Renlaza.Common.Exceptions;
	using Exceptions;

	/// <summary>
	/// Implements a DAO that manages the news
	/// </summary>
	public class NewsDAO : BaseDAO<NewsInfo, ASMSContext>
	{
		/// <summary>
		/// Inicializa una nueva instancia de la clase NewsDAO
		/// <remarks>
		/// Creation Date:14/06/2011
		/// </remarks>
		/// </summary>
		/// <param name="context">Instancia del contexto</param>
		/// <remarks>
		/// Creation Date:14/06/2011
		/// </remarks>
		public NewsDAO(ASMSContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Deletes the <see cref="NewsInfo"/> entity
		/// </summary>
		/// <param name="id">Identifier to delete</param>
		public void Delete(int id)
		{
			this.Delete(new NewsInfo() { Id = id });
		}

		/// <summary>
		/// Gets a list by filter
		/// </summary>
		/// <param name="filter">Filter expression</param>
		/// <returns>A collection of <see cref="NewsInfo"/></returns>
		public override List<NewsInfo> List(Expression<Func<NewsInfo, bool>> filter = null)
		{
			// base.List returns a List, so this sort by Order runs in memory.
			return base.List(filter).OrderBy(x => x.Order).ToList();
		}

		/// <summary>
		/// Gets the list of news created in the project
		/// </summary>
		/// <param name="projectId">The identifier project</param>
		/// <returns>Collection of <see cref="NewsInfo"/></returns>
		public List<NewsInfo> ListbyProject(int projectId)
		{
			return this.List(x => x.ProjectId == projectId).ToList();
		}

		/// <summary>
		/// Searchs In the news created in the project
		/// </summary>
		/// <param name="filter">Filter to search</param>
		/// <param name="projectId">The identifier project</param>
		/// <returns>Collection of <see cref="NewsInfo"/></returns>
		public List<NewsInfo> SearchbyProject(string filter, int projectId)
		{
			// Search text and project filter are combined into one expression. Results are sorted
			// by Order.
			return this.List(this.WhereClause(filter).And(x => x.ProjectId == projectId)).ToList();
		}

		/// <summary>
		/// Searcgs news by title or subtitle
		/// </summary>
		/// <param name="filter">Filter to search</param>
		/// <returns>Collection of <see cref="NewsInfo"/></returns>
		public List<NewsInfo> Search(string filter)
		{
			return this.List(this.WhereClause(filter));
		}

		/// <summary>
		/// Where clause to search by title or subtitle
		/// </summary>
		/// <param name="text">Text to searchs</param>
		/// <returns>Where clause</returns>
		public Expression<Func<NewsInfo, bool>> WhereClause(string text)
		{
			// Sets the in uppercase the text
			text = text.Trim().ToUpper();

			// if filter is empty return all the lists else return filtered list
			return x => x.Title.ToUpper().Contains(text) || x.Subtitle.ToUpper().Contains(text);
		}
				
		/// <summary>
		/// Where clause
		/// </summary>
		/// <param name="projectId">Project identifier</param>
		/// <returns>Where clause</returns>
		public Expression<Func<NewsInfo, bool>> GeneralClause(int? projectId = null)
		{
			// The always-true seed lets And add conditions. With no projectId, every news item
			// matches.
			Expression<Func<NewsInfo, bool>> expression = x => true;

			if (projectId.HasValue)
			{
				expression = expression.And(x => x.ProjectId == projectId.Value);
			}

			return expression;
		}

		/// <summary>
		/// Gets the order from the project
		/// </summary>
		/// <param name="projectId">Project identifier</param>
		/// <returns>Order</returns>
		[ExceptionCallHandler(PolicyType.Business)]
		public virtual int GetOrder(int? projectId)
		{
			int order = 0;

			// This finds the highest existing Order, not the next free one. For example, orders 1,
			// 2 and 5 give 5.
			int? ord = this.context.News.Where(x => x.ProjectId == projectId).Max(x => x.Order);
			// A null maximum leaves order at 0.
			if (ord.HasValue)
			{
				order = ord.Value;
			}

			return order;
		}
	}
}
