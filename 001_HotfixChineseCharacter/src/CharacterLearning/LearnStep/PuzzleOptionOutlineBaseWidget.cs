/*
 * Shows one puzzle slot in two states: an outline (child 0) and a filled picture (child 1). An
 * optional Animator and an "Effect" child may sit under the picture. ShowSwitch toggles the two
 * states, along with a merge effect that loads asynchronously beside the outline. PlayAnimation
 * and StopAnimation drive the picture's animator and effect.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleOptionOutlineBaseWidget : BaseWidget
    {
        public Animator _animator;

        public Transform Center { get; private set; }
        public Transform _effect;

        GameObject _outlineObj;
        GameObject _showObj;

        GameObject _mergeEffect;

        protected override void Initialize()
        {
            _outlineObj = transform.GetChild(0).gameObject;
            _showObj = transform.GetChild(1).gameObject;
            // The animator is optional, taken from the first child of the picture object when one
            // exists.
            if (_showObj.transform.childCount > 0)
            {
                _animator = _showObj.transform.GetChild(0).GetComponent<Animator>();
            }

            _effect = _showObj.transform.Find("Effect");
            Center = _outlineObj.transform;
            // The slot starts as an outline. The merge effect has not loaded yet at this point, so
            // no sound plays.
            ShowSwitch(true);
            LoadMergeEffect(_outlineObj.transform);
        }

        private async void LoadMergeEffect(Transform targetTf)
        {
            if (null == targetTf)
            {
                return;
            }

            // If the widget is disposed or the load yields nothing, _mergeEffect may be set but is
            // never placed.
            _mergeEffect = (await AppCore.Facade
                .GetProxy<LearnStepPuzzleProxy>(nameof(LearnStepPuzzleProxy))
                .LoadMergeEffect(targetTf, false)
                .SuppressCancellationThrow()).Item2;
            if (IsDisposed || null == _mergeEffect)
            {
                return;
            }

            Transform effectTrans = _mergeEffect.transform;
            // Reparenting to the outline's parent makes the effect a sibling of the outline.
            // Because of that, hiding the outline does not hide the effect, and z is set to -400
            // so it draws in front.
            effectTrans.SetParent(targetTf.parent);
            var localPos = effectTrans.localPosition;
            localPos.z = -400f;
            effectTrans.localPosition = localPos;
        }

        public void ShowSwitch(bool isShowOutLine = true)
        {
            _showObj.SetActive(!isShowOutLine);
            // Once the merge effect exists, the sound plays on every switch in either direction.
            // Before it loads, switching is silent.
            if (null != _mergeEffect)
            {
                _mergeEffect.SetActive(!isShowOutLine);
                Audio.Sound.Play("learnsteppuzzle.seg/audio/sound/sfxxzxue006.ogg");
            }

            _outlineObj.SetActive(isShowOutLine);
        }
        
        public void PlayAnimation()
        {
            if (_animator != null)
            {
                _animator.SetTrigger("Play");
            }

            if (_effect != null)
            {
                _effect.gameObject.SetActive(true);
                // The effect object is enabled before it is handed to EffectManager under its own
                // name.
                App.Main.EffectManager.ShowHolders(_effect.name, _effect.gameObject);
            }
        }

        public void StopAnimation()
        {
            if (_animator != null)
            {
                // Disabling the Animator freezes the picture on its current frame. PlayAnimation
                // only sets a trigger and does not re-enable it.
                _animator.enabled = false;
            }
        }
        
        protected PuzzleOptionOutlineBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
