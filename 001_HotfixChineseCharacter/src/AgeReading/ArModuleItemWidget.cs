/*
 * A toggle item that keeps its confirmed value in the data object and a separate pending value
 * changed by clicks. ShowItem copies the confirmed value into the pending one.
 * CheckIsChangeChooseState compares the two, GetChooseData commits the pending value into the
 * data, and ResetItem throws it away.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArModuleItemWidget : ArNormalClickBaseWidget
    {
        private ModuleChooseData _data;
        
        private bool _hasChoose;
        
        private GameObject _chooseObj;
        private TMP_Text _tmpText;

        public void ShowItem(ModuleChooseData data, Transform parent)
        {
            _data = data;
            transform.SetParent(parent);
            _hasChoose = data.hasChoose;
            _chooseObj.SetActive(data.hasChoose);
            _tmpText.text = data.moduleName;
            
            gameObject.SetActive(true);
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // Each click flips only the pending value and its checkmark; the data object is left
            // unchanged until GetChooseData.
            _hasChoose = !_hasChoose;
            _chooseObj.SetActive(_hasChoose);
        }

        public bool CheckIsChangeChooseState()
        {
            return _hasChoose != _data.hasChoose;
        }

        public ModuleChooseData GetChooseData()
        {
            // This writes into the data object itself, so later calls to CheckIsChangeChooseState
            // compare against the committed value.
            _data.hasChoose = _hasChoose;
            return _data;
        }

        public void ResetItem()
        {
            // This restores the pending value from the committed one, so any unconfirmed clicks
            // are lost.
            _hasChoose = _data.hasChoose;
            _chooseObj.SetActive(_hasChoose);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        protected ArModuleItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _chooseObj = BaseView.FindObject("Icon/Choose", transform);
            _tmpText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }
    }
}
