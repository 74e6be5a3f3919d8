/*
 * Runs a round-based answer game in which each right answer flies an effect toward the next
 * waypoint of a DOTweenPath, then walks the character there. OnAnswerRight hides the item and
 * starts ItemEffectFly, which calls the base OnAnswerRight after the walk. _currentRoundCount is
 * both the waypoint index and the round counter. On the last round the character cheers and the
 * camera rotates and moves to its end point first.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0302Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiBai0302Block";
        //场景相机。
        private Camera _sceneCamera;
        //场景相机终点位置。
        private Transform _cameraEndPoint;
        //多宝移动路线。
        private DOTweenPath _wayPointsPath;
        //多宝动画。
        private Animator _characterAnim;

        protected async override UniTask Load()
        {
            // _characterAnim is found in InitData, not FindGameObject, and must already be set
            // when it is passed to the common animator load.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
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
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private Transform _itemEffectTran;
        private Vector3 _pos;

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            //字结团簇从答案块飞到字块父物体对齐。
            PlayItemEffectFlySound();
            // The current round picks the waypoint, so the path needs at least RoundCount points.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);

            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            // AxisConstraint.Y limits the turn to rotation about the Y axis.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            // The wait matches the 1.8 s move, so the counter advances only on arrival.
            yield return Coro.Wait(1.8f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_cameraEndPoint.position, 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                // Rotation and move both wait 0.5 s and last 1 s, so they finish together and the
                // base OnAnswerRight runs about 1.5 s after the final arrival.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.5f);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(()
                    =>
                {
                    base.OnAnswerRight(item);
                }).SetDelay(0.5f);
            }
            else
            {
                // Rounds before the last hand over at once, after returning to idle.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
