using System;
using System.Collections.Generic;
using Renlaza.ASMS.Util;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Contexto que define la acción de código compilado: ejecuta sobre el registro
    /// el método compilado de la regla y luego guarda el registro.
    /// </summary>
    public abstract class CompiledAction : RuleActionContext
    {
        /// <summary>
        /// Parámetro con el método compilado en base64 (el que entrega IRule.GetMethod).
        /// </summary>
        public const string PARAMETER_ASSEMBLY = "assembly";

        /// <summary>
        /// Inicializar contexto; las clases derivadas cargan sus módulos en el constructor.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Ejecutar acción.
        /// </summary>
        /// <param name="context">Contexto de parámetros con que se invoca la acción.</param>
        /// <param name="parameters">Parámetros de configuración de una acción.</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            try
            {
                if (parameters.ContainsKey(PARAMETER_ASSEMBLY) && !string.IsNullOrEmpty(parameters[PARAMETER_ASSEMBLY]))
                {
                    RuleCompiler.Execute2(Convert.FromBase64String(parameters[PARAMETER_ASSEMBLY]), context);
                    this.UpdateDB(context, parameters);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Guarda en BD el registro modificado por el código compilado.
        /// </summary>
        /// <param name="context">Contexto con el cual se ejecutó la regla.</param>
        /// <param name="parameters">Valores de la regla.</param>
        public abstract void UpdateDB(object context, Dictionary<string, string> parameters);
    }
}
