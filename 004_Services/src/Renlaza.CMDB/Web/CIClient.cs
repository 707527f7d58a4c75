using Renlaza.CMDB.Entities;
using System;

namespace Renlaza.CMDB.Web
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class CIClient : System.ServiceModel.ClientBase<ICIService>, ICIService
    {
        public CIClient(String remoteAddress)
          : base(new System.ServiceModel.BasicHttpBinding(),
                new System.ServiceModel.EndpointAddress(remoteAddress))
        {
        }

        public bool Update(CIInfo item)
        {
            return Channel.Update(item);
        }
    }
}
