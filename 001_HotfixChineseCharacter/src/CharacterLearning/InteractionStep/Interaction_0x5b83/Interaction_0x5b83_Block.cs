/*
 * Sets up and runs one interaction step. It names the prefab and page texture, and builds a game
 * controller holding two door controls, a hook control and five animal items, each wired to bones
 * and effect holders inside the prefab. It then shows a companion window. When the interaction
 * starts, it enables the prop camera, runs an intro voice and starts the game with a finish
 * callback. That callback plays a closing voice, hides the animals, requests the finish effect and
 * calls Finish, while CommonFinish unbinds the controller's TV button and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b83.z_0x5b83_seg;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83 {
    public class Interaction_0x5b83_Block : InteractionBaseBlock {
        public const string NAME = "Interaction_0x5b83_Block";
        /// <summary>
        /// Created in InitWidget and null until then; StartTalk, EndTalk and CommonFinish all rely
        /// on it.
        /// </summary>
        public ItGameControl itGameControl;
        
        public Interaction_0x5b83_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x5b83_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo() {
            _interactionPrefabPath = "z_0x5b83.seg/prefab/interaction_0x5b83.prefab";
            _bookPageTexturePath = "z_0x5b83.seg/texture/bookpage.png";
        }

        protected override void InitWidget() {
            base.InitWidget();
            // The widget resolves the named child objects this method looks them up from; it is
            // cast once so those properties can be reached.
            _interactionWidget = AddWidget<Interaction_0x5b83_Widget>(_interactionTrans);
            Interaction_0x5b83_Widget thisWidget = _interactionWidget as Interaction_0x5b83_Widget;
            // The controller sits on It_interaction, and its dictionary and arrays are allocated
            // here before any item is added to them.
            itGameControl = AddWidget<ItGameControl>(thisWidget.It_interaction.transform);
            itGameControl.animalsDic = new Dictionary<string, ItAnimalItem>();
            itGameControl.doorControls = new ItDoorControl[2];
            // Index 0 is the left door and 1 the right; Find returns null if that child is missing
            // under Doors.
            itGameControl.doorControls[0] = AddWidget<ItDoorControl>(thisWidget.Doors.transform.Find("LeftDoor"));
            itGameControl.doorControls[1] = AddWidget<ItDoorControl>(thisWidget.Doors.transform.Find("RightDoor"));
            itGameControl.hookControl = AddWidget<ItHookControl>(thisWidget.Tou_shi_qi.transform);
            // Five items, one per child of Animals in sibling order, so Animals needs at least
            // five children or GetChild throws. Each gets a door anchor, a wanted food, its own
            // index, a mouth transform and eat and refuse effects, and only after those are
            // assigned is Init called with the controller.
            itGameControl.itAnimalItems = new ItAnimalItem[5];
            itGameControl.itAnimalItems[0] = AddWidget<ItAnimalItem>(thisWidget.Animals.transform.GetChild(0));
            // Items 0 to 2 use the left door anchor; items 3 and 4 use the right one.
            itGameControl.itAnimalItems[0].DoorTrans = _interactionWidget.transform.Find("It_interaction/DoorAnimPos/LeftDoor");
            itGameControl.itAnimalItems[0].wantFoodType = ItFoodType.Radish;
            itGameControl.itAnimalItems[0].animalIndex = 0;
            // These bone paths must exist in the model: a missing mouth path leaves MouthPosTF
            // null, and a missing effect path below throws on GetComponent.
            itGameControl.itAnimalItems[0].MouthPosTF = itGameControl.itAnimalItems[0].transform.Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Jaw/Jaw1");
            itGameControl.itAnimalItems[0].EatEF = itGameControl.itAnimalItems[0].transform
                .Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Jaw/zui1/she1/she2/she3/she4/she5/通用吃东西").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[0].DontEatEF = itGameControl.itAnimalItems[0].transform.
                Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Head_ed/通用沮丧").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[0].Init(itGameControl);
            // Keyed by GameObject name, so the five animal children need distinct names or
            // Dictionary.Add throws.
            itGameControl.animalsDic.Add(itGameControl.itAnimalItems[0].gameObject.name, itGameControl.itAnimalItems[0]);
            
            itGameControl.itAnimalItems[1] = AddWidget<ItAnimalItem>(thisWidget.Animals.transform.GetChild(1));
            itGameControl.itAnimalItems[1].DoorTrans = _interactionWidget.transform.Find("It_interaction/DoorAnimPos/LeftDoor");
            itGameControl.itAnimalItems[1].wantFoodType = ItFoodType.Grass;
            itGameControl.itAnimalItems[1].animalIndex = 1;
            itGameControl.itAnimalItems[1].MouthPosTF = itGameControl.itAnimalItems[1].transform
                .Find("汉字新字教学@小绵羊_NOani_0/小羊_1/小羊_2/小羊_3/小羊_4/ribcage/head/Jaw/小羊_10");
            itGameControl.itAnimalItems[1].EatEF = itGameControl.itAnimalItems[1].transform
                .Find("汉字新字教学@小绵羊_NOani_0/小羊_1/小羊_2/小羊_3/小羊_4/ribcage/head/Jaw/小羊_10/通用吃东西").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[1].DontEatEF = itGameControl.itAnimalItems[1].transform
                .Find("汉字新字教学@小绵羊_NOani_0/小羊_1/小羊_2/小羊_3/小羊_4/ribcage/head/Head_ed/通用沮丧").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[1].Init(itGameControl);
            itGameControl.animalsDic.Add(itGameControl.itAnimalItems[1].gameObject.name, itGameControl.itAnimalItems[1]);
            
            itGameControl.itAnimalItems[2] = AddWidget<ItAnimalItem>(thisWidget.Animals.transform.GetChild(2));
            itGameControl.itAnimalItems[2].DoorTrans = _interactionWidget.transform.Find("It_interaction/DoorAnimPos/LeftDoor");
            itGameControl.itAnimalItems[2].wantFoodType = ItFoodType.Fish;
            itGameControl.itAnimalItems[2].animalIndex = 2;
            itGameControl.itAnimalItems[2].MouthPosTF = itGameControl.itAnimalItems[2].transform
                .Find("汉字新字教学@猫_NOani_0/pelvis/Spine2/Spine3/ribcage/Neck2/head/zui1");
            itGameControl.itAnimalItems[2].EatEF = itGameControl.itAnimalItems[2].transform
                .Find("汉字新字教学@猫_NOani_0/pelvis/Spine2/Spine3/ribcage/Neck2/head/zui1/通用吃东西").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[2].DontEatEF = itGameControl.itAnimalItems[2].transform
                .Find("汉字新字教学@猫_NOani_0/pelvis/Spine2/Spine3/ribcage/Neck2/head/通用沮丧").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[2].Init(itGameControl);
            itGameControl.animalsDic.Add(itGameControl.itAnimalItems[2].gameObject.name, itGameControl.itAnimalItems[2]);
            
            itGameControl.itAnimalItems[3] = AddWidget<ItAnimalItem>(thisWidget.Animals.transform.GetChild(3));
            itGameControl.itAnimalItems[3].DoorTrans = _interactionWidget.transform.Find("It_interaction/DoorAnimPos/RightDoor");
            // Item 3 repeats item 0's model paths and food but is anchored to the right door.
            itGameControl.itAnimalItems[3].wantFoodType = ItFoodType.Radish;
            itGameControl.itAnimalItems[3].animalIndex = 3;
            itGameControl.itAnimalItems[3].MouthPosTF = itGameControl.itAnimalItems[3].transform.Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Jaw/Jaw1");
            itGameControl.itAnimalItems[3].EatEF = itGameControl.itAnimalItems[3].transform
                .Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Jaw/zui1/she1/she2/she3/she4/she5/通用吃东西").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[3].DontEatEF = itGameControl.itAnimalItems[3].transform.
                Find("汉字新字教学@兔子_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1/connectBone001/head/Head_ed/通用沮丧").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[3].Init(itGameControl);
            itGameControl.animalsDic.Add(itGameControl.itAnimalItems[3].gameObject.name, itGameControl.itAnimalItems[3]);
            
            itGameControl.itAnimalItems[4] = AddWidget<ItAnimalItem>(thisWidget.Animals.transform.GetChild(4));
            itGameControl.itAnimalItems[4].DoorTrans = _interactionWidget.transform.Find("It_interaction/DoorAnimPos/RightDoor");
            // Only this item wants Bone; across indices 0 to 4 the food order is Radish, Grass,
            // Fish, Radish, Bone.
            itGameControl.itAnimalItems[4].wantFoodType = ItFoodType.Bone;
            itGameControl.itAnimalItems[4].animalIndex = 4;
            itGameControl.itAnimalItems[4].MouthPosTF = itGameControl.itAnimalItems[4].transform
                .Find("汉字新字教学@狗_NOani_0/pelvis/Spine1/Spine2/Spine3/Spine4/Neck1/head/Jaw/Jawe");
            itGameControl.itAnimalItems[4].EatEF = itGameControl.itAnimalItems[4].transform
                .Find("汉字新字教学@狗_NOani_0/pelvis/Spine1/Spine2/Spine3/Spine4/Neck1/head/Jaw/shetou_01/shetou_02/shetou_03/shetou_04/通用吃东西").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[4].DontEatEF = itGameControl.itAnimalItems[4].transform
                .Find("汉字新字教学@狗_NOani_0/pelvis/Spine1/Spine2/Spine3/Spine4/Neck1/head/通用沮丧").GetComponent<EffectHolder>();
            itGameControl.itAnimalItems[4].Init(itGameControl);
            itGameControl.animalsDic.Add(itGameControl.itAnimalItems[4].gameObject.name, itGameControl.itAnimalItems[4]);
            
            // Shown only after the controller is fully wired; CommonFinish closes it again.
            AppCore.UI.Show(UIs.Wnd0x5b83);
        }

        protected override void InitPageItem() {
            base.InitPageItem(); 
            // A fresh PageItemInfo_0x5b83 supplies the configuration dictionary, sent together
            // with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5b83().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady() {
            // Assigned before the base call so the base sees this step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b83.z_0x5b83_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction() {
            base.InitInteraction();
            // Set after base.InitInteraction so it replaces any value the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction() {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Timeline: a 0.6 s pause, then InitGame, then the intro voice, waiting out its full
        /// Length, then the game starts. For example, a 4 s clip starts the game about 4.6 s after
        /// this coroutine begins.
        /// </summary>
        IEnumerator StartTalk() {
            yield return Coro.Wait(0.6f);
            itGameControl.InitGame();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5b83.seg/audio/voice/vxzta001.ogg", false).Length);
            StartInteractionGame();
        }

        void StartInteractionGame() {
            // The callback is assigned before StartGame, so it is already in place whenever the
            // controller invokes it.
            itGameControl.finishAction = () => {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            itGameControl.StartGame();
        }

        /// <summary>
        /// After the game finishes: a 3 s pause, the closing voice plus 0.3 s, hide the animals,
        /// the finish effect, 1.5 s, then Finish. With a 2 s clip, Finish comes 6.8 s after the
        /// callback.
        /// </summary>
        IEnumerator EndTalk() {
            yield return Coro.Wait(3);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5b83.seg/audio/voice/vxzta003.ogg", false).Length + 0.3f);
            itGameControl.HideAllAnimal();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            Finish();
        }
        protected override void CommonFinish() {
            base.CommonFinish();
            // The null check covers the case where InitWidget never created the controller.
            itGameControl?.UnBindTVButton();
            // Checked first so Close is called only while the window is showing.
            if (AppCore.UI.IsShowing(UIs.Wnd0x5b83)) {
                AppCore.UI.Close(UIs.Wnd0x5b83);
            }
        }
    }
}
