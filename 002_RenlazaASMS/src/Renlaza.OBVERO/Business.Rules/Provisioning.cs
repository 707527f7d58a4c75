using Renlaza.OBVERO.Data.Context;
using Renlaza.OBVERO.Interfaces;

namespace Renlaza.OBVERO.Business.Rules
{
    public class Provisioning : IProvisioning
    {
        private readonly OBVEROContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="Provisioning"/> class.
        /// </summary>
        public Provisioning(OBVEROContext _context)
        {
            this.context = _context;
        }
    }
}
