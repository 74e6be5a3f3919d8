/*
 * Runs the basket the dog carries. Init adds a trigger on the basket, opens a progress bar
 * anchored to it, and starts loading a character effect. When something enters the trigger, its
 * name decides the outcome. A star shows the character effect above the basket, plays the
 * pronunciation and a sound, pulses the basket and lights one of five star slots. It also advances
 * the progress bar and hands the star's position to the callback from Init. A bomb plays a sound
 * and calls del_GetBomb, and every entering object is destroyed.
 */
using System;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public class BasketCtrl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Five slot objects, taken in InitFinder from the first five children of the basket node
        /// in order; one is switched on per caught star.
        /// </summary>
        private GameObject[] _starsInBasket;
        /// <summary>
        /// Duration in seconds of each half of the catch pulse: up to scale 1.1, then back to 1, so
        /// 0.32 s in total.
        /// </summary>
        private float _scaleTime = 0.16f;
        
        /// <summary>
        /// Called directly when a bomb arrives, so a handler must be attached before any bomb can
        /// reach the trigger; DogCtrl attaches one in its Init.
        /// </summary>
        public Del_GetBomb del_GetBomb;
        public Del_GetStar del_GetStar;
        public GameObject CharacterEffect { get; private set; }
        
        private System.Action<Vector3> _getStar;
        /// <summary>
        /// Slots shown so far; it stops at 5 so it stays a valid index into _starsInBasket.
        /// </summary>
        private int _starsInBasketCount;
        
        /// <summary>
        /// getStar receives the world position of each caught star. count and the fixed offset are
        /// passed to the progress-bar init notification along with this transform.
        /// </summary>
        public void Init(string character, int count, System.Action<Vector3> getStar)
        {
            _getStar = getStar;
            AddWidget<BoxTriggerWidget>(transform).Init(OnTriggerEnter);
            AppCore.UI.Show(UIs.WndNormalBarWithoutIcon);
            AppCore.Facade.SendNotification("interactionstepcmds_init_normal_progress_without_icon", transform, count, 0.6f, new Vector3(0, 1.3f, 0));
            LoadCharacterEffect(character);
        }
        
        /// <summary>
        /// Being async void, Init returns before the prefab arrives. CharacterEffect is switched on
        /// while the instance is built, then hidden, and the whole subtree is moved to layer 13. If
        /// the load gives null, the up-UI camera notification and the layer change are skipped.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var effect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (effect != null)
            {
                var go = GameObject.Instantiate(effect.Result, CharacterEffect.transform);
                var charEffect = AddWidget<CharacterEffectWidget>(go.transform);
                charEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
                charEffect.SetFaceColor(ColorType.深紫色);
                charEffect.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
                AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
                ChineseCharacterUtility.ChangeLayerAll(CharacterEffect.transform, 13);
            }
        }

        /// <summary>
        /// Closes the progress-bar window opened in Init.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
        }

        
        /// <summary>
        /// Matching is by name only: a name containing both words counts as a star, and any other
        /// object is still destroyed below.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name.Contains("star"))
            {
                CharacterEffect.SetActive(false);
                // Parenting to the basket first places the effect 0.5 above it. Reparenting to the
                // great-grandparent keeps that world position, so the effect no longer follows the
                // basket. This needs the basket to sit at least three levels deep.
                CharacterEffect.transform.SetParent(transform);
                CharacterEffect.transform.localPosition = new Vector3(0,0.5f,0);
                CharacterEffect.transform.SetParent(transform.parent.parent.parent);
                CharacterEffect.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                Audio.Sound.Play("z_0x661f.seg/audio/sound/sfxcgxzxing06001.ogg");
                transform.DOScale(1.1f, _scaleTime).SetLink(gameObject).OnComplete(() => { transform.DOScale(1f, _scaleTime).SetLink(gameObject); });
                // Past five stars, progress and the callback still run but no new slot appears.
                if (_starsInBasketCount < 5)
                {
                    _starsInBasket[_starsInBasketCount].SetActive(true);
                    _starsInBasketCount++;
                }
                AppCore.Facade.SendNotification("interactionstepcmds_upgrade_normal_progress_without_icon");
                _getStar?.Invoke(other.transform.position);
            }
            else if (other.gameObject.name.Contains("bomb"))
            {
                Audio.Sound.Play("z_0x661f.seg/audio/sound/sfxcgxzxing06002.ogg");
                del_GetBomb();
            }
            GameObject.Destroy(other.gameObject);
        }
        
        protected BasketCtrl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The five slots are taken by child index under this path, so the child order in the
            // prefab matters.
            var basketRoot = BaseView.FindObject("篮子_1/篮子_2", transform).transform;
            _starsInBasket = new GameObject[5];
            for (var i = 0; i < _starsInBasket.Length; i++)
            {
                _starsInBasket[i] = basketRoot.GetChild(i).gameObject;
            }
            CharacterEffect = BaseView.FindObject("字特效", transform);
        }
        
    }
}
