/*
 * Runs a level in which each correct answer throws a physics stone into a pot. The stone is copied
 * from the scene stone and placed at the scene point under the chosen UI item. It gets a velocity
 * aimed to reach the original stone's position after _flyingTime. Three timeouts then follow: the
 * pot wobbles just before impact, a sound plays at impact, and the copy is destroyed and the round
 * advanced. On the final round the camera first moves to the CEP point.
 */
using DG.Tweening;

using ArabicSupport;

using UnityEngine;
using Cysharp.Threading.Tasks;

using System;
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0202Block : HsGameBaseBlock
    {
        float _upV = 5;
        float _rotateAngle = 3;
        float _flyingTime = 1;
        GameObject _itemPre;
        AnimationCurve _potTweenCurve;
        Vector3 _endPosition;
        public new const string NAME = "HsSaoLiuHe0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _originalStone;
        private Transform _pot;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                // Without ComplexData, a constant curve is used as the wobble sequence's ease.
                _potTweenCurve = AppCore.ComplexData.GetCurve("扫六合_关卡2-2");
            }
            else
            {
                _potTweenCurve = AnimationCurve.Constant(0, 1, 0);
            }
            // Uses _originalStone from FindGameObject, so it must be found before this runs. The
            // aim point is fixed once here.
            _endPosition = _originalStone.position;

        }

        protected override async UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>("hscharactersaoliuhe.seg/prefab/item/石头.prefab", Token);
            if (Destroyed)
                return;

            if (item != null && item.Result != null)
            {
                _itemPre = item.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSaoLiuHe0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject go = GameObject.Instantiate(_itemPre, tran);
                ((HsSaoLiuHe0202ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsSaoLiuHe0202ItemWidget)itemBase;
            // The scene stone is only a template; each throw works on a copy that is destroyed
            // afterward.
            Transform stoneCopy = GameObject.Instantiate(_originalStone, GetWorldPosition(item.transform.position), _originalStone.rotation);
            Rigidbody rb = stoneCopy.GetComponent<Rigidbody>();
            Vector3 startPos = rb.transform.position;
            Vector3 vec = _endPosition - startPos;
            // Velocity is the displacement divided by the flight time, plus _upV upward. Example:
            // vec (0,-2,10) over 1 s gives (0,3,10). The stone ends near _endPosition only while
            // the gravity drop over _flyingTime roughly cancels _upV times _flyingTime.
            Vector3 velocity = vec / _flyingTime;
            velocity.y += _upV;
            rb.gameObject.SetActive(true);
            rb.velocity = velocity;
            rb.isKinematic = false;
            // From() makes the copy grow from 0.53 to its instantiated scale over 1 s.
            rb.transform.DOScale(0.53f, 1f).From().SetLink(rb.gameObject);
            item.Stone.gameObject.SetActive(false);
            AddTimeOut(() =>
            {
                vec = vec.normalized;
                // dir1 is the flight direction turned 90 degrees in the horizontal plane, and dir2
                // swaps its components. Scaled by 3, they are used as Euler angles, so the pot
                // tilts a few degrees each way and then returns to zero.
                Vector3 dir1 = new Vector3(vec.z, 0, -vec.x);
                Vector3 dir2 = new Vector3(dir1.z, 0, dir1.x);
                var sequence = DOTween.Sequence();
                sequence.Append(_pot.DORotate(dir1 * _rotateAngle, 0.1f).SetEase(Ease.Linear))
                            .Append(_pot.DORotate(dir2 * _rotateAngle, 0.1f).SetEase(Ease.Linear))

                            .Append(_pot.DORotate(dir1 * -_rotateAngle, 0.1f).SetEase(Ease.Linear))
                            .Append(_pot.DORotate(dir2 * -_rotateAngle, 0.1f).SetEase(Ease.Linear))

                            .Append(_pot.DORotate(dir1 * _rotateAngle, 0.1f).SetEase(Ease.Linear))
                            .Append(_pot.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear)).SetEase(_potTweenCurve)
                            .SetLink(_pot.gameObject);
            }, _flyingTime - 0.08f);

            AddTimeOut(() =>
            {//砸壶的时候播放声音
                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0202001.ogg", Token);
            }, _flyingTime);

            // Runs 0.05 s after the expected impact, at 1.05 s, after the wobble has started and
            // the sound has played.
            AddTimeOut(() =>
            {
                GameObject.Destroy(rb.gameObject);
                if (RoundCount == ++_currentRoundCount)
                {

                    // On the final round the camera rotates and moves to CEP over 1 s.
                    // base.OnAnswerRight waits for that move to finish.
                    _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                    return;
                }
                base.OnAnswerRight(item);

            }, _flyingTime + 0.05f);

        }

        /// <summary>
        /// Projects a UI-space position through the UI camera to screen space, then back into the
        /// scene. ScreenToWorldPoint treats the z passed in as the distance in front of the scene
        /// camera. That z is the camera's world z plus 15, so a camera at z -10 gives a depth of 5.
        /// </summary>
        public Vector3 GetWorldPosition(Vector3 uiPos)
        {
            var p = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            p.z = _sceneCamera.transform.position.z +15;
            return _sceneCamera.ScreenToWorldPoint(p);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("场景/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("场景/CEP");
            _originalStone = FindObjectInGame<Transform>("场景/新汉字-石头 (3)");
            _pot = FindObjectInGame<Transform>("场景/壶");
        }


    }
}
