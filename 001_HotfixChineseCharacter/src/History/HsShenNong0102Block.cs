/*
 * Runs a story mini-game in which each correct answer sends a herb effect toward the next path
 * waypoint and then walks the path root there. InitData and FindGameObject look up the scene
 * parts, and InitGameData places the path root at waypoint RoundCount-1. Each OnAnswerRight starts
 * the ItemEffectFly coroutine, which uses _currentRoundCount, shared with the base class, to pick
 * the waypoint. On the final round the coroutine turns the character and swings the camera rig to
 * the end point before handing the answer to the base class.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Animator = UnityEngine.Animator;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 小游戏
    /// </summary>
    public class HsShenNong0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0102Block";
        
        /// <summary>
        /// 角色动态
        /// </summary>
        private Animator _characterAnim;
        
        /// <summary>
        /// 场景摄像机
        /// </summary>
        private Camera _sceneCamera;
        
        /// <summary>
        /// 最终位置摄像机点
        /// </summary>
        private Transform _cameraEndPoint;
        
        /// <summary>
        /// 路径点
        /// </summary>
        private DOTweenPath _wayPointsPath;
        
        /// <summary>
        /// 移动目标点特效
        /// </summary>
        private GameObject _targetEffect;

        /// <summary>
        /// 移动目标点特效消失
        /// </summary>
        private GameObject _targetDisapearEffect;
        
        /// <summary>
        /// 草药特效
        /// </summary>
        private Transform _itemEffectTran;
        
        /// <summary>
        ///  获取移动目标点
        /// </summary>
        private Vector3 _pos;
        protected override void InitData()
        {
            base.InitData();
            // One herb effect is requested here so that InitGameData can read _itemEffectTrans[0].
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }
        protected override async UniTask Load()
        {
            // Both loads suppress cancellation, so a cancelled token ends each await quietly
            // rather than throwing out of Load.
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Waypoints are read from index RoundCount upward during play. With RoundCount 3 the
            // root starts at wps[2] and later moves to wps[3], wps[4] and wps[5], so wps needs at
            // least twice RoundCount entries.
            _wayPointsPath.transform.position = _wayPointsPath.wps[RoundCount - 1]; //对路径点位置进行更新
        }

        /// <summary>
        /// 播放正确音效
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The herb effect stays hidden until ItemEffectFly places it at the answered item and
            // activates it.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        
        /// <summary>
        /// 回答正确
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The base answer handling is not called here; the coroutine calls it once the walk,
            // or on the last round the camera move, has finished.
            AddCoroutine(ItemEffectFly(item));
        }
        
        /// <summary>
        /// 草药飞行
        /// </summary>
        /// <param name="item"></param>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The same waypoint index drives the herb target, both markers, the look-at and the
            // walk; OnSetPos maps it through the scene camera to the herb effect's target.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount+RoundCount],_sceneCamera);//获取移动目标点
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos,1).SetLink(_itemEffectTran.gameObject);//根据路径点移动草药
            // This waits out the 1 second herb move before the target marker appears.
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount+RoundCount];//根据路径点位置移动特效点
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount+RoundCount];
            // The disappear marker is placed at the target but kept hidden until the walk ends,
            // when it replaces the target marker.
            _targetDisapearEffect.SetActive(false);
            
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount + RoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount+RoundCount],1.5f).SetLink(_wayPointsPath.gameObject);
            // The 1.1 s wait plus the 0.4 s wait below cover the 1.5 s walk tween, so the round
            // counter advances only once the move has finished.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // The counter is incremented before this comparison, so with RoundCount 3 the third
            // correct answer takes this branch.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The character turns toward a point 10 units along negative z from its own
                // position.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10), 0.3f).SetLink(_characterAnim.gameObject);
                // Both camera rig tweens start after 0.5 s and last 1 s; the base class receives
                // the answer only when the move completes.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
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
