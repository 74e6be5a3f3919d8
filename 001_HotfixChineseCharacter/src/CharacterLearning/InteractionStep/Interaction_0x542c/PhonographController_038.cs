/*
 * Spawns notes for one phonograph. SetData supplies the path, the flag and the note templates;
 * Init stores the hit callback and grows the spawn point to full size; each InstanceMusic call
 * then clones a randomly chosen template and sends it along the path. Hits come back tagged with
 * this phonograph's flag.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using XPI;

using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
	/// <summary>
	/// 说明：PhonographController_038
	/// </summary>
	public class PhonographController_038 : BaseWidgetWithSObject
	{
        public Transform EarTrans { get; private set; }

        public Transform[] moveTrans;
        public MusicNodeController_038[] musicNodes;
        private Transform _thisTrans;
        private int _lastRandomNum;
        private int _repeatNum;
        public int flag=1;
        private System.Action<int, MusicNodeController_038> _hitCallBack;

        protected PhonographController_038(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            EarTrans = BaseView.FindObject("右耳", transform).transform;
        }

        /// <summary>
        /// Returns this so that it can be chained directly after AddWidget, as Initialize does.
        /// </summary>
        public PhonographController_038 SetData(Transform[] moveTrans, int flag, MusicNodeController_038[] musicNodes)
        {
            this.moveTrans = moveTrans;
            this.flag = flag;
            this.musicNodes = musicNodes;
            return this;
        }
        public void Init(System.Action<int, MusicNodeController_038> hitCallBack)
        {
            _thisTrans = transform;
            _hitCallBack = hitCallBack;
            // Grows the spawn point to scale 1; Finish later shrinks it back to 0.
            _thisTrans.DOScale(1f, 0.3f).SetLink(_thisTrans.gameObject);
        }

        public MusicNodeController_038 InstanceMusic(string word)
        {
           
            // Picks one of the five templates. The last index starts at 0, so an opening pick of 0
            // already counts as a repeat.
            int index = Random.Range(0, musicNodes.Length);
            if (_lastRandomNum == index)
            {
                _repeatNum++;
                if (_repeatNum == 3)
                {
                    // On the third counted repeat the index moves to the next template and wraps
                    // around: 4 becomes 0.
                    index = (index + 1) % (musicNodes.Length);
                }
            }

            _lastRandomNum = index;
            // The clone is parented to this spawn point, and a fresh widget wraps it; the template
            // object itself is never moved.
            var music=AddWidget<MusicNodeController_038>(GameObject.Instantiate(musicNodes[index].gameObject, _thisTrans).transform);
            // The lambda adds this phonograph's flag to each hit, which the round uses to choose
            // the elephant animation.
            music.Init(moveTrans,EarTrans,(ctrl)=> { _hitCallBack?.Invoke(flag, ctrl); },word);
            music.MoveOutScreen();
            return music;
        }
    }
}
