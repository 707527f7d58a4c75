namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Recuperacion de datos de un folder cerrado
    /// </summary>
    public class FolderItemClosedInfo:FolderItemInfo 
    {
        public FolderItemClosedInfo() { }

        public FolderItemClosedInfo(FolderItemInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
