/*
 * Hosts the burger-stacking interaction. It locates the PileUpBurger object, then on Start
 * attaches a control widget to it, routes that widget's completion to the base finish callback,
 * and starts it. A character effect may be supplied before or after Start; either order ends with
 * the control widget holding it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public class Interaction_0x4e09Widget : InteractionBaseWidget
    {
        PutHamburgTopControlWidget _putHamburgTopControlWidget;
        GameObject _cEffect;
        public const string AB = "z_0x4e09.seg/prefab/interaction_0x4e09.prefab";
        public GameObject PileUpBurger { get; private set; }
        protected Interaction_0x4e09Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PileUpBurger = BaseView.FindObject("PileUpBurger", transform);
        }

        public void Start()
        {
            // PileUpBurger comes from InitFinder, so this runs only after that lookup.
            _putHamburgTopControlWidget = AddWidget<PutHamburgTopControlWidget>(PileUpBurger.transform);
            _putHamburgTopControlWidget.Init(Finish);
            _putHamburgTopControlWidget.StartInteraction();
            // This covers InitCharacterEffect having been called before Start.
            if (null != _cEffect)
            {
                _putHamburgTopControlWidget.characterEffect = _cEffect;
            }
        }

        public void InitCharacterEffect(GameObject c)
        {
            _cEffect = c;
            if (_putHamburgTopControlWidget != null)
            {
                _putHamburgTopControlWidget.characterEffect = c;
            }

            // The effect's local placement and 1.8 scale are applied whether or not the control
            // widget exists yet.
            _cEffect.transform.localPosition = new Vector3(0.03f, 1.15f, -1.296f);
            _cEffect.transform.localScale = Vector3.one * 1.8f;
        }

        public void DownScreen()
        {
            // This call requires Start to have created the control widget.
            _putHamburgTopControlWidget.OnDownScreen();
        }

        void Finish()
        {
            _finishCallBack?.Invoke();
        }
    }
} 
