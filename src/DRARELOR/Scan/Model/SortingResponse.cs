/*
 * Shapes a sorting reply: a message and two status strings, plus a result holding a list of
 * sort-port codes.
 */
using System.Collections.Generic;

namespace DRARELOR.Scan.Model
{
    public class SortingResponse
    {
        public string message { get; set; }
        public SortingResult result { get; set; }
        public string status { get; set; }
        public string statusCode { get; set; }
    }

    public class SortingResult
    {
        public List<string> sortPortCode { get; set; }
    }
}
