/*
 * Sends a fireball from the answered item to the scene cannon for the current round. The fireball
 * is the single item effect requested in InitData, which InitGameData reads back from
 * _itemEffectTrans[0]. The same launch effect is then moved under that cannon and played.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0304Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            //设置道具特效
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }
        public const string NAME = "HsYueFei0304Block";
        private Camera _targetCamera;
        private Transform[] _cars;
        private Transform _itemEffectTran;
        private GameObject _effect;

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The fireball aims 0.5 units above the current cannon, mapped through OnSetPos with
            // the scene camera.
            var endPos = OnSetPos(_cars[_currentRoundCount].position + Vector3.up * 0.5f, _targetCamera);
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(endPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0304001.ogg", Token);
                // One shared effect object is re-parented to the current cannon's first child each
                // round, and its local transform is reset so it sits exactly there.
                _effect.transform.SetParent(_cars[_currentRoundCount].GetChild(0));
                _effect.transform.localPosition = Vector3.zero;
                _effect.transform.localEulerAngles = Vector3.zero;
                _effect.transform.localScale = Vector3.one;
                App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                // The counter rises inside this callback, before the 1 s timeout.
                // base.OnAnswerRight therefore already sees the next round's count.
                _currentRoundCount++;

                AddTimeOut(() =>
                {
                    _itemEffectTran.gameObject.SetActive(false);
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            var parent = FindObjectInGame<Transform>("大炮");
            _cars = new Transform[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                _cars[i] = parent.GetChild(i);
            }
            // The launch effect is found once and reused for every round.
            _effect = FindObjectInGame("大炮发射特效");
        }
    }
}
