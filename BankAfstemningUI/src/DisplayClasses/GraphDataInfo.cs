/*
 * Groups a chart's title, subtitle, help text and its list of data points.
 */
namespace BankAfstemningUI.DisplayClasses
{
    public class GraphDataInfo
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Help { get; set; }
        public IDatapointList Data { get; set; }
    }
}
