/*
 * Holds the split-flow device settings. These are a sorting schema, a protocol, a network
 * endpoint, three delay, run-time and speed triples kept as strings, and four domain strings.
 * Current exposes one shared instance, which only SetCurrent can replace.
 */
namespace DRARELOR.Scan.ClientData.SplitFlow.Models
{
    public class SplitFlowCfgModel
    {
        /// <summary>
        /// Null until SetCurrent is first called; it holds the passed reference itself, so later
        /// edits to that object show through Current.
        /// </summary>
        public static SplitFlowCfgModel Current { get; private set; }

        public string Schema { get; set; }

        public string Protocol { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public string Delay1 { get; set; }

        public string RunTime1 { get; set; }

        public string Speed1 { get; set; }

        public string Delay2 { get; set; }

        public string RunTime2 { get; set; }

        public string Speed2 { get; set; }

        public string Delay3 { get; set; }

        public string RunTime3 { get; set; }

        public string Speed3 { get; set; }

        public string DomainGetSchema { get; set; }

        public string DomainOpenPipeline { get; set; }

        public string DomainGetMouthNum { get; set; }

        public string DomainPushSortResult { get; set; }

        public static void SetCurrent(SplitFlowCfgModel m)
        {
            Current = m;
        }
    }
}
