/*
 * Fills the test or review share picture from SettlementProxy. InitInfo writes the shortened
 * nickname, the settlement percentage and the word list, with one background tile per word. It
 * then moves the tile row and the text for the review type and word count. Finally it shifts the
 * rate mark by the length of the percentage. If the base widget's _isGettingPicture flag is set,
 * nothing changes. InitFinder has to resolve the name, rate, mark, characters and bg objects
 * first.
 */
using UnityEngine;
using TMPro;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public class ShareInfoPicMakerForTestWidget : ShareInfoPicMakerBaseWidget
    {
        public const string AB = "shareinformation.seg/prefab/shareinfopicmaker.prefab";
		public void InitInfo(ShareType type)
        {
            // While the base flag is set, the call returns at once and the current contents stay
            // as they are.
            if(_isGettingPicture)
                return;
            
            StorageBabyInfoProxy proxy1 = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            var nickName = proxy1.GetNickName(false, 2);
            if (proxy1.NickNameStatus)
            {
                nickName = "宝宝";
            }
            SettlementProxy proxy2 = AppCore.Facade.GetProxy<SettlementProxy>("SettlementProxy");
            
            // A name over four characters is cut to four followed by "...".
            if (!StringExtention.IsNullOrEmpty(nickName) && nickName.Length > 4)
            {
                nickName = nickName.Substring(0, 4) + "...";
            }

            var rate = proxy2.percentage.ToString();
            BabyName_TextMeshPro.text = nickName;
            Rate_TextMeshPro.text = rate;

            Characters_TextMeshPro.text = "";
            var bg = Bg.transform;
            // Word i enables tile i, so "bg" needs at least as many children as proxy2.words.
            for (int i = 0; i < proxy2.words.Length; i++)
            {
                Characters_TextMeshPro.text += proxy2.words[i];
                bg.GetChild(i).gameObject.SetActive(true);
            }

            // For this review type, up to 5 words use one layout and 6 to 10 use a higher one.
            // More than 10 keeps the current positions.
            if (type == ShareType.自选复习)
            {
                if (proxy2.words.Length <= 5)
                {
                    bg.localPosition = new Vector3(-0.17f, 0.603f, -0.5f);
                    Characters.transform.localPosition = new Vector3(-1.42185f, -2.5621f, -0.6f);
                }else if (proxy2.words.Length <= 10)
                {
                    bg.localPosition = new Vector3(-0.17f, 0.82f, -0.5f);
                    Characters.transform.localPosition = new Vector3(-1.42185f, -2.364f, -0.6f);
                }
            }else if (type == ShareType.阶段复习)
            {
                // For this type, up to 4 words and more than 8 words each move the row. Five to
                // eight words keep the current positions.
                if (proxy2.words.Length <= 4)
                {
                    bg.localPosition = new Vector3(-0.17f, 0.49f, -0.5f);
                    Characters.transform.localPosition = new Vector3(-1.275f, -2.6751f, -0.6f);
                }else if (proxy2.words.Length > 8)
                {
                    bg.localPosition = new Vector3(-0.17f, 1.16f, -0.5f);
                    Characters.transform.localPosition = new Vector3(-1.275f, -2.0051f, -0.6f);
                }
            }

            var local = RateMark.transform.localPosition;
            // Moves the mark left 0.3 per digit short of three, starting from its current
            // position. "85" moves it 0.3 and "100" leaves it in place.
            RateMark.transform.localPosition = new Vector3(local.x - (3 - rate.Length) * 0.3f, local.y, local.z);
        }
        
        public GameObject BabyName
        { get; private set; }
        
        public TextMeshPro BabyName_TextMeshPro
        { get; private set; }
        
        public GameObject Characters
        { get; private set; }
        
        public TextMeshPro Characters_TextMeshPro
        { get; private set; }
        
        public GameObject Rate
        { get; private set; }
        
        public TextMeshPro Rate_TextMeshPro
        { get; private set; }
        
        public GameObject RateMark
        { get; private set; }
        
        public GameObject Bg
        { get; private set; }
        
        protected ShareInfoPicMakerForTestWidget(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            // The base lookup runs before the named children are resolved. The object "rate" backs
            // Rate_TextMeshPro.
            base.InitFinder();
            BabyName = BaseView.FindObject("BabyName", transform);
            BabyName_TextMeshPro = BabyName.GetComponent<TextMeshPro>();
            Characters = BaseView.FindObject("Characters", transform);
            Characters_TextMeshPro = Characters.GetComponent<TextMeshPro>();
            Rate = BaseView.FindObject("rate", transform);
            Rate_TextMeshPro = Rate.GetComponent<TextMeshPro>();
            RateMark = BaseView.FindObject("rateMark", transform);
            Bg = BaseView.FindObject("bg", transform);
        }
    }
}
