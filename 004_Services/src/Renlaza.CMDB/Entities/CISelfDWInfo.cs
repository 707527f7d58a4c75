/*
 * RelationInfo with added source, target and user name strings; the second constructor copies
 * values from an existing RelationInfo through Generic.CopyValues.
 */
using Renlaza.ASMS.Entities;
namespace Renlaza.CMDB.Entities
{
  [System.Serializable]
  public class CISelfDWInfo : RelationInfo
  {
    public CISelfDWInfo()
    {
    }

    public CISelfDWInfo(RelationInfo item)
    {
      Renlaza.ASMS.Entities.Generic.CopyValues(item, this);
    }

    public string SourceName { get; set; }
    public string TargetName { get; set; }
    public string UserName { get; set; }
        
  }
}
