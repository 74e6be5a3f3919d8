/*
 * Runs a path-walking game in which each right answer sends an item effect flying toward the next
 * waypoint, marks that waypoint and walks the character there by moving the path's root transform.
 * The OnAnswerRight override moves the base handling into a coroutine that finishes only after the
 * walk. Because of this, the round counter, markers and animator triggers change in a fixed, timed
 * order. After the final round the character plays its happy state, and the camera rig moves to an
 * end point before the base handling runs.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using static Hotfix.Audio;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0105Block : HsGameBaseBlock
    {
        Animator _characterAnim;
        Transform _itemEffectTran;
        Vector3 _pos;

        public const string NAME = "HsMengMu0105Block";

        Camera _sceneCamera;
        Transform _cameraEndPoint;
        DOTweenPath _wayPointsPath;

        GameObject _targetEffect;
        GameObject _targetDisapearEffect;
        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            // Only one common item effect is requested, and InitGameData takes the first entry of
            // _itemEffectTrans as the flying effect.
            _itemEffectNum = 1;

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

            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // The flying effect is hidden when the right sound plays and is shown again at the
            // chosen item's position in ItemEffectFly.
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
            // This round's waypoint is converted with OnSetPos and the scene camera into the
            // destination for the flying effect, which starts at the chosen item.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);

            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is switched off here so that activating it later starts it
            // again.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);

            // The whole path object moves to the waypoint in 1.8 seconds. The following waits of
            // 1.4 and 0.4 seconds add up to the same 1.8, so the markers swap shortly before
            // arrival and the round ends as the move completes.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f)
                .SetLink(_wayPointsPath.gameObject);

            yield return Coro.Wait(1.4f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            // The counter advances before the base handler runs; for example, with a RoundCount of
            // 3 the third walk raises it to 3 and takes the final branch.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();

                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.2f, AxisConstraint.Y)
                 .SetLink(_characterAnim.gameObject);

                // The camera parent's rotation and move both wait 0.5 seconds and last one second,
                // and only the move's completion calls the base handler.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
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
