using System;

using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Tracks, for each session user, contract type and contract id, the last time that user opened
    /// the item. SetConcurrency keeps one record per such combination.
    /// </summary>
    public class Concurrency : Renlaza.ASMS.Interfaces.IConcurrency
    {
        #region Attributes

        private readonly Renlaza.ASMS.Data.Context.BaseContext context;
        private readonly System.Lazy<Renlaza.ASMS.Data.Access.ConcurrencyDAO> lazyModuleConcurrency;

        private Renlaza.ASMS.Data.Access.ConcurrencyDAO moduleConcurrency
        {
            get { return lazyModuleConcurrency.Value; }
        }

        #endregion

        #region Constructors
        public Concurrency(
            Renlaza.ASMS.Data.Context.BaseContext _context,
            Lazy<Data.Access.ConcurrencyDAO> _lazyModuleConcurrency)
        {
            context = _context;
            lazyModuleConcurrency = _lazyModuleConcurrency;
        }
        #endregion

        /// <summary>
        /// Obtiene la fecha-hora del último acceso del usuario en sesión al contrato especificado.
        /// </summary>
        /// <param name="type">
        /// Tipo de contrato.
        /// </param>
        /// <param name="itemId">
        /// Identificador del contrato.
        /// </param>
        /// <returns>
        /// La fecha-hora del último acceso del usuario al contrato, o null si el usuario
        /// no ha ingresado al caso.
        /// </returns>
        public DateTime? GetConcurrency(Entities.RenlazaType type, int itemId)
        {
            DateTime? lastAccess = null;

            int? userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            // No lookup is done when there is no session user or when the user id is 2. Both cases
            // return null, the same as a user who has no record.
            if (userId != null && userId != 2)
            {
                var concurrencyInfo = this.moduleConcurrency.GetObject(userId.Value, type, itemId);

                if (concurrencyInfo != null)
                {
                    lastAccess = concurrencyInfo.LastDate;
                }
            }

            return lastAccess;
        }

        /// <summary>
        /// Registra la concurencia del usuario en sesión sobre el contrato especificado.
        /// </summary>
        /// <param name="type">
        /// Tipo de contrato.
        /// </param>
        /// <param name="itemId">
        /// Identificador del contrato.
        /// </param>
        public void SetConcurrency(Entities.RenlazaType type, int itemId)
        {
            int? userId = Renlaza.ASMS.Entities.Generic.GetCurrentUser();
            // Uses the same user filter as GetConcurrency, so nothing is written for a missing
            // user or for user id 2.
            if (userId != null && userId != 2)
            {
                // DateTime.Now is local time, so LastDate is stored in the server's local clock.
                DateTime now = DateTime.Now;

                // se obtiene el registro de la tabla de concurrencia
                var concurrencyInfo = this.moduleConcurrency.GetObject(userId.Value, type, itemId);

                // Updates LastDate on the existing record or inserts a new one, so repeated calls
                // never add a second record for the same user and item.
                if (concurrencyInfo != null)
                {
                    // se actualiza el concurrency
                    concurrencyInfo.LastDate = now;
                    this.moduleConcurrency.Update(concurrencyInfo);
                }
                else
                {
                    concurrencyInfo = new Renlaza.ASMS.Entities.ConcurrencyInfo();
                    concurrencyInfo.ItemId = itemId;
                    concurrencyInfo.ItemType = type;
                    concurrencyInfo.LastDate = now;
                    concurrencyInfo.UserId = userId.Value;
                    this.moduleConcurrency.Add(concurrencyInfo);
                }
            }
        }
    }
}
