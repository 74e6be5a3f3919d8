/*
 * Controls the elf figure that sits inside a pot. FindOutside resolves the head transform and
 * renderer, then calls Init, which adds the animation widget, caches the material, resets the head
 * and hides the visual child. The pot widget calls this elf's methods to slide the head, set
 * animations, and rebuild the figure after a tap.
 */
using App.Main;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class FuElfItem_Widget : BaseWidgetWithSObject
    {
        private Material _mat;
        public BigElfAnim_Widget elfAnim_Widget;

        public Transform HeadPosTF { get; private set; }

        public Renderer ELfRender { get; private set; }
        
        public void Init()
        {
            elfAnim_Widget = AddWidget<BigElfAnim_Widget>(transform.GetChild(0));
            elfAnim_Widget.Init();
            // Renderer.material returns an instance owned by this renderer, so changes to _Cutoff
            // affect only this elf.
            _mat = ELfRender.material;
            InitHeadPos();
            // The visual child stays hidden until the pot's InitCasserole or SetBigElfSpeak shows
            // it.
            transform.GetChild(0).gameObject.SetActive(false);
        }

        public void SetBigElfSpeak(float time)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            // The elf appears at y 1.6 and grows from scale 0 to 1.5 over the given time, then
            // switches to the Speak animation.
            transform.localPosition = new Vector3(0, 1.6f, 0);
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one * 1.5f, time).OnComplete(() => { elfAnim_Widget.SetAnim("Speak"); })
                .SetLink(gameObject);
        }

        public void ResetBigELf(Transform bigElfParentTF)
        {
            gameObject.SetActive(true);
            transform.SetParent(bigElfParentTF);
            HeadPosTF.localPosition = new Vector3(0f, 0, 0);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            // The elf grows back from 0 to 1 over 0.2 s in its slot, with the inner child at 0.75.
            transform.localScale = Vector3.zero;
            transform.GetChild(0).localScale = Vector3.one * 0.75f;
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear).OnComplete(() => { }).SetLink(gameObject);
        }

        public void InitHeadPos()
        {
            HeadPosTF.localPosition = new Vector3(0, 0, 0f);
            ResetRenderAlgha();
        }

        public void ChangeLongHeadPos(float x, float time)
        {
            // Killing the earlier head tween first keeps rapid calls from stacking moves on the x
            // axis.
            HeadPosTF.DOKill();
            HeadPosTF.DOLocalMoveX(x, time).SetLink(HeadPosTF.gameObject);
        }

        public void ChangeShortHeadPos(float time)
        {
            HeadPosTF.DOKill();
            HeadPosTF.DOLocalMoveX(0, time).SetLink(HeadPosTF.gameObject);
        }

        public void ChangeToAlgha(float to, float time)
        {
            // The start value is read once, and the tween then drives _Cutoff from it to the
            // target.
            var from = _mat.GetFloat("_Cutoff");
            DOTween.To(() => from, x =>
            {
                _mat.SetFloat("_Cutoff", x);
            }, to, time).SetLink(gameObject);
        }

        public void ResetRenderAlgha()
        {
            _mat.SetFloat("_Cutoff", 0);
        }

        protected FuElfItem_Widget(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            HeadPosTF = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_21/dajl_22", outParent).transform;
            ELfRender = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/新汉字-新字教学-角色-大精灵", outParent).GetComponent<Renderer>();
            Init();
        }
    }
}
