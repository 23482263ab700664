using System.Collections.Generic;

namespace ElreNo.BusinessLogic
{
    /// <summary>
    /// The urls and the ribbon caption that the add-in shows.
    /// </summary>
    public class Settings
    {
        public List<WSUrl> WebUrls { get; } = new List<WSUrl>();

        public string RibbonButtonText { get; set; } = "Search1 OWS";
    }
}
