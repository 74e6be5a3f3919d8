/*
 * Quiz block where each correct answer flies one fireball effect from the answered item to an end
 * point derived from the fire's position, then grows the fire. InitData asks for one item effect,
 * FindGameObject resolves the fire and camera, and InitGameData needs both already set to compute
 * the end point. The round counter advances in the tween callback, so base.OnAnswerRight runs only
 * after the flight finishes.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0403Block : HsGameBaseBlock
    {
        private Transform _itemEffect;

        public const string NAME = "HsBiSheng0403Block";
        private Camera _sceneCamera;
        private Transform _fire;
        private Vector3 _endPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _endPos = OnSetPos(_fire.position, _sceneCamera);
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _itemEffect.position = item.transform.position;
            // Switching off then on restarts the effect even if it is still active from an earlier
            // answer.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffect.DOMove(_endPos, 1.0f).SetLink(_itemEffect.gameObject)
                .OnComplete(() =>
                {
                    // The first right answer lights the fire; each later one adds 0.17 to its
                    // scale on every axis over 0.2 seconds.
                    _currentRoundCount++;
                    if (_currentRoundCount == 1)
                    {
                        _fire.gameObject.SetActive(true);
                        Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                    }
                    else
                    {
                        _fire.DOScale(0.17f,0.2f).SetRelative().SetLink(_fire.gameObject);
                    }
                    base.OnAnswerRight(item);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _fire = FindObjectInGame<Transform>("GameObject/物件/新汉字-毕昇互动-垒窑/火的位置");
        }
    }
}
