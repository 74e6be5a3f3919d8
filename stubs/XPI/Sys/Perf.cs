// Stand-in for the platform's device performance rating (XPI.Sys): a plain middle rating.
namespace XPI.Sys
{
    public enum PerfLevel
    {
        Low,
        Mid,
        High,
    }

    public static class Perf
    {
        public static PerfLevel Overall => PerfLevel.Mid;
    }
}
