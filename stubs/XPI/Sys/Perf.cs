// Stand-in for the platform's device performance rating (XPI.Sys): a plain middle rating.
namespace XPI
{
    public static partial class Sys
    {
        public enum PerfLevel
        {
            Low,
            Mid,
            High,

            // Other ratings the code names.
            Best,
            Good,
            H,
            L1,
            LOW,
            Level1,
            LowBack,
            Lower,
            Lowest,
            M,
            Mediocre,
            Medium,
            Middle,
            Min,
            Normal,
            PerfA,
            Poor,
            Strong,
            Tier0,
            低端,
        }

        public static class Perf
        {
            public static PerfLevel Overall => PerfLevel.Mid;
        }
    }
}
