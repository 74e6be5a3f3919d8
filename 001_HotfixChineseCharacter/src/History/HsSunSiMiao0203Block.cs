/*
 * Plays the feedback for a right answer in a round where a character walks along a waypoint path.
 * The item is hidden and the shared item effect flies toward the current waypoint. A marker then
 * appears there, and the path root slides to it, carrying the nested character, barrel and camera.
 * The round counter shared with the base class picks the waypoint and rises after each walk. After
 * the last round the character celebrates and the camera moves to its end point before the base
 * right-answer handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0203Block : HsGameBaseBlock
    {
        // 道具特效动画
        private Transform _itemEffectTran;
        // 射击物飞行目标点
        private Vector3 _pos;

        public const string NAME = "HsSunSiMiao0203Block";

        // 目视相机
        private Camera _targetCamera;
        // 摄像机结束时移动到的位置
        private Transform _cameraEndPoint;
        // 路标
        private DOTweenPath _wayPointsPath;
        // 目标点标识
        private GameObject _targetEffect;
        // 目标点标识消失
        private GameObject _targetDisapearEffect;
        // 角色动画
        private Animator _characterAnim;
        // 水桶动画
        private Animator _barrelAnim;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect instance is requested; InitGameData takes it from
            // _itemEffectTrans[0].
            _itemEffectNum = 1;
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

            // The base right-answer handling is deferred to the end of ItemEffectFly, so the round
            // ends only after the walk.
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// Timing runs as a 1 s flight, a 0.5 s pause and a 1.5 s walk, then the final-round or
        /// normal-round branch.
        /// </summary>
        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();

            // _currentRoundCount indexes the path waypoints, so the path needs at least RoundCount
            // of them; OnSetPos turns the waypoint and camera into the effect's flight target.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);

            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);

            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed at the waypoint now but kept off until the walk
            // nearly ends.
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");

            PlayDuoBaoWalkSound(true);

            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            
            // Moving the path root instead of the character carries everything nested under it,
            // the camera included.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);

            // 1.1 s here plus 0.4 s below equals the 1.5 s walk, so the markers swap just before
            // arrival and the counter rises as the walk ends.
            yield return Coro.Wait(1.1f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);

            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            // Raised only after the walk, so the next answer targets the next waypoint.
            _currentRoundCount++;

            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                // The barrel is detached from the character so the 0.2-unit relative step below
                // moves the character alone.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");

                AddTimeOut(() =>
                {
                    PlayDuoBaoHappySound();
                }, 2);

                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject).SetDelay(2);
                
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject).SetDelay(2);

                // The camera rig starts moving at 3.5 s, after the 2 s turn toward -z and the
                // step, and takes 1 s; base handling runs about 4.5 s after the celebration
                // starts.
                _targetCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.transform.parent.gameObject).SetDelay(3.5f).OnComplete(() =>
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

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");

            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (2)");

            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }
    }
}
