/*
 * Plays the ink-grinding feedback for each correct answer in this round-based character game. A
 * single item effect flies from the answered item to a point beside the inkstone, and timed
 * callbacks then drive the inkstone animator, the water tween and the ink-stick effect. The base
 * answer handling runs only once this roughly 4.6-second sequence has finished, so the next round
 * cannot start mid-animation.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0404Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsSiMaQian0404Block);

        Animator _inkstoneAnim;//砚对象动画
        Transform _inkTran;//砚
        Transform _waterTran;//往砚添加水的对象
        Transform _itemEffectTran;
        /// <summary>
        /// Target of the fly tween; recomputed on each correct answer from the inkstone's position.
        /// </summary>
        Vector3 _moveEnd;
        Transform _cameraEndPoint;
        Camera _targetCamera;
        GameObject _inkEffect;//墨条特效
        /// <summary>
        /// Requesting exactly one item effect is what lets InitGameData take index 0 as the only
        /// fly effect.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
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
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _currentRoundCount++;
            //移动特效
            _moveEnd = OnSetPos(_inkTran.position, _targetCamera);
            _moveEnd.x -= 20;
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject);
            // Timeline from the click: fly for 1s, hide the effect at 1.5s, start grinding at
            // 1.9s, freeze at 4.2s and finish at 4.6s.
            AddTimeOut(()=>
            {
                _itemEffectTran.gameObject.SetActive(false);
                _inkstoneAnim.SetBool("磨墨", true);
            }, 1.5f);
            AddTimeOut(()=>
            {
                Audio.Sound.PlayAsync("hscharactersimaqian.seg/audio/sound/smq0404001.ogg", Token);
                App.Main.EffectManager.PlayHolders(_inkEffect.name, _inkEffect);
                _inkstoneAnim.SetFloat("Speed", 1);
                // SetRelative adds 0.05 to each scale axis over 2.3s, which is why the freeze is
                // scheduled at 1.9 + 2.3.
                _waterTran.DOScale(0.05f, 2.3f).SetRelative().SetEase(Ease.Linear).SetLink(_waterTran.gameObject);//砚台加水动画
            }, 1.9f);
            AddTimeOut(()=>
            {
                _inkstoneAnim.SetFloat("Speed",0);
            }, 1.9f+2.3f);
            AddTimeOut(()=>
            {
                _inkstoneAnim.SetBool("磨墨", false);
                App.Main.EffectManager.HideHolders(_inkEffect.name, _inkEffect);
                // On the last round the camera move starts, but base.OnAnswerRight is called at
                // once rather than after the 1.2s move.
                if (_currentRoundCount == RoundCount)
                {
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    base.OnAnswerRight(item);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            }, 1.9f+2.3f+0.4f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _inkstoneAnim = FindObjectInGame<Animator>("道具/汉字@墨条_互动_磨墨_1");
            _inkTran = FindObjectInGame<Transform>("道具/汉字@墨条_互动_磨墨_1/新汉字-互动关卡-砚");
            _waterTran = FindObjectInGame<Transform>("道具/汉字@墨条_互动_磨墨_1/水");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _inkEffect = FindObjectInGame("道具/汉字@墨条_互动_磨墨_1/Point001/Point002/Point003/让墨条动特效");
        }
    }
}
