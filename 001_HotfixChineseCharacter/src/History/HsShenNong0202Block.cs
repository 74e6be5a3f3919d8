/*
 * Runs a round-based path game in which each right answer sends an item effect to the next
 * waypoint of a DOTweenPath, then walks the character there. The character's Animator is looked up
 * in InitData and used by Load to attach a shared animator and dark material. FindGameObject
 * supplies the camera, the path and the target markers. The path root starts at waypoint
 * RoundCount - 1, and round n moves it to waypoint RoundCount + n, so the path needs at least 2 *
 * RoundCount waypoints. After the last round the camera rig moves and turns to CameraEndPoint
 * before the base class completes the answer.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0202Block";
        
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // One shared item effect is used for every round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            // Looked up here rather than in FindGameObject because Load needs this Animator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
            await LoadDuobaoDarkMaterial(_characterAnim.transform).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // With RoundCount 3, the path root, which carries the character, starts at waypoint 2
            // and later moves to waypoints 3, 4 and 5.
            _wayPointsPath.transform.position = _wayPointsPath.wps[RoundCount - 1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the effect that flew to the target as soon as the right sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Replaces the base answer flow, and base.OnAnswerRight is called only at the end of
            // ItemEffectFly.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The effect flies to the point OnSetPos gives for this round's waypoint, using the
            // scene camera, while the markers below use the raw waypoint position.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount + RoundCount], _sceneCamera);
            
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount + RoundCount];
            // The disappear marker is placed now but stays hidden until the character nears the
            // target.
            _targetDisapearEffect.SetActive(false);
            
            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount + RoundCount], 0.2f, AxisConstraint.None)
                .SetLink(_characterAnim.gameObject);
            
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount + RoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);

            // 1.4 s into the 1.8 s walk, the target marker is swapped for its disappear effect.
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            
            // The round is counted only after the walk, so every waypoint index above refers to
            // the current round.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            
            // 判断是否播完
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();

                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y)
                    .SetLink(_characterAnim.gameObject);
                
                // Moves and turns the camera's parent, so the camera keeps its local offset inside
                // the rig.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject).OnComplete(() =>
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
