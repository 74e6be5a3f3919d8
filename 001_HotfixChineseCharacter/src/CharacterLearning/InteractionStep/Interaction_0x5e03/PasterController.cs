/*
 * Places applique stickers on the cloth. Init stores the sticker prefab, and each Show call
 * instantiates it under the cloth transform, moves it to layer 13, positions it from a coordinate
 * pair and plays a pop-in scale. The new object is handed to the callback at once, before its
 * tweens finish.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public class PasterController : BaseWidgetWithSObject
    {
        public Transform PaperTrans { get; private set; }
        
        public GameObject Camera { get; private set; }
        
        private GameObject _paster;
        
        public void Init(GameObject paster)
        {
            _paster = paster;
        }

        /// <summary>
        /// x and y map to world x and z as (v - 0.5) * 3.48, so 0 to 1 covers -1.74 to 1.74; for
        /// example, x = 0.75 gives 0.87 and y = 0.5 gives 0. Scale goes from 1 up to 1.25 over
        /// 0.1s, then down to 0.7 over 0.08s after a 0.1s delay.
        /// </summary>
        public void Show(float x, float y, Action<GameObject> goInsCallBack)
        {
            // Init must have been called first, since the prefab comes from _paster.
            GameObject go = GameObject.Instantiate(_paster, PaperTrans);
            ChineseCharacterUtility.ChangeLayer(go.transform,13);
            go.transform.DORotate(new Vector3(0, 180, 0), 0).SetLink(go);
            go.transform.position = new Vector3((x-0.5f)*3.48f, 0, (y-0.5f)*3.48f);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.DOScale(1.25f, 0.1f).SetEase(Ease.Linear).SetLink(go);
            go.transform.DOScale(0.7f, 0.08f).SetEase(Ease.OutFlash).SetDelay(0.1f).SetLink(go);
            goInsCallBack.Invoke(go);
        }
        
        protected PasterController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both lookups start three levels above this transform.
            PaperTrans = BaseView.FindObject("布", transform.parent.parent.parent).transform;
            Camera = BaseView.FindObject("贴花/贴花镜头/Camera", transform.parent.parent.parent);
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
