/*
 * A haystack prop in the maze. When a collider named Model enters its trigger, it shows its
 * scatter effect, plays a sound, hides its model and stops listening, so it reacts only once.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class HaystackItemWidget : PropItemBaseWidget
    {
        private GameObject _effect;
        private GameObject _model;

        protected HaystackItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Subscribes to trigger events and looks up the model and effect children by name.
            gameObject.HandleOnTriggerEnterEvent(OnOnTriggerEnter);
            _model = FindObject("汉字@黄草堆_昆虫到家_NOani_0", transform);
            _effect = FindObject("草堆撞散特效", transform);
        }

        protected override void OnDispose()
        {
            // Also unsubscribes if the widget is disposed before any hit.
            gameObject.UnHandleOnTriggerEnterEvent(OnOnTriggerEnter);
        }

        protected override void OnOnTriggerEnter(object obj)
        {
            if (((Collider)obj).name.Equals("Model"))
            {
                EffectManager.ShowHolders(_effect.name, _effect);
                Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue033.ogg", false);
                _model.SetActive(false);
                gameObject.UnHandleOnTriggerEnterEvent(OnOnTriggerEnter);
            }
        }
    }
}
