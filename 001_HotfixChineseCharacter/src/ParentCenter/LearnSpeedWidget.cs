/*
 * Five-step learning speed selector stored in luc.Speed, with items carrying 0, 6, 12, 18 and
 * 1440. IsOn picks the item whose value equals luc.Speed. A non-VIP user whose CurrentLessonId is
 * within GetFreeMaxCheckpointNum() is the exception and always sees the 1440 item selected.
 * Selecting an item deselects the previous one and saves its value; Refresh rebuilds the selection
 * with callbacks suppressed.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class LearnSpeedWidget : SetItemBaseWidget
    {
        public GameObject Item_0 { get; private set; }
        public GameObject Item_1 { get; private set; }
        public GameObject Item_2 { get; private set; }
        public GameObject Item_3 { get; private set; }
        public GameObject Item_4 { get; private set; }

        private ToggleItemWidget[] _toggleItems;
        private ToggleItemWidget _lastItem;
        private StorageCommonDataProxy _commonDataProxy;

        protected LearnSpeedWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _toggleItems = new ToggleItemWidget[5];
            _toggleItems[0] = this.AddWidget<ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = this.AddWidget<ToggleItemWidget>(Item_1.transform);
            _toggleItems[2] = this.AddWidget<ToggleItemWidget>(Item_2.transform);
            _toggleItems[3] = this.AddWidget<ToggleItemWidget>(Item_3.transform);
            _toggleItems[4] = this.AddWidget<ToggleItemWidget>(Item_4.transform);
            for (var i = 0; i < _toggleItems.Length; i++){
                // Values step by 6 for the first four items, and the last is forced to 1440: i
                // from 0 to 3 gives 0, 6, 12, 18, and i = 4 gives 1440.
                var speed = i * 6;
                if (i > 3)
                {
                    speed = 1440;
                }
                var isOn = IsOn(speed);
                _toggleItems[i].Init(speed, ToggleValueChange, isOn,true, true);
                if (isOn){
                    _lastItem = _toggleItems[i];
                }
            }
            _isInitToggle = false;
        }
        
        private bool IsOn(int speed){
            // A non-VIP user at CurrentLessonId 3 with a free maximum of 5 sees only 1440
            // selected, whatever luc.Speed holds. The same user at lesson 6 sees luc.Speed.
            if (!_gameProxy.IsVip() && _commonDataProxy.CurrentLessonId <= _gameProxy.GetFreeMaxCheckpointNum())
            {
                return speed == 1440;
            }
            
            // If luc.Speed matches none of the five values, no item is on and _lastItem keeps its
            // earlier value.
            return luc.Speed == speed;
        }

        protected override void Refresh()
        {
            base.Refresh();
            _isInitToggle = true;
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                var isOn = IsOn(_toggleItems[i].intValue);
                _toggleItems[i].SetOn(isOn);
                if (isOn)
                {
                    _lastItem = _toggleItems[i];
                }
            }

            _isInitToggle = false;
        }
        private void ToggleValueChange(ToggleItemWidget item, bool isOn){
            if (isOn && !_isInitToggle){
                if (_lastItem != null){
                    _lastItem.SetOn(false);
                }

                SaveLearningConfig(item.intValue);
                _lastItem = item;
            }
        }

        /// <summary>
        /// luc.Speed is saved even while IsOn forces the 1440 item, so a later Refresh shows 1440
        /// again until that condition ends.
        /// </summary>
        private void SaveLearningConfig(int speed){
            Log.Info($"bblong 修改配置：{speed}");
            luc.Speed = speed;
            SaveConfig();
        }

        protected override void InitFinder(){
            base.InitFinder();
            Item_0 = BaseView.FindObject("进度连接线/Item_Toggle_0", transform);
            Item_1 = BaseView.FindObject("进度连接线/Item_Toggle_1", transform);
            Item_2 = BaseView.FindObject("进度连接线/Item_Toggle_2", transform);
            Item_3 = BaseView.FindObject("进度连接线/Item_Toggle_3", transform);
            Item_4 = BaseView.FindObject("进度连接线/Item_Toggle_4", transform);
        }
    }
}
