/*
 * Each correct answer flies an arrow from the answered item's on-screen prop into the bow, turns
 * the bow toward the ship for the current round and plays the shoot animation. The shoot effect
 * then travels to that ship, the ship's first child is shown and the ship sinks. Only after that
 * do the round counter and the bow's rotation reset. InitGameData gives every ship under the ship
 * root a flow-effect widget and records the bow and effect poses, so it depends on the fields that
 * FindGameObject fills. Every item widget receives its own clone of the flying arrow as its prop.
 */
namespace Hotfix.ChineseCharacter.History
{
    using Babybus.CodingTools;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using DG.Tweening.Core;
    using System.Collections.Generic;
    using UnityEngine;
    using XPI;
    using App.Main;

    public class HsZhuGeLiang0403Block : HsGameBaseBlock
    {
        /// <summary> 移动的箭头 </summary>
        private Transform _flyArrow;

        /// <summary> 自身箭头 </summary>
        private GameObject _selfArrow;

        /// <summary> 箭头动画 </summary>
        private Animator _arrowAnim;

        /// <summary> 舰船 </summary>
        private Transform _shipRoot;

        /// <summary> 初始角度 </summary>
        private Vector3 _oriAngle;

        /// <summary> 射箭特效 </summary>
        private Transform _effect;
        /// <summary>
        /// The shoot effect is moved to a ship on every shot, so its starting local position is
        /// kept here and restored at the end of each round.
        /// </summary>
        private Vector3 _oriEffectPos;

        /// <summary> 类名 动态加载使用 </summary>
        public const string NAME = nameof(HsZhuGeLiang0403Block);
        private Camera _sceneCamera;
        /// <summary>
        /// Used as the z value passed to ScreenToWorldPoint, added to the scene camera's z.
        /// </summary>
        private readonly float _relativeDep = 40f;
        /// <summary>
        /// Ships in child order under the ship root; the round counter indexes this list.
        /// </summary>
        private List<Transform> _ship = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _flyArrow = this.FindObjectInGame<Transform>("弓箭 (1)/移动箭");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Enumerating a Transform yields its direct children in sibling order, so the nth
            // child becomes the target of round n.
            foreach (Transform tran in this._shipRoot)
            {
                FlowEffectControllerWidget flowController = AddWidget<FlowEffectControllerWidget>(tran);

                flowController.NewSequence(true, true);
                flowController.duration = 2;
                flowController.rotationAmountX = 2;
                flowController.rotationAmountY = 1;
                flowController.rotationAmountZ = 1;
                flowController.moveAmount = 0.1f;
                this._ship.Add(tran);
            }
            // The bow's parent is turned toward each ship with DOLookAt, so its starting rotation
            // is saved for rotating it back.
            this._oriAngle = this._arrowAnim.transform.parent.eulerAngles;
            this._oriEffectPos = this._effect.localPosition;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each item gets its own copy of the flying arrow, parented under the item, and
            // SetProp sets its UI pose.
            this.Items[index] = this.AddWidget<HsZhuGeLiang0403ItemWidget>(tran);
            ((HsZhuGeLiang0403ItemWidget)this.Items[index]).SetProp(Object.Instantiate<GameObject>(this._flyArrow.gameObject, tran).transform);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._flyArrow = this.FindObjectInGame<Transform>("弓箭 (1)/移动箭");
            this._selfArrow = this.FindObjectInGame("弓箭 (1)/汉字@弓箭_互动_撘弓_0/新汉字-箭");
            this._arrowAnim = this.FindObjectInGame<Animator>("弓箭 (1)/汉字@弓箭_互动_撘弓_0");
            this._shipRoot = this.FindObjectInGame<Transform>("船");
            this._effect = this.FindObjectInGame<Transform>("弓箭 (1)/汉字@弓箭_互动_撘弓_0/射箭特效");
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            HsZhuGeLiang0403ItemWidget correctItem = (HsZhuGeLiang0403ItemWidget)item;
            // The prop lives under the UI, so its position goes through the UI camera to screen
            // space and then back into the scene through the scene camera.
            Vector3 worldPos = AppCore.UI.UICamera.WorldToScreenPoint(correctItem.Prop.position);
            // For example, with the camera at z = -10 the value becomes 30, which
            // ScreenToWorldPoint treats as the distance in front of the camera.
            worldPos.z = _sceneCamera.transform.position.z + this._relativeDep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);
            correctItem.Prop.gameObject.SetActive(false);

