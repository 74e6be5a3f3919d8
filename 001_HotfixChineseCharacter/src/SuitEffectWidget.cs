/*
 * Plays named effect holders on this widget's own game object through EffectManager, logging each
 * effect name first.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class SuitEffectWidget : BaseWidget
    {
        public SuitEffectWidget(Transform trans) : base(trans)
        {
        }

        protected SuitEffectWidget(Transform trans, object parent) : base(trans, parent)
        {
        }

        public void Playeffect(string effectName)
        {
            Log.Info("Playeffect" + effectName, Color.cyan);
            EffectManager.PlayHolders(effectName, gameObject);
        }
    }
}
