/*
 * Runs one tracing card in the 0x5199 window. SetData is called once to build the five stroke
 * meshes from the view and to keep the pen controller, mask and quad renderer. Init(num) is then
 * called for each card: it fades in the mask colour, shows the card and stroke num, and hands that
 * stroke to the pen with FinishDrawWord as the completion callback. When the pen reports
 * completion, FinishDrawWord hides everything again and sends a notification carrying the card
 * index, which Interaction_0x5199_Block forwards to the interaction widget.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class CardUIController_038 : BaseWidgetWithSObject
    {
        public WordMesh[] strokes;
        public WritePenController_038 penCtrl;

        
        int _currentNum;

        public GameObject mask;
        public MeshRenderer mr;

        protected CardUIController_038(Transform transform) : base(transform)
        {
        }

        //初始化
        public CardUIController_038 SetData(UI_Wnd_0x5199View view,WritePenController_038 penController038)
        {
            // The five slots match the view's Carstrokes0 to Carstrokes4, so Init only accepts
            // card numbers 0 to 4.
            strokes = new WordMesh[5];
            strokes[0] = this.AddWidget<WordMesh>(view.Carstrokes0.transform);
            strokes[1] = this.AddWidget<WordMesh>(view.Carstrokes1.transform);
            strokes[2] = this.AddWidget<WordMesh>(view.Carstrokes2.transform);
            strokes[3] = this.AddWidget<WordMesh>(view.Carstrokes3.transform);
            strokes[4] = this.AddWidget<WordMesh>(view.Carstrokes4.transform);
            for (int i = 0; i < strokes.Length; i++)
            {
                // 设置，初始化笔触
                strokes[i].InitData(i);
            }
            penCtrl = penController038;
            mask = view.Mask;
            mr = view.Mr.GetComponent<MeshRenderer>();
            // Returns itself so the mediator can create the widget and call SetData in a single
            // chained expression.
            return this;
        }
        
        //根据卡牌编号，为它输入材质和颜色
        public void Init(int num)
        {
            //获得笔画对应颜色
            Material mt = mr.materials[0];
            //将shader里的颜色信息清空
            mt.mainTexture = null;
            //将shader设置为成颜色本来的样子
            mt.SetColor("_Color", new Color((40 / 255f), (24 / 255f), (48 / 255f), 0));
            // The colour starts at alpha 0, so activating the mask shows nothing until the fade
            // below raises alpha to 180/255 (about 0.71) over one second.
            mask.SetActive(true);
            // SetLink ties the fade to the renderer's GameObject, so the tween does not outlive
            // that object.
            mt.DOFade(180 / 255f, 1).SetLink(mr.gameObject);
            
            gameObject.SetActive(true);
            //笔触必须对应上方材质才能显示对应颜色
            _currentNum = num;
            // A num outside 0 to 4 throws IndexOutOfRangeException here, before the pen is
            // initialised.
            strokes[_currentNum].gameObject.SetActive(true);

            //初始化当前需要的笔触
            strokes[_currentNum].Init();
            // The pen calls FinishDrawWord back, which relies on _currentNum still holding this
            // card's index.
            penCtrl.Init(strokes[_currentNum], FinishDrawWord);
        }

        /// <summary>
        /// 完成描红后重置中间的字
        /// </summary>
        private void FinishDrawWord()
        {
            mask.SetActive(false);
            penCtrl.gameObject.SetActive(false);
            strokes[_currentNum].gameObject.SetActive(false);
            gameObject.SetActive(false);
            // The card index is sent boxed; the block's handler casts args[0] back to int.
            AppCore.Facade.SendNotification("interaction_0x5199_finish_one_card", _currentNum);
        }
    }
}
