namespace Obsalin
{
    /// <summary>
    /// SaveToDb merges lists by Url, so Url identifies a lead.
    /// </summary>
    public class Lead
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Price { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }
}
