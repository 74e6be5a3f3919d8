/*
 * Runs a level in which each correct answer hides the picked item and flies one trail effect from
 * it to the next point on a wood magic circle, lighting that point. The circle is loaded and
 * placed under the game prefab in Load. FindGameObject supplies the camera, end point and end
 * object. Both must be done before OnAnswerRight runs, since its tween callbacks read all of them.
 * _currentRoundCount serves as the circle point index and as the round counter. After the last
 * round, the circle's finish effect plays, the camera moves and an end object grows before control
 * passes to the base class.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0503Block : HsGameBaseBlock
    {
        private readonly HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.木魔法阵;

        private MagicCircleWidget _magicCircle;

        public const string NAME = "HsBiSheng0503Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private Transform _endShowTrans;

        protected override void InitData()
        {
            base.InitData();
            // The trail effect prefab comes from the magic circle type. Only one instance is
            // requested, so _itemEffectTrans[0] is the only effect used in this block.
            this._itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            this._itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is suppressed, so the code goes on here even when
            // cancelled. That is why the Destroyed check comes after the next await.
            await base.Load().SuppressCancellationThrow();
            IRes<GameObject> magicCircle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(this._magicType), Token);
            // The block may have been destroyed during the await, and then nothing may be
            // instantiated under its view.
            if (Destroyed) return;
            // The circle widget is only created when the asset actually loaded.
            if (magicCircle != null && magicCircle.Result != null)
            {
                GameObject obj = UnityEngine.Object.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
                // Fixed scale and offset place the circle within the level prefab's local space.
                obj.transform.localScale = Vector3.one * 1.35f;
                obj.transform.localPosition = new Vector3(-4.08f, 0, 5.87f);
                obj.transform.localEulerAngles = Vector3.zero;

                this._magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The trail has arrived by the time the right sound plays, so it is hidden here.
            this._itemEffectTrans[0].gameObject.SetActive(false);
            this.PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            this.PlayMagicCircleItemEffectSound(_magicType);
            this._itemEffectTrans[0].position = item.transform.position;
            this._itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the world position of the current point, mapped through OnSetPos with
            // the scene camera. SetLink kills the tween if the effect object is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
              .SetLink(this._itemEffectTrans[0].gameObject)
              .OnComplete(() =>
              {
                  _magicCircle.PlayPoint(_currentRoundCount);

                  // The count is raised after lighting, so points are zero-based. With RoundCount
                  // 3, points 0, 1 and 2 light up, and the third completion reaches 3 and takes
                  // the ending branch.
                  _currentRoundCount++;
                  if (_currentRoundCount == RoundCount)
                  {
                      _magicCircle.PlayFinishEffect();

                      // The 1s camera move runs alongside the 1.5s scale. Only the scale's
                      // completion calls the base class.
                      _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                      _endShowTrans.DOScale(3, 1.5f).SetLink(_endShowTrans.gameObject).OnComplete(() =>
                      {
                          base.OnAnswerRight(item);
                      });

                      // Returning here keeps the base handler from running twice on the final
                      // round.
                      return;
                  }
                  base.OnAnswerRight(item);
              });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = base.FindObjectInGame<Camera>("Camera");
            this._cameraEndPoint = base.FindObjectInGame<Transform>("CmaeraPos");
            this._endShowTrans = base.FindObjectInGame<Transform>("新汉字-毕昇关卡-笛");
        }
    }
}
