namespace Renlaza.CMDB.Web
{
    using System.ServiceModel;
    using Renlaza.CMDB.Entities;

    /// <summary>
    /// The CI service
    /// </summary>
    [ServiceContract]
    public interface ICIService
    {
        /// <summary>
        /// Update the CI
        /// </summary>
        /// <param name="item">The CI</param>
        /// <returns>Operation was successful or not</returns>
        [OperationContract(Action = "http://tempuri.org/Update")]
        bool Update(CIInfo item);
    }
}
