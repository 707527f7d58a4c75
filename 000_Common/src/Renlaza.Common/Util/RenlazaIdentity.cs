using System.Security.Principal;
using System.Threading;

namespace Renlaza.Common.Util
{
    /// <summary>
    /// Identidad de un usuario de Renlaza
    /// </summary>
    public class RenlazaIdentity : IIdentity
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="RenlazaIdentity"/>.
        /// </summary>
        /// <param name="id">Identificador del usuario</param>
        /// <param name="name">Nombre de usuario (login)</param>
        public RenlazaIdentity(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Identidad del hilo actual (null si el hilo no tiene una identidad de Renlaza)
        /// </summary>
        public static RenlazaIdentity Current
        {
            get { return Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as RenlazaIdentity; }
        }

        /// <summary>
        /// Identificador del usuario
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Nombre de usuario (login)
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Tipo de autenticacion
        /// </summary>
        public string AuthenticationType
        {
            get { return "Renlaza"; }
        }

        /// <summary>
        /// Indica si el usuario esta autenticado
        /// </summary>
        public bool IsAuthenticated
        {
            get { return true; }
        }
    }
}
