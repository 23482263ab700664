namespace ElreNo.BusinessLogic
{
    /// <summary>
    /// A url and the label of its ribbon button.
    /// </summary>
    public class WSUrl
    {
        public WSUrl(string urlLink, string urlText)
        {
            UrlLink = urlLink;
            UrlText = urlText;
        }

        public string UrlLink { get; }

        public string UrlText { get; }
    }
}
