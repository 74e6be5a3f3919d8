// Stand-in for the engine's renderers: they keep their materials, sorting and shape settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] _sharedMaterials = new Material[0];
        Material[] _materials;
        // The renderer that made the instanced materials; a copy made by Instantiate makes its own.
        Renderer _materialsOwner;
        MaterialPropertyBlock _block;
        // Blocks given for one material slot, by slot index.
        Dictionary<int, MaterialPropertyBlock> _slotBlocks = new Dictionary<int, MaterialPropertyBlock>();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>The renderer's place: its transform's position, no extent (there is no mesh data to measure).</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_sharedMaterials.Clone();
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                _materials = null;
            }
        }

        /// <summary>The renderer's own copy of its first material, made on first use as the engine does.</summary>
        public Material material
        {
            get
            {
                var all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (_materials == null || _materialsOwner != this)
                {
                    if (_sharedMaterials.Length == 0)
                    {
                        _sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
                    }
                    _materials = new Material[_sharedMaterials.Length];
                    for (var i = 0; i < _materials.Length; i++)
                    {
                        var source = _sharedMaterials[i];
                        _materials[i] = source == null ? null : new Material(source) { name = source.name + " (Instance)" };
                    }
                    _sharedMaterials = (Material[])_materials.Clone();
                    _materialsOwner = this;
                }
                return (Material[])_materials.Clone();
            }
            set => sharedMaterials = value;
        }

        /// <summary>A copy shares the original's materials until it asks for its own, as in the engine.</summary>
        internal override void OnCopied()
        {
            _materialsOwner = null;
            _slotBlocks = new Dictionary<int, MaterialPropertyBlock>(_slotBlocks);
        }

        public void SetMaterials(List<Material> materials) => sharedMaterials = materials.ToArray();

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block = new MaterialPropertyBlock();
            _block.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(_block);

        /// <summary>A block for one material slot only; it is kept apart from the whole-renderer block.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            var block = new MaterialPropertyBlock();
            block.CopyFrom(properties);
            _slotBlocks[materialIndex] = block;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex)
        {
            _slotBlocks.TryGetValue(materialIndex, out var block);
            dest.CopyFrom(block);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh _sharedMesh;
        MeshFilter _meshOwner;

        public Mesh sharedMesh
        {
            get => _sharedMesh;
            set => _sharedMesh = value;
        }

        internal override void OnCopied()
        {
            _meshOwner = null;
        }

        /// <summary>The filter's own copy of its mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (_meshOwner != this)
                {
                    _sharedMesh = _sharedMesh != null ? Object.Instantiate(_sharedMesh) : new Mesh();
                    _meshOwner = this;
                }
                return _sharedMesh;
            }
            set
            {
                _sharedMesh = value;
                _meshOwner = this;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> _blendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];

        internal override void OnCopied()
        {
            base.OnCopied();
            _blendShapeWeights = new Dictionary<int, float>(_blendShapeWeights);
        }

        public void SetBlendShapeWeight(int index, float value) => _blendShapeWeights[index] = value;

        /// <summary>Copies the shared mesh as it is: there is no skinning here.</summary>
        public void BakeMesh(Mesh mesh)
        {
            mesh.CopyFrom(sharedMesh);
        }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? _size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The drawn size: the sprite's size in world units unless one was set.</summary>
        public Vector2 size
        {
            get => _size ?? (sprite != null ? (Vector2)sprite.Bounds.size : Vector2.zero);
            set => _size = value;
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] _positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        internal override void OnCopied()
        {
            base.OnCopied();
            _positions = (Vector3[])_positions.Clone();
        }

        public int positionCount
        {
            get => _positions.Length;
            set
            {
                var resized = new Vector3[Mathf.Max(0, value)];
                System.Array.Copy(_positions, resized, Mathf.Min(_positions.Length, resized.Length));
                _positions = resized;
            }
        }

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, _positions, Mathf.Min(positions.Length, _positions.Length));
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        /// <summary>No trail points are kept, so there is nothing to remove.</summary>
        public void Clear()
        {
        }
    }
}
