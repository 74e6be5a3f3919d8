/*
 * Runs a round in which each right answer sends the one shared item effect from the answer widget
 * to a candle's protective cover, which then appears and scales up. FindGameObject collects one
 * cover per child of the "蜡烛" object, InitGameData caches the single effect transform, and
 * OnAnswerRight picks the cover from the round counter, so round n lights cover n-1.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0403Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        public const string NAME = "HsHuaTuo0403Block";

        private Camera _targetCamera;
        private Transform[] _candleCover;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect instance is requested, and InitGameData caches it as
            // _itemEffectTran.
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
            // The flying effect is hidden when the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The counter is raised first, so the cover index is _currentRoundCount - 1, and
            // RoundCount must not exceed the number of covers.
            _currentRoundCount++;
            // The flight target is 0.5 world units above the cover, converted to the effect's
            // space with OnSetPos through the scene camera.
            _moveEnd = OnSetPos(_candleCover[_currentRoundCount - 1].position + new Vector3(0,0.5f,0), _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f)
                .SetLink(_itemEffectTran.gameObject)
                .OnComplete(() =>
                {
                    // The cover index is read from _currentRoundCount when the tween finishes, not
                    // when the answer arrived.
                    _candleCover[_currentRoundCount - 1].gameObject.SetActive(true);
                    _candleCover[_currentRoundCount - 1].DOScale(1, 0.3f).SetLink(_candleCover[_currentRoundCount - 1].gameObject);
                    Audio.Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0403001.ogg", Token);
                    AddTimeOut(() =>
                    {
                        // The one-second wait lets the cover's 0.3 s scale-up and its sound play
                        // before the base moves on.
                        base.OnAnswerRight(item);
                    }, 1f);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            Transform candle = FindObjectInGame<Transform>("蜡烛");
            _candleCover = new Transform[candle.childCount];
            for (int i = 0; i < candle.childCount; i++)
            {
                // Transform.Find returns null when a child lacks that object, and that null is
                // stored in the array.
                _candleCover[i] = candle.GetChild(i).Find("保护罩的特效");
            }
        }
    }
}
