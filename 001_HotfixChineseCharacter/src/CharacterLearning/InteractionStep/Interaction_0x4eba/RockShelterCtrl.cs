/*
 * Controls the statue shelter, which takes two taps: the first cracks it and swaps in a broken
 * texture, and the second plays a vanish clip and deactivates it. _rockClickCount holds that
 * state. PlayShelterAnimation and DoChildAction both read it, and DoChildAction uses it to decide
 * whether the shelter goes back into the hideable pool.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class RockShelterCtrl : ShelterCtrl
    {
        /// <summary>
        /// Holds 0 while the statue is intact, and each PlayShelterAnimation call adds one.
        /// </summary>
        private int _rockClickCount;
        private MeshRenderer _rockMeshRenderer;
        private Texture _brokenTexture;
        private Animator _animator;
        private GameObject _disappearEffect;
        private float _clickAnimationTime;

        protected RockShelterCtrl(Transform trans) : base(trans)
        {
        }

        protected override void Load()
        {
            ShelterType = ShelterType.雕像;
            _rockMeshRenderer = gameObject.GetComponent<MeshRenderer>();
            _animator = gameObject.GetComponent<Animator>();
            TipsPoint = transform.GetChild(0);
            HidingPoint = transform.GetChild(1);
            RunAwayPoint = transform.GetChild(2);
            OverShowTf = transform.GetChild(3);
            // Child 4 is the vanish effect, which is moved out of this object before the object is
            // deactivated.
            _disappearEffect = transform.GetChild(4).gameObject;
            _brokenTexture = AppCore.Res.Load<Texture>(
                "z_0x4eba.seg/texture/新字教学-新字学习-汉字人-雕像碎裂.png",ReleasePolicy.Auto).Result;
            _clickAnimationTime = ChineseCharacterUtility.GetAnimatorLength(_animator, "石头裂开特效");
        }


        public override void PlayShelterAnimation(Action callback)
        {
            _removeCanHideShelter?.Invoke(this);
            _animator.enabled = true;
            if (_rockClickCount == 0)
            {
                _animator.Play("石头裂开特效");
                //第一次点击
                Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00109.ogg", Token, false);
                // Writing through materials gives this renderer its own material instance, so
                // other renderers that share the material keep the intact texture.
                _rockMeshRenderer.materials[0].mainTexture = _brokenTexture;
                _rockClickCount++;
                DOTween.Sequence().AppendInterval(_clickAnimationTime).AppendCallback(() =>
                {
                    _animator.enabled = false;
                    callback?.Invoke();
                }).SetLink(gameObject);
                return;
            }

            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00110.ogg", Token, false);
            _animator.Play("石头消失特效");
            // Blocks taps while the vanish clip plays, and the object is deactivated 0.2 s later.
            _isCanClick = false;
            _rockClickCount++;
            DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
            {
                App.Main.EffectManager.ShowHolders(_disappearEffect.name, null);
                // Reparenting to the shelter's parent keeps the effect active after the next line
                // hides this object.
                _disappearEffect.transform.SetParent(gameObject.transform.parent);
                gameObject.SetActive(false);
            }).SetLink(gameObject);
        }

        public override void DoChildAction()
        {
            // OnPointerDown runs PlayShelterAnimation before this, so the count seen here already
            // includes the current tap.
            if (_rockClickCount == 0)
            {
                CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, null, RunAwayPoint.position, true, 1.3f);
                return;
            }

            // ActionOver(false) resets the shelter without adding it back to the hideable pool.
            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(false); }, null, RunAwayPoint.position, true, 1.3f);
        }
    }
}
