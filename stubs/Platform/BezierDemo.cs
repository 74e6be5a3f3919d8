// Stand-in for the app's BezierDemo engine-side script: holds the easing curve set on its prefab.
using UnityEngine;

public class BezierDemo : MonoBehaviour
{
    /// <summary>As the engine gives an unset curve field: a curve with no keys.</summary>
    public AnimationCurve curve2 = new AnimationCurve();
}
