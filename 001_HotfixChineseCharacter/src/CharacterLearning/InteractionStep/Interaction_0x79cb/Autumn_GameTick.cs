/*
 * Runs the autumn mini-game: pomegranates go one by one into six slots of a glass, a blender is
 * triggered, the dinosaur drinks the juice, and a finish callback fires. The owning block must
 * call SetDinoState before Init, because Init's delayed voice step and every later stage use
 * dinosaurCtrl. Init loads the character effect, builds the glass, blender and pomegranate
 * widgets, then chains timed callbacks. PomegranatesShow arms the pomegranates, MovePomegranate
 * fills slots through _currentBasketIndex, and the sixth placement hands off to Blender, Drink and
 * GameFinish in turn. On TV, remote buttons are bound alongside the hints and are unbound on
 * dispose.
 */
using System;
using System.Collections;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    /// <summary>
    /// 秋-小游戏
    /// </summary>
    public class Autumn_GameTick: BaseWidgetWithSObject
    {
           #region 参数
           /// <summary>
           /// 小玻璃杯放果子的位置
           /// </summary>
           public Transform[] pomegranatesInBasketTrans = null;
           /// <summary>
           /// 玻璃缸控制器
           /// </summary>
           public GlassController_034 glassCtrl = null;
           /// <summary>
           /// 石榴逻辑
           /// </summary>
           public PomegranateController_034[] pomegranateCtrls = null;
           /// <summary>
           /// 恐龙逻辑
           /// </summary>
           public DinosaurController_034 dinosaurCtrl;
           /// <summary>
           /// 打汁机逻辑
           /// </summary>
           public BlenderController_034 blenderCtrl;
           
           //完成回调事件
           private Action _finishCallBack;
           //小玻璃杯索引
           private int _currentBasketIndex;
           //默认摆放石榴状态
           private bool[] _isOkStates;
           //角色叠字效果
           private GameObject _characterEffect;
           //提示语音管理
           private AudioHintManagerWidget _audioHintManager;
           #endregion

           #region 生命周期
           /// <summary>
           /// Read once in Init; it gates every remote-control binding, including the cleanup in
           /// OnDispose.
           /// </summary>
           private bool
               _isTv; // 是否是TV端        
           /// <summary>
           /// 初始化
           /// </summary>
           public async void Init(string character,Transform glassObject, Action finishCallBack)
           {
               _isTv = ChineseCharacterUtility.IsTV();
               _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
               // Hidden here and shown again at the end of GameFinish.
               AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
               // Created before the await, so the blender widget exists even if loading is
               // cancelled; it is not started until the sixth pomegranate has been placed.
               blenderCtrl = this.AddWidget<BlenderController_034>(AutumnObject.transform);
               // SuppressCancellationThrow turns a cancelled load into a normal return, so the
               // IsDisposed check below is what stops setup if the widget was torn down during
               // loading; in that case _finishCallBack is never stored.
               await LoadCharacterEffect(character).SuppressCancellationThrow();
               if (IsDisposed) return;
               //初始化打汁机 角色
               blenderCtrl.SetCharacter(_characterEffect);
               //玻璃缸
               this.glassCtrl = this.AddWidget<GlassController_034>(glassObject);
               //小杯子石榴放置点
               pomegranatesInBasketTrans = new Transform[6];
               // The first six children of the glass are the slot transforms that MovePomegranate
               // indexes with _currentBasketIndex.
               for (var i = 0; i < 6; i++)
               {
                   pomegranatesInBasketTrans[i] = glassObject.GetChild(i);
               }
               //石榴的控制
               var pomegranates = transform.Find("石榴s");
               pomegranateCtrls = new PomegranateController_034[pomegranates.childCount];
               // One flag per pomegranate child, in child order. Six of the nine are true (indices
               // 1, 3, 5, 6, 7, 8), and Finger and the TV focus logic only target pomegranates
               // whose flag is true.
               _isOkStates = new[] { false, true, false, true, false, true, true, true, true };
               for (var i = 0; i < pomegranates.childCount; i++)
               {
                   pomegranateCtrls[i] = this.AddWidget<PomegranateController_034>(pomegranates.GetChild(i));
                   pomegranateCtrls[i].isOk = _isOkStates[i];
                   // Every pomegranate gets the same effect object and the shared slot array.
                   pomegranateCtrls[i].SetDate(_characterEffect, pomegranatesInBasketTrans);
               }

               // After 0.3 s the dinosaur talks while the intro voice plays; once the clip's
               // length has passed, the pomegranates start appearing and the dinosaur returns to
               // Idle.
               ChineseCharacterUtility.Invoke(RefSObject, .3f, () =>
               {
                   dinosaurCtrl.PlayAnimState("Talk");
                   ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu001.ogg").Length, () =>
                   {
                       ChineseCharacterUtility.StartCor(RefSObject, PomegranatesShow());
                       dinosaurCtrl.PlayAnimState("Idle");
                   });
               });
               this._finishCallBack = finishCallBack;
               

           }
           
           /// <summary>
           /// 角色状态
           /// </summary>
           /// <param name="dinoObject"></param>
           /// <param name="glassObject"></param>
           public void SetDinoState(Transform dinoObject,Transform glassObject)
           {
               // Must run before Init, because Init's delayed callbacks use the controller created
               // here; FindOutside binds the dinosaur's juice animator under the glass object.
               dinosaurCtrl = this.AddWidget<DinosaurController_034>(dinoObject);
               //初始化 角色开始状态
               dinosaurCtrl.FindOutside(glassObject);
           }
           #endregion

          #region 核心逻辑

           /// <summary>
           /// 石榴（水果）们出现
           /// </summary>
           private IEnumerator PomegranatesShow()
           {
               // Each pomegranate is armed with MovePomegranate as its placement callback, 0.05 s
               // apart; with six children the last wait ends after 0.3 s, and only then does the
               // first hint play.
               for (var i = 0; i < pomegranateCtrls.Length; i++)
               {
                   pomegranateCtrls[i].Init(MovePomegranate);
                   yield return ILRuntime.Redstone.Coro.Wait(.05f);
               }
               
               //首次提示
               Guidance(true);
               // Remote buttons are registered only after every pomegranate has been initialised.
               if(_isTv)
                   BindTvButton(false);
           }
           
           /// <summary>
           /// 角色效果
           /// </summary>
           /// <param name="character"></param>
           public async UniTask LoadCharacterEffect(string character)
           {
               // The widget is checked both before and after the await, since the load can
               // complete after disposal.
               if(null == this.gameObject || IsDisposed)
                   return;
               // 获取角色效果
               _characterEffect = transform.Find("叠字").gameObject;
               
               // Loaded with this widget's token, so disposal can cancel it.
               IRes<GameObject> loadResult = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);
               
               if(null == this.gameObject || IsDisposed || !loadResult.IsLoaded)
                   return;
               GameObject character0 = Object.Instantiate(loadResult.Result, _characterEffect.transform);
               ChineseCharacterUtility.ChangeLayer(character0.transform,12);
               CharacterEffectWidget instance = AddWidget<CharacterEffectWidget>(character0.transform);
               instance.GetCharacterEffect(character,CharacterEffectType.叠字);
               instance.SetFaceColor(ColorType.蓝色);
               instance.SetOutLineColor(Color.white);
               // The holder stays hidden until the blender's OnCorrectMove shows it at its new
               // position.
               _characterEffect.SetActive(false);
           }
           
           /// <summary>
           /// 石榴移动
           /// </summary>
           /// <param name="trans"></param>
           /// <param name="pomegranateCtrl"></param>
           private void MovePomegranate(Transform trans,PomegranateController_034 pomegranateCtrl)
           {
               // The hint cycle is stopped and restarted without the immediate voice, so its timer
               // counts from this placement.
               StopGuidance();//取消引导  隐藏手指
               Guidance(false);
               // Reparented to the slot for the current index before the move starts.
               trans.SetParent(pomegranatesInBasketTrans[_currentBasketIndex]);
               
               // The lambda reads the field when it runs, not when it is created. Because the
               // increment below runs after this call, a callback arriving after the move sees the
               // incremented value, so the sixth placement (slot 5) sees 6.
               pomegranateCtrl.MoveToBasket( _currentBasketIndex, () =>
               {
                   //替换叠字
                   if (_currentBasketIndex == 6) 
                   {
                       // The remote cursor is hidden for the cut to the blender; the press handler
                       // is bound only after the camera has moved.
                       if(_isTv)
                           RemoteControlManager.IsShowCursor = false;
                       //取消引导
                       StopGuidance();
                       //切换角色表情
                       foreach (var item in pomegranateCtrls)
                       {
                           item.NextState();
                       }
                       //镜头移动 果汁机 并且放置两个角色在果汁机
                       ChineseCharacterUtility.Invoke(RefSObject,1, () =>
                       {
                           // 镜头移动info
                           AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
                           // Half a second after the camera move, the blender is armed with
                           // Blender as its callback; 0.3 s later TV gets its press handler, so
                           // the hand-off takes 1.8 s from the last placement.
                           ChineseCharacterUtility.Invoke(RefSObject,.5f, () =>
                           {
                               //果汁机启动
                               blenderCtrl.Init(Blender);

                               ChineseCharacterUtility.Invoke(RefSObject,.3f, () =>
                               {
                                   if(_isTv)
                                       BindTvButton(true);
                               });
                           });
                       });
                   }
               });
               
               // Advanced after the move starts, so each placement takes the next slot.
               _currentBasketIndex++;
           }
           /// <summary>
           /// 果汁机
           /// </summary>
           private void Blender()
           {
               //石榴旋转（水果分解）
               foreach (var item in pomegranateCtrls)
               {
                   // Blender runs as the blender's callback, 0.2 s after a correct drag or remote
                   // press.
                   item.BlenderRotate();
               }

               //杯子加满果汁
               glassCtrl.ChangeLiquidHeight(true,2.2f, () =>
               {
                   // Runs once the glass has filled: the straw appears, the blender shrinks away,
                   // and the dinosaur talks for the clip's length before drinking.
                   glassCtrl.SetStraw();
                   blenderCtrl.Dis();
                   dinosaurCtrl.PlayAnimState("Talk");
                    ChineseCharacterUtility.Invoke(RefSObject,Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu006.ogg").Length, () =>
                    {
                        dinosaurCtrl.PlayAnimState("Idle");
                        Drink();
                    });
               }); 
           }

           private void Drink()
           {
               // The glass lowers 1.4 s after the drink begins, and GameFinish runs when that
               // change completes.
               dinosaurCtrl.Drink();
               //延迟杯子变小
               ChineseCharacterUtility.Invoke(RefSObject,1.4f, () =>
               {
                   glassCtrl.ChangeLiquidHeight(false,3,GameFinish);
               });
           }
           /// <summary>
           /// 游戏结束
           /// </summary>
           private void GameFinish()
           {
               // Ending timeline: a 2 s pause, talking for the clip's length, then 0.5 s more.
               // After that the disappear effect shows, the dinosaur hides, the progress bar
               // hidden in Init returns, and the stored finish callback runs.
               ChineseCharacterUtility.Invoke(RefSObject,2, () =>
               {
                   dinosaurCtrl.PlayAnimState("Talk");
                   ChineseCharacterUtility.Invoke(RefSObject,Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu002.ogg").Length, () =>
                   {
                       dinosaurCtrl.PlayAnimState("Idle");
                       ChineseCharacterUtility.Invoke(RefSObject,0.5f, () =>
                       {
                           DisEffect.SetActive(true);
                           dinosaurCtrl.gameObject.SetActive(false);
                           AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                           AppCore.Facade.SendNotification("characterlearningcmds_show_character_progress_bar");
                           //合成结束 返回初始状态 
                           _finishCallBack?.Invoke();
                       });
                   });
               });
           }
          #endregion
           
          #region 引导
          /// <summary>
          /// 引导
          /// </summary>
          private void Guidance(bool isHintOnce)
          {
              // True only for the first hint, which plays the voice and shows the finger at once;
              // every call then restarts the repeating hint with Finger as its callback.
              if (isHintOnce)
              {
                  Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu003.ogg");
                  Finger();
              }
              //音频提示
              _audioHintManager.StartHint("z_0x79cb.seg/audio/voice/vxzqiu003.ogg",0);
              _audioHintManager.SetHintCallback(Finger, false);
          }
          //停止引导语音和按钮手势动效
          private void StopGuidance()
          {
              _audioHintManager.StopHint(false);
              AppCore.Facade.SendNotification("guidecmds_hide_guide");
          }
          //引导手势（石榴水果）拖拽引导手势
          private void Finger()
          {
              var itemGuidePos = Vector3.zero;
              //对准秋字指引
              for (var i = 0; i < pomegranateCtrls.Length; i++)
              {
                  // Targets the first pomegranate that is flagged isOk and not yet clicked; if
                  // none is left, the guide is sent at the world origin.
                  if (pomegranateCtrls[i].isOk && !pomegranateCtrls[i].isClick)
                  {
                      itemGuidePos = pomegranateCtrls[i].transform.position;
                      break;
                  }
              }
              AppCore.Facade.SendNotification("guidecmds_show_click_guide", itemGuidePos);
          }
          #endregion
           
           #region 切换石榴
           /// <summary>
           /// With next false, every pomegranate is registered as a remote button; with next true,
           /// raw presses are handled for the blender stage.
           /// </summary>
           private void BindTvButton(bool next = false)
           {
               if (!next)
               {
                   for (var i = 0; i < pomegranateCtrls.Length; i++)
                   {
                       AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,pomegranateCtrls[i].gameObject);
                       // The index is passed back so that UnBindTvButton can remove just that
                       // button.
                       pomegranateCtrls[i].SetClickCallBack(i, UnBindTvButton);
                   }
                   // Index 1 is the first pomegranate whose flag is true, so focus starts on one
                   // that can be placed.
                   AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, pomegranateCtrls[1].transform.gameObject);
               }
               else
               {
                   //设置遥控器控制
                   var callBackList = RemoteControlManager.Caster;
                   callBackList.Add(nameof(RemoteControlManager.HandlePress), OnPressButton);
               }
           }

           private void OnPressButton(object button)
           {
               // Presses are ignored while another remote manifest is active.
               if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                   return;
               var remoteControlButton = (RemoteControlButton)button;
                // Up or Confirm does what a downward drag does on touch, and the handler removes
                // itself so the blender starts once.
                if (remoteControlButton == RemoteControlButton.Up || remoteControlButton == RemoteControlButton.Confirm)
                {
                    blenderCtrl.OnCorrectMove();
                    UnBindPressButton();
                }
           }

           protected override void OnDispose()
           {
               base.OnDispose();
               // Cleanup runs only on TV, where the bindings exist; the null check covers disposal
               // before Init created the pomegranate array.
               if (_isTv)
               {
                   UnBindPressButton();
                   if (pomegranateCtrls != null)
                       UnBindTvButton();
               }
           }
           
           private void UnBindPressButton()
           {
               var callBackList = RemoteControlManager.Caster;
               callBackList.Remove(nameof(RemoteControlManager.HandlePress), OnPressButton);
           }
           /// <summary>
           /// A num of -1 removes every pomegranate button; any other value removes the clicked one
           /// and moves focus to the next flagged, unclicked pomegranate.
           /// </summary>
           private void UnBindTvButton(int num = -1)
           {
               if (num == -1)
               {
                   for (var i = 0; i < pomegranateCtrls.Length; i++)
                   {
                       AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, pomegranateCtrls[i].gameObject);
                   }
               }
               else
               {
                   RemoteControlManager.IsShowCursor = false;
                   AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, pomegranateCtrls[num].gameObject);
                   for (var i = 0; i < pomegranateCtrls.Length; i++)
                   {
                       if (pomegranateCtrls[i].isOk && !pomegranateCtrls[i].isClick)
                       {
                           AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, pomegranateCtrls[i].gameObject);
                           break;
                       }
                   }
               }
           }
           #endregion

           #region 外源
           public Transform CameraPoint { get; private set; }
           public GameObject DisEffect { get; private set; }
           public GameObject AutumnObject { get; private set; }

           protected Autumn_GameTick(Transform transform) : base(transform)
           {
           }

           /// <summary>
           /// Looks up the camera point, disappear effect and blender root by name under this
           /// widget; MovePomegranate, GameFinish and Init use them.
           /// </summary>
           protected override void InitFinder()
           {
               base.InitFinder();
               CameraPoint = BaseView.FindObject("推进镜头", transform).transform;
               DisEffect = BaseView.FindObject("牛消失特效", transform);
               AutumnObject = BaseView.FindObject("打汁机", transform);
           }
           #endregion
    }
}
