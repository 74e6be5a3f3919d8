/*
 * Wraps one seat that holds a fruit and one character of a word. InitFinder sets sit to the child
 * "FA", and both AddFruit and GenerateSit read sit, so it must be found before either runs.
 * GenerateSit swaps in a fresh seat model under sit, AddFruit reparents a fruit onto this widget,
 * and DeleteFruit only forgets it.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TFruitStringSitWidget : BaseWidget
    {
        public Transform sit;// 放置水果的地方
        public Transform fruit;
        private string _wordString;// 当前字符串中你的某一个字符
        public string GetWordValue => _wordString;

        protected TFruitStringSitWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            sit = BaseView.FindObject("FA", transform).transform;
        }

        /// <summary>
        /// 放入水果，并与座位对齐
        /// </summary>
        /// <param name="f">要放入的水果</param>
        public void AddFruit(Transform f)
        {
            fruit = f;
            fruit.transform.SetParent(transform);
            fruit.transform.localPosition = Vector3.zero;
            fruit.transform.localEulerAngles = Vector3.zero;
            // The fruit is parented to this widget, not to sit, but copies sit's local scale, so a
            // sit scaled 0.5 shrinks the fruit to 0.5.
            fruit.transform.localScale = sit.localScale;
        }

        /// <summary>
        /// 重置当前的水果
        /// </summary>
        public void DeleteFruit()
        {
            // Only the reference is cleared; the fruit object itself stays where it is, still a
            // child of this widget unless moved elsewhere.
            fruit = null;
        }

        public bool IsFruitEmpty()
        {
            if (fruit == null)
                return true;
            return false;
        }

        public void SetWord(string str)
        {
            _wordString = str;
        }
        
        public void GenerateSit(GameObject go, Material m,bool isEventTrigger=false)
        {
            // Only the first child is removed, and Unity's Destroy takes effect at frame end, so
            // the old model still exists while the new one is added.
            if (sit.childCount > 0)
                Object.Destroy(sit.GetChild(0).gameObject);
            Transform transform = Object.Instantiate(go).transform;
            transform.SetParent(sit);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            // The prefab needs a MeshRenderer on its first child; only that child gets the
            // material and, when isEventTrigger is true, layer 10.
            transform.GetChild(0).GetComponent<MeshRenderer>().material = m;
            if (isEventTrigger)
                transform.GetChild(0).gameObject.layer = 10;
        }
    }
}
