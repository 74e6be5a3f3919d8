/*
 * Runs a wood-whittling round in which each right answer flies that item's copy of the knife model
 * to a point derived from the scene camera. A coroutine then plays the cutting animation step by
 * step before handing the answer to the base block. HsKuaFu0403ItemWidget holds the per-item knife
 * clone made in AddItemWidget. The block's _currentStep and _currentRoundCount carry over between
 * rounds, so the animator integer keeps climbing, and the last round ends with the flow effect and
 * a camera move.
 */
namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;
    using System.Collections;
    using static XPI.Res;
    using ILRuntime.Redstone;
    using UnityEngine;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    public class HsKuaFu0403ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// Clone of the scene knife model parented under this item, set by SetItem and tweened by
        /// the block on a right answer.
        /// </summary>
        public Transform Sword { get; private set; }

        protected HsKuaFu0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tf)
        {
            Sword = tf;
            tf.gameObject.SetActive(true);
            // Copying the item's layer keeps the clone visible to the same cameras that draw the
            // item.
            tf.gameObject.layer = gameObject.layer;
        }

        public override void ShowItem()
        {
            // Fixed local pose reapplied on every show, which overwrites anything left by the
            // OnAnswerRight tweens.
            Sword.localScale = Vector3.one * 500;
            Sword.localEulerAngles = new Vector3(0, 180, 35);
            Sword.localPosition = new Vector3(15.7f, 3f, 33);
            Sword.gameObject.SetActive(true);
            base.ShowItem();
        }
    }

    public class HsKuaFu0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// Total cutting steps across all rounds; each right answer runs _maxNum / RoundCount of
        /// them, e.g. RoundCount 3 gives 4 steps each and animator values 1 to 12. Integer division
        /// drops the remainder (RoundCount 5 gives 2 steps, 10 in all), and RoundCount 0 throws
        /// DivideByZeroException.
        /// </summary>
        private readonly int _maxNum = 12;

        /// <summary> 当前砍到第几步 </summary>
        private int _currentStep;

        /// <summary> 飞刀的初始位置 </summary>
        private Vector3 _knifePos;

        /// <summary> 飞刀的目标位置 </summary>
        private Vector3 _targetPos;

        /// <summary> 木头模型被砍后的特效 </summary>
        private FlowEffectControllerWidget _fluteFlow;

        public const string NAME = "HsKuaFu0403Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        /// <summary> 砍树Animator </summary>
        private Animator _knifeAnima;

        /// <summary> 砍树特效 </summary>
        private GameObject _effect;

        /// <summary> 小刀 </summary>
        private GameObject _knifeObj;
        private Transform _knifeModel;

        /// <summary> 砍树特效挂点 </summary>
        private Transform _effectParent;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The animated knife stays hidden until CutWood; _knifeModel, read below, is only set
            // in AddItemWidget, so items must be added before this runs.
            _knifeObj.SetActive(false);
            _fluteFlow = AddWidget<FlowEffectControllerWidget>(_knifeObj.transform);
            _fluteFlow.NewSequence(false, false);
            _fluteFlow.rotationAmountX = 2f;
            _fluteFlow.rotationAmountY = 2f;
            _fluteFlow.rotationAmountZ = 2f;
            // The start position lets CutWood put the scene knife back after sliding it away; the
            // OnSetPos result is where every flying clone ends.
            _knifePos = _knifeModel.position;
            _targetPos = OnSetPos(_knifeModel.position,_sceneCamera);
            // Not awaited: _effect stays null until loading finishes, which CutWood checks before
            // toggling it.
            this.LoadEffect();
        }

        async void LoadEffect()
        {
            var prefabRes = await AppCore.Res.LoadAsync<GameObject>(@"historystory.seg/effect/木头碎屑/木头碎屑.prefab", Token, ReleasePolicy.Share);
            // Nothing is instantiated if loading failed or the block was destroyed while waiting.
            if (prefabRes.IsLoaded && !Destroyed)
            {
                _effect = Object.Instantiate(prefabRes.Result, _effectParent);
                _effect.SetActive(false);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            _knifeModel = FindObjectInGame<Transform>("削木头/新汉字-小刀 (3D点)");
            var item = AddWidget<HsKuaFu0403ItemWidget>(tran);
            Items[index] = item;
            item.SetItem(GameObject.Instantiate(_knifeModel,item.transform).transform);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            HsKuaFu0403ItemWidget currentItem = (HsKuaFu0403ItemWidget)item;
            currentItem.SpecialHide();
            var tempSword = currentItem.Sword;
            // Scale, rotation and move each take 1s and run together, but only the move's
            // completion starts CutWood; SetLink kills each tween if the clone is destroyed.
            tempSword.DOScale(Vector3.one * 870, 1f).SetLink(tempSword.gameObject);
            tempSword.DOLocalRotate(new Vector3(33.75f, -5.3f, 166f), 1).SetLink(tempSword.gameObject);
            tempSword.DOMove(_targetPos, 1f).OnComplete(()=>
            {
                // base.OnAnswerRight waits until the end of CutWood, so the base flow follows the
                // cutting animation.
                this.AddCoroutine(CutWood(currentItem));
            }).SetLink(tempSword.gameObject);
        }

        private IEnumerator CutWood(HsKuaFu0403ItemWidget item)
        {
            int count = _maxNum / RoundCount;

            item.Sword.gameObject.SetActive(false);
            _knifeObj.SetActive(true);
            for (int i = 0; i < count; i++)
            {
                // Never reset, so the animator value continues from where the previous round
                // stopped.
                _currentStep++;
                _knifeAnima.SetInteger("削木头", _currentStep);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty04001.ogg", Token);
                // Each step lasts 1.2s (0.2s before the chips appear, then 1s shown), so 4 steps
                // take 4.8s.
                yield return Coro.Wait(0.2f);
                if (_effect != null) _effect.SetActive(true);
                yield return Coro.Wait(1.0f);
                if (_effect != null) _effect.SetActive(false);
            }
            _knifeObj.SetActive(false);

            var parentObj = _knifeModel.gameObject;

            parentObj.SetActive(true);
            // The scene knife slides 5 units right over 3s, then is hidden and returned to
            // _knifePos.
            _knifeModel.DOBlendableMoveBy(Vector3.right * 5, 3).OnComplete(()=>
            {
                parentObj.SetActive(false);
                _knifeModel.position = _knifePos;
            }).SetLink(parentObj);

            _currentRoundCount++;

            yield return Coro.Wait(0.5f);
            // Last round only: the flow effect starts and the camera moves for 1s, with a 1.5s
            // wait so the move finishes first.
            if (_currentRoundCount >= RoundCount)
            {
                _knifeObj.SetActive(false);
                _fluteFlow.StartFlow();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                yield return Coro.Wait(1.5f);
            }
            base.OnAnswerRight(item);
        }

        // 寻找场景物体
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _knifeAnima = FindObjectInGame<Animator>("削木头/汉字@小刀_互动_削木头_01");
            _effectParent = base.FindObjectInGame("削木头/汉字@小刀_互动_削木头_01/新汉字-盘古斧柄").transform;
            _knifeObj = base.FindObjectInGame("削木头/汉字@小刀_互动_削木头_01/小刀");
        }
    }
}
