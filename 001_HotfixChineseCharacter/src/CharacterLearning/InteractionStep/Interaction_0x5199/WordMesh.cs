/*
 * Turns a mesh into a writing pad for one character stroke path. InitData loads the stroke's
 * points from MeshDataSave and works out the cumulative length fraction at each point. Init gives
 * the renderer a 128×128 render texture and clears it to a colour. Write draws brush quads at UV
 * positions onto that texture, and CompleteWrite refills it with a single colour. InitData must
 * run first, since it fetches the renderer the other methods use, and OnDispose destroys the
 * texture.
 */
using System.Collections.Generic;
using UnityEngine;
using ChineseCharacters;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class WordMesh : BaseWidgetWithSObject
    {
        /// <summary>
        /// Render-texture size in pixels; Write scales UVs up by it and DrawBrush divides back by
        /// it.
        /// </summary>
        private Vector2 _textureSize = new Vector2(128, 128);

        private RenderTexture _drawTexture;
        public Vector3[] pathPoints;
        public float pathLength;
        /// <summary>
        /// Fraction of total path length reached at each point, from 0 at the first point to 1 at
        /// the last.
        /// </summary>
        public float[] strokeProgress;
        public List<WordPointData> pathPointData;
        public MeshFilter wordMeshFilter;
        public MeshRenderer wordMeshRender;


        public Vector3[] Vertices
        {
            // Mesh.vertices returns a new array on each read.
            get { return wordMeshFilter.sharedMesh.vertices; }
        }

        //获取笔画数据
        public void InitData(int num)
        {
            wordMeshRender = transform.GetComponent<MeshRenderer>();
            wordMeshFilter = transform.GetComponent<MeshFilter>();
            MeshDataSave meshDataSave = new MeshDataSave();
            meshDataSave.Init();
            pathPointData = meshDataSave.GetPathPointData(num);
            pathPoints = meshDataSave.GetPointData(num);

            // Sums the lengths of consecutive point pairs; a path with fewer than two points
            // yields no segments and a strokeProgress of just [0].
            float pathLength = 0;
            List<Vector3[]> segments = new List<Vector3[]>();
            for (int i = 0; i < pathPoints.Length - 1; i++)
            {
                segments.Add(new Vector3[] { pathPoints[i], pathPoints[i + 1] });
                pathLength += Vector3.Distance(pathPoints[i], pathPoints[i + 1]);
            }

            float[] strokeProgress = new float[segments.Count + 1];
            float currentLength = 0;
            strokeProgress[0] = 0;
            for (int i = 0; i < segments.Count; i++)
            {
                // For example, points (0,0,0), (3,0,0) and (3,4,0) give lengths 3 and 4 with a
                // total of 7, so strokeProgress is [0, 0.4286, 1].
                currentLength += Vector3.Distance(segments[i][0], segments[i][1]) / pathLength;
                strokeProgress[i + 1] = currentLength;
            }
            this.strokeProgress = strokeProgress;
        }
        
        public void InitMaterial(Material material)
        {
            if (material != null)
            {
                // Reading .material gives this renderer its own instance. That instance is swapped
                // for a copy of the given material only when the shaders differ, and a null
                // material is ignored.
                if (wordMeshRender.material.shader != material.shader)
                {
                    wordMeshRender.material = new Material(material);
                }
            }
        }
        
        //重置画板
        public void Init(Color color = new Color(), Material material = null)
        {
            // The render texture is made once and reused; later calls only clear it.
            if (_drawTexture == null)
            {
                _drawTexture = CreateRenderTexture((int)_textureSize.x, (int)_textureSize.y);
                _drawTexture.name = "写互动RT";
                wordMeshRender.material.mainTexture = _drawTexture;
            }

            // default(Color) is transparent black, which is taken to mean no colour was given and
            // becomes white.
            if (color == default(Color))
            {
                color = Color.white;
            }
            CleanTexture(_drawTexture, color);
        }
        //在贴图上写字
        public void Write(List<Vector2> uvPos, Material penMaterial)
        {
            List<Vector2> posList = new List<Vector2>();
            for (int i = 0; i < uvPos.Count; i++)
            {
                // UVs in 0..1 become pixels; for example, (0.5, 0.25) becomes (64, 32).
                posList.Add(new Vector2(uvPos[i].x * _textureSize.x, uvPos[i].y * _textureSize.y));
            }
            DrawBrush(posList, _drawTexture, penMaterial, 0.4f);
        }
        //画字
        public void DrawBrush(List<Vector2> uv, RenderTexture target, Material painterMaterial, float scale)
        {
            // Draws into target with pass 0 of the brush material, which needs a main texture
            // because that texture's size sets the quad size.
            Graphics.SetRenderTarget(target);
            painterMaterial.SetPass(0);

            GL.PushMatrix();
            GL.LoadOrtho(); // 将 (0,0) 到 (1,1) 映射到屏幕

            for (int i = 0; i < uv.Count; i++)
            {
                // Each point gets a quad centred on it, brush width × scale wide. For example, a
                // 32-pixel brush at scale 0.4 spans 12.8 px, so at x 64 it runs from 57.6 to 70.4,
                // which is 0.45 to 0.55 after dividing by 128.
                float x1 = uv[i].x - painterMaterial.mainTexture.width * scale * 0.5f;
                float x2 = uv[i].x + painterMaterial.mainTexture.width * scale * 0.5f;
                float y1 = uv[i].y + painterMaterial.mainTexture.height * scale * 0.5f;
                float y2 = uv[i].y - painterMaterial.mainTexture.height * scale * 0.5f;

                GL.Begin(GL.QUADS);

                // Texture corner (0,0) goes on the lower-left corner, since y2 is the smaller y.
                GL.TexCoord2(0, 0);
                GL.Vertex3(x1 / _textureSize.x, y2 / _textureSize.y, 0);

                GL.TexCoord2(0, 1);
                GL.Vertex3(x1 / _textureSize.x, y1 / _textureSize.y, 0);

                GL.TexCoord2(1, 1);
                GL.Vertex3(x2 / _textureSize.x, y1 / _textureSize.y, 0);

                GL.TexCoord2(1, 0);
                GL.Vertex3(x2 / _textureSize.x, y2 / _textureSize.y, 0);

                GL.End();
            }
            GL.PopMatrix();
        }

        // 笔迹完成的提示
        public void CompleteWrite(Color color)
        {
            CleanTexture(_drawTexture, color);
        }

        //创建RenderTexture
        RenderTexture CreateRenderTexture(int width, int height)
        {
            // 24-bit depth, ARGB32 and no mipmaps; the texture is cleared to transparent right
            // after creation.
            RenderTexture texture = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
            texture.isPowerOfTwo = true;
            texture.useMipMap = false;
            texture.Create();
            CleanTexture(texture);
            return texture;
        }
        //对RenderTexture清除颜色
        void CleanTexture(RenderTexture texture, Color color)
        {
            Graphics.SetRenderTarget(texture);
            GL.PushMatrix();
            GL.Clear(true, true, color);
            GL.PopMatrix();
        }

        void CleanTexture(RenderTexture texture)
        {
            Graphics.SetRenderTarget(texture);
            GL.PushMatrix();
            GL.Clear(true, true, Color.clear);
            GL.PopMatrix();
        }

        protected WordMesh(Transform transform) : base(transform)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            //清除Texture
            if (null != _drawTexture)
            {
                // Releases the render texture made in Init.
                UnityEngine.Object.Destroy(_drawTexture);
                _drawTexture = null;
            }
        }
    }
}
