/*
 * Holds the shovel tool and its dig effect for one answer item. SetItem places, rotates and scales
 * the tool and records its local position, and ShowItem puts it back there, because OnAnswerRight
 * moves the tool 1500 units away each round.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0403ItemWidget:HsGameItemBaseWidget
    {
        private Vector3 _oriToolPos;
        
        public Animator ToolAnima { get; private set; }

        public GameObject Effect { get; private set; }

        protected HsXuXiaKe0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool,GameObject effect)
        {
            tool.localPosition = new Vector3(-118, -208,4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale=Vector3.one*350;
            ToolAnima = tool.GetComponent<Animator>();
            // This position is cached after placement so ShowItem can restore it.
            _oriToolPos = ToolAnima.transform.localPosition;
            Effect = effect;
            // The effect starts hidden, and the block turns it on during the dig.
            Effect.SetActive(false);
            Effect.transform.localScale=Vector3.one*0.4f;
            // The tool is given to the base class's _shakeTran field.
            _shakeTran = tool;
        }

        public override void ShowItem()
        {
            // This relies on SetItem having already run, since that is where ToolAnima is set.
            ToolAnima.transform.localPosition = _oriToolPos;
            ToolAnima.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
