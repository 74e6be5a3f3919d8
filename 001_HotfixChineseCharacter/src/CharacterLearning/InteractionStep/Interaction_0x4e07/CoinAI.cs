/*
 * Controls a coin widget whose root starts at zero scale, with child 0 as the coin graphic and
 * child 1 as a hidden text effect object. ShowDisappear shrinks the coin graphic, disables the
 * collider and reports to wanGameManager with false. It replays the text effect and pronunciation
 * only on every third count. LoadCharacterEffect fills the text effect object.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class CoinAI : BaseWidgetWithSObject
    {
        private GameObject _chineseEF;
        private GameObject _disappearEF;
        private Transform _coinsTF;

        private Collider _collider;
        public WanGameManager wanGameManager;

        protected CoinAI(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        protected override void Initialize()
        {
            base.Initialize();
            _chineseEF = transform.GetChild(1).gameObject;
            _chineseEF.SetActive(false);
            _collider = transform.GetComponent<Collider>();

            _coinsTF = transform.GetChild(0);
            transform.localScale = Vector3.zero;
        }

        public void ShowDisappear(int num)
        {
            // A num of 3, 6 or 0 takes this branch, and so do negative multiples such as -3; 1, 2,
            // 4 and 5 do not.
            if (num % 3 == 0)
            {
                _chineseEF.SetActive(false);
                _chineseEF.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            _collider.enabled = false;
            // Only the coin child shrinks, over 0.2 s; the root transform keeps its scale.
            _coinsTF.DOScale(0, 0.2f).SetLink(gameObject);
            // Every call reports, because no flag limits this to one call the way isOpen does in
            // BoxAI.
            wanGameManager.IsGameOver(transform.name, false);
        }

        public void LoadCharacterEffect(string character)
        {
            _chineseEF.SetActive(true);
            var t = Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, _chineseEF.transform);
            var widget = this.AddWidget<CharacterEffectWidget>(t.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.叠字);
            widget.SetFaceColor(ColorType.淡紫色);
            widget.SetOutLineColor(Color.white);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
