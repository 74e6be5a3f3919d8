/*
 * Each correct answer hides the item and sends two water trails from it at once to the next two
 * fires. Each trail flies 1 s to its fire, turns on the matching smoke, then shrinks the fire to
 * zero over 0.5 s and disables it. Only the second trail carries the callback, which advances the
 * index again and runs base answer handling. Fires and smoke sit in twelve slots, filled from the
 * children of "碎片" with slot 11 then taken from the game prefab itself. With no fires, a trail
 * just shows and the callback runs at once.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 字夸父551023题型
    /// </summary>
    public class HsKuaFu0103Block : HsGameBaseBlock
    {
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        public const string NAME = "HsKuaFu0103Block";
        /// <summary>
        /// Advances once right away and once when the second fire is out, so answer one uses fires
        /// 0 and 1 and leaves the index at 2.
        /// </summary>
        private int _currentIndex;
        private Camera _sceneCamera;
        private Transform[] _fireEffect;
        private GameObject[] _smellEffect;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            _itemEffectNum = 2;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PutOutFire(item, _itemEffect1, _currentIndex, null);
            _currentIndex++;
            PutOutFire(item, _itemEffect2, _currentIndex, () =>
            {
                _currentIndex++;
                base.OnAnswerRight(item);
            });
        }

        /// <summary>
        /// currentIndex is captured per call, so the completion closures keep targeting this call's
        /// fire even after _currentIndex moves on.
        /// </summary>
        private void PutOutFire(HsGameItemBaseWidget item, Transform itemEfffect, int currentIndex, Action callBack)
        {
            PlayItemWaterEffectFlySound();
            itemEfffect.position = item.transform.position;
            itemEfffect.gameObject.SetActive(false);
            itemEfffect.gameObject.SetActive(true);
            // Without fires found, the trail is shown in place and the chain completes
            // immediately.
            if (_fireEffect == null || _fireEffect.Length == 0)
            {
                callBack?.Invoke();
                return;
            }
            OnSetPos(_fireEffect[currentIndex].position, _sceneCamera);
            if (currentIndex == 11)
            {
                OnSetPos(_fireEffect[currentIndex].position + new Vector3(0, 2.72f, 0), _sceneCamera);
            }
            itemEfffect.DOMove(OnSetPos(_fireEffect[currentIndex].position, _sceneCamera), 1.0f).SetLink(itemEfffect.gameObject).OnComplete(() =>
            {
                _smellEffect[currentIndex].SetActive(true);
                _fireEffect[currentIndex].DOScale(0, 0.5f).SetLink(_fireEffect[currentIndex].gameObject).OnComplete(() =>
                {
                    _fireEffect[currentIndex].gameObject.SetActive(false);
                    callBack?.Invoke();
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _fireEffect = new Transform[12];
            _smellEffect = new GameObject[12];
            Transform suipian = FindObjectInGame<Transform>("碎片");
            for (int i = 0; i < suipian.childCount; i++)
            {
                _fireEffect[i] = suipian.GetChild(i).Find("着火特效");
                _smellEffect[i] = suipian.GetChild(i).Find("冒烟特效").gameObject;
            }
            // Slot 11 always comes from the game prefab root, replacing any effect a twelfth "碎片"
            // child put there.
            _fireEffect[11] = _view.GamePrefab.transform.Find("着火特效");
            _smellEffect[11] = _view.GamePrefab.transform.Find("冒烟特效").gameObject;
        }
    }
}
