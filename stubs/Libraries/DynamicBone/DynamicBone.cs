// Stand-in for the Dynamic Bone plugin: a bone chain's list of colliders; no spring motion is solved.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public List<DynamicBoneColliderBase> m_Colliders = new List<DynamicBoneColliderBase>();

    internal override void OnCopied()
    {
        // The copy keeps its own list, naming the same colliders.
        m_Colliders = new List<DynamicBoneColliderBase>(m_Colliders);
    }
}

public class DynamicBoneColliderBase : MonoBehaviour
{
}

public class DynamicBoneCollider : DynamicBoneColliderBase
{
}
