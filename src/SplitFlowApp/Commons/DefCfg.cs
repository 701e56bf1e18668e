/*
 * Exposes one shared text encoding, UTF-8, as a static property.
 */
using System.Text;

namespace SplitFlowApp.Commons
{
    public class DefCfg
    {
        public static Encoding Encoding { get { return Encoding.UTF8; } }
    }
}
