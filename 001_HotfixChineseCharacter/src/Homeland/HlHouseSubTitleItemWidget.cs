using UnityEngine;
using TMPro;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSubTitleItemWidget : HlSubTitleItemBaseWidget
    {
        private Transform _bgTf;


        protected override void Init()
        {
            _waitTime = 1.5f;
            _tmpText = transform.Find("Text (TMP)").GetComponent<TextMeshPro>();
            _bgTf = transform.Find("浮想框");
            gameObject.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(transform, 4);
        }

        /// <summary>
        /// Pops the label in from zero scale at the target; kills any pending auto-hide first so a
        /// reused item is not hidden early by its previous tween.
        /// </summary>
        public void SetInfo(string tName, Vector3 targetPosition, bool isExcelName = true, bool isAutoHidePop = true,bool isRotate = false)
        {
            isUsed = true;
            _autoHideTween?.Kill();
            transform.localScale = Vector3.zero;
            transform.position = targetPosition;
            gameObject.SetActive(true);
            toolName = tName;
            toolShowName = isExcelName ? AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGeShowToolName(tName) : tName;
            _tmpText.text = toolShowName;
            // Widens the background by 0.2 x-scale per character past four; a six-character name
            // adds 0.4. The growth starts from the base scale each call, so reuse does not stack it.
            Vector3 t = new Vector3(2.1f,0.85f,0.85f);
            if (toolShowName.Length > 4)
            {
                t.x += (toolShowName.Length - 4) * 0.2f;
            }
            _bgTf.localScale = t;
            var t2 = Vector3.one * 0.5f;
            // Flips the text and the target scale on y together; an unrotated call sets the text
            // back to positive y.
            if (isRotate)
            {
                t2 = _tmpText.transform.localScale;
                if (t2.y > 0)
                {
                    t2.y *= -1;
                }
                _tmpText.transform.localScale = t2;
                t2 = Vector3.one * 0.5f;
                t2.y *= -1;
            }
            else
            {
                var textScale = _tmpText.transform.localScale;
                textScale.y = Mathf.Abs(textScale.y);
                _tmpText.transform.localScale = textScale;
            }
            transform.DOScale(t2, 0.125f).SetLink(gameObject);
            if (isAutoHidePop)
            {
                StartAutoHide();
            }
        }

        protected HlHouseSubTitleItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
