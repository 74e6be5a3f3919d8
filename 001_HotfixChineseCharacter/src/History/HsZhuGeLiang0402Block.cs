/*
 * Each correct answer sends the block's single item effect from the answered item to the
 * magic-circle point for the current round, then lights that point and advances the round counter.
 * Load instantiates the fire magic-circle prefab under the game prefab at a fixed pose and wraps
 * it in a MagicCircleWidget. After the last round, the circle's finish effect plays, the scene
 * camera moves to its end point, the arrow's fire effect is shown and the arrow scales up. Only
 * after that does the base answer handler run.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Babybus.CodingTools;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using XPI;
    using static XPI.Res;

    public class HsZhuGeLiang0402Block : HsGameBaseBlock
    {
        /// <summary> 类名 动态加载使用 </summary>
        public const string NAME = nameof(HsZhuGeLiang0402Block);

        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _moFaZhen;
        private GameObject _effect;

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, so OnAnswerRight always reuses
            // _itemEffectTrans[0] for every round.
            this._itemEffectPath = GetMagicCircleItemEffectPath(this._magicType);
            this._itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._cameraEndPoint = this.FindObjectInGame<Transform>("CameraPos");
            this._moFaZhen = this.FindObjectInGame<Transform>("新汉字-箭");
            this._effect = this.FindObjectInGame("新汉字-箭/箭火焰特效");
        }

        protected override async UniTask Load()
        {
            // The base load runs first with its cancellation swallowed, so a cancelled base load
            // does not skip the magic-circle load below.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(this.GetMagicCirclePath(this._magicType), this.Token);

            // The block can be destroyed while the load is awaited, so stop before instantiating
            // under a view that is gone.
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                GameObject obj = GameObject.Instantiate(res.Result, this._view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one * 1.35f;
                obj.transform.localPosition = new Vector3(-0.29f, 0.26f, -2.46f);
                obj.transform.localEulerAngles = new Vector3(0, 78, 0);

                // _magicCircle is assigned only when the prefab actually loaded.
                this._magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            // Turning the effect off and then on makes it start again even if it is still active
            // from the previous round.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            // SetLink kills the tween if the effect object is destroyed mid-flight.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                this._magicCircle.PlayPoint(_currentRoundCount);
                // The counter advances only after the point is played, so round 0 lights point 0,
                // round 1 lights point 1, and so on.
                this._currentRoundCount++;
                // With RoundCount 3, the third correct answer raises the counter to 3 and takes
                // the finale branch.
                if (this._currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    this._sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    _effect.SetActive(true);
                    // The base handler is deferred until the scale tween ends, so the next step
                    // waits for the finale.
                    _moFaZhen.DOScale(2.411371f, 1f).SetLink(_moFaZhen.gameObject).OnComplete(() => base.OnAnswerRight(item));
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
