/*
 * Runs a route-walking round. The character 多宝 advances along the waypoints of a DOTweenPath, one
 * step per right answer. Each right answer flies the single item effect from the chosen widget to
 * the screen position of the next waypoint and shows a target marker there. The whole 路径 object
 * then moves to that waypoint while the character plays its walk. The shared _currentRoundCount
 * picks the waypoint, so the path needs at least RoundCount points. On the last step the character
 * turns to the camera and the camera rig moves to its end point. Only then does the base
 * right-answer handling run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Task = System.Threading.Tasks.Task;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 汉语-中国历史0302-西施活动
    /// 帮助多宝走到目的地
    /// </summary>
    public class HsXiShi0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// 多宝
        /// </summary>
        private Animator _characterAnim;
        /// <summary>
        /// 道具
        /// </summary>
        private Transform _itemEffectTran;
        /// <summary>
        /// 道具的目标点
        /// </summary>
        private Vector3 _pos;
        /// <summary>
        /// 方便反射搜索
        /// </summary>
        public const string NAME = "HsXiShi0302Block";

        /// <summary>
        /// 场景里的相机
        /// </summary>
        private Camera _sceneCamera;
        /// <summary>
        /// 镜头移动的终点
        /// </summary>
        private Transform _cameraEndPoint;
        /// <summary>
        /// 多宝走的路线
        /// </summary>
        private DOTweenPath _wayPointsPath;

        /// <summary>
        /// 小爱心特效
        /// </summary>
        private GameObject _targetEffect;
        
        /// <summary>
        /// 小爱心消失特效
        /// </summary>
        private GameObject _targetDisapearEffect;

        #region 生命周期

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, so InitGameData can take entry 0 as the one
            // effect reused every round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // Each await uses SuppressCancellationThrow, so a cancelled step returns instead of
            // throwing and the following loads are still awaited.
            await base.Load().SuppressCancellationThrow();
            // Both loads use _characterAnim, which InitData has already looked up.
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
            await LoadDuobaoDarkMaterial(_characterAnim.transform).SuppressCancellationThrow();
        }

        #endregion

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here and shown again at the selected widget's position when
            // ItemEffectFly starts.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        //回答正确流程处理
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base OnAnswerRight is deferred to the end of ItemEffectFly, so the round does
            // not advance until the walk finishes.
            item.SpecialHide();
            //道具飞动
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// 道具飞向下一个方向点
        /// </summary>
        /// <param name="item">选择道具</param>
        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The current round indexes the waypoint. For example, round 0 targets wps[0]. That
            // world point is converted through OnSetPos with the scene camera for the flying
            // effect.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            // The markers use the raw waypoint in world space, not the converted _pos. The
            // disappear effect is placed but kept off until the walk ends.
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            // The character turns toward the waypoint in 0.2 s, then the parent 路径 object moves
            // there over 1.8 s.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            // The 1.4 s wait plus the 0.4 s wait after it add up to the 1.8 s move, so the counter
            // increases just as the move ends.
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Equality is used, so the final sequence runs only on the step where the counter
            // reaches RoundCount exactly.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // AxisConstraint.Y limits the turn to the vertical axis, so the character faces
                // the camera without tilting.
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // Both camera tweens wait 0.5 s and last 1 s. The base right-answer handling runs
                // in OnComplete, about 1.5 s after the final step.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On earlier steps the character returns to Idle and the next round starts at
                // once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
        
        /// <summary>
        /// 查找游戏中的物体
        /// </summary>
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
