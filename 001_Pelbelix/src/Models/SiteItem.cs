namespace Pelbelix.Models
{
    /// <summary>
    /// One area (province, city or district) from utilityService/getSiteList. The property names
    /// are the JSON keys.
    /// </summary>
    public class SiteItem
    {
        public string areaId { get; set; }

        public string areaName { get; set; }
    }
}
