/*
 * Drives the princess, who starts as a flat 2D card and turns into an animated 3D model.
 * FindOutside picks the card and the character effect from the outer scene, and must run before
 * ChangeModel. ChangeModel swaps the card for the model, plays the change effect and sound, and
 * asks for the character's pronunciation.
 */
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class PrincessController_036 : BaseWidgetWithSObject
    {
        public EffectHolder ChangeModelEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Animator Anim { get; private set; }

        public GameObject Model_threeD { get; private set; }
        public GameObject Model_twoD { get; private set; }

        protected PrincessController_036(Transform transform) : base(transform) {
        }
        protected override void InitFinder() {
            base.InitFinder();
            ChangeModelEffect = BaseView.FindObject("人形牌变身特效", this.transform).GetComponent<EffectHolder>();

            Anim = BaseView.FindObject("汉字新字教学@新公主", this.transform).GetComponent<Animator>();
            Model_threeD = BaseView.FindObject("汉字新字教学@新公主", this.transform);
        }
        /// <summary>
        /// index selects the card by name suffix: index 3 picks the object ending "公主牌03".
        /// </summary>
        public void FindOutside(Transform outParent,int index) {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
            Model_twoD = BaseView.FindObject("PageItems/新汉字-新字教学-第27课场景-汉字她-公主牌0" + index.ToString(), outParent);

            
        }
        void PlayAnimState(string stateName) {
            Anim.SetTrigger(stateName);
        }
        public void Happy() {
            PlayAnimState("Happy");
        }
        public void ChangeModel() {
            ChangeModelEffect.Show();
            Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13606.ogg");
            // Moves the change effect into layer 12, the same layer the monster hit effect uses.
            ChineseCharacterUtility.ChangeLayer(ChangeModelEffect.transform, 12);
            
            Model_twoD.SetActive(false);
            Model_threeD.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning the character effect off before moving it lets it restart 1 unit above the
            // princess.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = transform.position + new Vector3(0, 1, 0);
            CharacterEffect.SetActive(true);
        }
    }
}
