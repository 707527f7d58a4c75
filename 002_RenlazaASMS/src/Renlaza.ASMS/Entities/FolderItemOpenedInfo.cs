namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Información de un item de folder abierto
    /// </summary>
    public class FolderItemOpenedInfo : FolderItemInfo
    {
        public FolderItemOpenedInfo() { }
        public FolderItemOpenedInfo(FolderItemInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
