namespace NorneTo.Helpers
{
    /// <summary>
    /// One page of the tutorial: its name and the pack URI of its picture.
    /// </summary>
    public class PageTutorial
    {
        public string Name { get; set; }
        public string Image { get; set; }
    }
}
