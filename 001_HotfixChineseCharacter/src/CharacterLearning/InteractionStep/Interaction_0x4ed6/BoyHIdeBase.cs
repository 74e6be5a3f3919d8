/*
 * Shared state and tap flow for a hiding spot. Taps reach OnDownHide, which forwards only while
 * isWork is true. OnDown then disables the collider and reports the spot through the stored onDown
 * callback, but only while no boy is found. Subclasses then call ChooseBoy to place the next boy
 * and FindBoy to report him through onFindBoy. The counter that picks boys lives on
 * haveFoundControl, not on the spot.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using Hotfix;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class BoyHIdeBase : BaseWidgetWithSObject
    {
        public BoxCollider box;

        public GameObject hideobj;
        public Transform boy;
        public Transform guidePoint;
        
        public bool isWork;
        public bool isBoyBeenFound;
        public bool isFirstBoyBeenFound;
        public bool isOnDown;
        
        public HaveFoundControl haveFoundControl;
        public HInt hintControl;
        public List<Transform> hidePoint = new List<Transform>();
        public List<GameObject> boys = new List<GameObject>();
        public GameObject chieseEF;
        protected Animator _boyAni;
        protected GameObject _aBoy;

        public HeFirstBoyControl _firstboy;
        
        private Vector3 _oriBoyPosition;
        private Transform _oriBoyParent;

        private Action<BoyHIdeBase> _onDown;
        private Action<Transform> _onFindBoy;
        private DownEvent _event;
        
        protected BoyHIdeBase(Transform transform) : base(transform)
        {
        }
		
		// 生命周期-初始化
		protected override void Initialize()
		{
			base.Initialize();
            box = transform.GetComponent<BoxCollider>();
            hideobj = transform.GetChild(0).gameObject;
            guidePoint = transform.Find("引导点");
            // Order matters: index 0 is 隐藏点1 and index 1 is 隐藏点2, and the subclasses and
            // HidePointNum rely on these indices.
            hidePoint.Add(transform.Find("隐藏点1"));
            hidePoint.Add(transform.Find("隐藏点2"));
            hintControl = AddWidget<HInt>(transform);
        }
		
        /// <summary>
        /// Must run before SetInteractable, which uses the DownEvent fetched here. The callbacks
        /// and the boy's original placement are stored only while no boy is found. Otherwise the
        /// boy's Animator just gets the CrouchIdle trigger.
        /// </summary>
        public virtual void Init(Action<BoyHIdeBase> onDown, Action<Transform> onFindBoy)
        {
            gameObject.OnDown(OnDownHide);
            _event = gameObject.GetComponent<DownEvent>();

            if (!isBoyBeenFound)
            {
                _onDown = onDown;
                _onFindBoy = onFindBoy;
                _oriBoyPosition = boy.localPosition;
                _oriBoyParent = boy.parent;
            }
            else
            {
                boy.GetComponent<Animator>().SetTrigger("CrouchIdle");
            }
        }
        
        /// <summary>
        /// Deactivating first makes the effect object go through activation again even if it was
        /// already active. The character's pronunciation is then requested by notification.
        /// </summary>
        public void PlayCharacterEFandAudio(GameObject chineseEF)
        {
	        chineseEF.SetActive(false);
	        chineseEF.SetActive(true);
	        Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        
        public virtual void OnDownHide()
        {
	        if (isWork)
	        {
		        OnDown();
	        }
        }

        /// <summary>
        /// Pre-increments haveFoundControl.hasClickCount and uses the result: 1, 2 and 3 pick
        /// boys[0], boys[1] and boys[2]. The third case also disables the collider of every spot in
        /// boyHideList. Any other count leaves _boyAni and _aBoy unchanged. The chosen boy is
        /// reparented to hideTrans at zero local position, with his first child also zeroed.
        /// </summary>
        public void ChooseBoy(int number,Transform hideTrans)
        {
	        int temp = ++haveFoundControl.hasClickCount;
	        switch (temp)
	        {
		        case 1:
			        boys[0].transform.SetParent(hideTrans);
			        boys[0].transform.localPosition = Vector3.zero;
			        boys[0].transform.GetChild(0).localPosition = Vector3.zero;
			        
			        _boyAni =boys[0].transform.GetChild(0).GetComponent<Animator>();
			        _aBoy = boys[0].transform.GetChild(0).gameObject;
			        break;
		        case 2:
			        boys[1].transform.SetParent(hideTrans);
			        boys[1].transform.localPosition = Vector3.zero;
			        boys[1].transform.GetChild(0).localPosition = Vector3.zero;
			        _boyAni =boys[1].transform.GetChild(0).GetComponent<Animator>();
			        _aBoy = boys[1].transform.GetChild(0).gameObject;
			        break;
		        case 3:
			        boys[2].transform.SetParent(hideTrans);
			        boys[2].transform.localPosition = Vector3.zero;
			        boys[2].transform.GetChild(0).localPosition = Vector3.zero;
			        _boyAni =boys[2].transform.GetChild(0).GetComponent<Animator>();
			        _aBoy = boys[2].transform.GetChild(0).gameObject;
			        for (int i = 0; i < haveFoundControl.boyHideList.Count; i++)
			        {
			            haveFoundControl.boyHideList[i].box.enabled =false;
			        }
			        break;
	        }
        }
	
        public virtual void OnDown()
        {
            // Does nothing once a boy has been found at this spot.
            if (!isBoyBeenFound)
            {
	            box.enabled = false;
                _onDown(this);
            }
        }

        public void SetInteractable(bool isInteractable)
        {
            _event.enabled = isInteractable;
        }

        /// <summary>
        /// Reports _aBoy's transform when ChooseBoy has set one, otherwise the boy field. Nothing
        /// is reported once isBoyBeenFound is true, so callers set that flag afterwards.
        /// </summary>
        public virtual void FindBoy()
        {
            if (!isBoyBeenFound)
            {
                if (_aBoy == null)
                    _onFindBoy(boy);
                else
                    _onFindBoy(_aBoy.transform);
            }
        }

        /// <summary>
        /// Returns 0 when the first hide point is active in the hierarchy and 1 otherwise,
        /// including when neither point is active.
        /// </summary>
        public int HidePointNum()
        {
            if (hidePoint[0].gameObject.activeInHierarchy)
            {
                return 0;
            }

            return 1;
        }
        
        public virtual void Hint()
        {
	        hintControl.HintOnce();
        }

        public virtual void StopHint()
        {
	        hintControl.StopHint();
        }
        
        /// <summary>
        /// StopFeedback, StopAnimation and TVAdapterGuidePoint do nothing here and exist to be
        /// overridden.
        /// </summary>
        public virtual void StopFeedback()
        {
        }
        
        public virtual void StopAnimation()
        {
        }

        public virtual void TVAdapterGuidePoint()
        {
        }
    }
}
