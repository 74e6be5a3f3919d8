/*
 * Models one segment in a tree of snake segments. Each node keeps its children in insertion order
 * and a link to its parent. The virtual UpdatePosition, SetShowSnakePos and UpdateMaterialQueue
 * only forward to every child here, so a call on the root walks the whole tree. Each segment also
 * fades the _Alpha of its renderer's second material and sets its render queue, so that
 * later-drawn parts sort above earlier ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using static Hotfix.Audio;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerSnakeComponent : BaseWidgetWithSObject
    {
        public int _index;
        protected List<RulerSnakeComponent> _childrenList = new List<RulerSnakeComponent>();
        protected RulerSnakeComponent _parentNode;
        public Transform snakeNoteEndTF;
        public Renderer bodyRender;
        Material _bodyMat;
        public Collider collider;

        public GameObject endShowEF;
        public Material showEFMat;

        int _matQueue = 3000 + 30;

        protected RulerSnakeComponent(Transform transform) : base(transform) { }
        protected override void Initialize()
        {
            base.Initialize();
            OnAwake();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public virtual void OnAwake()
        {
            // bodyRender must already be set and must hold at least two materials; Unity's
            // material and materials accessors return per-renderer instances, so alpha changes
            // touch only this segment.
            _bodyMat = bodyRender.material;
            showEFMat = bodyRender.materials[1];
            showEFMat.SetFloat("_Alpha", 0);
        }

        public void AddChild(RulerSnakeComponent c)
        {
            _childrenList.Add(c);
            // The child's parent link is overwritten, but the child is not removed from any
            // earlier parent's list.
            c.SetParent(this);
        }

        public RulerSnakeComponent GetChild(int n)
        {
            // Indexing is one-based: GetChild(1) returns the first child, while 0, negatives or
            // anything above Count return null.
            if (n > 0 && n <= _childrenList.Count)
                return _childrenList[n - 1];
            else
            {
                //获取不到
                return null;
            }
        }

        public virtual void UpdatePosition()
        {
            for (int i = 0; i < _childrenList.Count; i++)
            {
                _childrenList[i].UpdatePosition();
            }
        }
        public virtual void SetShowSnakePos()
        {
            for (int i = 0; i < _childrenList.Count; i++)
            {
                _childrenList[i].SetShowSnakePos();
            }
        }

        public void SetEndShowMat(float from,float to, float time)
        {
            // SetLink ties the tween to gameObject so it is killed when that object is destroyed;
            // the null check covers showEFMat being cleared while the tween runs.
            var tw = DOVirtual.Float(from, to, time, x=> { if (showEFMat != null) showEFMat.SetFloat("_Alpha",x); }).SetLink(gameObject);
        }

        public void ChangeMat(Material material)
        {
            _bodyMat = material;
            SetEndShowMat(1f, 0, 0.1f);
        }

        public void SetParent(RulerSnakeComponent parent)
        {
            _parentNode = parent;
        }

        public virtual Transform GetBodyEndTF()
        {
            // Throws NullReferenceException on a segment with no parent, since _parentNode is set
            // only through SetParent.
            return _parentNode.snakeNoteEndTF;
        }

        public virtual RulerSnakeComponent GetBodyRSC()
        {
            return _parentNode;
        }

        public virtual int GetBodyQueue()
        {
            return _matQueue;
        }

        public void SetMaterial(Material material, bool isSetRenderQueue = false)
        {
            bodyRender.material = material;
            if (isSetRenderQueue)
            {
                // Names are checked case-sensitively, and "body" is tested before "Head"; a name
                // containing neither leaves _matQueue and the queue unchanged. For example, _index
                // 5 gives 3000 + 25 = 3025, and Head gets 3031, one above the highest body value
                // of 3030.
                if (transform.name.Contains("body"))
                {
                    _matQueue = 3000 + (30 - _index);
                    SetMaterialQueue(_matQueue);
                }
                else if (transform.name.Contains("Head"))
                {
                    _matQueue = 3031;
                    SetMaterialQueue(_matQueue);
                }
            }
        }

        public void SetMaterialQueue(int num)
        {
            bodyRender.material.renderQueue = num;
        }

        public virtual void UpdateMaterialQueue()
        {
            for (int i = 0; i < _childrenList.Count; i++)
            {
                _childrenList[i].UpdateMaterialQueue();
            }
        }

        public float GetMatQueue()
        {
            return _matQueue;
        }

        public void SetCollider(bool able)
        {
            collider.enabled = able;
        }
    }
}
