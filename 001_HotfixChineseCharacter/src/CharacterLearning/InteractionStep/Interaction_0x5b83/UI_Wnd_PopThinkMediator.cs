/*
 * Drives the thought bubbles for five animals. It listens for show and hide notices that carry an
 * animal index, and tweens the matching bubble's scale with DOTween. OnInitData builds the index
 * table from the view, so it must run before any notice is handled.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83 {
    public class UI_Wnd_PopThinkMediator : ViewMediator {
        public new const string NAME = "UI_Wnd_PopThinkMediator";
        private readonly UI_Wnd_PopThinkView _view;
        /// <summary>
        /// Filled in OnInitData; null before that.
        /// </summary>
        private Transform[] _animals;

        public UI_Wnd_PopThinkMediator(object viewComponent) : base(NAME, viewComponent) {
            _view = viewComponent as UI_Wnd_PopThinkView;
        }

        public override List<string> ListenNotices() {
            List<string> res = new List<string>();
            res.Add("z_0x5b83cmds_think_popshow");
            res.Add("z_0x5b83cmds_think_pophide");
            return res;
        }
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "z_0x5b83cmds_think_popshow") {
                // args[0] must be an int from 0 to 4; any other index throws when _animals is
                // indexed.
                ShowPop((int)args[0]);
            }else if (name == "z_0x5b83cmds_think_pophide") {
                HidePop((int)args[0]);
            }
        }

        public override void OnInitData() {
            _animals = new Transform[5];
            _animals[0] = _view.Tuzi.transform;
            _animals[1] = _view.Baiyang.transform;
            _animals[2] = _view.Mao.transform;
            _animals[3] = _view.Lantu.transform;
            _animals[4] = _view.Gou.transform;
        }

        void ShowPop(int index) {
            _animals[index].gameObject.SetActive(true);
            // Killing running tweens first stops a pending hide or an earlier pulse from fighting
            // this one.
            _animals[index].DOKill();
            _animals[index].DOScale(Vector3.one, 0.2f).SetLink(_animals[index].gameObject).OnComplete(() => {
                // After the 0.2 s pop to full size, it pulses to 1.05 and back every 0.8 s with
                // endless loops (-1). SetLink ties the tween to the object's lifetime.
                _animals[index].DOScale(Vector3.one*1.05f, 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(_animals[index].gameObject);

            });
        }
        void HidePop(int index) {
            _animals[index].DOKill();
            // Shrinks to zero but leaves the object active, so a later ShowPop grows it back from
            // zero.
            _animals[index].DOScale(Vector3.zero, 0.2f).SetLink(_animals[index].gameObject);
        }
    }
}
