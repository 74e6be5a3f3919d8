/*
 * Looks up the secondary scene camera and the root whose children are the props that appear on
 * right answers.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0204Block
    {
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera (1)");
            _root = FindObjectInGame<Transform>("需要出现的道具");
        }
    }
}
