/*
 * Runs a round-based answer level where each right answer hides the chosen item, flies an effect
 * to a waypoint and walks the character there. The character, the camera and its end point are
 * looked up under the 路径 object, so moving that root moves them all and keeps the end point
 * relative to the character. The ItemEffectFly coroutine reads the shared _currentRoundCount to
 * pick the waypoint and increments it after the walk. On the last round it plays a happy turn and
 * a camera move before the base class continues.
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
    // 多宝搬运带交战痕迹应词牌的词
    public class HsJingKe0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0202Block";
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
            // Load hands this animator to LoadDuobaoCommonAnimator, so it must be set before Load
            // runs.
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
            // Holds the single effect instance (_itemEffectNum is 1) used by the coroutine and by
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
            // The item is hidden at once, but its position is still read as the effect's starting
            // point.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The round count indexes wps, which therefore needs RoundCount waypoints; the effect
            // flies to the OnSetPos result for that waypoint through the scene camera.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);

            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.None, null).SetLink(_characterAnim.gameObject);
            // From the coroutine start, the walk begins at 1.5 s and this 1.5 s move ends at 3.0
            // s, the moment the 1.1 s and 0.4 s waits finish and the counter is incremented.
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
                // The character faces a point 10 units toward negative z. The camera then turns
                // and moves to the end point in 1 s after a 0.5 s delay, and the base call waits
                // for the move to complete.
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
