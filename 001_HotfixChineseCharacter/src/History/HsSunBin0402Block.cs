/*
 * Runs a walking game along a path: each correct answer flies the item effect to the character,
 * then walks the path object to the waypoint for that round, carrying along the character and
 * camera that sit under it. On the final round the character cheers and the camera moves to the
 * end point. Load runs the base load before loading the character's animator. OnAnswerRight hides
 * the item and hands the rest of the sequence to the ItemEffectFly coroutine.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using System;
using System.Collections;

using App.Main;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunBin0402Block";

        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.Transform _cameraEndPoint;
        /// <summary>
        /// Its waypoints are indexed by round number, so there must be at least RoundCount of them.
        /// </summary>
        private DG.Tweening.DOTweenPath _wayPointsPath;   //欢呼剧情轨迹

        private UnityEngine.Transform _itemEffectTran;
        private UnityEngine.Animator _characterAnim;    //动画组件
        private UnityEngine.Vector3 _pos;

        #region 初始化数据
        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;     //特效一一对应物品特效

            // Found in InitData so it is already set when Load passes it to
            // LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<UnityEngine.Animator>("路径/多宝");
        }
        #endregion
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<UnityEngine.Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DG.Tweening.DOTweenPath>("路径");
        }
        #region 加载数据
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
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

            //播放正确音效
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            //冠冕飞到多宝
            _pos = OnSetPos(_characterAnim.transform.position + new UnityEngine.Vector3(0, 0.5f, 0), _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // The wait matches the one second fly tween, so walking starts when the effect
            // arrives.
            yield return Coro.Wait(1f);
            //多宝往前走
            _characterAnim.SetTrigger("Walk");

            PlayDuoBaoWalkSound(true);

            // The index is read before the increment, so round 0 uses the first waypoint.
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The character and camera are children of the path object, so moving its root carries
            // both to the waypoint.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.8f);
            _currentRoundCount++;

            PlayDuoBaoWalkSound(false);

            // With RoundCount 3, the count reaches 3 after the third walk, which triggers the
            // cheer.
            if (_currentRoundCount == RoundCount)
            {
                //最后一轮，欢呼，镜头拉远
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The Y constraint keeps the turn horizontal while the character faces the end
                // point.
                _characterAnim.transform.DOLookAt(_cameraEndPoint.position, 0.3f, AxisConstraint.Y);

                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // Both camera tweens wait 0.5 seconds and last 1 second, so the base handler runs
                // about 1.5 seconds after the cheer starts.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                //多宝idle
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
