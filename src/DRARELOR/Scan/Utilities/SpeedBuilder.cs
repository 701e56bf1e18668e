/*
 * Holds delay, run-time and run-speed integers; the constructor hands each new instance to an
 * optional partial hook.
 */
namespace DRARELOR.Scan.Utilities
{
    public partial class SpeedBuilder
    {
        public int DelayTime { get; set; }

        public int RunTime { get; set; }
        public int RunSpeed { get; set; }

        public SpeedBuilder()
        {
            SpeedBuilder.CreateBuilder(this);
        }

        /// <summary>
        /// If no partial part implements this method, it and the constructor's call to it compile
        /// to nothing.
        /// </summary>
        static partial void CreateBuilder(SpeedBuilder builder);
    }
}
