// Stand-in for the engine's TouchScreenKeyboard: the state of a soft keyboard, which nothing opens here.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible = 0,
            Done = 1,
            Canceled = 2,
            LostFocus = 3,
        }

        internal TouchScreenKeyboard(Status status)
        {
            this.status = status;
        }

        public Status status { get; }
    }
}
