/// <summary>
/// Holds a resource key and an optional tag, stored as object, used to redirect a scene load.
/// </summary>
public class RedirectSceneOptions
{
    public RedirectSceneOptions(string resKey)
    {
        ResKey = resKey;
    }

    public RedirectSceneOptions(string resKey, XPI.Scene.Tag tag) : this(resKey)
    {
        Tag = tag;
    }

    public string ResKey { get; }

    public object Tag { get; }
}
