using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="TourStepInfo" /> class.
    /// </summary>
    public class TourStepInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="TourStepInfo"/> class.
        /// </summary>
        public TourStepInfo()
        {
            // Each step gets its own button instances, so changing one step's buttons leaves other
            // steps untouched. These defaults are overwritten only if a caller assigns the
            // buttons.
            nextButton = new TourButtonInfo() { className = "ar_hint_next_btn", text = ">" };
            skipButton = new TourButtonInfo() { className = "ar_hint_skip_btn", text = "x" };
            backButton = new TourButtonInfo() { className = "ar_hint_back_btn", text = "<" };
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [ScriptIgnore]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [ScriptIgnore]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the TourId.
        /// </summary>
        public int TourId { get; set; }

        /// <summary>
        /// Gets or sets the Order.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Gets or sets the Page.
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// Gets or sets the selector.
        /// </summary>
        public string selector { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        public string @event { get; set; }

        /// <summary>
        /// Gets or sets the keyCode.
        /// </summary>
        public string keyCode { get; set; }

        /// <summary>
        /// Gets or sets the event_selector.
        /// </summary>
        public string event_selector { get; set; }

        /// <summary>
        /// Gets or sets the event_type.
        /// </summary>
        public string event_type { get; set; }

        /// <summary>
        /// Gets or sets the nextButton.
        /// </summary>
        public TourButtonInfo nextButton { get; set; }

        /// <summary>
        /// Gets or sets the skipButton.
        /// </summary>
        public TourButtonInfo skipButton { get; set; }

        /// <summary>
        /// Gets or sets the backButton.
        /// </summary>
        public TourButtonInfo backButton { get; set; }

        /// <summary>
        /// Gets or sets if the showNext.
        /// </summary>
        public bool showNext { get; set; }

        /// <summary>
        /// Gets or sets if the showBack.
        /// </summary>
        public bool showBack { get; set; }

        /// <summary>
        /// Gets or sets if the showSkip.
        /// </summary>
        public bool showSkip { get; set; }
    }

    /// <summary>
    /// defines the tour buttons.
    /// </summary>
    public class TourButtonInfo
    {
        /// <summary>
        /// Gets or sets the className.
        /// </summary>
        public string className { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string text { get; set; }
    }

    /// <summary>
    /// defines the <see cref="ListExtension" /> class.
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// convert to json.
        /// </summary>
        public static string ToJson(this List<TourStepInfo> list)
        {
            var response = "";
            // A null list yields an empty string rather than "null", and an empty list yields
            // "[]".
            if (list != null)
            {
                // Member names are written exactly as declared, so the lower-case names become the
                // JSON keys. ScriptIgnore leaves out Id and Name, @event comes out as "event", and
                // renaming any member changes the output.
                response = new JavaScriptSerializer().Serialize(list);
            }
            return response;
        }
    }
}
