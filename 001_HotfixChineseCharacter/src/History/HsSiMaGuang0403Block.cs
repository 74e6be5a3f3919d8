/*
 * Runs an ink-grinding answer game. Each right answer hides the item and flies one shared effect
 * toward the inkstone. Then four timeouts, scheduled from the same moment, drive the inkstone
 * Animator, the sound, the ink effect and the water growth. The base handler runs at 4.6 s. The
 * round count rises as soon as the answer arrives, and on the final round the camera move starts
 * together with the base handler.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;


namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0403Block : HsGameBaseBlock
    {
        #region 游戏模块（每个游戏不同）

        public const string NAME = "HsSiMaGuang0403Block";

        private Camera _targetCamera;
        private Animator _inkstoneAnim;

        /// <summary>
        /// This field is overwritten on every answer and only feeds the effect's flight target.
        /// </summary>
        private Vector3 _moveEnd;

        private Transform _inkTran;
        private Transform _waterTran;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        private GameObject _inkEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One common effect instance is requested and cached in InitGameData.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // This depends on `_itemEffectTrans` holding at least one entry by the time
            // InitGameData runs.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            // Incrementing first means the 4.6 s check sees this answer counted; with RoundCount
            // 2, the second answer reaches 2 and takes the camera branch.
            _currentRoundCount++;
            _moveEnd = OnSetPos(_inkTran.position, _targetCamera);
            // The target is the OnSetPos result for the inkstone, shifted 20 units down on X; for
            // example, (100, 50, 0) becomes (80, 50, 0).
            _moveEnd.x -= 20;
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The flight takes 1 s, and the effect stays visible until the 1.5 s timeout hides it.
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject);
            AddTimeOut(() =>
            {
                _itemEffectTran.gameObject.SetActive(false);
                _inkstoneAnim.SetBool("磨墨", true);
            }, 1.5f);
            AddTimeOut(() =>
            {
                Audio.Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0403001.ogg", Token);
                App.Main.EffectManager.PlayHolders(_inkEffect.name, _inkEffect);
                _inkstoneAnim.SetFloat("Speed", 1);
                // Because the tween is relative, each axis gains 0.05 linearly over 2.3 s, so a
                // scale of 1 ends at 1.05 after each answer. The growth finishes at 4.2 s, when
                // Speed returns to 0.
                _waterTran.DOScale(0.05f, 2.3f).SetRelative(true).SetEase(Ease.Linear).SetLink(_waterTran.gameObject);
            }, 1.9f);
            AddTimeOut(() =>
            {
                // Setting Speed to 0 freezes the grinding animation; the bool is cleared 0.4 s
                // later.
                _inkstoneAnim.SetFloat("Speed", 0);
            }, 4.2f);
            AddTimeOut(() =>
            {
                _inkstoneAnim.SetBool("磨墨", false);
                App.Main.EffectManager.HideHolders(_inkEffect.name, _inkEffect);

                if (_currentRoundCount == RoundCount)
                {
                    // The camera move is not awaited, so the base handler runs at the same moment
                    // in both branches.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    base.OnAnswerRight(item);
                }
                else
                {
                    base.OnAnswerRight(item);
                }

            }, 4.6f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            // All inkstone paths are relative to the game prefab and must resolve before the first
            // answer, because OnAnswerRight uses them without checks.
            _inkstoneAnim = FindObjectInGame<Animator>("道具/汉字@墨条_互动_磨墨_1");
            _inkTran = FindObjectInGame<Transform>("道具/汉字@墨条_互动_磨墨_1/新汉字-互动关卡-砚");
            _waterTran = FindObjectInGame<Transform>("道具/汉字@墨条_互动_磨墨_1/水");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _inkEffect = FindObjectInGame("道具/汉字@墨条_互动_磨墨_1/Point001/Point002/Point003/让墨条动特效");
        }

        #endregion
    }
}
