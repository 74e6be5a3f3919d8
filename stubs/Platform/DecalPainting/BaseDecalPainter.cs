// Stand-in for the DecalPainting package the platform ships: projects sticker decals onto a mesh's
// texture. Nothing is rendered here, so drawing leaves the texture as it is.
using UnityEngine;

namespace DecalPainting
{
    public class BaseDecalPainter : MonoBehaviour
    {
        /// <summary>The material properties the decal texture is bound to.</summary>
        public string[] PropertyNames = { "_DecalTex" };
        public float ProjectionSize = 1f;
        public int Width = 1024;
        public int Height = 1024;
        public Mesh TargetMesh;
        /// <summary>The material that draws a decal.</summary>
        public Material Painter;

        /// <summary>Remembers the current state before a run of draws.</summary>
        public void Record()
        {
        }

        /// <summary>Projects a decal of size from origin towards point.</summary>
        public void Draw(Vector3 origin, Vector3 point, float size, Vector3 up, bool orthographic)
        {
        }

        /// <summary>Projects a decal of size onto point along its normal, turned by angle degrees.</summary>
        public void Draw(Vector3 point, Vector3 normal, float size, Vector3 up, float angle)
        {
        }

        /// <summary>Projects a decal of ProjectionSize from origin towards point.</summary>
        public void Draw(Vector3 origin, Vector3 point, Vector3 up, bool orthographic)
        {
        }

        public void Clear()
        {
        }
    }
}
