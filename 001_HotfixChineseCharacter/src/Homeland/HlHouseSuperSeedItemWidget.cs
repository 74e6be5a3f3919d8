/*
 * Lets the player press, drag and plant a seed bag, with a set of flags gating each input handler.
 * InitSeed must run first: it caches the drag root, collider, animator, effect holders, shadow and
 * drag plane. A press scales the bag up and hides its shadow, and BeginDrag enters the drag state.
 * Each drag move then places the bag on the camera-facing plane and raycasts for a planting spot,
 * broadcasting a notification when one is hit. _isClicking, _isDraging, _isOnPutDown and
 * _isDestroy decide whether a later release springs the bag back or is ignored.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Draggable seed bag. A drag onto a planting spot triggers PutDownSeed, which plays the
    /// scatter and destroys the bag. Any other release springs it back to _oriLocalPos.
    /// </summary>
    public class HlHouseSuperSeedItemWidget : HlHouseSeedItemBaseWidget
    {
        /// <summary>
        /// 工具名
        /// </summary>
        public string toolName;
        /// <summary>
        /// Disabled once the bag has been planted.
        /// </summary>
        NavMeshObstacle _navMeshObstacle;
        Transform _scatterEffectTf;//飞落特效
        Transform _disappearEffectTf;//消失特效
        /// <summary>
        /// Set at the end of PutDownSeed so a late ClickUp skips the spring-back on a bag that is
        /// being destroyed.
        /// </summary>
        bool _isDestroy;
        GameObject _shadow;//投影

        protected HlHouseSuperSeedItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Expects a fixed hierarchy: child 0 is the drag root, whose child 0 carries the Animator
        /// and whose grandchild at index 1 contains the scatter-effect holder.
        /// </summary>
        public async UniTask InitSeed(string tName, HlHouseProxy.PlantingSeedType plantingSeedType, ToolGetType getType, int price, bool isLock, bool isNew)
        {
            toolName = tName;
            _seedType = plantingSeedType;
            _getType = getType;

            _navMeshObstacle = transform.GetComponent<NavMeshObstacle>();
            _dragTrans = transform.GetChild(0);
            _scatterEffectTf = GetTransform(_dragTrans.GetChild(0).GetChild(1), "BagSeedingEffect_Holder");
            _disappearEffectTf = GetTransform(_dragTrans, "BagDisappearEffect_Holder");
            _shadow = GetTransform(_dragTrans, "投影").gameObject;

            _boxCollider = _dragTrans.GetComponent<BoxCollider>();
            _oriLocalPos = _dragTrans.localPosition;
            // The rest scale is unit scale whatever the prefab's scale, so every scale tween
            // returns to Vector3.one.
            _oriScale = Vector3.one;

            _dragTranAnim = _dragTrans.GetChild(0).GetComponent<Animator>();
            _dragTranAnim.enabled = false;

            InitNormalData();
            SetInputLimit(HouseLimitAreaType.花园种植限制区);
            // The plane's normal is the camera's forward, and it passes one unit toward -Z from
            // the bag's current position.
            _dragPlane = new Plane(_mainCamera.transform.forward, _dragTrans.position - Vector3.forward);
            SetIsCanDrag(true);
            _isDestroy = false;
        }
        protected override void ClickDown(PointerEventData data)
        {
            // Ignores a second press while one is active or while a planting sequence is running.
            if (!CheckIsCanInteractive() || _isOnPutDown || _isClicking) return;
            base.ClickDown(data);
            StartInput();

            _isClicking = true;
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _shadow.SetActive(false);

            //音效、动画

            _dragTrans.DOKill();//播放缩放动画
            // DOKill first so this tween replaces any running scale or move; SetLink ties the
            // tween's life to the drag root.
            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f)
                .SetLink(_dragTrans.gameObject);
        }
        /// <summary>
        /// Proceeds only after ClickDown has set _isClicking. The drag state is entered here rather
        /// than on release, and the planting guide is completed the first time HasPlantingGuide
        /// reports false.
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            if (!_isCanDrag || !_isClicking || _isOnPutDown) return;

            //这里主动移除动画，拖动过程中的Icon, 有些情况不会触发ClickUp, 比如有跳转的点击区域
            SetDragState();

            //完成引导 (触发种树指引，在这里进行判断)
            if (!AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").HasPlantingGuide()) AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompletePlantingGuide();
        }
        protected override void OnDrag(PointerEventData data)
        {
            if (!_isCanDrag || !_isClicking) return;
            // Movement starts only after SetDragState has set _isDraging.
            if (!_isDraging) return;
            OnDragAction(data.position);
        }
        protected override void OnDrag(Touch touch)
        {
            if (!_isCanDrag || !_isClicking) return;
            if (!_isDraging) return;
            OnDragAction(touch.position);
        }
        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isOnPutDown)
            {
                Vector3 p = GetPosition(pos);

                // Keeps the bag at x ≥ 35.5: a projected x of 30 becomes 35.5, while 40 is kept.
                if (p.x < 35.5F)
                {
                    p.x = 35.5f;
                }

                // During put-down the bag's position is left to the planting tweens, though the
                // raycast below still runs.
                _dragTrans.position = p;
            }

            Ray r = _mainCamera.ScreenPointToRay(pos);
            // At most 10 hits are read, and their order is not guaranteed, so the first planting
            // spot found in the array wins.
            RaycastHit[] hits = new RaycastHit[10];
            int num = Physics.RaycastNonAlloc(r, hits, 500.0f);
            for (int i = 0; i < num; i++)
            {
                Transform hitTf = hits[i].collider.transform;
                // Matching is by substring of the collider's name; the _isOnPutDown check stops
                // further notifications once planting has begun.
                if (hitTf.name.Contains("种植点") && !_isOnPutDown)
                {
                    // The notification carries the hit spot, the seed type and this widget; the
                    // scan stops at the first match.
                    AppCore.Facade.SendNotification("hlhouseplantingcmds_hit_planting_soil", hitTf, _seedType, this);
                    return;
                }
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isCanDrag || !_isClicking) return;

            EndInput();

            _isClicking = false;
            _isDraging = false;

            // After planting, the bag is either mid-sequence or already scheduled for destruction,
            // so the return animation is skipped.
            if (!_isOnPutDown && !_isDestroy)//放下后已销毁
            {
                RemoveDragState(false);
            }
        }
        public override async void PutDownSeed(Transform hitTf, GameObject groundEffect)
        {
            // Set before the tweens so drag moves stop repositioning the bag and no further spot
            // notifications are sent.
            _isOnPutDown = true;
            HouseProxy.SendInteractive("玩耍区_家具_种植区", false);

            //音效、动画
            _isDraging = false;
            _dragTrans.DOKill();// 移动到种植点
            // Moves to the spot offset by (0.8, 0.1, 0) over 0.25 s while tilting the inner child
            // −45° about its local Z axis.
            _dragTrans.DOMove(hitTf.position + new Vector3(0.8f, 0.1f, 0), 0.25f)
                .SetLink(_dragTrans.gameObject);
            var rotation = _dragTrans.GetChild(0).localRotation * Quaternion.AngleAxis(-45, Vector3.forward);
            _dragTrans.GetChild(0).DOLocalRotateQuaternion(rotation, 0.25f)
                .SetLink(_dragTrans.GetChild(0).gameObject);
            SetAnimBool("Scatter");

            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01085.ogg", true);

            // Hiding before showing restarts both the bag and ground scatter effects from the
            // beginning.
            EffectManager.HideHolders("BagSeedingEffect_Holder", _scatterEffectTf.gameObject);
            EffectManager.ShowHolders("BagSeedingEffect_Holder", _scatterEffectTf.gameObject);
            EffectManager.HideHolders("BagSeedingGroundEffect_Holder", groundEffect.gameObject);
            EffectManager.ShowHolders("BagSeedingGroundEffect_Holder", groundEffect.gameObject);

            // Sets the scatter particles' first collision plane to the ground effect's plane
            // transform; skipped unless both holders have children.
            if (_scatterEffectTf.childCount > 0 && groundEffect.transform.childCount > 0)
            {
                //将地面播种特效的平面模块移动到种植点
                var tf = _scatterEffectTf.transform.GetChild(0);
                var planeTf = groundEffect.transform.GetChild(0).GetChild(2);
                var collision = tf.GetChild(0).GetComponent<ParticleSystem>().collision;
                collision.SetPlane(0, planeTf.transform);
            }

            // The scatter plays for one second; if the widget was disposed in that time, the
            // cleanup below is skipped.
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (IsDisposed) return;

            var audioControl = Sound.GetInfo("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01085.ogg");
            if (audioControl.IsPlaying) audioControl.Stop(false, true);

            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
            _boxCollider.enabled = false;
            _navMeshObstacle.enabled = false;
            _dragTrans.DOKill();
            _dragTrans.GetChild(0).gameObject.SetActive(false);
            EffectManager.ShowHolders(_disappearEffectTf.name, _disappearEffectTf.gameObject);
            EffectManager.StopIdentities(_scatterEffectTf.GetComponent<EffectHolder>().Address, _scatterEffectTf.gameObject);
            // The GameObject is destroyed three seconds later, after the disappear effect has been
            // shown.
            Object.Destroy(gameObject, 3);
            _isDestroy = true;
            // Cleared only after _isDestroy is set, so ClickUp still skips the spring-back.
            _isOnPutDown = false;
        }

        protected override void SetDragState()
        {
            _isDraging = true;

            ReadToolName(toolName);

            _dragTrans.DOKill();//播放缩放动画
            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f)
                .SetLink(_dragTrans.gameObject);

            SetDragLayer();
            // This edge callback is removed again by RemoveDragState or PutDownSeed.
            HouseProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback, false);
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
            // The collider stays off during the return tween and is re-enabled only in OnComplete.
            _boxCollider.enabled = false;

            //停止播种特效
            EffectManager.StopIdentities(_scatterEffectTf.GetComponent<EffectHolder>().Address, _scatterEffectTf.gameObject);

            _dragTrans.DOKill();//播放移回动画, 回到原处
            _dragTrans.DOLocalMove(_oriLocalPos, 0.3f)
                .SetLink(_dragTrans.gameObject);
            // Move and scale both last 0.3 s; the scale tween's completion hides the scatter
            // holder, resets the layer and restores the collider and shadow.
            _dragTrans.DOScale(_oriScale, 0.3f)
                .SetLink(_dragTrans.gameObject)
                .OnComplete(() =>
                {
                    //移除播种特效
                    EffectManager.HideHolders("BagSeedingEffect_Holder", _scatterEffectTf.gameObject);
                    ResetDragLayer();
                    _boxCollider.enabled = true;
                    _shadow.SetActive(true);
                });
        }
    }
}
