/*
 * Represents one tooth that the tongs can pull. Initialize records the tooth's original parent,
 * position, rotation and scale, and loads four textures; SetToothState switches between them by
 * the ToothState value. The tongs drive UpdateShape, MoveToPoint, SetToothState and PlayPullOut
 * during a pull. PutTooth drops the tooth back down and replays the character effect, while
 * ResetTooth restores the saved pose. Material-based shine and alpha use the instance obtained in
 * ReinitMaterial, and InitFinder's fixed child layout supplies the scale, clamp and effect points.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7259;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using UnityEngine;
using Log = XPI.Log;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    /// <summary>
    /// 牙齿
    /// </summary>
    public class ToothItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// 牙齿,隐藏字时作为父节点的容器
        /// </summary>
        public Transform Tooth { get; private set; }
        /// <summary>
        /// 碰撞
        /// </summary>
        public Collider Coll { get; private set; }
        private Material _mat;
        /// <summary>
        /// 牙齿的贴图
        /// </summary>
        public Texture[] toothTexs;
        /// <summary>
        /// 牙齿的蒙版
        /// </summary>
        public float tongsBlendWeight = 50.4f;
        /// <summary>
        /// 带字的渲染器
        /// </summary>
        public Renderer ToothRenderer { get; private set; }
        /// <summary>
        /// 带字的父节点
        /// </summary>
        public GameObject RendererObj { get; private set; }
        /// <summary>
        /// 发光的Tween
        /// </summary>
        private Tween _shineTween;
        /// <summary>
        /// 钳子夹的点
        /// </summary>
        public Transform ClampPoint { get; private set; }
        /// <summary>
        /// 破碎点
        /// </summary>
        public Transform PullOutScalePoint { get; private set; }
        /// <summary>
        /// 破碎gameobject
        /// </summary>
        public GameObject OutEffect { get; private set; }
        /// <summary>
        /// 外部破碎的父节点
        /// </summary>
        public Transform OutEffectParent { get; private set; }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isDone;

        /// <summary>
        /// 最终缩放大小
        /// </summary>
        public float scaleEnd = 1.35f;

        /// <summary>
        /// 原始的父节点
        /// </summary>
        private Transform _oriParent;
        /// <summary>
        /// 原始坐标
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// 原始旋转
        /// </summary>
        private Vector3 _oriRot;
        /// <summary>
        /// 原始大小
        /// </summary>
        private Vector3 _oriScale;
        /// <summary>
        /// 变大的点
        /// </summary>
        public Transform ScalePoint { get; private set; }
        /// <summary>
        /// 牙齿碰撞大小
        /// </summary>
        public Vector3 bigCollSize = new Vector3(0.6f, 1, 1);

        /// <summary>
        /// 牙齿拔出来duang的缩放值
        /// </summary>
        public float pullOutDuangScale = 1.25f;

        /// <summary>
        /// 落入后的特效
        /// </summary>
        public GameObject PutEffectObj { get; private set; }
        /// <summary>
        /// 一个字落定的特效
        /// </summary>
        public GameObject CharacterEffect { get; private set; }

        protected ToothItem(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Tooth is assigned in InitFinder and must already be set here. These values are what
            // ResetTooth and PutTooth restore.
            _oriParent = Tooth.parent;
            _oriPos = Tooth.localPosition;
            _oriRot = Tooth.localEulerAngles;
            _oriScale = Tooth.localScale;
            LoadToothTexs();
        }

        /// <summary>
        /// 加载牙齿贴图
        /// </summary>
        private void LoadToothTexs()
        {
            // Takes entries 1 to 4 of the texture list, skipping entry 0, so the list needs at
            // least five paths. SetToothState indexes this array by (int)state, so the ToothState
            // values used must be 0 to 3.
            toothTexs = new Texture[4];
            string[] paths = z_0x7259_seg.texture.all;
            // 从第二个开始
            for (int i = 0; i < 4; i++)
            {
                toothTexs[i] = Res.Load<Texture>(paths[i + 1]).Result;
            }
        }

        /// <summary>
        /// 初始化牙
        /// </summary>
        public void InitTooth()
        {
            // The last character of the object's name must be a digit, or int.Parse throws. For
            // example, a name ending in "3" selects child 10 of the parent as OutEffect.
            int num = int.Parse(transform.name.Substring(transform.name.Length - 1, 1));
            OutEffect = transform.parent.GetChild(7 + num).gameObject;
            SetCollState(true);
            ReinitMaterial();
        }

        /// <summary>
        /// 重新初始化牙齿材质（换场景后会换材质，材质丢失导致牙齿渲染出错）
        /// </summary>
        public void ReinitMaterial()
        {
            // The old shine sequence tweens the previous material, so it is killed, and ShineTooth
            // rebuilds it against the new instance.
            _shineTween?.Kill();
            _shineTween = null;
            _mat = ToothRenderer.material;
        }
        
        
        
        #region Tween部分

        /// <summary>
        /// 牙齿发光
        /// </summary>
        public void ShineTooth()
        {
            if (_shineTween == null)
            {
                // Built once and reused, one cycle lasts 0.5 + 0.15 + 0.5 + 0.15 = 1.3 s and loops
                // forever. Auto-kill is off, so Goto can restart it later.
                _shineTween = DOTween.Sequence().SetLink(ToothRenderer.gameObject).Append(_mat.DOFade(0.6f, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f)
                    .Append(_mat.DOFade(0, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f)
                    .SetLoops(-1)
                    .Pause().SetAutoKill(false);
            }
            // Jumps to the start and plays, so calling it repeatedly restarts the shine rather
            // than stacking new tweens.
            _shineTween.Goto(0, true);
        }

        /// <summary>
        /// 停止发光，重置
        /// </summary>
        public void StopShineTooth()
        {
            if (_shineTween != null)
            {
                _shineTween.Pause();
                // Rewinds to the start without playing, which leaves the sequence ready for the
                // next ShineTooth.
                _shineTween.Goto(0, false);
            }
        }
        #endregion


        /// <summary>
        /// 变大
        /// </summary>
        public void SetBigColl()
        {
            (Coll as BoxCollider).size = bigCollSize;
        }

        /// <summary>
        /// 设置当前牙齿的状态
        /// </summary>
        /// <param name="state"></param>
        public void SetToothState(ToothState state)
        {
            _mat.SetTexture("_MainTex", toothTexs[(int)state]);
        }

        /// <summary>
        /// 移动到一个点上
        /// </summary>
        /// <param name="point"></param>
        public void MoveToPoint(Transform point)
        {
            // The tooth is reparented with a zeroed local pose so that it follows the target
            // point, such as the tongs' PullTargetPoint.
            Tooth.SetParent(point);
            Tooth.localPosition = Vector3.zero;
            Tooth.localEulerAngles = Vector3.zero;
            Tooth.localScale = Vector3.one;
            // Any stretch from UpdateShape is stopped and cleared so the tooth does not stay
            // elongated at its new point.
            ScalePoint.DOKill();
            ScalePoint.localScale = Vector3.one;
        }

        /// <summary>
        /// 向上移动一点
        /// </summary>
        public void MoveUp()
        {
            // This moves in world space, so the same offset applies whatever the parent's
            // rotation.
            Tooth.Translate(new Vector3(0, 0.8f, -0.5f), Space.World);
            ScalePoint.DOKill();
            ScalePoint.localScale = Vector3.one;
        }

        /// <summary>
        /// 重置牙齿
        /// </summary>
        public void ResetTooth()
        {
            Tooth.SetParent(_oriParent);
            Tooth.localPosition = _oriPos;
            Tooth.localEulerAngles = _oriRot;
            Tooth.localScale = _oriScale;
        }

        /// <summary>
        /// 提示牙
        /// </summary>
        private Tween _hintTween;

        /// <summary>
        /// 提示
        /// </summary>
        public void Hint()
        {
            // Kill(true) cannot complete the endless loop, so it only stops the previous tween;
            // the new one scales on from wherever the renderer was left.
            _hintTween?.Kill(true);
            _hintTween = ToothRenderer.transform.DOScale(new Vector3(1, 1.15f, 1), 0.25f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(ToothRenderer.gameObject);
        }

        /// <summary>
        /// 停止提示
        /// </summary>
        public void StopHint()
        {
            // The hint tween scales ToothRenderer, so its scale is reset along with ScalePoint.
            _hintTween?.Kill(true);
            ToothRenderer.transform.localScale = Vector3.one;
            ScalePoint.localScale = Vector3.one;
        }

        /// <summary>
        /// 震动
        /// </summary>
        public void PlayPullOut()
        {
            ScalePoint.localScale = Vector3.one;
            // Stretches y to pullOutDuangScale (1.25 by default), then springs it back to 1 over
            // 0.7 s with an elastic ease.
            PullOutScalePoint.localScale = new Vector3(1, pullOutDuangScale, 1);
            PullOutScalePoint.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic).SetLink(PullOutScalePoint.gameObject);
        }

        /// <summary>
        /// 落下
        /// </summary>
        public void PlayPutTooth()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PutTooth());
        }

        /// <summary>
        /// 落下
        /// </summary>
        private IEnumerator PutTooth()
        {
            Tooth.DOKill();
            Tooth.localScale = Vector3.one;
            // Only the local values are restored, and the parent is left unchanged. The original
            // pose is therefore reached only if Tooth is back under _oriParent.
            Tooth.localPosition = _oriPos;
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            SetToothState(ToothState.正常带牙根);
            Tooth.Translate(Vector3.up * 0.35f, Space.Self);
            // The tooth is raised 0.35 and then tweened back by the same relative amount, so it
            // ends where it started. The texture changes at 0.35 s, before the 0.4 s drop has
            // finished.
            Tooth.DOBlendableLocalMoveBy(Vector3.up * -0.35f, 0.4f).SetEase(Ease.InBack).SetLink(Tooth.gameObject);
            yield return Coro.Wait(0.35f);
            SetToothState(ToothState.正常);
            // The effect is deactivated, moved and then reactivated so that it replays from the
            // start at the put point.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = PutEffectObj.transform.position;
            CharacterEffect.SetActive(true);
        }

        /// <summary>
        /// 更新形状
        /// </summary>
        /// <param name="percent">百分比（0-1）</param>
        public void UpdateShape(float percent)
        {
            // Negative values are ignored. Values above 1 are not clamped here; TongsControl
            // clamps them. With scaleEnd 1.35 and percent 0.5, the y scale becomes 1 + 0.35 × 0.5
            // = 1.175, tweened over a single frame's time.
            if (percent >= 0)
            {
                ScalePoint.DOScale(new Vector3(1, 1 + (scaleEnd - 1) * percent, 1), Time.deltaTime).SetLink(ScalePoint.gameObject);
            }
        }

        /// <summary>
        /// 设置碰撞是否可用
        /// </summary>
        /// <param name="isEnable"></param>
        public void SetCollState(bool isEnable)
        {
            Coll.enabled = isEnable;
        }

        /// <summary>
        /// 重置形状
        /// </summary>
        public void ResetShape()
        {
            // Scales back to a uniform 1 over 0.1 s.
            ScalePoint.DOScale(1, 0.1f).SetLink(ScalePoint.gameObject);
        }

        /// <summary>
        /// 外部节点查找
        /// </summary>
        /// <param name="outParent">外部节点父节点</param>
        public void FindOutside(Transform outParent)
        {
            OutEffectParent = BaseView.FindObject("[拔牙]/透视仪 (1)/Contain/牙/牙齿拔出", outParent).transform;
            // Must be called before PutTooth or ShowOutEffect, since both move CharacterEffect.
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }

        /// <summary>
        /// 显示特效
        /// </summary>
        public void ShowOutEffect()
        {
            CharacterEffect.SetActive(false);
            // Placed 0.1 in front of OutEffect along this tooth's forward axis, and toggled off
            // and on so that it restarts.
            CharacterEffect.transform.position = OutEffect.transform.position + transform.forward * 0.1f;
            ChineseCharacterUtility.ChangeLayerAll(CharacterEffect.transform, 14);
            CharacterEffect.SetActive(true);
        }

        /// <summary>
        /// 显示渲染
        /// </summary>
        public void ShowRenderer()
        {
            // Only the alpha of the instance material's _Color changes between the show and hide
            // methods.
            _mat.SetColor("_Color", new Color(1, 1, 1, 1));
        }

        /// <summary>
        /// 隐藏渲染
        /// </summary>
        public void HideRenderer()
        {
            _mat.SetColor("_Color", new Color(1, 1, 1, 0));
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tooth = transform;
            Coll = BaseView.FindObject("牙齿碰撞", transform).GetComponent<Collider>();
            // Fixed child layout: ScalePoint is child 0 of child 0, the renderer is ScalePoint's
            // first child, ClampPoint is child 1, and the put-effect anchor is the renderer's
            // first child.
            ScalePoint = transform.GetChild(0).GetChild(0);
            RendererObj = ScalePoint.GetChild(0).gameObject;
            ToothRenderer = RendererObj.GetComponent<Renderer>();
            ClampPoint = transform.GetChild(1);
            PullOutScalePoint = BaseView.FindObject("牙齿拔出来duang点", transform).transform;
            PutEffectObj = RendererObj.transform.GetChild(0).gameObject;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // 清除协程
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
