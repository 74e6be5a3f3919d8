// Stand-in for the engine's UnityEngine.Rendering: sorting groups and the enums the project names.
namespace UnityEngine.Rendering
{
    public enum CompareFunction
    {
        LessEqual = 4,
        Always = 8
    }

    public enum GraphicsDeviceType
    {
        Null = 4
    }

    /// <summary>Keeps the sorting its renderers would share.</summary>
    public sealed class SortingGroup : Behaviour
    {
        int _sortingLayerID;

        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get => SortingLayer.IDToName(_sortingLayerID);
            set => _sortingLayerID = SortingLayer.NameToID(value);
        }
    }
}
