/*
 * Rebuilds a broken window piece by piece, two pieces per right answer. Each right answer flies
 * both item effects from the chosen item to two successive part positions. Each effect reveals its
 * part when it arrives. Because `_currentIndex` rises by two per answer, round n fills parts 2n
 * and 2n+1. The base right-answer handling runs only after the second effect lands, along with a
 * sound.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0203Block : HsGameBaseBlock
    {
        private Transform _effect_1; //特效1
        private Transform _effect_2; //特效2
        private List<Transform> _partsPos = new List<Transform>();
        private List<Transform> _parts = new List<Transform>();
        private int _currentIndex = 0; //当前答对的顺序
        public new const string NAME = "HsKongZi0203Block";

        #region 脚本变量

        private Camera _sceneCamera; //摄像机

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Two effects, because each right answer fills two window parts.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _effect_1 = _itemEffectTrans[0];
            _effect_2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        //答对的情况
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            // The first effect takes `_currentIndex` before the increment and the second takes the
            // next index; for example, round 1 uses parts 2 and 3.
            SetMove(item, _effect_1, _currentIndex);
            _currentIndex++;
            SetMove(item, _effect_2, _currentIndex, () =>
            {
                Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0203001.ogg", Token, false);
                base.OnAnswerRight(item);
            });
            _currentIndex++;
        }

        //特效飞向指定位置
        private void SetMove(HsGameItemBaseWidget item, Transform effect, int index, Action action = null)
        {
            // The effect starts at the item, and the `SetActive` toggle restarts it even if it was
            // still showing.
            effect.transform.position = item.transform.position;
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // `index` must be below the part count, since `_parts` and `_partsPos` are read at it;
            // the part shows only when the 1-second flight completes.
            effect.DOMove(OnSetPos(_partsPos[index].position, _sceneCamera), 1).SetLink(effect.gameObject)
                .OnComplete(() =>
                {
                    _parts[index].gameObject.SetActive(true);
                    action?.Invoke();
                });
        }
    }
}
