using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Keeps the injected ASMS context; this class declares no operations of its own.
    /// </summary>
    public class Provisioning : IProvisioning
    {
        private readonly ASMSContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="Provisioning"/> class.
        /// </summary>
        public Provisioning(ASMSContext _context)
        {
            this.context = _context;
        }
    }
}
