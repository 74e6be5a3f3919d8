/*
 * Runs a walking round game: each correct answer flies an item effect to the character's screen
 * position, then moves the whole "路径" object to the next waypoint of its DOTweenPath. Load first
 * awaits the base load, then the character's animator. A coroutine orders each answer: fly 1 s,
 * walk 1.5 s, then either hand off to the base handler or, on the last round, turn the character
 * and move the camera to its end point.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0104Block : HsGameBaseBlock
    {
        public new const string NAME = "HsZuChongZhi0104Block";

        #region 参数声明

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private Transform _itemEffectTran;

        private Vector3 _pos;

        #endregion

        #region 重写方法

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            // Looked up in InitData rather than FindGameObject so it is already set when Load
            // passes it to LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow turns cancellation into a returned flag instead of an
            // exception; the flag is ignored, so the animator load is still attempted after a
            // cancelled base load.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // A coroutine lets the fly, walk and finish steps wait in sequence instead of nesting
            // callbacks.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Recomputed each answer because the character moves with the "路径" object it belongs
            // to.
            _pos = OnSetPos(_characterAnim.transform.position, _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);

            // Indexed before the count advances: the first answer moves to wps[0], so the path
            // needs at least RoundCount waypoints.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // This wait matches the 1.5 s move, so the effect hides and the walk sound stops as
            // the walk ends.
            yield return Coro.Wait(1.5f);
            _itemEffectTran.gameObject.SetActive(false);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // Both camera tweens start after 0.5 s and last 1 s; the base handler runs when
                // the move completes.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Other rounds return the character to Idle and hand off immediately.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        #endregion
    }
}