            GameObject flyObj = _flyArrow.gameObject;
            flyObj.SetActive(true);
            // The From() tweens start at scale 3, the given rotation and the item's scene point,
            // then animate back to the arrow's current pose, so the arrow flies from the item into
            // the bow.
            _flyArrow.DOScale(3f, 1f).From().SetLink(flyObj);
            _flyArrow.DORotate(new Vector3(-124f, -46, -164), 1).SetEase(Ease.Linear).From().SetLink(flyObj);
            _flyArrow.DOMove(worldPos, 1f).From().SetLink(flyObj).OnComplete(() =>
            {
                flyObj.SetActive(false);
                _selfArrow.SetActive(true);
                Transform tran = this._arrowAnim.transform.parent;
                // tran is also the parent whose saved rotation is restored at the end of the
                // round.
                tran.DOLookAt(this._ship[this._currentRoundCount].position, 1f).SetDelay(0.1f).SetLink(tran.gameObject).OnComplete(delegate ()
                {
                    _arrowAnim.SetTrigger("Shoot");
                    // The arrow is released 0.5 after the Shoot trigger, letting the draw play
                    // first.
                    AddTimeOut(delegate
                    {
                        _selfArrow.SetActive(false);
                        _arrowAnim.SetTrigger("ShootOut");
                        // The holders are hidden before being shown, so each round shows the shoot
                        // effect starting from a hidden state.
                        EffectManager.HideHolders(_effect.name, _effect.gameObject);
                        EffectManager.ShowHolders(_effect.name, _effect.gameObject);
                        // The effect stops 2.5 units above the target ship.
                        _effect.DOMove(_ship[_currentRoundCount].position + Vector3.up * 2.5f, 0.5f).SetLink(_effect.gameObject).OnComplete(() =>
                        {
                            _ship[_currentRoundCount].GetChild(0).gameObject.SetActive(true);
                            // The ship sinks 6 units relative to its position, after a one-unit
                            // delay following the hit.
                            _ship[_currentRoundCount].DOMoveY(-6f, 1f).SetRelative(true).SetDelay(1f).SetLink(_ship[_currentRoundCount].gameObject).OnComplete(() =>
                            {
                                // Every nested callback read the same _currentRoundCount; it is
                                // raised only here, once the ship has sunk.
                                _currentRoundCount++;
                                EffectManager.HideHolders(_effect.name, _effect.gameObject);
                                _effect.localPosition = _oriEffectPos;
                                _arrowAnim.transform.parent.DORotate(this._oriAngle, 0.5f).SetLink(tran.gameObject);
                                base.OnAnswerRight(item);
                            }).SetLink(tran.gameObject).SetLink(_effect.gameObject);
                        });
                    }, 0.5f);
                });
            });
        }
    }

    /// <summary>
    /// An item widget that carries a scene-arrow prop and remembers the prop's setup pose so that
    /// ShowItem can put it back.
    /// </summary>
    public class HsZhuGeLiang0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Prop { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsZhuGeLiang0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetProp(Transform prop)
        {
            this.Prop = prop;
            prop.localPosition = new Vector3(-9f, 10f, 0);
            prop.localEulerAngles = Vector3.forward * 40f;
            prop.localScale = Vector3.one * 450f;
            // The prop takes the item's layer so it is drawn together with the item.
            this.Prop.gameObject.SetLayer(this.gameObject.layer, true);
            // The pose is recorded after the fixed values above are applied, which is what
            // ShowItem restores.
            this._oriScle = this.Prop.localScale;
            this._oriPos = this.Prop.localPosition;
            _shakeTran = prop;
        }

        public override void ShowItem()
        {
            // OnAnswerRight deactivates the prop, so showing the item again must reactivate it and
            // reset its pose.
            this.Prop.localPosition = this._oriPos;
            this.Prop.localScale = this._oriScle;
            this.Prop.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
