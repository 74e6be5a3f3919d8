/*
 * Drives a waypoint-walking round. Each correct answer flies the single item effect to this
 * round's waypoint and marks that waypoint. It then walks the character there by tweening the
 * object that holds the DOTweenPath, which also parents the camera, character and barrel.
 * _currentRoundCount indexes the path's waypoints, so the path needs at least RoundCount points.
 * base.OnAnswerRight is held back until the walk ends, or on the last round until the celebration
 * and the camera move have finished.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0402Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _barrelAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // InitData requests exactly one effect instance, so index 0 is the only entry there
            // is.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // Hides the effect that ItemEffectFly left sitting at the waypoint.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base right-answer handling is not run here; ItemEffectFly calls it once its
            // tweens are done.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target is derived before the path object moves, using this round's waypoint and
            // the camera that travels with the path.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            
            // The marker appears at the waypoint. The disappear effect is placed there too but
            // stays off until the walk nearly ends.
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the path root for 1.5 s carries the character and camera to the waypoint. The
            // 1.1 s and 0.4 s waits below add up to the same 1.5 s, so the marker swaps just
            // before arrival and the round advances on arrival.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            
            PlayDuoBaoWalkSound(false);

            // Only the final round celebrates; every other round returns to idle and hands over at
            // once.
            if (_currentRoundCount == RoundCount)
            {
                // Detaching the barrel from the character lets the celebration turn and the 0.2
                // step along X move the character alone.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(delegate ()
                {
                    PlayDuoBaoHappySound();
                }, 2);

                // Both tweens wait 2 s, matching the happy sound's delay. The character turns
                // toward a point 10 units along -Z and steps 0.2 left relative to where it stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAnim.gameObject).SetDelay(2);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject).SetDelay(2);

                // The camera starts at 3.5 s (2 s + 1.5 s) and takes 1 s, so the base handler runs
                // about 4.5 s after the happy triggers.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(2f + 1.5f).SetLink(_targetCamera.transform.gameObject).OnComplete(delegate ()
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
