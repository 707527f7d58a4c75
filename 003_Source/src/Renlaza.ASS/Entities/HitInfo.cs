/*
 * Records one hit as a timestamp, an article id and a user id.
 */
using System;

namespace Renlaza.ASS.Entities
{
    [Serializable]
    public class HitInfo
    {
        public HitInfo()
        {
        }

        public DateTime Created { get; set; }

        public int ArticleId { get; set; }

        public int UserId { get; set; }
    }
}
