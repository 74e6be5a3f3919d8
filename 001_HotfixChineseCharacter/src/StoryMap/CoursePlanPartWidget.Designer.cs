using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class CoursePlanPartWidget
    {
        protected CoursePlanPartWidget(Transform transform) : base(transform){
        }
        protected override void InitFinder()
        {
	rectTran = transform.GetComponent<RectTransform>();
	_wordSum = BaseView.FindObject("汉字", transform).GetComponent<Text>();
	_wordGroupSum = BaseView.FindObject("词组", transform).GetComponent<Text>();
	_stoneSum = BaseView.FindObject("句子", transform).GetComponent<Text>();
	_content = BaseView.FindObject("Content", transform).GetComponent<RectTransform>();
	_maskImage = BaseView.FindObject("遮罩", transform).GetComponent<Image>();
}
    }
}
