/*
 * Each correct answer flies one pooled item effect from the answered item to the current round's
 * waypoint, then walks the character there along a DOTweenPath. ItemEffectFly runs this as a
 * coroutine and indexes the waypoints with _currentRoundCount, which it increments only after the
 * walk. The base OnAnswerRight is held back until the whole sequence has played. On the final
 * round the character turns toward -z and the camera tweens to _cameraEndPoint before the base
 * handler runs.
 */
using Animancer;
using App.Common;
using App;
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 历史人文 人文探案  规则：没有拓本规则「收集不重复」。
    /// </summary>
    public class HsWuChenEn0302Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Transform _itemEffectTran;
        private Vector3 _pos;

        public const string NAME = "HsWuChenEn0302Block";

        #region 获取物体

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        /// <summary>
        /// 获取/赋值 物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // A single effect instance is requested here, which InitGameData then takes at index 0
            // and reuses every round.
            _itemEffectNum = 1;
            
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // SuppressCancellationThrow returns a result instead of throwing, so a cancelled base
            // load does not skip loading the character's animator.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        /// <summary>
        /// 初始化游戏所需要的数据--所有游戏都要调用，特别是涉及到生成物体的提前加载的，都要添加到这个方法中。
        /// </summary>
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
            // The base OnAnswerRight is not called here; ItemEffectFly calls it once the walk, and
            // on the last round the camera move, has finished.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }


        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // _currentRoundCount indexes wps until it reaches RoundCount, so the path needs at
            // least RoundCount waypoints.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
                
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // This one-second wait matches the one-second DOMove above, so the target marker
            // appears when the effect lands.
            yield return Coro.Wait(1f);
            
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // This moves the whole 路径 object, which is the parent of both the character and the
            // camera found by path, so both travel to the waypoint. The waits of 1.1 s and 0.4 s
            // below add up to this 1.5 s tween.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            
            // The round advances only after the walk, so every wps lookup above uses the same
            // index. For example, the first answer uses wps[0] and then sets the count to 1.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // With RoundCount 3, the third answer takes the count from 2 to 3 and takes this
            // branch.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10),0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // Here base.OnAnswerRight runs only in OnComplete, which comes after the 0.5 s
                // delay and the 1 s move.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position,1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
