/*
 * Fills the challenge tower panels of a share picture. InitInfo acts only on the settlement share
 * type and passes the int type to SetSettlement. SetSettlement reads the accuracy rate and revise
 * count from HomelandCommonProxy, then fills one of three child panels and activates it. Type 1
 * shows the rate, the count and up to five words, each on a background tile. Type 2 shows only the
 * rate and the count. Any other type shows the transcendence rate as digit objects whose names are
 * the digits. In every branch, the mark after each number shifts right by its character count.
 */
using App.Main;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class ShareInfoPicMakerForChallengeTowerWidget : ShareInfoPicMakerBaseWidget
    {
        public const string AB = "shareinformation.seg/prefab/shareinfopicmakerforchallengetower.prefab";
        public void InitInfo(ShareType shareType, int type)
        {
            switch (shareType)
            {
                // The revive share type leaves every panel untouched.
                case ShareType.挑战塔复活:
                    break;
                case ShareType.挑战塔结算:
                    SetSettlement(type);
                    break;
            }
        }

        private void SetSettlement(int type)
        {
            HomelandCommonProxy proxy = AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy");
            var rate = proxy.GetTowerAccuracyRate();
            var count = proxy.GetTowerReviseCount();
            // The cap keeps the count at three digits or fewer, which bounds the CountMark offset
            // below to two steps.
            if (count > 999)
            {
                count = 999;
            }
            switch (type)
            {
                case 1:
                    var words = proxy.GetTowerSettlementWord(5);

                    var infoText1 = BaseView.FindObject("ChallengeTowerSettlement/InfoText1", transform);
                    var infoText1Transform = infoText1.transform;
                    BaseView.FindObject("Rate", infoText1Transform).GetComponent<TextMeshPro>().text = rate.ToString();
                    BaseView.FindObject("Count", infoText1Transform).GetComponent<TextMeshPro>().text = count.ToString();

                    var text = "";
                    var index = 0;
                    // The index stops at five words even if the proxy returns more. It counts how
                    // many words were appended.
                    for (int i = 0; i < words.Length; i++)
                    {
                        if (i > 4)
                        {
                            break;
                        }

                        text += words[i].word;
                        index++;

                    }
                    BaseView.FindObject("Text", infoText1Transform).GetComponent<TextMeshPro>().text = text;
                    var bg = BaseView.FindObject("TextBgs", infoText1Transform).transform;
                    // Shows one background tile per shown word and hides the rest. Three words
                    // show children 0 to 2.
                    for (int i = 0; i < bg.childCount; i++)
                    {
                        if (i < index)
                        {
                            bg.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                            bg.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                    var bgPos = bg.localPosition;
                    // Each missing word shifts the tile row by 0.57. Three words give -2.694 +
                    // 0.57 * 2 = -1.554, and five words leave it at -2.694.
                    bgPos.x =-2.694f + 0.57f * (5 - index);
                    bg.localPosition = bgPos;

                    var rateMark = BaseView.FindObject("RateMark", infoText1Transform).transform;
                    var rateMarkPos = rateMark.localPosition;
                    // Moves the mark 0.5 right per extra character in the rate's string. A rate of
                    // "85" gives -1.55 + 0.5 = -1.05.
                    rateMarkPos.x = -1.55f + (rate.ToString().Length - 1) * 0.5f;
                    rateMark.localPosition = rateMarkPos;
                    var countMark = BaseView.FindObject("CountMark", infoText1Transform).transform;
                    var countMarkPos = countMark.localPosition;
                    // A count of 120 has three characters, so the mark sits at 2.9 + 1.0 = 3.9.
                    countMarkPos.x = 2.9f + (count.ToString().Length - 1) * 0.5f;
                    countMark.localPosition = countMarkPos;

                    infoText1.SetActive(true);
                    break;
                case 2:
                    var infoText2 = BaseView.FindObject("ChallengeTowerSettlement/InfoText2", transform);
                    var infoText2Transform = infoText2.transform;
                    BaseView.FindObject("Rate", infoText2Transform).GetComponent<TextMeshPro>().text = rate.ToString();
                    BaseView.FindObject("Count", infoText2Transform).GetComponent<TextMeshPro>().text = count.ToString();
                    
                    var rateMark2 = BaseView.FindObject("RateMark", infoText2Transform).transform;
                    var rateMarkPos2 = rateMark2.localPosition;
                    // This panel uses a smaller step. A rate of "85" gives 0.67 + 0.28 = 0.95.
                    rateMarkPos2.x = 0.67f  + (rate.ToString().Length - 1) * 0.28f;
                    rateMark2.localPosition = rateMarkPos2;
                    var countMark2 = BaseView.FindObject("CountMark", infoText2Transform).transform;
                    var countMarkPos2 = countMark2.localPosition;
                    // A count of 120 gives 3.862 + 0.4 = 4.262.
                    countMarkPos2.x = 3.862f + (count.ToString().Length - 1) * 0.2f;
                    countMark2.localPosition = countMarkPos2;
                    infoText2.SetActive(true);
                    break;
                default:
                    var infoText3 = BaseView.FindObject("ChallengeTowerSettlement/InfoText3", transform);
                    var transcendenceRate = proxy.GetTowerTranscendenceRate();
                    if (transcendenceRate < 10)
                    {
                        // A single-digit value activates the child named after its digit (7
                        // activates child "7") and moves "%" to the position for one digit.
                        BaseView.FindObject(transcendenceRate.ToString()[0].ToString(),infoText3.transform).SetActive(true);
                        BaseView.FindObject("%",infoText3.transform).transform.localPosition = new Vector3(0.83f,5.27f,-0.2f);
                    }
                    else
                    {
                        //限制大小，方便取数
                        if (transcendenceRate>99)
                        {
                            // For example, 150 becomes 99. After the cap, two-digit strings are
                            // guaranteed, so both array indexes below exist.
                            transcendenceRate = 99;
                        }
                        
                        var nums = transcendenceRate.ToString();
                        var numStringArray = new string[nums.Length];
                        for (int i = 0; i < nums.Length; i++)
                        {
                            numStringArray[i] = nums[i].ToString();
                        }

                        var fontObj = BaseView.FindObject(numStringArray[0],infoText3.transform);
                        fontObj.transform.localPosition = new Vector3(-0.97f,5.732f,0f);
                        fontObj.SetActive(true);
                        // With equal digits, such as 44, the child named "4" already sits in the
                        // tens slot. A copy is instantiated for the ones slot, parented under the
                        // widget root rather than InfoText3.
                        if (numStringArray[0]==numStringArray[1])
                        {
                            var fontObjT = Object.Instantiate(fontObj, transform);
                            fontObjT.transform.localPosition = new Vector3(0.17f, 5.732f, -0.1f);
                            fontObjT.SetActive(true);
                        }
                        else
                        {
                            // With different digits, such as 47, child "4" goes to -0.97 and child
                            // "7" goes to 0.17.
                            var fontObjT = BaseView.FindObject(numStringArray[1],infoText3.transform);
                            fontObjT.transform.localPosition = new Vector3(0.17f, 5.732f, -0.1f);
                            fontObjT.SetActive(true);
                        }
                    }
                    infoText3.SetActive(true);
                    break;
            }
        }

        protected ShareInfoPicMakerForChallengeTowerWidget(Transform transform) : base(transform) { }
    }
}
