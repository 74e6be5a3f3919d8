/*
 * Paints a character stroke into a RenderTexture as the pen moves over a mesh. Init creates the
 * stroke material and, unless the mesh is a model, a MeshCollider; StartWrite binds the texture
 * and enables the collider. Each Draw call splits the pen's world-space move into steps of about
 * 20 units and raycasts each step against layer 5. The hit's texture coordinate is turned into
 * stamped pen quads, with UV gaps filled so fast moves stay continuous. FinishWrite unbinds the
 * texture, sets the final colour and disables the collider.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using UnityEngine.Rendering;
using Ray = UnityEngine.Ray;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 此类绘制笔画
    /// </summary>
    public class WritingStrokeWidget : BaseWidget
    {
        /// <summary>
        /// 绘制笔画的shader材质
        /// </summary>
        private Material _strokeMaterial;

        /// <summary>
        /// 笔画碰撞器
        /// </summary>
        private MeshCollider _collider;
        
        /// <summary>
        /// 笔画停驻的UV点
        /// </summary>
        private List<Vector2> _points;

        /// <summary>
        /// 单层的碰撞layer
        /// </summary>
        private int _wordLayer;

        /// <summary>
        /// 是否为第一个笔画点
        /// </summary>
        private bool _isFirstPoint;

        /// <summary>
        /// 是否为笔的第一次碰撞
        /// </summary>
        private bool _isFirstPenHit;

        /// <summary>
        /// 上次碰撞的UV值
        /// </summary>
        private Vector2 _lastHitUV;

        /// <summary>
        /// 笔在世界坐标系上移动的坐标
        /// </summary>
        private Vector3 _lastPenPos;

        /// <summary>
        ///     渲染目标贴图
        /// </summary>
        private RenderTexture _targetTexture;

        private Ray _ray;

        private RaycastHit _hit;

        private bool _isHit;

        private List<Vector3> _hitPoints;

        private bool _isGPainted;
        private MeshRenderer _meshRenderer;

        protected WritingStrokeWidget(Transform trans) : base(trans)
        {
            // Taken at construction because Init assigns the stroke material through this
            // renderer.
            _meshRenderer = trans.GetComponent<MeshRenderer>();
        }

        /// <summary>
        /// 初始化shader材质球
        /// </summary>
        /// <param name="shader"></param>
        public void Init(Shader shader, bool isModel)
        {
            if (shader == null)
            {
                // Without a shader, a copy of the loaded stroke material is used, so colour and
                // texture changes do not touch the shared asset.
                _strokeMaterial = new Material(
                    AppCore.Res.Load<Material>("_com/material/writingmat/strokemat.mat").Result);
            }
            else
            {
                _strokeMaterial = new Material(shader);
            }

            _meshRenderer.material = _strokeMaterial;

            _strokeMaterial.color = Color.white;
            // Raycast mask containing only layer 5; ORing the same bit again on a later Init
            // leaves it unchanged.
            _wordLayer |= 1 << 5;
            // Model meshes get no collider here; StartWrite still adds one if it is missing.
            if (isModel)
                return;
            if (_collider == null)
            {
                _collider = gameObject.AddComponent<MeshCollider>();
            }
            else
            {
                _collider = gameObject.GetComponent<MeshCollider>();
            }
        }

        /// <summary>
        /// 开始写
        /// </summary>
        /// <param name="texture">RenderTexture</param>
        public void StartWrite(RenderTexture texture)
        {
            _strokeMaterial.mainTexture = texture;
            _targetTexture = texture;
            // The collider is needed because RaycastHit.textureCoord is only filled for
            // MeshCollider hits.
            if (_collider == null)
            {
                _collider = gameObject.AddComponent<MeshCollider>();
            }
            else
            {
                _collider = gameObject.GetComponent<MeshCollider>();
            }

            _collider.enabled = true;

            // Resets both first-point flags, so the next Draw only records the pen position and
            // the next hit starts a fresh UV run.
            SetIsFirstPoint(true);
        }

        public void SetIsFirstPoint(bool isFirst)
        {
            _isFirstPoint = isFirst;
            _isFirstPenHit = isFirst;
        }

        /// <summary>
        /// 绘制一个区间内的线条
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="position"></param>
        public void Draw(Camera camera, Vector3 position, Material penMaterial, float scale)
        {
            // The first call has no previous pen position to join, so it records one and draws
            // nothing.
            if (_isFirstPenHit)
            {
                _isFirstPenHit = false;
                _lastPenPos = position;
                return;
            }
            // Rays are cast at points spaced along the move rather than only at its end, so a fast
            // pen is tested against the mesh along the whole move.
            MakeHitPoints(_lastPenPos, position);
            for (int i = 0; i < _hitPoints.Count; i++)
            {
                CheckHitDraw(camera, _hitPoints[i], penMaterial, scale);
            }
            _lastPenPos = position;
        }

        /// <summary>
        /// 碰撞检测绘制
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="position"></param>
        private bool CheckHitDraw(Camera camera, Vector3 position, Material penMaterial, float scale)
        {
            // Turning the world point into a screen point and then a camera ray makes the hit test
            // follow the camera's projection.
            _ray = camera.ScreenPointToRay(camera.WorldToScreenPoint(position));

            _isHit = Physics.Raycast(_ray, out _hit, Mathf.Infinity, _wordLayer);

            if (_isHit)
            {
                if (_isFirstPoint)
                {
                    // The first hit of a stroke stamps only itself; later hits also stamp the gap
                    // back to the previous UV.
                    _points = new List<Vector2> { _hit.textureCoord };
                    _isFirstPoint = false;
                    _lastHitUV = _hit.textureCoord;
                }
                else
                {
                    if (_points == null)
                    {
                        _points = new List<Vector2>();
                    }
                    else
                    {
                        _points.Clear();
                    }
                    ReplenishPoints(_lastHitUV, _hit.textureCoord);
                }
                _lastHitUV = _hit.textureCoord;
                // _points is rebuilt for each hit, so only the new segment is stamped, not the
                // whole stroke so far.
                DrawDetail(_points, penMaterial, scale);
            }
            return _isHit;
        }

        /// <summary>
        /// 在每个UV点上绘制圆点
        /// </summary>
        /// <param name="uv"></param>
        private void DrawDetail(List<Vector2> uv, Material penMaterial, float scale)
        {
            // Nothing is drawn before StartWrite or after FinishWrite, since _targetTexture is
            // null in both cases.
            if (uv == null || uv.Count == 0 || penMaterial == null || _targetTexture == null)
            {
                return;
            }

            //设定一个RenderTarget把图画在rt的图层上
            Graphics.SetRenderTarget(_targetTexture);

            penMaterial.SetPass(0);
            GL.PushMatrix();
            // LoadOrtho maps 0..1 onto the render target, so the pixel extents below are divided
            // back by the texture size.
            GL.LoadOrtho();

            // Each UV becomes a quad the size of the pen texture times scale, centred on that UV
            // in pixels. Example: a 64-pixel pen at scale 0.5 on a 512-wide target at u = 0.5
            // spans pixels 240 to 272, which is x from 0.46875 to 0.53125.
            for (int i = 0; i < uv.Count; i++)
            {
                //x 轴坐标
                float minX = uv[i].x * _targetTexture.width - penMaterial.mainTexture.width * scale * 0.5f;
                float maxX = uv[i].x * _targetTexture.width + penMaterial.mainTexture.width * scale * 0.5f;
                //y 轴坐标
                float maxY = uv[i].y * _targetTexture.height + penMaterial.mainTexture.height * scale * 0.5f;
                float minY = uv[i].y * _targetTexture.height - penMaterial.mainTexture.height * scale * 0.5f;
                //绘制一个圆点不会被看到的四边形
                GL.Begin(GL.QUADS);
                GL.TexCoord2(0f, 0f);
                GL.Vertex3(minX / _targetTexture.width, minY / _targetTexture.height, 0f);
                GL.TexCoord2(0f, 1f);
                GL.Vertex3(minX / _targetTexture.width, maxY / _targetTexture.height, 0f);
                GL.TexCoord2(1f, 1f);
                GL.Vertex3(maxX / _targetTexture.width, maxY / _targetTexture.height, 0f);
                GL.TexCoord2(1f, 0f);
                GL.Vertex3(maxX / _targetTexture.width, minY / _targetTexture.height, 0f);
                GL.End();
            }

            GL.PopMatrix();
        }

        /// <summary>
        /// 在上次绘点和这次绘点之间填补绘点
        /// 防止快速滑动时绘点不连续
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ReplenishPoints(Vector2 from, Vector2 to)
        {
            // Steps of 0.05 UV, 20 per unit, cover the gap from the previous hit. Example: a gap
            // of 0.12 gives amount 2, adding from and from + 0.05 before the end point itself.
            Vector2 dir = (to - from).normalized * 0.05f;
            int amount;
            {
                amount = (int) ((to - from).magnitude * 20);
                for (int i = 0; i < amount; i++)
                {
                    Vector2 point = from + dir * i;
                    _points.Add(point);
                }
            }
            //把这次绘点添加到_points中
            _points.Add(to);
        }
        
        private void MakeHitPoints(Vector3 startPoint, Vector3 endPoint)
        {
            // Example: a move of 50 units gives count 2 and points at the start, 25 units along,
            // and the end; a move under 40 units gives only the start and end.
            int count = (int) (Vector3.Distance(startPoint, endPoint) / 20f);
            Vector3 dirVec3 = (endPoint - startPoint) / count;
            if (_hitPoints == null)
            {
                _hitPoints = new List<Vector3>();
            } else
            {
                _hitPoints.Clear();
            }
            _hitPoints.Add(startPoint);
            for (int i = 1; i < count; i++)
            {
                Vector3 point = startPoint + dirVec3 * i;
                _hitPoints.Add(point);
            }
            _hitPoints.Add(endPoint);
        }

        public void SetColor(Color color)
        {
            _strokeMaterial.color = color;
        }

        public Color GetColor()
        {
            return _strokeMaterial.color;
        }

        /// <summary>
        /// 结束写
        /// </summary>
        public void FinishWrite(Color color = default, bool isPainted = true)
        {
            // Unbinding the RenderTexture here and clearing _targetTexture below stop further
            // drawing into it.
            _strokeMaterial.mainTexture = null;
            
            // The default Color is transparent black (all zero), which is replaced by opaque
            // black.
            if (color == default)
            {
                _strokeMaterial.color = Color.black;
            }
            else
            {
                _strokeMaterial.color = color;
            }

            _isGPainted = isPainted;
            if (_isGPainted)
            {
                // Each call with isPainted raises the render queue by one more, so repeated calls
                // keep moving the stroke later in draw order.
                _strokeMaterial.renderQueue += 1;
            }

            _targetTexture = null;
            // Expects a collider created by Init or StartWrite.
            _collider.enabled = false;
        }

        public void SetSortLayer(string layerName = "Window Layer", int index = 1)
        {
            // A SortingGroup makes the whole stroke object sort as one unit under the given layer
            // and order.
            var sortingLayer = gameObject.GetOrAddComponent<SortingGroup>();
            sortingLayer.sortingLayerName = layerName;
            sortingLayer.sortingOrder = index;
        }

        public bool GetIsPainted()
        {
            return _isGPainted;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The material was created in Init, so it is destroyed with the widget.
            Object.Destroy(_strokeMaterial);
        }
    }
}
