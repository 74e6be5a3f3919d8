/*
 * Lights one stone per right answer. A shared item effect flies from the chosen item to a point
 * near that round's lit-stone object, which is then activated. After the last round an end effect
 * object is shown before the base handler takes over. The six lit-stone objects are looked up in a
 * fixed order, so round n uses entry n and RoundCount can be at most six.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Options;
    using static Hotfix.Audio;
    public class HsHuangDi0403Block : HsGameBaseBlock
    {
        #region 变量声明
        public const string NAME = "HsHuangDi0403Block";
        private Transform _itemEffect;
        #endregion

        #region 方法
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var trans = OnSetPos(_showEffectList[_currentRoundCount].position, _sceneCamera);
            // The target is shifted by (-30, 30, 0) from the mapped stone position, so (100, 200,
            // 0) becomes (70, 230, 0).
            trans = trans + new Vector3(-30, 30, 0);
            PlayItemEffectFlySound();
            // Turning the effect off and on again restarts it every round before it is moved to
            // the item.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.position = item.transform.position;
            _itemEffect.DOMove(trans, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
             {
                Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0403001.ogg", Token);
                _showEffectList[_currentRoundCount].gameObject.SetActive(true);
                 // The counter advances inside the tween callback, so FinishItem sees a count that
                 // includes this answer.
                 _currentRoundCount++;
                 AddCoroutine(FinishItem(item));
             });
        }

        private IEnumerator FinishItem(HsGameItemBaseWidget item)
        {
            // After the increment, a count equal to RoundCount marks the final answer. That path
            // waits 0.6 s, plays a sound, shows the end effect and waits 1 s before the base
            // handler. Other answers wait only 0.5 s.
            if (_currentRoundCount == RoundCount)//最后一次激活时
            {
                yield return Coro.Wait(0.6f);
                Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0403002.ogg", Token);
                _endEffect.SetActive(true);
                yield return Coro.Wait(1f);
                base.OnAnswerRight(item);
            }
            else
            {
                yield return Coro.Wait(0.5f);
                base.OnAnswerRight(item);
            }
        }
        #endregion

        #region Find
        private Camera _sceneCamera;
        private Transform[] _showEffectList;
        private GameObject _endEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // The order is fixed: entry n is the stone lit on round n, and a seventh round would
            // index past the array.
            _showEffectList = new Transform[6];
            _showEffectList[0] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_8/石头点亮");
            _showEffectList[1] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_1/石头点亮");
            _showEffectList[2] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_3/石头点亮");
            _showEffectList[3] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_5/石头点亮");
            _showEffectList[4] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_12/石头点亮");
            _showEffectList[5] = FindObjectInGame<Transform>("石头阵/石头 (1)/新汉字-女娲互动4道具-石头_11/石头点亮");
            _endEffect = FindObjectInGame("八卦阵");
        }
        #endregion
    }
}
