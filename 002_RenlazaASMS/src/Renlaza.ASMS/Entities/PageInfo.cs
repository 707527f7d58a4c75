/*
 * Carries paging and sorting settings as plain settable properties.
 */
namespace Renlaza.ASMS.Entities
{
    public class PageInfo
    {
        public int StartIndex { get; set; }
        public int PageSize { get; set; }
        public int Count { get; set; }
        public string OrderBy { get; set; }
        /// <summary>
        /// Nullable, so a sort direction can be left unset.
        /// </summary>
        public SortDirectionCode? Direction { get; set; }
    }
}
