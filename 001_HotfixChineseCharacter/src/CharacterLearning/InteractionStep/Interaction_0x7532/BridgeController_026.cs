/*
 * Drives one scene prop that can show one of three child objects (bridge, bone or lotus leaf),
 * tween its scale and bob up and down in a loop. InitFinder looks up the children by path under
 * this transform, and ChangeBridge switches between them. Init must run before UpAndDown, because
 * the bobbing moves relative to the local position that Init records. Init also starts a
 * half-second scale tween to 1.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class BridgeController_026 : BaseWidgetWithSObject
    {
        public GameObject LotusEffect { get; private set; }   //荷叶水波纹特效
        public GameObject Bridge { get; private set; }       //小桥
        public GameObject LotusLeaf { get; private set; }        //荷叶
        public GameObject Bone { get; private set; }             //骨头

        private Sequence _upDownSequence;
        /// <summary>
        /// Set in Init. The bobbing offsets from this position, and stopping snaps the transform
        /// back to it.
        /// </summary>
        private Vector3 _oriPos;

        public void Init()
        {
            _oriPos = transform.localPosition;
            SetScale(1, 0.5f);
        }
        
        /// <summary>
        /// First deactivates each of the three children that was found, then activates the chosen
        /// one. After the call at most one of them is visible.
        /// </summary>
        public void ChangeBridge(Type changeType)   
        {
            CheckGoProp(Bridge);
            CheckGoProp(Bone);
            CheckGoProp(LotusLeaf);

            switch (changeType)
            {
                case Type.ToBridge:
                    Bridge.SetActive(true);
                    break;
                case Type.ToBone:
                    Bone.SetActive(true);
                    break;
                case Type.ToLotusLeaf:
                    LotusLeaf.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Skips null, so a child whose path was not found is simply left alone.
        /// </summary>
        private void CheckGoProp(GameObject go)     //为空检查
        {
            if (null != go)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Scales uniformly on all axes. SetLink ties the tween to this gameObject's lifetime, so
        /// it is killed when the object is destroyed.
        /// </summary>
        public void SetScale(int scale, float time = 0.5f)
        {
            transform.DOScale(scale, time).SetLink(gameObject);
        }

        /// <summary>
        /// Three cases: stop pauses the loop and snaps back to _oriPos; start resumes an existing
        /// loop; the first start builds the loop. Calling stop before any start does nothing.
        /// </summary>
        public void UpAndDown(bool isBegin)
        {
            if (!isBegin && null != _upDownSequence)
            {
                _upDownSequence.Pause();
                transform.localPosition = _oriPos;
                return;
            }
            
            if (isBegin && null != _upDownSequence)
            {
                _upDownSequence.PlayForward();
                return;
            }
            
            if (isBegin && null == _upDownSequence)
            {
                // One cycle rises 0.01, returns, drops 0.01 and returns, at 0.5 s per leg, so it
                // takes 2 s. SetLoops(-1) repeats it forever.
                _upDownSequence = DOTween.Sequence().SetLink(gameObject);
                _upDownSequence.Append(transform.DOLocalMoveY(_oriPos.y + 0.01f, 0.5f).SetLink(gameObject))
                    .Append(transform.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject))
                    .Append(transform.DOLocalMoveY(_oriPos.y - 0.01f, 0.5f).SetLink(gameObject))
                    .Append(transform.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject)).SetLoops(-1);
                _upDownSequence.Play();
            }
        }

        public void SetLotusEffect()
        {
            LotusEffect.SetActive(true);
        }

        protected BridgeController_026(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LotusEffect = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大/荷叶波纹", transform);
            Bridge = BaseView.FindObject("新汉字-新字教学-第14课场景-汉字由甲申电-小桥", transform);
            LotusLeaf = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大",transform);
            Bone = BaseView.FindObject("骨头", transform);
        }

        public enum Type
        {
            ToBridge, ToBone, ToLotusLeaf
        }
    }
}
