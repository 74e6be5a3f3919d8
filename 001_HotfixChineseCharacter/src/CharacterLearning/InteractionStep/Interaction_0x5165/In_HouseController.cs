/*
 * Wraps the house: its shake effect, its Animator and the character effect passed in through
 * SetCharacter, which must be called before ShowCharacter.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    public class In_HouseController : BaseWidgetWithSObject
    {
        public GameObject HouseShowEffect { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public Animator  Anim { get; private set; }

        protected In_HouseController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HouseShowEffect = BaseView.FindObject("汉字新字教学@屋子_NOani_0/屋子抖动反馈", transform);
            Anim = BaseView.FindObject("汉字新字教学@屋子_NOani_0", transform).GetComponent<Animator>();
        }

        public void SetCharacter(GameObject characterEffect)
        {
            CharacterEffect = characterEffect;
        }

        public void ShowCharacter()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning the effect off first makes it re-activate even when it is already active.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
        }

        public void PlayDuckIn()
        {
            // Whether the Animator is enabled doubles as a busy flag. A shake starts only when it
            // is off, and a 0.7 s timer turns it off again, so entries inside that window get no
            // second shake or sound.
            if (!Anim.enabled)
            {
                Anim.enabled = true;
                HouseShowEffect.SetActive(false);
                HouseShowEffect.SetActive(true);
                Anim.Play("屋子_入_抖动", 0, 0);
                Audio.Sound.Play("z_0x5165.seg/audio/sound/sfxcgxzru10502.ogg");
                ChineseCharacterUtility.Invoke(RefSObject, 0.7f, () =>
                {
                    Anim.enabled = false;
                });
            }
        }
    }
}
