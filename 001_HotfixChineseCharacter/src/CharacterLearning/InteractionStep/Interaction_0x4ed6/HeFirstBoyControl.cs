/*
 * Controls a lead boy and a group of boys. It records a reference scale, hides or shows them by
 * tweening scale and position, and fires Animator triggers for their poses. InitFirstBoy must run
 * before Show, ShowBoys or LetBoyCrouchIdle: all three scale toward the recorded size, which is a
 * zero vector until then. ChangeFAni and Befound work on any Animator passed in, and ClosetHide
 * uses them when its boy is found.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class HeFirstBoyControl : BaseWidgetWithSObject
    {
        public Transform FirstBoy { get; private set; }

        public Animator FAni { get; private set; }

        public Transform ShowPoint { get; private set; }

        /// <summary>
        /// This is the world position the lead boy moves to in Hide.
        /// </summary>
        public Vector3 hidePoint = new Vector3(-0.443f, -0.474f, 1.562f);

        public List<Transform> fourBoy;

        /// <summary>
        /// Indexed alongside fourBoy. ShowBoys uses entries 0 to 3, and LetBoyCrouchIdle uses one
        /// entry per fourBoy item, so the list needs at least that many.
        /// </summary>
        public List<Animator> fourBoyAni;

        protected HeFirstBoyControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FirstBoy = BaseView.FindObject("汉字新字教学@新男孩4_紫衣_NOani_0", transform).transform;
            FAni = BaseView.FindObject("汉字新字教学@新男孩4_紫衣_NOani_0", transform).GetComponent<Animator>();
            ShowPoint = BaseView.FindObject("显示点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        private Vector3 _oriFirstBoy;

        /// <summary>
        /// 显示第一个男孩并记录位置
        /// </summary>
        public void InitFirstBoy()
        {
            // The lead boy's current local scale becomes the shown size for every boy.
            _oriFirstBoy = FirstBoy.localScale;
            InitBoy();
        }

        void InitBoy()
        {
            for (int i = 0; i < fourBoy.Count; i++)
            {
                fourBoy[i].localScale = Vector3.zero;
            }
        }
        public void ShowBoys()
        {
            for (int i = 0; i < fourBoy.Count; i++)
            {
                fourBoy[i].DOScale(_oriFirstBoy, 0.1f).SetLink(fourBoy[i].gameObject);
            }
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13501.ogg");
            fourBoyAni[0].SetTrigger("Happy1");
            fourBoyAni[1].SetTrigger("Happy2");
            fourBoyAni[2].SetTrigger("Happy2");
            fourBoyAni[3].SetTrigger("Happy1");
        }

        public void HideBoys()
        {
            for (int i = 0; i < fourBoy.Count; i++)
            {
                fourBoy[i].DOScale(0, 0.1f).SetLink(fourBoy[i].gameObject);
                // ShowBoys and LetBoyCrouchIdle restore only the scale, not the position changed
                // here.
                fourBoy[i].DOMove(new Vector3(0, -100, 0), 0.1f).SetLink(fourBoy[i].gameObject);
            }
        }

        public void LetBoyCrouchIdle()
        {
            for (int i = 0; i < fourBoy.Count; i++)
            {
                fourBoyAni[i].SetTrigger("CrouchIdle");
                fourBoy[i].DOScale(_oriFirstBoy, 0.1f).SetLink(fourBoy[i].gameObject);
            }

        }
        /// <summary>
        /// 显示男孩
        /// </summary>
        /// 
        public void Show(Vector3 showPoint)
        {
            // The scale and move tweens run at the same time, over 0.1 s and 0.2 s.
            FirstBoy.DOScale(_oriFirstBoy, 0.1f).SetLink(FirstBoy.gameObject);
            FirstBoy.DOMove(showPoint, .2f).SetLink(FirstBoy.gameObject);
        }

        /// <summary>
        /// 隐藏第一个男孩
        /// </summary>
        public void Hide()
        {
            FirstBoy.DOMove(hidePoint, .2f).SetLink(FirstBoy.gameObject);
            // Unlike Show, Hide leaves the scale as it is.
            FAni.SetTrigger("CrouchIdle");
        }

        /// <summary>
        /// 按状态机状态切换动画
        /// </summary>
        /// <param name="fAni"></param>
        /// <param name="statename"></param>
        public void ChangeFAni(Animator fAni, FAniState statename)
        {
            // A null animator is ignored, and FAniState.None fires no trigger.
            if (fAni == null)
            {
                return;
            }
            switch (statename)
            {
                case FAniState.None:
                    break;
                case FAniState.蹲下:
                    fAni.SetTrigger("Crouch");
                    break;
                case FAniState.蹲下待机:
                    fAni.SetTrigger("CrouchIdle");
                    break;
                case FAniState.站立待机:
                    fAni.SetTrigger("StandIdle");
                    break;
            }
        }

        /// <summary>
        /// 找到时的效果和声音
        /// </summary>
        /// <param name="fAni"></param>
        /// <param name="action"></param>
        public void Befound(Animator fAni, System.Action action = null)
        {
            if (fAni == null)
            {
                return;
            }
            // With int bounds, Random.Range returns 1 or 2. The trigger is therefore Happy1 or
            // Happy2, each paired with its own sound.
            int n = Random.Range(1, 3);
            fAni.SetTrigger("Happy" + n.ToString());
            if (n == 1)
            {
                Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13504.ogg");
            }
            else
            {
                Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13505.ogg");
            }
        }
    }
}
