/*
 * A scene widget that shows one of three child objects (bridge, bone or lotus leaf), tweens its
 * own scale, and can bob up and down in an endless loop. InitFinder finds the children by path
 * under this transform. Init must run before UpAndDown, because the bob is centred on the local
 * position that Init records.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using ILRuntime.Redstone;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535
{
    public class BridgeController_026 : BaseWidgetWithSObject
    {
        public GameObject LotusEffect { get; private set; }
        public GameObject Bridge { get; private set; }
        public GameObject LotusLeaf { get; private set; }
        public GameObject Bone { get; private set; }

        Sequence _upDownSequence;
        /// <summary>
        /// Recorded by Init. UpAndDown uses it as the centre of the bob and as the position to snap
        /// back to when the bob stops.
        /// </summary>
        Vector3 _oriPos;

        public void Init()
        {
            _oriPos = transform.localPosition;
            // Tweens to a uniform scale of 1 over half a second.
            SetScale(1, 0.5f);
        }

        public void ChangeBridge(Type changeType)
        {
            // All three children are hidden first, so only the one chosen by the switch is left
            // visible. Children that were not found (null) are skipped.
            CheckGoProp(Bridge);
            CheckGoProp(LotusLeaf);
            CheckGoProp(Bone);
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

        private void CheckGoProp(GameObject go)
        {
            if (null != go)
            {
                go.SetActive(false);
            }
        }

        public void SetScale(int scale, float time = 0.5f)
        {
            // SetLink ties the tween's lifetime to this gameObject, so the tween dies with the
            // object.
            transform.DOScale(scale, time).SetLink(gameObject);
        }

        public void UpAndDown(bool isBegin)
        {
            // Three cases. Stopping pauses the sequence and resets the position; starting resumes
            // an existing sequence or builds a new one. A stop request with no sequence built does
            // nothing.
            if (!isBegin && _upDownSequence != null)
            {
                _upDownSequence.Pause();
                // Pausing can leave the object partway up or down, so it is put back at _oriPos.
                transform.localPosition = _oriPos;
            }
            else if (isBegin && _upDownSequence != null)
            {
                _upDownSequence.PlayForward();
            }
            else if (isBegin && _upDownSequence == null)
            {
                _upDownSequence = DOTween.Sequence().SetLink(gameObject);
                // One cycle moves up 0.01, back, down 0.01, and back, each step taking 0.5 s. That
                // makes 2 s per loop, repeated without end until paused.
                _upDownSequence.Append(transform.DOLocalMoveY(_oriPos.y + 0.01f, 0.5f).SetLink(gameObject))
                               .Append(transform.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject))
                               .Append(transform.DOLocalMoveY(_oriPos.y - 0.01f, 0.5f).SetLink(gameObject))
                               .Append(transform.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject))
                               .SetLoops(-1);            //设置循环次数为-1,表示无限循环
                _upDownSequence.Play();
            }
        }

        public void SetLotusEffect()
        {
            // This only turns the effect on; nothing in this class turns it off again.
            LotusEffect.SetActive(true);
        }

        protected BridgeController_026(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LotusEffect = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大/荷叶波纹", transform);
            Bridge = BaseView.FindObject("新汉字-新字教学-第14课场景-汉字由甲申电-小桥", transform);
            LotusLeaf = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大", transform);
            Bone = BaseView.FindObject("骨头", transform);
        }

        /// <summary>
        /// Chooses which child ChangeBridge leaves active.
        /// </summary>
        public enum Type
        {
            ToBridge,
            ToBone,
            ToLotusLeaf
        }
    }
}
