/*
 * Emits rising, fading rings from three pooled cloud circles in turn. Initialize takes the first
 * three children of the widget's first child and gives each one a material instance from its first
 * child's MeshRenderer. The Emit coroutine restarts one ring every interval seconds, cycling
 * through the three. StartEmit and StopEmit own the coroutine, and both the destroy handler and
 * OnDispose stop it.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class EmitCloudCircleControl : BaseWidgetWithSObject
    {
        public Transform Mount { get; private set; }
        public Transform GeneratePoint { get; private set; }
        
        public Transform[] circleClouds;
        Material[] _cloudMats;

        /// <summary>
        /// Seconds each ring takes to rise, grow and fade.
        /// </summary>
        public float moveDuration = 4f;

        /// <summary>
        /// Seconds between ring starts. With three rings, each ring restarts 3 × interval after its
        /// last start (6 s by default), so moveDuration should not exceed that, or its old tweens
        /// would still run when it is reset.
        /// </summary>
        public float interval = 2f;

        int _nextEmitIndex = 0;

        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _curCor;
        
        protected override void Initialize()
        {
            base.Initialize();
            
            circleClouds = new Transform[3];
            _cloudMats = new Material[3];

            var parent = transform.GetChild(0);
            for (int i = 0; i < 3; i++)
            {
                circleClouds[i] = parent.GetChild(i);
                _cloudMats[i] = circleClouds[i].GetChild(0).GetComponent<MeshRenderer>().material;
            }
            
            gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        public void StartEmit()
        {
            // Stopping first keeps a second Emit loop from running beside the first.
            StopEmit();
            _curCor = ChineseCharacterUtility.StartCor(RefSObject,Emit());
        }

        public void StopEmit()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
        }

        IEnumerator Emit()
        {
            while (true)
            {
                // Each ring restarts at the origin at 0.15 scale and fully opaque. It then moves 2
                // units along its own up axis while growing to 1 and fading to 0 over
                // moveDuration. With the defaults, ring 0 starts at 0 s, ring 1 at 2 s, and ring 2
                // at 4 s as ring 0 finishes, and ring 0 is reset at 6 s.
                circleClouds[_nextEmitIndex].localPosition = Vector3.zero;
                circleClouds[_nextEmitIndex].localScale = Vector3.one * 0.15f;
                _cloudMats[_nextEmitIndex].SetColor("_Color", new Color(1f,1f,1f,1f));
                circleClouds[_nextEmitIndex].DOBlendableMoveBy(circleClouds[_nextEmitIndex].up * 2f,moveDuration)
                    .SetEase(Ease.OutQuad).SetLink(circleClouds[_nextEmitIndex].gameObject);
                circleClouds[_nextEmitIndex].DOScale(Vector3.one,moveDuration).SetLink(circleClouds[_nextEmitIndex].gameObject);
                _cloudMats[_nextEmitIndex].DOFade(0f, moveDuration)
                    .SetLink(circleClouds[_nextEmitIndex].gameObject);
                yield return Coro.Wait(interval);
                
                _nextEmitIndex++;

                // Wraps the index so the rings are reused in the order 0, 1, 2, 0 and so on.
                if (_nextEmitIndex >= circleClouds.Length)
                {
                    _nextEmitIndex = 0;
                }
            }
        }

        void OnDestroy()
        {
            StopEmit();
            // Tweens are killed only on the ring and material at the current index, plus on Mount.
            circleClouds[_nextEmitIndex].DOKill(false);
            _cloudMats[_nextEmitIndex].DOKill(false);
            Mount.DOKill(false);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            StopEmit();
        }

        protected EmitCloudCircleControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Mount = BaseView.FindObject("新汉字-新字教学-第2课场景-汉字云-小山", this.transform).transform;
            GeneratePoint = BaseView.FindObject("云圈生成点", this.transform).transform;
        }
        
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
