/*
 * Declares Signal, an empty class with only a public parameterless constructor.
 */
namespace ILRuntime.Redstone
{
    public class Signal
    {
        public Signal()
        {
        }
    }
}
