/*
 * Plays a quiz block in which each right answer moves a character one waypoint along a
 * DOTweenPath. It asks the base for one common item effect. The coroutine flies that effect from
 * the answered item toward the current waypoint, marks the waypoint, and moves the whole path root
 * there. The character, bucket and camera are found under that root, so they move with it. The
 * waypoint index is _currentRoundCount, so wps needs at least RoundCount entries.
 * base.OnAnswerRight only runs at the end of the sequence, after a camera move on the last round.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using ILRuntime.Redstone;
using System.Collections;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0104Block";
        private Transform _itemEffectTran;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _characterAnim;
        private Animator _barrelAnim;

        private Vector3 _pos;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Asks for a single common effect; InitGameData keeps index 0 as the one flying
            // effect.
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (3)");
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            
            // Hides the flying effect; ItemEffectFly turns it back on and places it for the next
            // answer.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base handling is put off until the coroutine's walk sequence ends.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target point comes from OnSetPos, given the current waypoint and the path's
            // camera.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The one-second flight matches the one-second wait that follows.
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1.0f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Both markers are placed at the waypoint now, but the disappear marker stays off
            // until arrival.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moves the path root over 1.5 seconds. The waits of 1.1 and 0.4 seconds add up to
            // that, so the counter goes up as the move ends.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incremented only after every use of wps[_currentRoundCount], so the whole sequence
            // uses one waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                // SetParent keeps the world position, so the bucket stays put while the character
                // turns and steps.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(() =>
                {
                    PlayDuoBaoHappySound();
                }, 2);
                // After 2 seconds the character turns to face 10 units along -z and steps 0.2 to
                // the left.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10), 0.3f)
                    .SetDelay(2).SetLink(_characterAnim.gameObject);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetDelay(2).SetLink(_characterAnim.gameObject);
                // After 1.5 seconds the camera rig rotates and moves to the end point over one
                // second; the base handler runs once the move completes.
                _targetCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(1.5f).SetLink(_targetCamera.transform.parent.gameObject);
                _targetCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.transform.parent.gameObject).OnComplete(()=> 
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Not the last round: both go back to idle and the base handler runs at once.
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
