// Stand-in for the engine's Mesh: vertex, triangle, uv and normal arrays are kept; bounds are measured from the vertices.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[] _triangles = new int[0];
        Vector2[] _uv = new Vector2[0];
        Vector3[] _normals = new Vector3[0];

        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set
            {
                _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get => (int[])_triangles.Clone();
            // Indices are not checked against the vertex count, unlike Unity, which rejects
            // triangles that point past the vertices.
            set => _triangles = value == null ? new int[0] : (int[])value.Clone();
        }

        public Vector2[] uv
        {
            get => (Vector2[])_uv.Clone();
            set => _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone();
        }

        public Vector3[] normals
        {
            get => (Vector3[])_normals.Clone();
            set => _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        public Bounds bounds { get; private set; }

        void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (var v in _vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        void Clear()
        {
            _vertices = new Vector3[0];
            _triangles = new int[0];
            _uv = new Vector2[0];
            _normals = new Vector3[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        internal void CopyFrom(Mesh source)
        {
            if (source == null)
            {
                Clear();
                return;
            }
            _vertices = source._vertices;
            _triangles = source._triangles;
            _uv = source._uv;
            _normals = source._normals;
            bounds = source.bounds;
        }
    }
}
