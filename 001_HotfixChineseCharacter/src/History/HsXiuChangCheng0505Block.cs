/*
 * Runs a wall-repair round: each right answer flies a hammer effect from the item to the damaged
 * wall part for the current round. After the hit sound, it reveals that part and advances the
 * round. The parts and their target markers are collected once, in hierarchy order, so round N
 * always repairs the Nth child.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;


namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0505Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsXiuChangCheng0505Block);
        private readonly Vector3 _offset = new Vector3(0, 0.2f, 0);
        /// <summary>
        /// _parts and _partsPos are filled in parallel, so index i refers to the same child in
        /// both; the index is _currentRoundCount, so there must be at least RoundCount children.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _partsPos = new List<Transform>();
        private Camera _sceneCamera;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            Transform partParent = FindObjectInGame<Transform>("新汉字-修长城-城墙_破损");
            foreach (Transform part in partParent)
            {
                _parts.Add(part);
                // Each part's first child is used as the effect's landing marker, so every part
                // needs at least one child.
                _partsPos.Add(part.GetChild(0));
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/锤子特效/锤子特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            // Toggling the object off and on restarts the effect before it is moved to the item.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].transform.position = item.transform.position;
            // The target is the current part's marker raised 0.2 units by _offset and mapped
            // through OnSetPos with the scene camera.
            _itemEffectTrans[0].DOMove(OnSetPos(_partsPos[_currentRoundCount].position + _offset, _sceneCamera), 1).OnComplete(() =>
            {
                Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0505001.ogg", Token);
                // Both timeouts wait 1.2 s, and this one reads _currentRoundCount when it fires,
                // so it has to run before the increment in the next timeout or it would reveal the
                // following part.
                AddTimeOut(() => { _parts[_currentRoundCount].gameObject.SetActive(true); }, 1.2f);
                AddTimeOut(() => { _currentRoundCount++; base.OnAnswerRight(item); }, 1.2f);
            }).SetLink(_itemEffectTrans[0].gameObject);
        }
    }
}
