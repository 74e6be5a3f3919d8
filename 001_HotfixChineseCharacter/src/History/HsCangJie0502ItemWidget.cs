/*
 * SetItem makes a scene obstacle both this widget's ZhangAiWu and its shake target, with a shake
 * vector of 0.15 on x and y.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0502ItemWidget : HsGameItemBaseWidget
    {
        public Transform ZhangAiWu { get; private set; }
        
        protected HsCangJie0502ItemWidget(Transform transform) : base(transform)
        { }

        public void SetItem(Transform item)
        {
            ZhangAiWu = item;
            _shakeVec3 = new Vector3(0.15f, 0.15f,0f);
            _shakeTran = item;
        }
    }
}
