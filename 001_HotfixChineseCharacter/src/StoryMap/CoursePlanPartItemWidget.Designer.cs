using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class CoursePlanPartItemWidget
    {
        protected CoursePlanPartItemWidget(Transform transform) : base(transform){
        }
        protected override void InitFinder()
        {
	itemButton = BaseView.FindObject("Button", transform).GetComponent<Button>();
	    _itemImage = itemButton.GetComponent<Image>();
tipButton = BaseView.FindObject("Tip", transform).GetComponent<Button>();
	    _itemText = itemButton.GetComponentInChildren<TMP_Text>();
	    _studyingSign = BaseView.FindObject("正在学", transform);
}
    }
}
