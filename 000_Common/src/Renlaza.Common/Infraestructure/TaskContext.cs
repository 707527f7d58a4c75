using System.Collections.Generic;

namespace Renlaza.Common.Infraestructure
{
    /// <summary>
    /// Base de los modulos (tareas) que el servicio de tareas ejecuta segun su programacion.
    /// Al crearse, el modulo recibe un contenedor hijo del contenedor de la aplicacion y el tenant;
    /// en la primera ejecucion se llama <see cref="Initialize"/> una sola vez y en cada ejecucion
    /// <see cref="RunTask"/> con los parametros de esa ejecucion.
    /// </summary>
    public abstract class TaskContext
    {
        private readonly object sync = new object();
        private bool initialized;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="TaskContext"/>.
        /// </summary>
        protected TaskContext()
        {
            this.Container = ApplicationContext.Instance.ApplicationContainer.CreateChildContainer();
            this.TenantId = ApplicationContext.Instance.TenantId;
        }

        /// <summary>
        /// Contenedor del modulo
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Identificador del tenant
        /// </summary>
        public string TenantId { get; private set; }

        /// <summary>
        /// Ejecuta la tarea; inicializa el modulo en la primera ejecucion.
        /// </summary>
        /// <param name="parameters">Parametros de la ejecucion</param>
        public void Run(Dictionary<string, string> parameters)
        {
            lock (this.sync)
            {
                if (!this.initialized)
                {
                    this.Initialize();
                    this.initialized = true;
                }
            }
            this.RunTask(parameters ?? new Dictionary<string, string>());
        }

        /// <summary>
        /// Resuelve las dependencias del modulo.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Trabajo de la tarea.
        /// </summary>
        /// <param name="parameters">Parametros de la ejecucion</param>
        protected abstract void RunTask(Dictionary<string, string> parameters);
    }
}
