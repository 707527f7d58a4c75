using System.Collections.Generic;

namespace Renlaza.Common.Infraestructure
{
    /// <summary>
    /// Base de las acciones que el motor de reglas ejecuta cuando una regla se cumple.
    /// Al crearse, la accion recibe un contenedor hijo del contenedor de la aplicacion (disponible ya
    /// en los constructores de las clases derivadas); en la primera ejecucion se llama
    /// <see cref="Initialize"/> una sola vez y en cada ejecucion <see cref="ExecuteAction"/> con el
    /// objeto evaluado por la regla y los parametros configurados en la accion.
    /// </summary>
    public abstract class RuleActionContext
    {
        private readonly object sync = new object();
        private bool initialized;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="RuleActionContext"/>.
        /// </summary>
        protected RuleActionContext()
        {
            this.Container = ApplicationContext.Instance.ApplicationContainer.CreateChildContainer();
        }

        /// <summary>
        /// Contenedor de la accion
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Ejecuta la accion; la inicializa en la primera ejecucion.
        /// </summary>
        /// <param name="context">Objeto evaluado por la regla</param>
        /// <param name="parameters">Parametros de la accion</param>
        public void Execute(object context, Dictionary<string, string> parameters)
        {
            lock (this.sync)
            {
                if (!this.initialized)
                {
                    this.Initialize();
                    this.initialized = true;
                }
            }
            this.ExecuteAction(context, parameters ?? new Dictionary<string, string>());
        }

        /// <summary>
        /// Resuelve las dependencias de la accion.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Trabajo de la accion.
        /// </summary>
        /// <param name="context">Objeto evaluado por la regla</param>
        /// <param name="parameters">Parametros de la accion</param>
        protected abstract void ExecuteAction(object context, Dictionary<string, string> parameters);
    }
}
