using System;

namespace Renlaza.Common.Exceptions
{
    /// <summary>
    /// Excepcion de acceso a datos con un codigo que indica la causa.
    /// </summary>
    [Serializable]
    public class DataAccessException : Exception
    {
        /// <summary>
        /// Codigos de error de acceso a datos
        /// </summary>
        public enum CodeEnum
        {
            /// <summary>
            /// La entidad ya existe
            /// </summary>
            EntityExist,
            /// <summary>
            /// El registro se sobrepone con otro existente
            /// </summary>
            Over
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="DataAccessException"/>.
        /// </summary>
        /// <param name="code">Codigo del error</param>
        public DataAccessException(CodeEnum code) : base(code.ToString())
        {
            Code = code;
        }

        /// <summary>
        /// Codigo del error
        /// </summary>
        public CodeEnum Code { get; private set; }
    }
}
