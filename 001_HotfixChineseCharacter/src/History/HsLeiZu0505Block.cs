/*
 * Each correct answer flies the two water trail effects from the item to the next two children of
 * "桑叶". On arrival each effect plays a sound and activates its child. _currentIndex advances per
 * effect across rounds, so round n uses children 2n and 2n+1. Only the second effect's arrival
 * runs the base answer handler, once per answer.
 */
using System;
using Camera = UnityEngine.Camera;
using Color = UnityEngine.Color;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Transform = UnityEngine.Transform;
using Vector3 = UnityEngine.Vector3;

using static DG.Tweening.Ease;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0505Block";

        Transform _itemEffect1;
        Transform _itemEffect2;

        int _currentIndex = 0;

        Camera _sceneCamera;
        Transform[] _sanThrees;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Read after base.InitGameData so the two loaded trail transforms are available.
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
            // The first effect gets no action. The second, started at the same moment with the
            // same 1 s flight, finishes the answer.
            SetMove(_itemEffect1, _currentIndex, item.transform.position, null);
            _currentIndex++;
            SetMove(_itemEffect2, _currentIndex, item.transform.position, () => base.OnAnswerRight(item));
            _currentIndex++;
        }

        void SetMove(Transform effect, int index, Vector3 pos, Action action)
        {
            effect.position = pos;
            var targetPos = OnSetPos(_sanThrees[index].position, _sceneCamera);
            // Lifts the landing point 50 units on y above the converted leaf position.
            targetPos.y += 50;
            PlayItemWaterEffectFlySound();
            var gameObj = effect.gameObject;
            gameObj.SetActive(false);
            gameObj.SetActive(true);
            effect.DOMove(targetPos, 1).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0505001.ogg", Token);
                _sanThrees[index].gameObject.SetActive(true);
                action?.Invoke();
            }).SetLink(gameObj);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            var sanTrans = FindObjectInGame<UnityEngine.Transform>("桑叶");
            // Keeps children in hierarchy order, so index i maps to the i-th child of "桑叶".
            _sanThrees = new Transform[sanTrans.childCount];
            for (var i = 0; i < sanTrans.childCount; i++)
            {
                _sanThrees[i] = sanTrans.GetChild(i);
            }
        }

    }
}
