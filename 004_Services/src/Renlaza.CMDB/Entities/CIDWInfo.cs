/*
 * CIInfo with an added Note string; the second constructor copies values from an existing CIInfo
 * through Generic.CopyValues.
 */
using Renlaza.ASMS.Entities;
namespace Renlaza.CMDB.Entities
{
  [System.Serializable]
  public class CIDWInfo : CIInfo
  {
    public CIDWInfo()
    {
    }
    public CIDWInfo(CIInfo item)
    {
      Generic.CopyValues(item, this);
    }

    public string Note { get; set; }
  }
}
