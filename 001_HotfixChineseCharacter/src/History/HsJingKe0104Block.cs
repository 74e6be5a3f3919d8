/*
 * Runs a round-based answer level where each right answer flies an effect to a waypoint and then
 * walks the character there. The character, the camera and its end point are all looked up under
 * the 路径 object, so moving that root carries them together and keeps the end point in place
 * relative to the character. OnAnswerRight starts the ItemEffectFly coroutine, which uses the
 * shared _currentRoundCount to pick the waypoint and advances it once the walk ends. After the
 * last round, the character turns and the camera swings to its end point before the base class
 * continues.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    // 多宝去搬运的汉字
    public class HsJingKe0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0104Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        //多宝走动的动画
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Vector3 _pos;


        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // Load passes this animator to LoadDuobaoCommonAnimator, so it has to be set before
            // Load runs.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the single effect instance (_itemEffectNum is 1) for the coroutine and for
            // PlayRightSound.
            _itemEffectTran = _itemEffectTrans[0];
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

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is the current round, so wps needs at least RoundCount entries;
            // the effect flies to the OnSetPos result for that waypoint as seen by the scene
            // camera.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);

            // The disappear marker waits hidden at the same waypoint until the walk is nearly
            // over.
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.None, null).SetLink(_characterAnim.gameObject);
            // Timed from the coroutine start, the flight runs from 0 to 1 s and the walk begins at
            // 1.5 s. The 1.5 s move therefore ends at 3.0 s, exactly when the counter is
            // incremented after the 1.1 s and 0.4 s waits.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);


            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);

            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns to face a point 10 units along negative z. The camera then rotates and
                // moves to the end point over 1 s after a 0.5 s delay, and base handling waits for
                // the move to finish.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f, AxisConstraint.None).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject); 
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(()=>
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
