/*
 * Gives each answer item a copy of a loaded herb prefab, and on a right answer flies that copy in
 * an arc into a point next to the pot. Load fetches the prefab before running the base load, and
 * AddItemWidget attaches a copy to each widget and registers it through SetItem. OnAnswerRight
 * then runs the arc tween, the pot effect and animator trigger, and a blend-shape pulse. After a
 * fixed 1.5 s delay it counts the round and calls the base answer handler, first moving the camera
 * to its end point when the last round is done.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System;
    using System.Threading.Tasks;
    using Cysharp.Threading.Tasks;
    using Main;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Task = System.Threading.Tasks.Task;
    using XPI;
    using Object = UnityEngine.Object;
    using DG.Tweening;

    public class HsWuChenEn0104Block : HsGameBaseBlock
    {
        #region 字段

        public const string NAME = nameof(HsWuChenEn0104Block);

        private Camera _targetCamera;

        private Vector3 _newPos;

        private Transform _cameraEndPoint;

        private Animator _gallipotAnim;

        private GameObject _gallipotEffect;

        private GameObject _itemPre;

        private SkinnedMeshRenderer _jarSkinMeshRenderer;

        private Transform _targetPos;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var binder = await AppCore.Res
                .LoadAsync<GameObject>("hscharacterwuchenen.seg/prefab/item/草药.prefab",
                    Token);
            // The block can be destroyed while the load is awaited, so this returns before any
            // field is set or the base load starts.
            if (Destroyed) return;
            if (binder != null && binder.Result != null)
            {
                // If the load fails, _itemPre stays null and AddItemWidget adds widgets with no
                // prefab copy attached.
                _itemPre = binder.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
            // Computed once per game from the pot's target point and the scene camera, then reused
            // as the end of every flight path.
            _newPos = OnSetPos(_targetPos.position, _targetCamera);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWuChenEn0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                var go = Object.Instantiate(_itemPre, tran);
                ((HsWuChenEn0104ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        /// <summary>
        /// A three-point buffer reused on every right answer: the item's start, a raised control
        /// point, and _newPos.
        /// </summary>
        private readonly Vector3[] _paths = new Vector3[3];

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWuChenEn0104ItemWidget)itemBase;
            _paths[0] = item.FlowerTran.position;
            _paths[2] = _newPos;
            // The control point sits 70% of the way to the end and 200 units higher, which bends
            // the path into an arc. For example, a start of (0,0,0) and an end of (100,0,0) give a
            // control point of (70,200,0).
            _paths[1] = _paths[0] +
                        (_paths[2] - _paths[0]) * 0.7f +
                        Vector3.up * 200f;
            Audio.Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0104001.ogg", Token, false);
            // This shrinks the copy from the 420 scale set in SetItem to 160 over 0.3 s, while the
            // 1 s path move runs alongside.
            item.FlowerTran.DOScale(160, 0.3f)
                .SetLink(item.FlowerTran.gameObject);
            item.FlowerTran.DOPath(_paths, 1, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.FlowerTran.gameObject)
                .OnComplete(() =>
                {
                    // Zero scale hides the copy at the pot. ShowItem later restores its recorded
                    // pose.
                    item.FlowerTran.localScale = Vector3.zero;
                    App.Main.EffectManager.PlayHolders(_gallipotEffect.name, _gallipotEffect);
                    _gallipotAnim.SetTrigger("Fire");
                    // Drives blend shape 0 from 0 to 100 over 0.8 s. With two restart loops this
                    // takes 1.6 s, and the shape is then reset to 0.
                    DOTween.To(() => 0, x =>
                            {
                                _jarSkinMeshRenderer.SetBlendShapeWeight(0, x);
                            }, 100, 0.8f)
                        .SetLoops(2)
                        .SetEase(Ease.Linear)
                        .OnComplete(() => { _jarSkinMeshRenderer.SetBlendShapeWeight(0, 0); })
                        .SetLink(_jarSkinMeshRenderer.gameObject);
                    AddTimeOut(() =>
                    {
                        _gallipotAnim.SetTrigger("Idle");
                        // The round is counted only after the 1.5 s delay, so each right answer
                        // advances it once.
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            // On the final round, the base handler runs only after the 1 s camera
                            // move finishes.
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                                .SetLink(_targetCamera.gameObject)
                                .OnComplete(() => { base.OnAnswerRight(item); });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }, 1.5f);
                });
        }

        #region 初始化

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _gallipotAnim = FindObjectInGame<Animator>("汉字@药罐_互动_熬药_1");
            _gallipotEffect = FindObjectInGame(
                "汉字@药罐_互动_熬药_1/新汉字-药锅/草药进入锅特效");
            _jarSkinMeshRenderer =
                FindObjectInGame<SkinnedMeshRenderer>("汉字@药罐_互动_熬药_1/新汉字-药锅");
            _targetPos =
                FindObjectInGame<Transform>("汉字@药罐_互动_熬药_1/新汉字-药锅/TargetPos");
        }

        #endregion
    }

    public class HsWuChenEn0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform FlowerTran { get; private set; }
        
        private Vector3 _oriLoFlowerScale;

        private Vector3 _oriLoFlowerPos;
        
        protected HsWuChenEn0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            FlowerTran = item;
            // A fixed local pose for the copy inside the item. It is recorded in the next lines so
            // ShowItem can return the copy to it.
            item.localPosition = new Vector3(28f, -68f, 0);
            item.localEulerAngles = new Vector3(0, 180, -45);
            item.localScale = 420 * Vector3.one;
            _oriLoFlowerPos = FlowerTran.localPosition;
            _oriLoFlowerScale = FlowerTran.localScale;
            // Hands the copy to the inherited _shakeTran field.
            _shakeTran = item;
        }

        /// <summary>
        /// Undoes the shrink and path move from OnAnswerRight before the base shows the item again.
        /// </summary>
        public override void ShowItem()
        {
            FlowerTran.localPosition = _oriLoFlowerPos;
            FlowerTran.localScale = _oriLoFlowerScale;
            base.ShowItem();
        }
    }
}
