/*
 * Drives one character sprite: it finds the animator, effect nodes and shadows, and InitSprite
 * gathers the body and face renderers and makes each group share one material so Fade can tween
 * them together. InitSprite also picks the face color from index and builds the stroke lists.
 * hideStrokes, needStrokes and strokeHints work as parallel queues: each ShowHideStroke pops their
 * fronts, reveals the hidden part and replays the change effect. index must be set before
 * InitSprite, and CharacterEffetc must be assigned before ShowHideStroke.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public class JiSpriteControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Chooses the branch in InitSprite and InitFix; a value outside 0 to 2 leaves the lists
        /// empty and strokePoint unset.
        /// </summary>
        public int index;//0己1已2巳

        //动态加载
        public SkinnedMeshRenderer[] bodyRenderer;

        public SkinnedMeshRenderer[] faceRenderer;
        public List<GameObject> hideStrokes; //隐藏的笔画
        public List<StrokeForJi> needStrokes; //需要的笔画
        public List<GameObject> strokeHints; //笔画提示
        public Color faceColor;//脸部颜色

        /// <summary>
        /// One point per needed stroke: one for index 0 and 1, two for index 2.
        /// </summary>
        public Transform[] strokePoint;//第二笔画笔画结束点

        private Material _bodyMat;

        private Material _faceMat;

        public Transform Sprite { get; private set; }

        public Animator Anim { get; private set; }

        public GameObject CharacterEffetc { get; set; }//变身特效

        public Transform CharacterEffectPoint { get; private set; }//变身特效点

        public GameObject DisappearEffect { get; private set; }//牛消失特效

        public GameObject Shadow0 { get; private set; }

        public GameObject Shadow1 { get; private set; }

        public GameObject GoodEffect { get; private set; }

        /// <summary>
        /// Peeks the next stroke to draw; it throws once every stroke has been drawn.
        /// </summary>
        public StrokeForJi CurrentNeedStroke => needStrokes[0];

        protected JiSpriteControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = transform;

            // The animator sits on the first child, which Hide later switches off.
            var moveNode = transform.GetChild(0);
            Anim = moveNode.GetComponent<Animator>();

            CharacterEffectPoint = BaseView.FindObject("字特效点", transform).transform;
            DisappearEffect = BaseView.FindObject("牛消失特效", transform);
            Shadow0 = BaseView.FindObject("影子", transform);
            Shadow1 = BaseView.FindObject("影子 (1)", transform);
            GoodEffect = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0/变身特效", transform);
        }

        public void InitSprite()
        {
            InitBodyRenderer();
            InitFaceRenderer();
            // Reading material gives the first renderer its own instance. Assigning that instance
            // to all the others makes the group share it, so one DOFade fades the whole body or
            // face.
            _bodyMat = bodyRenderer[0].material;
            _faceMat = faceRenderer[0].material;
            foreach (var item in bodyRenderer)
            {
                item.material = _bodyMat;
            }

            foreach (var item in faceRenderer)
            {
                item.material = _faceMat;
            }

            // Face color depends on index, with components in the 0 to 1 range.
            switch (index)
            {
                case 0:
                    faceColor = new Color(0.9529412f, 0.21176471f, 0.1254902f, 1);
                    break;
                case 1:
                    faceColor = new Color(0.45490196f, 0.047058824f, 0.6901961f, 1f);
                    break;
                case 2:
                    faceColor = new Color(0.9843137f, 0.5568628f, 0.22352941f, 1f);
                    break;
            }

            InitFix();
        }

        private void InitBodyRenderer()
        {
            bodyRenderer = new SkinnedMeshRenderer[3];
            var moveNode = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0", transform).transform;
            bodyRenderer[0] = BaseView.FindObject("头", moveNode).GetComponent<SkinnedMeshRenderer>();
            bodyRenderer[1] = BaseView.FindObject("尾巴", moveNode).GetComponent<SkinnedMeshRenderer>();
            bodyRenderer[2] = BaseView.FindObject("身体", moveNode).GetComponent<SkinnedMeshRenderer>();
        }

        private void InitFaceRenderer()
        {
            var moveNode = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0", transform).transform;
            faceRenderer = new SkinnedMeshRenderer[10];
            for (int i = 0; i < faceRenderer.Length; i++)
            {
                // Face parts are children 3 to 12 of the model node, so the node needs at least 13
                // children.
                faceRenderer[i] = moveNode.transform.GetChild(i + 3).GetComponent<SkinnedMeshRenderer>();
            }
        }

        //初始化笔画处理
        private void InitFix()
        {
            hideStrokes = new List<GameObject>();
            needStrokes = new List<StrokeForJi>();
            strokeHints = new List<GameObject>();

            var moveNode = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0", transform).transform;
            var uiTrans = BaseView.FindObject("提示", transform).transform;
            // Index 0 and 1 need only the 竖弯钩 stroke, which reveals the tail. Index 2 needs 短横
            // then 竖弯钩, revealing the body and then the tail. Entry i in each list belongs to the
            // same stroke.
            switch (index)
            {
                case 0:
                    hideStrokes.Add(BaseView.FindObject("尾巴", moveNode).gameObject);
                    needStrokes.Add(StrokeForJi.竖弯钩);
                    strokeHints.Add(uiTrans.GetChild(0).gameObject);

                    strokePoint = new[] { BaseView.FindObject("笔画点", transform).transform };
                    break;
                case 1:
                    hideStrokes.Add(BaseView.FindObject("尾巴", moveNode).gameObject);
                    needStrokes.Add(StrokeForJi.竖弯钩);
                    strokeHints.Add(uiTrans.GetChild(0).gameObject);

                    strokePoint = new[] { BaseView.FindObject("笔画点", transform).transform };
                    break;
                case 2:
                    hideStrokes.Add(BaseView.FindObject("身体", moveNode));
                    hideStrokes.Add(BaseView.FindObject("尾巴", moveNode));
                    needStrokes.Add(StrokeForJi.短横);
                    needStrokes.Add(StrokeForJi.竖弯钩);
                    strokeHints.Add(uiTrans.GetChild(0).gameObject);
                    strokeHints.Add(uiTrans.GetChild(1).gameObject);

                    strokePoint = new[] { BaseView.FindObject("笔画点", transform).transform, BaseView.FindObject("笔画点0", transform).transform };
                    break;
            }
        }
        //笔画处理

        public void ShowHideStroke()
        {
            // Pops the finished stroke from all three lists, and calling it with none left throws.
            // After the last part shows, the large shadow replaces the small one.
            hideStrokes[0].SetActive(true);
            hideStrokes.RemoveAt(0);
            needStrokes.RemoveAt(0);
            strokeHints.RemoveAt(0);

            if (hideStrokes.Count == 0)
            {
                ShowBigShadow();
            }
            // Switching the effect off, moving it and switching it on again restarts it at the
            // effect point.
            CharacterEffetc.SetActive(false);
            CharacterEffetc.transform.position = CharacterEffectPoint.position;
            CharacterEffetc.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            PlayIdleLieDown2();
        }

        public void ShowHint()
        {
            // Shows the hint for the current stroke only.
            strokeHints[0].SetActive(true);
        }

        public void HideHint()
        {
            strokeHints[0].SetActive(false);
        }

        //////////////////////////////////////////////////////动画播放///////////////////////////////////////////////////////
        //淡出

        public void Fade(float alpha)
        {
            // Both shared materials fade over 0.3 s, and SetLink kills the tweens if this object
            // is destroyed.
            _bodyMat.DOFade(alpha, 0.3f).SetLink(gameObject);
            _faceMat.DOFade(alpha, 0.3f).SetLink(gameObject);
        }

        /// <summary>
        ///设置影子
        /// </summary>
        /// <param name="isOn"></param>
        public void SetShadow(bool isOn)
        {
            // Only Shadow1 is toggled; Shadow0 keeps its state.
            Shadow1.SetActive(isOn);
        }

        public void ShowBigShadow()
        {
            Shadow1.SetActive(true);
            Shadow0.SetActive(false);
        }

        public void PlayIdleLieDown()
        {
            Anim.SetTrigger("IdleLieDown");
        }

        public void PlayIdleLieDown2()
        {
            Anim.SetTrigger("IdleLieDown2");
        }

        public void PlayTalkLieDown()
        {
            Anim.SetTrigger("TalkLieDown");
        }

        public void PlayUp()
        {
            // Standing up hides both shadows.
            Anim.SetTrigger("Up");
            Shadow0.SetActive(false);
            Shadow1.SetActive(false);
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void Hide()
        {
            // Hides the animated model and shows the disappear effect in its place.
            Anim.gameObject.SetActive(false);
            DisappearEffect.SetActive(true);
        }
    }
}
