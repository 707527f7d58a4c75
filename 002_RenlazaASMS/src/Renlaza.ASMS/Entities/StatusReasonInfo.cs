/*
 * Serializable holder for a name with an optional id and the optional id of the transition it
 * belongs to.
 */
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Estados de las transiciones.
    /// </summary>
    [System.Serializable]
    public class StatusReasonInfo
    {
        public StatusReasonInfo() { }

        public int? Id {get; set;}

        public int? TransitionId { get; set; }

        public string Name { get; set; }

    }
}
