/*
 * Runs a round game in which each correct answer hides the item and flies an effect to a point
 * above the character. The character then walks to the next waypoint as the object at "路径", which
 * holds both the character and the camera, is moved. ItemEffectFly sequences the flight, turn and
 * walk with waits equal to the tween lengths, then advances _currentRoundCount, which indexes
 * _wayPointsPath.wps. On the last round the character turns toward the camera end point and the
 * base handler runs at once, with no camera move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0302Block";

        private Vector3 _pos;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private Transform _itemEffectTran;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is found during InitData so that Load can hand it to
            // LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load();
            await LoadDuobaoCommonAnimator(_characterAnim);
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

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Aims 0.5 units above the character's origin, converted through OnSetPos with the
            // scene camera.
            _pos = OnSetPos(_characterAnim.transform.position + new Vector3(0, 0.5f, 0),
                _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            // AxisConstraint.Y limits the turn to rotation about the vertical axis, so the
            // character stays upright while facing the waypoint.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.Y)
                .SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 0.7f).SetLink(_wayPointsPath.gameObject);
            // This wait equals the 0.7 s move, so the counter advances only once the path object
            // has arrived.
            yield return Coro.Wait(0.7f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The end point serves here only as a direction to face; the camera itself is not
                // moved.
                _characterAnim.transform.DOLookAt(_cameraEndPoint.position, 0.3f, AxisConstraint.Y)
                    .SetLink(_characterAnim.gameObject);
                base.OnAnswerRight(item);
                // Stopping here keeps the Idle trigger and a second base call from running after
                // the last round.
                yield break;
            }
            _characterAnim.SetTrigger("Idle");
            base.OnAnswerRight(item);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
        }
    }
}
