/*
 * Plays one round of a picking game in which each correct answer sends two effects from the chosen
 * item to consecutive points on a magic circle widget loaded during Load. Each arriving effect
 * lights its point. Only the last effect of an answer advances the round and, after a short delay,
 * calls back into the base handler. The final round plays the circle's finish effect, moves the
 * camera, grows a hidden object in and triggers its animator. The base handler then runs after a
 * fixed 3.3-second delay.
 */
using Cysharp.Threading.Tasks;
using Sirenix.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;
using static Hotfix.AppCore;
using Babybus.CodingTools;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsHouYi0103Block";
        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private MagicCircleWidget _magicCircle;

        private Animator _monsterAnim;

        private Transform _moonBirdofNet;

        private MagicCircleType _magicType;
        
        /// <summary>
        /// Shared point index advanced per effect, so round r targets points 2r and 2r+1, and the
        /// circle needs two points per round.
        /// </summary>
        private int _currentIndex;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");        
            // The animator sits on a child of the object found next, which is revealed in the
            // final round.
            _monsterAnim = FindObjectInGame<Animator>("毕月乌/毕月乌_NOani_0");
            _moonBirdofNet = FindObjectInGame<Transform>("毕月乌");
        }
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var prefabRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The await may complete after the block is destroyed, so instantiating is skipped in
            // that case.
            if (!Destroyed)
            {
                if (prefabRes?.Result != null)
                {
                    var obj = UnityEngine.Object.Instantiate(prefabRes.Result, _view.GamePrefab.transform);
                    // The circle is placed larger and tilted toward the camera, and these values
                    // only affect where the points appear.
                    obj.transform.localScale = 1.35f * Vector3.one;
                    obj.transform.localPosition = new Vector3(0f, 0, 1.37f);
                    obj.transform.localEulerAngles = new Vector3(25f, 0, 0);
                    _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
                }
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
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Every effect receives the callback, but SetMove invokes it only for the effect
                // flagged as last.
                SetMove(_itemEffectTrans[i], _currentIndex, (i == (_itemEffectNum - 1)), () =>
                {
                    base.OnAnswerRight(item);
                });
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, System.Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // Each effect travels for one second, then lights the circle point it targeted.
            effect.DOMove(OnSetPos(_magicCircle.Points[index],_sceneCamera), 1).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // The finish sequence starts 0.3 seconds after the last point lights.
                        AddTimeOut(() =>
                        {
                            _magicCircle.PlayFinishEffect();
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                            // From() applies scale zero at once, and the object is activated on
                            // the next line, so it appears already shrunk and grows over 0.5
                            // seconds before the animator trigger fires.
                            _moonBirdofNet.DOScale(0, 0.5f).From().SetLink(_moonBirdofNet.gameObject).OnComplete(() =>
                            {
                                _monsterAnim.SetTrigger("跳舞");
                            });
                            _moonBirdofNet.gameObject.SetActive(true);
                        }, 0.3f);
                        // This fixed delay is measured from the last effect's arrival, not from
                        // the tweens, so it covers the 0.3-second wait plus the 1.2-second camera
                        // move with time to spare.
                        AddTimeOut(() =>
                        {
                            if(action != null) action();
                        }, 3.3f);
                        return;
                    }
                    // Non-final rounds wait 0.5 seconds after the last point lights before base
                    // handling continues.
                    AddTimeOut(() =>
                    {
                        if(action != null) action();
                    }, 0.5f);
                }
            });
        }
    }
}
