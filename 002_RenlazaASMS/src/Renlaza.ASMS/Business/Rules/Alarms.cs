namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Exceptions;
    using System;

    /// <summary>
    /// Alarmas generadas por las reglas (acción alarma): se guardan en la tabla de alarmas.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IAlarms" />
    public class Alarms : IAlarms
    {
        #region Attributes

        private readonly Lazy<AlertDAO> lazyModuleAlert;

        private AlertDAO moduleAlert
        {
            get { return lazyModuleAlert.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Alarms"/> class.
        /// </summary>
        public Alarms(Lazy<AlertDAO> _lazyModuleAlert)
        {
            lazyModuleAlert = _lazyModuleAlert;
        }

        #endregion

        /// <summary>
        /// Agrega una alarma.
        /// </summary>
        /// <param name="item">Alarma</param>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void Add(AlertInfo item)
        {
            moduleAlert.Add(item);
        }
    }
}
