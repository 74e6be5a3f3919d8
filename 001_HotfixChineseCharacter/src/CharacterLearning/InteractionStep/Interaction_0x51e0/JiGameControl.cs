/*
 * Runs the interaction for building the caterpillar character as a series of steps. StartGame
 * opens the line window and moves the camera. After half a second it enables the UI camera, tells
 * listeners to show every circle (-1) and enters the body step. The tentacle, face, arch and
 * slider steps are entered in turn through the public step objects and the caterpillar widget, and
 * these fields must be set before they are used. Two character effects are loaded at startup and
 * start hidden. OnDispose closes the window and stops the arch coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiGameControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        
        public GameObject IronLine { get; private set; }

        public Animator CaterpillerAnim { get; private set; }

        public GameObject DisappearEF { get; private set; }
        
        public Action finishAction;

        public Transform[] cameraTFS;

        public JiCaterpiller caterpiller;

        public int optionsIndex;

        public JiMakeBody jiMakeBody;
        
        public JiMakeTentacles jiMakeTentacles;

        public JiMakeFace jiMakeFace;

        public JiSliderUpCaterpiller jiSliderUpCaterpiller;

        public GameObject[] chineseEF;

        public Transform[] chinesePos;
        
        private ILRSCoroutine.CoroutineID _coroutine;
        
        protected override void Initialize()
        {
            base.Initialize();
            cameraTFS = new Transform[2];
            cameraTFS[0] = transform.Find("CameraPos");
            cameraTFS[1] = transform.Find("CameraPos1");
            chineseEF = new GameObject[2];
            chineseEF[0] = transform.Find("毛线团毛毛虫/红色字").gameObject;
            chineseEF[1] = transform.Find("毛线团毛毛虫/叠字").gameObject;
            chinesePos = new Transform[2];
            chinesePos[0] = transform.Find("ChinesePos");
            chinesePos[1] = transform.Find("ChinesePos1");
            
            // Both effects show the same character. LoadCharacterEffect deactivates each parent,
            // so neither effect is visible until PlayCharacterEFandAudio turns one on.
            LoadCharacterEffect("几", chineseEF[0].transform);
            LoadCharacterEffect("几", chineseEF[1].transform);
            
            // Only the second effect has layer 12 set on its whole hierarchy here; the first gets
            // its layer when it is played or reset.
            ChineseCharacterUtility.ChangeLayerAll(chineseEF[1].transform, 12);
        }
        
        protected JiGameControl(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            IronLine = BaseView.FindObject("毛线团毛毛虫/新汉字-新字教学-第37课角色-毛线团毛毛虫-铁丝", transform);
            CaterpillerAnim = BaseView.FindObject("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0", transform).GetComponent<Animator>();
            DisappearEF = BaseView.FindObject("毛线团毛毛虫/牛消失特效", transform);
        }

        public void InitGame()
        {
            caterpiller.ShowCaterpillerInit();
        }

        public void StartGame()
        {
            AppCore.UI.Show(UIs.Wnd0X51e0Line);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", cameraTFS[0]);
            // The half-second delay lets the camera move begin before the UI camera turns on and
            // the body step starts.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
                cameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = true;
                AppCore.Facade.SendNotification("z_0x51e0cmds_ciecle_line", -1);
                jiMakeBody.EnterThisStep();
            }, 0.5f);
        }
        
        public void EnterMakeTentacle()
        {
            ChineseCharacterUtility.StartCor(RefSObject, MakeTentacleInit());
        }

        private IEnumerator  MakeTentacleInit()
        {
            // The pauses are 0.2 seconds before the reset and 1 second afterward, which gives the
            // camera move to the second point time to finish before the tentacle step starts.
            yield return Coro.Wait(0.2f);
            ResetChinesePos(chineseEF[0], chinesePos[0]);
            caterpiller.HideBodyCollider();
            IronLine.SetActive(false);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", cameraTFS[1]);
            yield return Coro.Wait(1f);
            jiMakeTentacles.EnterThisStep();
            
        }

        private void ResetChinesePos(GameObject chineseEF, Transform parent)
        {
            chineseEF.SetActive(false);
            // Sets the layer on the root object only, unlike ChangeLayerAll, which also changes
            // the children.
            chineseEF.layer = 12;
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Turns off the UI camera that StartGame enabled.
            cameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = false;
            // After reparenting, the scale, rotation and position are reset so the effect sits
            // exactly on the new parent.
            chineseEF.transform.SetParent(parent);
            chineseEF.transform.localScale = Vector3.one;
            chineseEF.transform.localEulerAngles = Vector3.zero;
            chineseEF.transform.localPosition = Vector3.zero;
        }

        public void IsShowTentacles(bool isShow = false)
        {
            caterpiller.ShowTentacle(isShow);
        }

        public void EnterMakeFace()
        {
            jiMakeFace.EnterThisStep();
        }

        public void ChangeFace(int index)
        {
            caterpiller.ShowFace(index);
            // The trigger replays the caterpillar animation each time the expression changes.
            CaterpillerAnim.SetTrigger("Play");
        }

        public void ShowArchingStep()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            // Both tweens last 0.8 seconds. The animated body drops to local y -0.4 while the
            // whole caterpillar shifts 0.5 along local x relative to where it is, and the slider
            // step starts only when that shift completes.
            CaterpillerAnim.transform.DOLocalMoveY(-0.4f, 0.8f).SetLink(CaterpillerAnim.gameObject);
            caterpiller.transform.DOLocalMoveX(0.5f, 0.8f).SetRelative(true).SetLink(caterpiller.gameObject).OnComplete(() =>
            {
                jiSliderUpCaterpiller.EnterThisStep();
            });
        }

        public void CaterpillerArch()
        {
            caterpiller.StartUpdateShadow();
            // The coroutine ID is stored so OnDispose can stop the arch sequence if the widget
            // goes away partway through.
            _coroutine = ChineseCharacterUtility.StartCor(RefSObject, ArchBoby());
        }

        private IEnumerator ArchBoby()
        {
            Sound.Play("z_0x51e0.seg/audio/sound/sfxcgxzji13802.ogg");
            CaterpillerAnim.SetTrigger("Arched");
            yield return Coro.Wait(0.3f);
            PlayCharacterEFandAudio(true);
            yield return Coro.Wait(1.5f);
            CaterpillerAnim.SetTrigger("PutDown");
            yield return Coro.Wait(0.6f);
        }

        public void PlayDisAppearEF()
        {
            // Stops the shadow updates before the body is hidden, so the shadows are also hidden.
            caterpiller.CancelUpdateShadow();
            DisappearEF.SetActive(true);
            CaterpillerAnim.gameObject.SetActive(false);
        }

        public void PlayCharacterEFandAudio(bool isLastEF = false, Transform tfPos = null)
        {
            // The effect defaults to the first one and switches to the second when isLastEF is
            // true.
            var obj = chineseEF[0];
            if (isLastEF)
            {
                obj = chineseEF[1];
            }

            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // The effect is turned off and back on so that it enables again even when it is
            // already showing.
            if (obj.activeInHierarchy) obj.SetActive(false);
            // With a position given, the effect moves there and goes on layer 13; otherwise it
            // stays where it is on layer 12.
            if (tfPos)
            {
                ChineseCharacterUtility.ChangeLayerAll(obj.transform, 13);
                obj.transform.position = tfPos.position;
            }
            else
            {
                ChineseCharacterUtility.ChangeLayerAll(obj.transform, 12);
            }

            obj.SetActive(true);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (AppCore.UI.IsShowing(UIs.Wnd0X51e0Line))
            {
                AppCore.UI.Close(UIs.Wnd0X51e0Line);
            }

            ChineseCharacterUtility.RemoveCor(_coroutine);
        }

        private void LoadCharacterEffect(string character, Transform pos)
        {
            // Each call loads the prefab and places a new copy under pos.
            var obj = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            var _characterEffect = AddWidget<CharacterEffectWidget>(obj.transform);
            _characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            _characterEffect.SetFaceColor(ColorType.红色);
            _characterEffect.SetOutLineColor(Color.white);
            pos.gameObject.SetActive(false);
        }
    }
}
