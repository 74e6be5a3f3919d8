/*
 * Runs a block in which each correct answer plays two sound clips and asks the scene widget to
 * change scene. Only when that change completes does the round count go up and the base answer
 * handling run, 0.5 s later on the final round. The rain effect is moved under the UI root when
 * the game data is set up and is hidden on the final round.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0505Block";
        
        private ManGu_FourPoleWidget _sceneWidget;
        private GameObject _rainEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _uiProfile = Misc.UIs.FrmNvWa0505;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _rainEffect = FindObjectInGame<Transform>("刮风下雨氛围特效").gameObject;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ManGu_FourPoleWidget>(_sceneObj.transform);
            // After this reparent the rain no longer follows the scene object, so the final round
            // has to hide it separately.
            _rainEffect.transform.SetParent(AppCore.UI.UIRoot.transform);
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0505001.ogg", Token);
            Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0505002.ogg", Token);
            _sceneWidget.OnTakeSceneChange(() =>
            {
                _currentRoundCount += 1;
                // Uses >= rather than ==, so any count past RoundCount also takes the final-round
                // path.
                if (_currentRoundCount >= RoundCount)
                {
                    // Unity's object check skips the hide if the effect has already been
                    // destroyed.
                    if (_rainEffect)
                        _rainEffect.SetActive(false);
                    base.AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
