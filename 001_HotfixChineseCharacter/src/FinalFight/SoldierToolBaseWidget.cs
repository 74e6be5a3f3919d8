/*
 * Switches a soldier tool between a shown state with a light effect and a hidden state with a
 * destroy effect. Init must run first. It finds both effects, shows their effect holders, and
 * deactivates them. It then records the destroy effect's original parent and local pose. HideTool
 * turns the light off and moves the destroy effect under the outside parent given by SetOutParent,
 * then activates it. ShowTool moves it back, restores the recorded pose and deactivates it again.
 */
using App.Main;
using UnityEngine;

namespace  Hotfix.ChineseCharacter.FinalFight
{
    public class SoldierToolBaseWidget : BaseWidget
    {
        private GameObject _propsLightEffect;
        private GameObject _propsLightDestroyEffect;
        private Transform _oriParent;
        private Vector3 _oriLocalPos;
        private Vector3 _oriLocalEuler;
        private float _oriScale;
        private Transform _outParent;
        protected SoldierToolBaseWidget(Transform trans) : base(trans)
        {
            
        }
        public void Init()
        {

            PreTool();
            // The effects' own parent, reused by ShowTool to return the destroy effect.
            _oriParent = BaseView.FindObject("GameObject",transform).transform;
            
            // Read after PreTool so the destroy effect has already been found.
            _oriLocalPos = _propsLightDestroyEffect.transform.localPosition;
            _oriLocalEuler = _propsLightDestroyEffect.transform.localEulerAngles;
            // Only the x scale is stored, so ShowTool restores a uniform scale.
            _oriScale = _propsLightDestroyEffect.transform.localScale.x;
        }

        public void SetOutParent(Transform outTrans)
        {
            _outParent = outTrans;
        }

        private void PreTool()
        {
            _propsLightEffect = BaseView.FindObject("GameObject/PropsLightEffect",transform);
            _propsLightDestroyEffect = BaseView.FindObject("GameObject/PropsLightDestroyEffect",transform);
            EffectManager.ShowHolders("PropsLightEffect",_propsLightEffect);
            EffectManager.ShowHolders("PropsLightDestroyEffect",_propsLightDestroyEffect);
            _propsLightEffect.SetActive(false);
            _propsLightDestroyEffect.SetActive(false);
        }

        public void HideTool()
        {
            _propsLightEffect.gameObject.SetActive(false);
            // If SetOutParent was never called, _outParent is null and the effect is moved to the
            // scene root.
            _propsLightDestroyEffect.transform.SetParent(_outParent);
            _propsLightDestroyEffect.gameObject.SetActive(true);
        }

        public void ShowTool()
        {
            _propsLightEffect.gameObject.SetActive(true);
            // Moved back under the original parent and restored to its original local pose.
            _propsLightDestroyEffect.transform.SetParent(_oriParent);
            _propsLightDestroyEffect.transform.localPosition = _oriLocalPos;
            _propsLightDestroyEffect.transform.localEulerAngles = _oriLocalEuler;
            // For example, a stored x scale of 0.5 becomes (0.5, 0.5, 0.5).
            _propsLightDestroyEffect.transform.localScale = Vector3.one * _oriScale;
            _propsLightDestroyEffect.gameObject.SetActive(false);
        }
    }
}
