// Stand-in for the platform's background jobs (Babybus.Uno): timed waits run on the engine's frame loop.
using System.Threading;
using System.Threading.Tasks;

namespace Babybus.Uno
{
    /// <summary>A job under way; Task ends when it does.</summary>
    public sealed class BackgroundJob
    {
        internal BackgroundJob(Task task)
        {
            Task = task;
        }

        public Task Task { get; }
    }

    public static class BackgroundJobs
    {
        /// <summary>A job that ends once seconds of unscaled time have passed; cancelled with the token.</summary>
        public static BackgroundJob Wait(float seconds, CancellationToken token) => new BackgroundJob(XPI.Frames.Delay(seconds, token));
    }
}
