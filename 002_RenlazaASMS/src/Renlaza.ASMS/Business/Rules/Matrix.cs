namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Matriz de prioridades: la prioridad que corresponde a cada impacto y urgencia de un proyecto y tipo de item.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IMatrix" />
    public class Matrix : IMatrix
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// The lazy module matrix
        /// </summary>
        private readonly Lazy<MatrixDAO> lazyModuleMatrix;

        /// <summary>
        /// Gets the module matrix.
        /// </summary>
        private MatrixDAO moduleMatrix
        {
            get { return this.lazyModuleMatrix.Value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleMatrix">The lazy module matrix.</param>
        public Matrix(BaseContext _context, Lazy<MatrixDAO> _lazyModuleMatrix)
        {
            context = _context;
            this.lazyModuleMatrix = _lazyModuleMatrix;
        }

        /// <summary>
        /// Obtiene la celda de la matriz para un impacto y una urgencia.
        /// </summary>
        /// <param name="impactId">The impact id.</param>
        /// <param name="urgencyId">The urgency Id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">item type.</param>
        /// <returns>La celda con la prioridad, o null si la matriz no la define.</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public MatrixInfo GetObject(int impactId, int urgencyId, int projectId, RenlazaType type)
        {
            return this.moduleMatrix.GetObject(impactId, urgencyId, (int?)projectId, (RenlazaType?)type);
        }

        /// <summary>
        /// Lista las celdas de la matriz de un proyecto y tipo de item.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">item type.</param>
        /// <returns>List&lt;MatrixInfo&gt;.</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<MatrixInfo> List(int projectId, RenlazaType type)
        {
            return this.moduleMatrix.List(projectId, type);
        }

        /// <summary>
        /// Agrega una celda a la matriz.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(MatrixInfo item)
        {
            this.moduleMatrix.Add(item);
        }

        /// <summary>
        /// Cambia la prioridad de una celda (la agrega si la matriz aún no la tiene).
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(MatrixInfo item)
        {
            this.moduleMatrix.Update(item);
        }

        /// <summary>
        /// Guarda varias celdas de la matriz en una sola transacción.
        /// </summary>
        /// <param name="list">The list.</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Update(List<MatrixInfo> list)
        {
            using (var tran = context.Database.BeginTransaction())
            {
                try
                {
                    foreach (var item in list)
                    {
                        this.moduleMatrix.Update(item);
                    }

                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
            }
        }
    }
}
