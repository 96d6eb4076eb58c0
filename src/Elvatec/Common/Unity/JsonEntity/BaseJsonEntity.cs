/*
 * Holds response status (errortype, result, msg) and paging values (page, pagesize, total) as
 * settable properties.
 */
namespace Elvatec.Common.Unity.JsonEntity
{
    public class BaseJsonEntity
    {
        public int errortype { get; set; }
        public int result { get; set; }
        public string msg { get; set; }
        public int page { get; set; }
        public int pagesize { get; set; }
        public int total { get; set; }
    }
}
