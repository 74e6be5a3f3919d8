/*
 * Runs a round-based answer game in which each correct answer sends an item effect flying to the
 * current waypoint and then walks the character there. InitData, Load and FindGameObject cache the
 * effect, animator, camera and markers. InitGameData then picks the single effect transform.
 * _currentRoundCount indexes the waypoint list and advances inside the ItemEffectFly coroutine.
 * The base answer handling runs only when that coroutine finishes, after a camera move on the last
 * round.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0104Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiBing0104Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();

            // One item effect is enough because the same transform is reused every round and is
            // hidden again in PlayRightSound.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // The animator controller loads only after the base load, so it is applied to a
            // character already found in InitData.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            // The character and the camera are looked up under this same object, so tweening its
            // transform later carries both of them along the path.
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // Hides the flying effect so the next round can reposition and re-show it from the
            // chosen item.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base handling is left to the end of the coroutine so the next round cannot start
            // before the walk ends.
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target is derived from the waypoint for this round together with the scene
            // camera; round 0 uses wps[0].
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish marker is moved into place now but stays off until the target marker is
            // hidden after the walk.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);

            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s wait plus the later 0.4 s wait add up to the 1.5 s move, so the walk sound
            // stops and the round advances when the path object arrives.
            yield return Coro.Wait(1.1f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);

            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            // With RoundCount 3, the third correct answer raises the count from 2 to 3 and takes
            // this ending branch.
            if (_currentRoundCount == RoundCount)
            {              
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();

                // Looking at a point 10 units along negative Z turns the character to face that
                // direction.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // The camera rotates and moves together after a 0.5 s delay, and the round only
                // completes when the move finishes.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
               {
                   base.OnAnswerRight(item);
               });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
