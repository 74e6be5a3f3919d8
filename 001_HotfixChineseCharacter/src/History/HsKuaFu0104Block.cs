/*
 * Each correct answer plays a fly sound and sends the two common trail effects from the item, both
 * at once, to the next two children of "碎片". When a trail lands, a sound plays and that child
 * slides 15 right and 3 up over 1.2 s. Only the second trail's callback advances the index again
 * and runs base answer handling, so each answer clears two children. Correct answers also add the
 * item-effect right sound.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 字夸父551024题型
    /// </summary>
    public class HsKuaFu0104Block : HsGameBaseBlock
    {
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        public const string NAME = "HsKuaFu0104Block";
        private int _currentIndex;
        private Camera _sceneCamera;
        /// <summary>
        /// Filled in child order by FindGameObject, so entry i is child i; each answer consumes two
        /// entries.
        /// </summary>
        private List<Transform> _rubbishLists = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            GetThing(item, _itemEffect1, _currentIndex, null);
            // The index is passed by value before this increment, so the first trail keeps the
            // earlier child.
            _currentIndex++;
            GetThing(item, _itemEffect2, _currentIndex, () =>
            {
                _currentIndex++;
                base.OnAnswerRight(item);
            });
        }

        private void GetThing(HsGameItemBaseWidget item, Transform itemEffect, int currentIndex, System.Action callBack)
        {
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(OnSetPos(_rubbishLists[currentIndex].position, _sceneCamera), 1.0f).SetLink(itemEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterkuafu.seg/audio/sound/kfhd0104001.ogg", Token);
                // SetRelative makes the target an offset from the current position, e.g. a child
                // at (2,0,5) ends at (17,3,5).
                _rubbishLists[currentIndex].DOMove(Vector3.right * 15 + Vector3.up * 3, 1.2f).SetRelative().SetLink(_rubbishLists[currentIndex].gameObject).OnComplete(() =>
                {
                    callBack?.Invoke();
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            Transform suipian = FindObjectInGame<Transform>("碎片");
            for (int i = 0; i < suipian.childCount; i++)
            {
                _rubbishLists.Add(suipian.GetChild(i));
            }
        }
    }
}
