/*
 * Links a parent contract id to a child contract id.
 */
namespace Renlaza.ASMS.Entities
{
    public class ContractSelfInfo
    {
        public int ParentId { get; set; }
        public int ChildId { get; set; }

        public ContractSelfInfo()
        {
        }
    }
}
