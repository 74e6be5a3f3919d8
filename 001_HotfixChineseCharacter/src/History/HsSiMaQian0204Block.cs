/*
 * Runs a walk-along round game: each right answer flies an item effect toward the path's next
 * waypoint, marks that point, and moves the path root, whose child nodes hold the camera and
 * character, to it. OnAnswerRight defers base.OnAnswerRight until the ItemEffectFly coroutine
 * ends, and _currentRoundCount picks the waypoint. After the last round the character celebrates
 * and the camera moves to its end point before the round completes.
 */
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;


using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine.UI;
using DecalPainting;
using System.Collections;



namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 司马迁之解读历史——HsSiMaQian0204Block
    /// </summary>
	public class HsSiMaQian0204Block : HsGameBaseBlock
    {
        #region Private Fields

        public const string NAME = nameof(HsSiMaQian0204Block);
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        
        // 明星物品特效
        private Transform _itemEffectTran;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        private Animator _characterAnim;
        private Animator _bookAnim;
        /// <summary>
        /// Flight target for the current round, recomputed from the round's waypoint and the
        /// camera.
        /// </summary>
        private Vector3 _pos;
        #endregion

        #region Protected Methods

        /// <summary>
        /// 重写InitData，初始化自定义动化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();

            // A single shared effect; InitGameData keeps its node as the one effect transform.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum  = 1;
        }

        /// <summary>
        /// 自己玩法
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();

            // 物品特效节点
            _itemEffectTran = _itemEffectTrans[0];
        }

        /// <summary>
        /// 自己播放操作正确特效声音
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // 隐藏物品特效
            _itemEffectTran.gameObject.SetActive(false);

            // 播放物品特效声音
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 答对后播放物品特效飞行与角色行走
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // base.OnAnswerRight is not called here; the coroutine calls it once its animation
            // ends.
            AddCoroutine(ItemEffectFly(item));
        }

        
        IEnumerator  ItemEffectFly(HsGameItemBaseWidget item)
        {
            // 播放物品特效飞行声音
            PlayItemEffectFlySound();
            // The waypoint is indexed by _currentRoundCount, so the path needs at least one
            // waypoint per round.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return 1f.Wait();
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but kept hidden until the arrival swap.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return 0.5f.Wait();
            _characterAnim.SetTrigger("Walk");
            _bookAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject);
            // The move takes 1.5 s, and the 1.1 s and 0.4 s waits below add up to the same 1.5 s,
            // so the count rises as the root arrives; with the 1 s flight and 0.5 s pause, each
            // round takes 3 s before completing.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount],1.5f).SetLink(_wayPointsPath.gameObject);
            yield return 1.1f.Wait();
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return 0.4f.Wait();
            // Incremented only after arrival, so every waypoint lookup above used the
            // pre-increment value.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                // Reparenting to the character's parent detaches the book, so the character's
                // later turn does not rotate it; it then shifts 0.2 units along x.
                _bookAnim.transform.SetParent(_characterAnim.transform.parent);
                _bookAnim.transform.DOMoveX(0.2f,0.2f).SetRelative(true).SetDelay(0.2f).SetLink(_bookAnim.gameObject);
                _characterAnim.SetTrigger("Happy");
                _bookAnim.SetTrigger("Happy");
                // The character turns to face negative z after 1 s, playing the happy sound as it
                // starts; the camera starts at 1.5 s, and the round completes when its move ends.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetDelay(1).OnStart(() =>
                {
                    PlayDuoBaoHappySound();
                }).SetLink(_characterAnim.gameObject);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position,  1).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _bookAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint");

            // Root of the waypoint path; the camera and character are found beneath it by path.
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = this.FindObjectInGame<Animator>("路径/多宝");
            _bookAnim = this.FindObjectInGame<Animator>("路径/多宝/书");
        }
        #endregion
    }
}
