/*
 * Same shape as CIDWInfo: a CIInfo plus Note, optionally populated from another CIInfo via
 * Generic.CopyValues.
 */
using Renlaza.ASMS.Entities;
namespace Renlaza.CMDB.Entities
{
  [System.Serializable]
  public class CIDWLastInfo : CIInfo
  {
    public CIDWLastInfo()
    {
    }
    public CIDWLastInfo(CIInfo item)
    {
      Generic.CopyValues(item, this);
    }

    public string Note { get; set; }
  }
}
