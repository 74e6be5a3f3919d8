/*
 * Scrolls a mesh's texture in an endless loop. InitFinder caches the MeshRenderer. WaterFlow
 * resets the "_MainTex" offset to zero and loops a 5-second linear tween of it towards endValue.
 * WaterFlowPause pauses or resumes that loop, so it must come after WaterFlow has created the
 * sequence.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using Random = System.Random;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class WaterFlowController_020 : BaseWidgetWithSObject
    {
        private Sequence _s;
        private Material _m;

        public void WaterFlow()
        {
            // Killing the old sequence keeps repeated calls from stacking loops on one material.
            if (_s!=null)
            {
                _s.Kill();
            }
            // Reading MeshRenderer.material yields a per-renderer instance, so the offset changes
            // do not touch the shared material.
            _m = this.MR.material;
            this.MR.material = _m; // 赋值回渲染器 
            _m.DOOffset(new Vector2(0, 0), 0);
            _s = DOTween.Sequence().SetLink(gameObject);
            // SetLoops(-1) repeats forever, and each 5 s pass runs the offset from (0,0) to
            // endValue.
            _s.Append(_m.DOOffset(endValue, "_MainTex", 5).SetEase(Ease.Linear)).SetLoops(-1);
        }
        
        // 是否暂停
        public void WaterFlowPause(bool ispause)
        {
            if (ispause)
            {
                _s.Pause();
            }
            else
            {
                _s.PlayForward();
            }
        }

        // 规定了材质中要渲染的偏移量结束值为（1，0）
        public Vector2 endValue = new Vector2(1, 0);
        
        public MeshRenderer MR { get; private set; }
        
        protected WaterFlowController_020(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            this.MR = this.gameObject.GetComponent<MeshRenderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
    
}
