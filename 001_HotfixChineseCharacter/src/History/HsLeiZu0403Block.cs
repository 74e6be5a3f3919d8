/*
 * Handles a correct answer on the loom by flying the effect to a loom point and then stepping the
 * loom Animator twice, each step with a sound. The work runs as a coroutine, so its waits hold
 * back the base answer handling for about 4.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using App.Common;
using ILRuntime.Redstone;

using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 织布机果壳横向织出布 </summary>
    public class HsLeiZu0403Block : HsGameBaseBlock
    {
        #region 变量

        public const string NAME = nameof(HsLeiZu0403Block);

        private Camera _sceneCamera;
        private Transform _targetPos;
        private Animator _loomAnim;
        private Transform _itemEffect;

        /// <summary>
        /// Last value written to the Animator's Play parameter. It gains 2 per answer, so answer n
        /// sets 2n-1 and then 2n.
        /// </summary>
        private int _index;

        #endregion

        #region 重写

        /// <summary> 初始化数据 </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        /// <Somamry> 初始化游戏数据 </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // InitData requests only one effect, so slot 0 is the one reused for each answer.
            _itemEffect = _itemEffectTrans[0];
        }

        /// <summary> 播放答对音效 </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flown effect before the right sound plays.
            _itemEffect.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary> 回答正确 </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Runs as a coroutine so the timed steps can wait without blocking.
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect.transform.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            // The effect waits 0.5 s and then moves for 0.5 s, which the 1 s wait below covers.
            _itemEffect.DOMove(OnSetPos(_targetPos.position, _sceneCamera), 0.5f).SetDelay(0.5f).SetLink(_itemEffect.gameObject);
            yield return Coro.Wait(1f);
            _index++;
            Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0403001.ogg", Token, false);
            // Each step gets 1.6 s before the next; for example, the first answer sets Play to 1
            // and then to 2.
            _loomAnim.SetInteger("Play", _index);
            yield return Coro.Wait(1.6f);
            _index++;
            Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0403001.ogg", Token, false);
            _loomAnim.SetInteger("Play", _index);
            yield return Coro.Wait(1.6f);
            // Called only after both loom steps, about 4.2 s after the answer.
            base.OnAnswerRight(item);
        }

        #endregion

        #region UI事件

        #endregion

        #region 私有方法

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _targetPos = this.FindObjectInGame<Transform>("汉字@织布机_互动_织布_1/zhibuji_00/zhibuji_01/zhibuji_02/zhibuji_04/zhibuji_05");
            _loomAnim = this.FindObjectInGame<Animator>("汉字@织布机_互动_织布_1");
        }

        #endregion
    }
}
