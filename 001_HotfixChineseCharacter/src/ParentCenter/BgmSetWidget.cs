/*
 * Turns background music on or off for six areas (map, checkpoint, battle, training, poem,
 * homeland), with one master switch over all six luc BGM flags. A checkbox click writes its flag,
 * re-checks the master switch and saves. A master click writes all six flags, then Refresh pushes
 * the values back into every control before saving. The master reads as on while any flag is on,
 * so it turns off only when the last checkbox is cleared.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class BgmSetWidget : SetItemBaseWidget
    {
        public GameObject AllSwitch { get; private set; }

        public GameObject MapObj { get; private set; }
        public GameObject TrainObj { get; private set; }
        public GameObject HomelandObj { get; private set; }
        public GameObject CheckpointObj { get; private set; }
        public GameObject BattleObj { get; private set; }
        public GameObject PoemObj { get; private set; }

        private SwitchButtonWidget _allButton;
        private CheckBoxWidget _map;
        private CheckBoxWidget _checkpoint;
        private CheckBoxWidget _battle;
        private CheckBoxWidget _train;
        private CheckBoxWidget _poem;
        private CheckBoxWidget _homeland;

        protected BgmSetWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _allButton = this.AddWidget<SwitchButtonWidget>(AllSwitch.transform);
            _allButton.Init(IsAllOpen(), true, false, OnClickAllButton);
            _map = this.AddWidget<CheckBoxWidget>(MapObj.transform);
            // Checkboxes get isLogin true and isVip false, so CheckBoxWidget.NeedVipUser toggles
            // the box for any logged-in account and otherwise sends the show-setting-vip
            // notification with false.
            _map.Init(luc.MapSceneBgm, true, false, OnClickMapSceneButton);  
            _battle = this.AddWidget<CheckBoxWidget>(BattleObj.transform);
            _battle.Init(luc.BattleBgm, true, false,OnClickBattleButton);
            _train = this.AddWidget<CheckBoxWidget>(TrainObj.transform);
            _train.Init(luc.TrainingBgm, true, false, OnClickTrainingButton);
            _checkpoint = this.AddWidget<CheckBoxWidget>(CheckpointObj.transform);
            _checkpoint.Init(luc.CheckpointBgm, true, false, OnClickCheckpointButton);
            _poem = this.AddWidget<CheckBoxWidget>(PoemObj.transform);
            _poem.Init(luc.PoemBgm, true, false,OnClickPoemButton);
            _homeland = this.AddWidget<CheckBoxWidget>(HomelandObj.transform);
            // The homeland checkbox is wired to OnClickSpriteIsLandButton, which writes
            // luc.HomelandBgm.
            _homeland.Init(luc.HomelandBgm, true, false, OnClickSpriteIsLandButton);

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Lookups are relative to this widget's transform and must succeed before Initialize,
            // which dereferences each result.
            AllSwitch = BaseView.FindObject("开关按钮/全部开启/SwitchButton", transform);
            MapObj = BaseView.FindObject("开关按钮/大地图", transform);
            TrainObj = BaseView.FindObject("开关按钮/汉字训练", transform);
            HomelandObj = BaseView.FindObject("开关按钮/精灵岛", transform);
            CheckpointObj = BaseView.FindObject("开关按钮/关卡学习", transform);
            BattleObj = BaseView.FindObject("开关按钮/精灵挑战", transform);
            PoemObj = BaseView.FindObject("开关按钮/国学", transform);
        }

        /// <summary>
        /// Any-of test over the six flags: with only PoemBgm on it returns true, and with all six
        /// off it returns false.
        /// </summary>
        private bool IsAllOpen()
        {
            if (luc.MapSceneBgm ||
                luc.CheckpointBgm ||
                luc.BattleBgm ||
                luc.TrainingBgm ||
                luc.PoemBgm ||
                luc.HomelandBgm){
                return true;
            }

            return false;

        }

        /// <summary>
        /// Writes the same value to all six flags, then Refresh runs RefreshItem so every checkbox
        /// shows it; CheckBoxWidget.Reset invokes no click callback, so the per-area handlers are
        /// not re-entered.
        /// </summary>
        private void OnClickAllButton(bool isOpen){
            luc.MapSceneBgm = isOpen;
            luc.CheckpointBgm = isOpen;
            luc.BattleBgm = isOpen;
            luc.TrainingBgm = isOpen;
            luc.PoemBgm = isOpen;
            luc.HomelandBgm = isOpen;
            Refresh();
            SaveConfig();
        }

        /// <summary>
        /// Each per-area handler works the same way: it stores the flag, re-evaluates the master
        /// switch from all six flags, then saves. Only the master is reset, because the clicked
        /// checkbox has already flipped its own state.
        /// </summary>
        private void OnClickMapSceneButton(bool isOpen){
            luc.MapSceneBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }

        private void OnClickCheckpointButton(bool isOpen){
            luc.CheckpointBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }
	    
        private void OnClickBattleButton(bool isOpen){
            luc.BattleBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }
	    
        private void OnClickTrainingButton(bool isOpen){
            luc.TrainingBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }
        
	
        private void OnClickPoemButton(bool isOpen){
            luc.PoemBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }

        private void OnClickSpriteIsLandButton(bool isOpen){
            luc.HomelandBgm = isOpen;
            ChangeAllButton();
            SaveConfig();
        }

        protected override void Refresh()
        {
            base.Refresh();
            RefreshItem();
        }

        /// <summary>
        /// Resets every control from luc without firing callbacks, so nothing is saved or
        /// re-entered from here.
        /// </summary>
        private void RefreshItem(){
            _allButton.Reset(IsAllOpen());
            _map.Reset(luc.MapSceneBgm);
            _checkpoint.Reset(luc.CheckpointBgm);
            _battle.Reset(luc.BattleBgm);
            _train.Reset(luc.TrainingBgm);
            _poem.Reset(luc.PoemBgm);
            _homeland.Reset(luc.HomelandBgm);

        }

        private void ChangeAllButton()
        {
            _allButton.Reset(IsAllOpen());
        }
    }
}
