// Stand-in for the platform's script engine side: the domain shell (the host reaches the hot-fix
// domain by name instead), the hot-fix type mark and the complex data asset (named curves made in the editor).
using System.Collections.Generic;
using UnityEngine;

namespace Babybus.Evo.ScriptEngine
{
    /// <summary>The platform's handle of a hot-fix domain.</summary>
    public interface IDomainShell
    {
    }

    /// <summary>Marks a hot-fix type for the platform; nothing reads it here.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class HotfixTypeAttribute : System.Attribute
    {
    }

    /// <summary>An asset of named animation curves.</summary>
    public class ComplexData : ScriptableObject
    {
        internal List<string> curveNames = new List<string>();
        internal List<AnimationCurve> curves = new List<AnimationCurve>();

        /// <summary>The curve of that name; a constant 0 curve over 0..1 when the asset has none.</summary>
        public AnimationCurve GetCurve(string curveName)
        {
            int i = curveNames.IndexOf(curveName);
            if (i >= 0 && i < curves.Count)
            {
                return curves[i];
            }
            Debug.LogWarning($"[ComplexData] no curve '{curveName}'");
            return AnimationCurve.Constant(0f, 1f, 0f);
        }
    }
}
