namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Grupo (nodo) del LDAP seleccionado para importar
    /// </summary>
    public class ImportedGroupInfo
    {
    }
}
