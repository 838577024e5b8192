/*
 * Lists the stages a queued job can be in.
 */
namespace Britelio.Threading
{
    public enum JobState
    {
        Enqueued,
        Processing,
        Cancelled,
        Completed
    }
}
