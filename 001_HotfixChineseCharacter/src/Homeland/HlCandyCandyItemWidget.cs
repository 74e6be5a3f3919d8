/*
 * Controls one candy or lollipop, switching its Rigidbody and colliders between a physics state
 * and a carried state. Show and Hide toggle visibility and kinematic mode, SetBeenCollect freezes
 * the item and turns off collision when it is picked up, and SetFly releases it back to its
 * original parent. isFree marks when OnTriggerStay may push the item off walls.
 */
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyCandyItemWidget : BaseWidget
    {
        public Transform candy;
        /// <summary>
        /// True while the item is loose; cleared when it is collected and restored one frame-time
        /// after a non-lollipop is flung out.
        /// </summary>
        public bool isFree = false;
        public bool isLollipop = false;

        public string currentCharacter;

        Transform _oriParent;
        Rigidbody _rigidBody;
        Collider[] _colls;
        float _oriScale;

        Material _mat;

        protected override void Initialize()
        {
            base.Initialize();
            candy = transform;
            _oriParent = candy.parent;
            _oriScale = candy.localScale.x;
            _rigidBody = candy.GetComponent<Rigidbody>();
            _colls = candy.GetComponentsInChildren<Collider>();
            isFree = true;
            gameObject.HandleOnTriggerStayEvent(OnTriggerStay);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (gameObject != null)
            {
                gameObject.UnHandleOnTriggerStayEvent(OnTriggerStay);
            }
        }

        public void Init(string character, Texture t)
        {
            isLollipop = true;
            currentCharacter = character;

            // The material is copied once, so later Init calls only swap the texture and other
            // items sharing the original material are untouched. The first child may hold at most
            // two renderer children, and the first of them must have a Renderer.
            if (null == _mat)
            {
                Renderer[] renderers = new Renderer[2];
                for (int i = 0; i < candy.GetChild(0).childCount; i++)
                {
                    renderers[i] = candy.GetChild(0).GetChild(i).GetComponent<Renderer>();
                }
                _mat = new UnityEngine.Material(renderers[0].material);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] != null)
                    {
                        renderers[i].material = _mat;
                    }
                }
            }

            _mat.SetTexture("_MainTex", t);
        }

        public void Show()
        {

            // Starts nearly invisible and tweens back to the cached scale over 0.5 s.
            candy.localScale = UnityEngine.Vector3.one * 0.001f;
            candy.DOScale(_oriScale, 0.5f).SetLink(candy.gameObject);

            gameObject.SetActive(true);

            _rigidBody.isKinematic = false;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _rigidBody.isKinematic = true;
        }

        public void SetBeenCollect()
        {
            candy.DOKill();
            _rigidBody.isKinematic = true;
            for (int i = 0; i < _colls.Length; i++)
            {
                _colls[i].enabled = false;
            }
            isFree = false;
        }

        public void SetFly(UnityEngine.Vector3 f)
        {
            candy.SetParent(_oriParent);
            for (int i = 0; i < _colls.Length; i++)
            {
                _colls[i].enabled = true;
            }

            _rigidBody.isKinematic = false;

            // A lollipop is only dropped under physics: it gets no impulse and no scale restore,
            // and isFree stays false.
            if(isLollipop)
            {
                return;
            }

            _rigidBody.AddForce(f, ForceMode.Impulse);

            candy.DOScale(_oriScale, 0.3f).SetLink(candy.gameObject);

            // isFree returns after a delay equal to the current frame time, so the freshly flung
            // candy is not pushed by walls straight away.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=> { isFree = true; }, Time.deltaTime);
        }

        void OnTriggerStay(object other)
        {
            if(isFree)
            {
                Transform t = ((Collider)other).transform;
                if (t.name.Contains("wall"))
                {
                    // Pushes horizontally away from the wall's origin with an impulse of 2 on
                    // every stay callback, ignoring any height difference.
                    Vector3 v = new Vector3(candy.position.x - t.position.x, 0f, candy.position.z - t.position.z);
                    _rigidBody.AddForce(v.normalized*2f, ForceMode.Impulse);
                }
            }
            
        }

        protected HlCandyCandyItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
