/*
 * Collects each child of the window object as a part, and its second child as the target effects
 * fly to; both lists share one index.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0203Block
    {
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            foreach (Transform child in FindObjectInGame<Transform>("窗户/破摔窗户01"))
            {
                _parts.Add(child);
                _partsPos.Add(child.GetChild(1));
            }
        }
    }
}
