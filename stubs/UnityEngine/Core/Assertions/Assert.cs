// Stand-in for the engine's UnityEngine.Assertions: the code imports the namespace and calls none of its checks.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
