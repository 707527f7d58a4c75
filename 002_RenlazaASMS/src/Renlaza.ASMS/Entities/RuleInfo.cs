using Renlaza.ASMS.Util;
using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que encapsula los datos de la tabla Reglas.
    /// </summary>
    public class RuleInfo
    {
        /// <summary>
        /// Constructor por defecto.
        /// </summary>
        public RuleInfo()
        {

        }

        /// <summary>
        /// Id Principal
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Nombre de la regla.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Descripcion de la regla.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Indica si la regla esta activa o no.
        /// </summary>
        public int? Active { get; set; }
        /// <summary>
        /// Fecha de inserción.
        /// </summary>
        public DateTime? Inserted { get; set; }
        /// <summary>
        /// Fecha de modifcación.
        /// </summary>
        public DateTime? Modified { get; set; }
        /// <summary>
        /// Orden de ejecución.
        /// </summary>
        public int? Order { get; set; }
        /// <summary>
        /// Id del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }
        /// <summary>
        /// Id del Modelo de negocio.
        /// </summary>
        public int? ModelId { get; set; }
        /// <summary>
        /// Id del item de configuración.
        /// </summary>
        public int? CommonId { get; set; }
        /// <summary>
        /// Id del tipo de regla.
        /// </summary>
        public RenlazaType? RegType { get; set; }
        /// <summary>
        /// Tipo de la regla (regla o macro)
        /// </summary>
        public RuleType Type { get; set; }
        /// <summary>
        /// Texto de la regla (descripcion)
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Descripcion de la regla (label, en realidad es la descripción)
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Condición de la regla.
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Ensamblado con el evaluador de la regla.
        /// </summary>
        private byte[] assembly;

        /// <summary>
        /// Evaluador de la regla
        /// </summary>
        private Delegate evaluator;

        /// <summary>
        /// Ensamblado con el evaluador de la regla.
        /// </summary>
        public byte[] Assembly
        {
            get { return assembly; }
            set
            {
                // The bytes are stored before the evaluator is built. If CreateEvaluator throws,
                // Assembly already holds the new bytes and the old evaluator stays.
                assembly = value;

                // Null or empty bytes only replace the stored array. An evaluator built from an
                // earlier assignment stays in place.
                if (assembly != null && assembly.Length > 0)
                {
                    // Builds the evaluator once, on assignment, so Evaluate does no compiling per
                    // call.
                    evaluator = RuleCompiler.CreateEvaluator(assembly);
                }
            }
        }

        /// <summary>
        /// Ejecuta el evaluados de la regla.
        /// </summary>
        public bool Evaluate<T>(T context, T oldContext)
        {
            // Returns false when no evaluator was built. The evaluator must be a Func<T, bool> for
            // the T used here, or the cast throws InvalidCastException.
            return this.evaluator != null && ((Func<T, bool>)this.evaluator)(context);
        }
    }
}
