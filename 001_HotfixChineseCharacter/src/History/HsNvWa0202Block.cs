/*
 * Each correct answer sends a single item effect flying toward the next waypoint of a DOTweenPath,
 * then walks the character there before control returns to the base block. FindGameObject and
 * InitData collect the scene objects and the animator, Load prepares the animator, and
 * InitGameData takes the one spawned effect. _currentRoundCount is shared with the base class; it
 * picks the waypoint and decides when the closing camera move plays.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0202Block";
        /// <summary>
        /// Offset added to _currentRoundCount when indexing wps: round 0 targets wps[6], round 1
        /// targets wps[7], so wps needs at least 6 + RoundCount entries.
        /// </summary>
        private readonly int _bedinIndex = 6;
        private Animator _characterAnim;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Vector3 _pos;
        
        #region 加载游戏组件

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override void InitData()
        {
            base.InitData();
            
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");

        }

        protected override async UniTask Load()
        {
            await base.Load();
            
            // Relies on _characterAnim having been found in InitData.
            await LoadDuobaoCommonAnimator(_characterAnim);
            
            await LoadDuobaoDarkMaterial(_characterAnim.transform);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // _itemEffectNum is 1, so index 0 is the only effect this block uses; it is read after
            // base.InitGameData has run.
            _itemEffectTran = _itemEffectTrans[0];

        }
        #endregion

        #region 答题逻辑
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the effect left at the previous flight's target before the sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }
        
        /// <summary>
        /// 道具飞行动画
        /// </summary>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The flight target comes from OnSetPos for this round's waypoint and the scene
            // camera.
            _pos = OnSetPos(_wayPointsPath.wps[_bedinIndex + _currentRoundCount],_sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // Waits out the 1 s move. Every tween here uses SetLink, so DOTween kills it if the
            // linked object is destroyed.
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_bedinIndex + _currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_bedinIndex + _currentRoundCount];
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_bedinIndex + _currentRoundCount], .2f).SetLink(_characterAnim.gameObject);
            // Moves the path object itself toward the waypoint over 1.8 s, and the character and
            // camera were looked up beneath it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_bedinIndex + _currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);

            // 1.4 s into the 1.8 s move the marker switches to its vanishing effect, and the 0.4 s
            // wait below ends with the move.
            yield return Coro.Wait(1.4f);
            // This is checked before the increment below, so it holds for every round index below
            // RoundCount.
            if (_currentRoundCount <= RoundCount - 1)
            {
                _targetEffect.SetActive(false);
                _targetDisapearEffect.SetActive(true);
                PlayDuoBaoWalkEffectSound(false);
            }
            
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Only the last round plays Happy. There base.OnAnswerRight waits until the camera
            // rig, delayed 0.5 s, reaches the end point 1 s later; earlier rounds call it at once.
            if (_currentRoundCount==RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, .3f,AxisConstraint.Y).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(.5f).SetLink(_sceneCamera.transform.parent.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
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

        #endregion
 
    }
}
