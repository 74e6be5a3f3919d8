using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public partial class Interaction_0x9875_Widget : InteractionBaseWidget
    {
        public GameObject CameraPoint { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject EleTorchCtrl { get; private set; }
        public GameObject BookCtrl { get; private set; }
        public GameObject PagPages4 { get; private set; }
        public GameObject PagShowEffects5 { get; private set; }
        public GameObject PagHintEffects5 { get; private set; }
        public GameObject PagPages0 { get; private set; }
        public GameObject PagShowEffects1 { get; private set; }
        public GameObject PagHintEffects1 { get; private set; }
        public GameObject PagPages1 { get; private set; }
        public GameObject PagHintEffects2 { get; private set; }
        public GameObject PagShowEffects2 { get; private set; }
        public GameObject PagPages2 { get; private set; }
        public GameObject PagHintEffects3 { get; private set; }
        public GameObject PagShowEffects3 { get; private set; }
        public GameObject PagPages3 { get; private set; }
        public GameObject PagHintEffects4 { get; private set; }
        public GameObject PagShowEffects4 { get; private set; }
        public GameObject PagPageInses4 { get; private set; }
        public GameObject PagTailEffects5 { get; private set; }
        public GameObject PagPageInses0 { get; private set; }
        public GameObject PagTailEffects1 { get; private set; }
        public GameObject PagPageInses1 { get; private set; }
        public GameObject PagTailEffects2 { get; private set; }
        public GameObject PagPageInses2 { get; private set; }
        public GameObject PagTailEffects3 { get; private set; }
        public GameObject PagPageInses3 { get; private set; }
        public GameObject PagTailEffects4 { get; private set; }
        public GameObject WholeMask { get; private set; }

        protected Interaction_0x9875_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            CameraPoint = BaseView.FindObject("CameraPoint", transform);

            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);

            CharacterEffect = BaseView.FindObject("字特效", transform);

            EleTorchCtrl = BaseView.FindObject("页_小游戏/手电筒", transform);

            BookCtrl = BaseView.FindObject("页_小游戏/书", transform);

            PagPages4 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页", transform);

            PagShowEffects5 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页/书页展示", transform);

            PagHintEffects5 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页/书页提示", transform);

            PagPages0 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页001", transform);

            PagShowEffects1 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页001/书页展示", transform);

            PagHintEffects1 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页001/书页提示001", transform);

            PagPages1 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页004", transform);

            PagHintEffects2 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页004/书页提示004", transform);

            PagShowEffects2 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页004/书页展示", transform);

            PagPages2 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页007", transform);

            PagHintEffects3 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页007/书页提示007", transform);

            PagShowEffects3 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页007/书页展示", transform);

            PagPages3 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页008", transform);

            PagHintEffects4 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页008/书页提示008", transform);

            PagShowEffects4 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页008/书页展示", transform);

            PagPageInses4 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_1/书页_2", transform);

            PagTailEffects5 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_1/书页_2/拖尾特效", transform);

            PagPageInses0 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_009/书页_010", transform);

            PagTailEffects1 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_009/书页_010/拖尾特效", transform);

            PagPageInses1 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_033/书页_034", transform);

            PagTailEffects2 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_033/书页_034/拖尾特效", transform);

            PagPageInses2 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_057/书页_058", transform);

            PagTailEffects3 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_057/书页_058/拖尾特效", transform);

            PagPageInses3 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_065/书页_066", transform);

            PagTailEffects4 = BaseView.FindObject("页_小游戏/书/汉字新字教学@书页_NOani_0/书页_065/书页_066/拖尾特效", transform);

            WholeMask = BaseView.FindObject("页_小游戏/Plane", transform);

        }
    }
}
