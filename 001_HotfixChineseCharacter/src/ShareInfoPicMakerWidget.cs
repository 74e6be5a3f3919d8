/*
 * Fills the general share picture from values the caller passes in. If _isGettingPicture is set,
 * InitInfo does nothing. Otherwise it shortens the baby's name and picks a panel by typeIndex.
 * Value 1 fills InfoText1 with the learned character count, the day count and the date. It places
 * the "Zi" and "Day" labels after each number by digit count. Any other value fills InfoText2 with
 * the name plus a suffix, the exercise count and one background tile per character.
 * SetLearnDayCount later rewrites only the day text. InitFinder resolves every panel child by path
 * after the base lookup.
 */
using App.Main;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class ShareInfoPicMakerWidget : ShareInfoPicMakerBaseWidget
    {
        /// <summary>
        /// Holds the same asset path as ShareInfoPicMakerForTestWidget.AB.
        /// </summary>
        public const string AB = "shareinformation.seg/prefab/shareinfopicmaker.prefab";
        
        public void InitInfo(int typeIndex, string babyName, string[] characters, int learnCharacterCount, 
            int learnDayCount, int exerciseCount, string date)
        {
            // While the base flag is set, the call returns at once and the panels keep their
            // current contents.
            if(_isGettingPicture)
                return;
            
            // A name over four characters is cut to four followed by "...".
            if (!StringExtention.IsNullOrEmpty(babyName) && babyName.Length > 4)
            {
                babyName = babyName.Substring(0, 4) + "...";
            }

            if (typeIndex == 1)
            {
                InfoText1.SetActive(true);
                BabyName1_TextMeshPro.text = babyName;
                CharacterCount_TextMeshPro.text = learnCharacterCount.ToString();
                var ziPos = Zi.transform.localPosition;
                // The "Zi" label sits after the count by digit count: +0.5 for under 10, +0.75 for
                // under 100, +1 for under 1000, and +1.15 otherwise. For example, 42 gives
                // CharacterCount x + 0.75. This count is not capped, so five or more digits still
                // get +1.15.
                if (learnCharacterCount < 10)
                {
                    ziPos.x = CharacterCount.transform.localPosition.x + 0.5F;

                }else if (learnCharacterCount < 100)
                {
                    ziPos.x = CharacterCount.transform.localPosition.x + 0.75F;

                }else if (learnCharacterCount < 1000)
                {
                    ziPos.x = CharacterCount.transform.localPosition.x + 1F;
                }
                else
                {
                    ziPos.x = CharacterCount.transform.localPosition.x + 1.15F;
                }

                Zi.transform.localPosition = ziPos;
                
                // The cap keeps the day count at four digits or fewer, which is the widest case
                // the offsets below cover.
                if (learnDayCount > 9999)
                {
                    learnDayCount = 9999;
                }
                var dayPos = Day.transform.localPosition;
                // Uses the same buckets as "Zi", measured from DayCount. Seven days give +0.5 and
                // 365 days give +1.
                if (learnDayCount < 10)
                {
                    dayPos.x = DayCount.transform.localPosition.x +0.5F;

                }else if (learnDayCount < 100)
                {
                    dayPos.x = DayCount.transform.localPosition.x + 0.75F;

                }else if (learnDayCount < 1000)
                {
                    dayPos.x = DayCount.transform.localPosition.x + 1F;
                }
                else
                {
                    dayPos.x = DayCount.transform.localPosition.x + 1.15F;
                }

                Day.transform.localPosition = dayPos;
                // Writes the capped value, so 12000 is shown as "9999".
                DayCount_TextMeshPro.text = learnDayCount.ToString();
                Date_TextMeshPro.text = date;
            }
            else
            {
                InfoText2.SetActive(true);
                BabyName2_TextMeshPro.text = babyName + "小朋友";
                ExerciseCount_TextMeshPro.text = exerciseCount.ToString();
                var ciPos = Ci.transform.localPosition;
                // The "Ci" label sits at x = 2 after a single-digit count and at x = 2.35
                // otherwise.
                if (exerciseCount < 10)
                {
                    ciPos.x = 2F;
                }
                else
                {
                    ciPos.x = 2.35F;
                }

                Ci.transform.localPosition = ciPos;
                Characters_TextMeshPro.text = "";
                // Character i enables tile i under "InfoText2/bg", so that object needs at least
                // as many children as characters has entries.
                for (int i = 0; i < characters.Length; i++)
                {
                    Characters_TextMeshPro.text += characters[i];
                    Bg.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Writes the day text without the 9999 cap and without moving the "Day" label, which stays
        /// where the last InitInfo put it.
        /// </summary>
        public void SetLearnDayCount(int learnDayCount)
        {
            DayCount_TextMeshPro.text = learnDayCount.ToString();
        }

        
        
        /// <summary>
        /// These properties are assigned only in InitFinder and stay null until it runs.
        /// </summary>
        public GameObject Camera
        { get; private set; }
        
        public Camera Camera_Camera
        { get; private set; }
        
        public GameObject Pic
        { get; private set; }
        
        public SpriteRenderer Pic_SpriteRenderer
        { get; private set; }
        
        public GameObject InfoText1
        { get; private set; }
        
        public GameObject BabyName1
        { get; private set; }
        
        public TextMeshPro BabyName1_TextMeshPro
        { get; private set; }
        
        public GameObject CharacterCount
        { get; private set; }
        
        public TextMeshPro CharacterCount_TextMeshPro
        { get; private set; }
        
        public GameObject Zi
        { get; private set; }
        
        public GameObject DayCount
        { get; private set; }
        
        public TextMeshPro DayCount_TextMeshPro
        { get; private set; }
        
        public GameObject Day
        { get; private set; }
        
        public GameObject Date
        { get; private set; }
        
        public TextMeshPro Date_TextMeshPro
        { get; private set; }
        
        public GameObject InfoText2
        { get; private set; }
        
        public GameObject BabyName2
        { get; private set; }
        
        public TextMeshPro BabyName2_TextMeshPro
        { get; private set; }
        
        public GameObject Characters
        { get; private set; }
        
        public TextMeshPro Characters_TextMeshPro
        { get; private set; }
        
        public GameObject ExerciseCount
        { get; private set; }
        
        public TextMeshPro ExerciseCount_TextMeshPro
        { get; private set; }
        
        public GameObject Bg
        { get; private set; }
        
        public GameObject Ci
        { get; private set; }
        
        protected ShareInfoPicMakerWidget(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            // The base lookup runs first. Every path below is relative to the widget root, and the
            // panel objects are found before their children.
            base.InitFinder();
            InfoText1 = BaseView.FindObject("InfoText1", transform);
            BabyName1 = BaseView.FindObject("InfoText1/BabyName1", transform);
            BabyName1_TextMeshPro = BabyName1.GetComponent<TextMeshPro>();
            CharacterCount = BaseView.FindObject("InfoText1/CharacterCount", transform);
            CharacterCount_TextMeshPro = CharacterCount.GetComponent<TextMeshPro>();
            Zi = BaseView.FindObject("InfoText1/Zi", transform);
            DayCount = BaseView.FindObject("InfoText1/DayCount", transform);
            DayCount_TextMeshPro = DayCount.GetComponent<TextMeshPro>();
            Day = BaseView.FindObject("InfoText1/Day", transform);
            Date = BaseView.FindObject("InfoText1/Date", transform);
            Date_TextMeshPro = Date.GetComponent<TextMeshPro>();
            InfoText2 = BaseView.FindObject("InfoText2", transform);
            BabyName2 = BaseView.FindObject("InfoText2/BabyName2", transform);
            BabyName2_TextMeshPro = BabyName2.GetComponent<TextMeshPro>();
            Characters = BaseView.FindObject("InfoText2/Characters", transform);
            Characters_TextMeshPro = Characters.GetComponent<TextMeshPro>();
            ExerciseCount = BaseView.FindObject("InfoText2/ExerciseCount", transform);
            ExerciseCount_TextMeshPro = ExerciseCount.GetComponent<TextMeshPro>();
            Bg = BaseView.FindObject("InfoText2/bg", transform);
            Ci = BaseView.FindObject("InfoText2/Ci", transform);
        }
    }
}
