/*
 * Base for a draggable catcher that collects falling items. Init builds a horizontal plane through
 * its position, attaches a drag widget on the scene camera, stores the down and up callbacks, and
 * subscribes to trigger entries. Dragging moves the catcher only along X within a clamp. Touching
 * an item whose name contains one of typeNames hides it, or plays the explosion for a bomb, then
 * passes the matched index and the number parsed from the name to GetFalling, which subclasses
 * override. On TV, BindTvButton maps remote left and right presses to timed moves, and
 * UnBindTvButton removes them.
 */
using System;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{ public class TakeFallingController_Base : BaseWidgetWithSObject
    {
        public string[] typeNames;
        public BoxCollider box;
        public Vector4 limitData;
        public DragEvent3D eventDrag;
        /// <summary>
        /// Stored by Init for subclasses; this class never invokes it.
        /// </summary>
        protected Action _getTrueType;
        
        /// <summary>
        /// 是否为电视端
        /// </summary>
        private bool _isTv;
        public Animator anim;
        private Transform _thisTrans;
        /// <summary>
        /// 3DUI平面
        /// </summary>
        private Plane _plane;
        private Action _downCallBack;
        private Action _upCallBack;

        protected TakeFallingController_Base(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The camera argument is not used here; dragging uses the scene proxy's main camera.
        /// </summary>
        public virtual void Init(Camera camera, Action downCallBack, Action upCallBack, Action getTrueType)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _thisTrans = transform;
            _plane = new Plane(Vector3.up, _thisTrans.position);
            eventDrag = AddWidget<DragEvent3DWidget>(transform).SetDrag(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera, OnDownCallBack, OnDragCallBack,
                OnUpCallBack);
            eventDrag.SetPlane(_plane);
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
            _getTrueType = getTrueType;
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject) return;

            // Unhooks the trigger handler added in Init.
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnDownCallBack(DragEvent3D data)
        {
            _downCallBack?.Invoke();
            anim.SetBool("Move",true);
        }

        private void OnDragCallBack(DragEvent3D data)
        {
            LimitDragPos();
        }

        private void OnUpCallBack(DragEvent3D data)
        {
            _upCallBack?.Invoke();
            anim.SetBool("Move",false);
            PlayAnimState("Idle");
        }

        private void OnTriggerEnter(object obj)
        {
            // Only Collider payloads are handled.
            if (!(obj is Collider collider))
            {
                return;
            }

            for (int i = 0; i < typeNames.Length; i++)
            {
                // The order of typeNames sets the type index passed to GetFalling; the first match
                // wins.
                if (collider.gameObject.name.Contains(typeNames[i]))
                {
                    int value = -1;
                    // Reads the digits between the first '_' and '(', e.g. '书本_2(Clone)' gives 2;
                    // a non-number there logs and ignores the hit.
                    if (!int.TryParse(collider.gameObject.name.Split('_')[1].Split('(')[0], out value))
                    {
                        XPI.Log.Info("检查对应资源的命名");
                        return;
                    }

                    // Bombs are shut down in steps: tweens stop, collider and mesh turn off so
                    // they cannot hit again, child 0 hides and child 1's effect plays, then the
                    // object hides after 1.5 s.
                    if (collider.gameObject.name.Contains("炮弹"))
                    {
                        GameObject boom = collider.gameObject;
                        boom.transform.DOKill();
                        boom.GetComponent<Collider>().enabled = false;
                        collider.GetComponent<MeshRenderer>().enabled = false;
                        boom.transform.GetChild(0).gameObject.SetActive(false);
                        boom.transform.GetChild(1).GetComponent<App.Main.EffectHolder>().Play();
                        ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
                        {
                            boom.SetActive(false);
                        });
                    }
                    else
                    {
                        collider.gameObject.SetActive(false);
                    }

                    GetFalling(i, value);
                    break;
                }
            }
        }

        public virtual void GetFalling(int type, int num)
        {
        }

        protected void PlayAnimState(string stateName)
        {
            
            anim.SetTrigger(stateName);
        }

        private void LimitDragPos()
        {
            float x = _thisTrans.position.x;
            // Only X follows the drag, clamped to limitData.x..limitData.y; Y is pinned to 0.1 and
            // Z to 0.
            x = Mathf.Clamp(x, limitData.x, limitData.y);
            _thisTrans.position = new Vector3(x, 0.1f, 0);
        }
        
        //TV端
        private void OnPressButton(object button)
        {
            RemoteControlButton btn = (RemoteControlButton) button;
            
            // The down callback fires even when dragging is disabled.
            OnDownCallBack(null);
            
            if(!eventDrag.enabled) return;
            if (btn == RemoteControlButton.LEFT) //向左
            {
                // Travel time scales with distance, so a full 7-unit run between 3.5 and -3.5
                // takes 3 s; from x = 0 it takes 1.5 s.
                float dtime = ((transform.position.x + 3.5f)/7) * 3;
                transform.DOMoveX(-3.5f, dtime).SetEase(Ease.Linear).SetLink(gameObject);
            }
            else if (btn == RemoteControlButton.RIGHT) //向右
            {
                float dtime = ((3.5f - transform.position.x) / 7) * 3;
                transform.DOMoveX(3.5f, dtime).SetEase(Ease.Linear).SetLink(gameObject);
            }
        }
        
        //TV端
        private void OnReleaseButton(object button)
        {
            // Stops any button-driven move before signalling release.
            transform.DOKill();
            OnUpCallBack(null);
        }
        
        //TV端
        public void BindTvButton()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
            }
        }
        
        //TV端
        public void UnBindTvButton()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
            }
        }
    }
}
