namespace Renlaza.QUAMELIO.Web
{
    using System.ServiceModel;

    /// <summary>
    /// A class for call the item service
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class ItemClient : ClientBase<IItemService>, IItemService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemClient"/> class.
        /// </summary>
        /// <param name="remoteAddress">The item service remote address</param>
        public ItemClient(string remoteAddress)
            : base(new BasicHttpBinding(), new EndpointAddress(remoteAddress))
        {
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>true if has been successfully</returns>
        public bool Update(Renlaza.QUAMELIO.Entities.ItemInfo item)
        {
            return Channel.Update(item);
        }
    }
}
