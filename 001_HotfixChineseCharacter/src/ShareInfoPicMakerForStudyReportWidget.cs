/*
 * Fills the study report share picture for one lesson checkpoint. InitInfo gathers three values
 * from three proxies: the baby's nickname (shortened for display), the lesson's word list and the
 * total practice frequency. Type 2 fills InfoText2 with the name, the word count and the
 * frequency. Any other type fills InfoText1 with the name plus a suffix, the frequency and the
 * words themselves, each on a background tile. InitFinder resolves the camera and the picture
 * sprite after the base lookup.
 */
using App.Main;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class ShareInfoPicMakerForStudyReportWidget : ShareInfoPicMakerBaseWidget
    {
        public const string AB = "shareinformation.seg/prefab/shareinfopicmakerforstudyreport.prefab";
        public void InitInfo(int type,int checkPoint)
        {
            StorageBabyInfoProxy proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            var nickName = proxy.GetNickName(false, 2);
            // When NickNameStatus is set, the stored nickname is replaced by a fixed generic name.
            if (proxy.NickNameStatus)
            {
                nickName = "宝宝";
            }
            
            // Names longer than four characters keep the first four and gain "...", so a
            // six-character name becomes seven characters.
            if (!StringExtention.IsNullOrEmpty(nickName) && nickName.Length > 4)
            {
                nickName = nickName.Substring(0, 4) + "...";
            }

            // Zero or negative checkpoints fall back to checkpoint 1 for both the word lookup and
            // the task lookup.
            if (checkPoint <= 0)
            {
                checkPoint = 1;
            }
            
            var lessonWords = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonWords(checkPoint);
            
            var storageLessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            var totalFrequency = storageLessonTaskDataProxy.GetTaskData(checkPoint, true).GetTotalFreq();
            if (type == 2)
            {
                var infoText2 = BaseView.FindObject("InfoTexts/InfoText2", transform);
                var infoText2Transform = infoText2.transform;
                BaseView.FindObject("BabyName", infoText2Transform).GetComponent<TextMeshPro>().text = nickName;
                BaseView.FindObject("Count1", infoText2Transform).GetComponent<TextMeshPro>().text =lessonWords.Length.ToString();
                BaseView.FindObject("Count2", infoText2Transform).GetComponent<TextMeshPro>().text = totalFrequency.ToString();
                infoText2.SetActive(true);
            }
            else
            {
                var infoText1 = BaseView.FindObject("InfoTexts/InfoText1", transform);
                var infoText1Transform = infoText1.transform;
                BaseView.FindObject("BabyName", infoText1Transform).GetComponent<TextMeshPro>().text = nickName + "小朋友";
                BaseView.FindObject("ExerciseCount", infoText1Transform).GetComponent<TextMeshPro>().text = totalFrequency.ToString();
                var ci = BaseView.FindObject("Ci", infoText1Transform).transform;
                var ciPos = ci.localPosition;
                // The "Ci" label sits at x = 2 after a single-digit frequency and at x = 2.35 for
                // any longer one.
                if (totalFrequency < 10)
                {
                    ciPos.x = 2F;
                }
                else
                {
                    ciPos.x = 2.35F;
                }
                ci.localPosition = ciPos;
                
                var chars = BaseView.FindObject("Characters", infoText1Transform).GetComponent<TextMeshPro>();
                chars.text = "";
                var bg = BaseView.FindObject("bg", infoText1Transform).transform;
                // Each word is appended and enables the background child with the same index. The
                // "bg" object needs at least as many children as the lesson has words.
                for (int i = 0; i < lessonWords.Length; i++)
                {
                    chars.text += lessonWords[i];
                    bg.GetChild(i).gameObject.SetActive(true);
                }
                infoText1.SetActive(true);
            }
            
        
        }
        
        public GameObject Camera
        { get; private set; }
        
        public Camera Camera_Camera
        { get; private set; }
        
        public GameObject Pic
        { get; private set; }
        
        public SpriteRenderer Pic_SpriteRenderer
        { get; private set; }
        
        protected ShareInfoPicMakerForStudyReportWidget(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            // The base lookup runs first, then this widget's camera and picture objects are
            // resolved.
            base.InitFinder();
            Camera = BaseView.FindObject("Camera", transform);
            Camera_Camera = Camera.GetComponent<UnityEngine.Camera>();
            Pic = BaseView.FindObject("Pic", transform);
            Pic_SpriteRenderer = Pic.GetComponent<SpriteRenderer>();
        }
    }
}
