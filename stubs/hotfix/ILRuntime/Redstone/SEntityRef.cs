// Stand-in for ILRuntime.Redstone's entity link: the component on an engine object that points back to its entity.
using UnityEngine;

namespace ILRuntime.Redstone
{
    public class SEntityRef : MonoBehaviour
    {
        public SEntity Target { get; private set; }

        public void __SetInstance__(SEntity entity)
        {
            Target = entity;
        }
    }
}
