/*
 * Runs a card-drawing window. When shown, it opens a background UI and reads ShowDrawCardArgs from
 * the view data. It deals the cards along a curved path, fans them out after a voice line, and
 * then waits for one click. The click fades the other cards' backs, pulses the chosen card and
 * attaches a DrawcardWidget. Clicking that widget starts ShowProp, a chain of delays that plays
 * the character and fly-out effects and ends in FinishDraw. Incoming notices supply the fly-to
 * target (_spriteRT) and the effect position, and every awaited delay stops on cancellation of
 * Token or when Destroyed is set.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.Scripts.Settlement.Args;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
 public class UI_Wnd_DrawCardsMediator : ViewMediator
 {
 public const string NAME = "UI_Wnd_DrawCardsMediator";
 
  /// <summary>
  /// Filled with an `as` cast, so a view component of another type leaves this null.
  /// </summary>
  private readonly UI_Wnd_DrawCardsView _view;

  /// <summary>
  /// Built in CardShow in child order; index i is tied to the stored pose "展开" + (i + 1).
  /// </summary>
  private List<RectTransform> _cardRectlist;
  private DrawCardType _drawType;
  private DrawcardWidget _currentDrawcardWidget;
  private Transform _spriteRT;
  protected BackButtonWidget _backButton;
  /// <summary>
  /// Holds either the looping hint sequence or, after a click, the scale pulse from SetBtnScale;
  /// OnclickCard kills the hint before SetBtnScale replaces it.
  /// </summary>
  private Sequence _tipTween;
  /// <summary>
  /// First the deal-finished delay, then the delay before PlayGuide; a click kills it so the hint
  /// loop cannot start after a card is chosen.
  /// </summary>
  private Tween _delayTween;
  /// <summary>
  /// Becomes true only after the fan-out, and the first accepted click sets it back to false, so
  /// only one card can be chosen.
  /// </summary>
  private bool _canClick;
  private Action _drawfinishAction;
  /// <summary>
  /// Stays 0 unless the args carry a value of 0 or more; a value above 0 selects voice vcs11001 in
  /// CardExpand, otherwise vcs11004 plays.
  /// </summary>
  private int rightNum;
  public UI_Wnd_DrawCardsMediator(object viewComponent) : base(NAME, viewComponent)
  {
      _view = viewComponent as UI_Wnd_DrawCardsView;
  }

  public override List<string> ListenNotices()
  {
      return new List<string>
      {
          "settlementcmds_sprit_button_move",
          "settlementcmds_send_ui",
          "settlementcmds_add_sprite",
      };
  }

  public override void HandleNotices(string name,object[] args)
  {
      if ("settlementcmds_add_sprite" == name)
      {
          // args[0] must be a Transform or the cast throws; both effect anchors are moved to it
          // before the fly-out effect plays there.
          var pos = ((Transform)args[0]);
          _view.SpriteLightEF.transform.position = pos.transform.position;
          _view.Guang_quan_ti_shi.transform.position = pos.transform.position;
          App.Main.EffectManager.PlayHolders("精灵飞出效果_反馈", _view.SpriteLightEF);
          return;
      }

      if ("settlementcmds_send_ui" == name)
      {
          // Stores the transform whose position ShowProp later uses as the fly-to target when
          // SpriteIslandState is set.
          SetCommonUI(((Transform)args[0]));
      }
  }

  //获得遮罩设置的点
  public void SetCommonUI(Transform spriteInfo)
  {
      _spriteRT = spriteInfo;
  }

  public override void OnInitData()
  {
       
  }

 

  public override void OnInitWidget()
  {
      
  }

  protected override void OnRegistered()
  {
     
  }

  protected override  void OnRemoved()
  {
      // Closes the background that OnShowed opens.
      AppCore.UI.Close(Main.UIs.FrmDrawCardBackground);
  }

  public  override void OnShowed()
  {
      base.OnShowed();
      AppCore.UI.Show(Main.UIs.FrmDrawCardBackground);
      // data[0] must be ShowDrawCardArgs; a null finish action or a negative rightNum leaves the
      // earlier field value untouched.
      var drawCardInfo = (ShowDrawCardArgs)_view.data[0];
      _drawType = drawCardInfo.drawType;
      if (drawCardInfo.drawFinishAction != null)
      {
          _drawfinishAction = drawCardInfo.drawFinishAction;
      }

      if (drawCardInfo.rightNum >= 0)
      {
          rightNum = drawCardInfo.rightNum;
      }
      
      // ShowSpriteBtn and LoadBackButton are not awaited, so dealing starts in the same frame.
      ShowSpriteBtn().Forget();
      CardShow();
      LoadBackButton().Forget();
      AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",$"settlement.seg/audio/bgmcgty01041.ogg", BgmAudioType.None, 0.5f, 1f, false);
  }

  private async UniTaskVoid ShowSpriteBtn()
  {
      // Shows the entry menu only when it is not cached, then hides its parts; the bridge call
      // names settlementcmds_send_ui, a notice this mediator handles through SetCommonUI.
      if (AppCore.UI.HasViewInCaches(Main.UIs.FrmEntryMenu) == false)
      {
          // 模拟父UI的动作 添加背包按钮
          await AppCore.UI.ShowAsync(Main.UIs.FrmEntryMenu);
      }

      SendNotification("entrycmds_set_right_down_button", false);
      SendNotification("entrycmds_move_out");
      SendNotification("entrycmds_bridge_entry_button", "settlementcmds_send_ui", 4,
          0);
  }

  //显示卡牌
  private void CardShow()
  {
      _cardRectlist = new List<RectTransform>();

      for (int i = 0; i < _view.CardList.transform.childCount; i++)
      {
          _cardRectlist.Add(_view.CardList.transform.GetChild(i).GetComponent<RectTransform>());
      }

      // Each card follows the anchor positions of "开始", "发牌" and "发牌2" over 0.7 s, and rotates to
      // the "展开1" angle during the last 65%, from 0.245 s for 0.455 s.
      var cardTime = 0.7f;
      for (int i = 0; i < _cardRectlist.Count; i++)
      {
          var path = new Vector3[]
          {
          _cardRectlist[i].GetRectTransformInformation("开始").anchorPosition,
          _cardRectlist[i].GetRectTransformInformation("发牌").anchorPosition,
          _cardRectlist[i].GetRectTransformInformation("发牌2").anchorPosition
          };
          _cardRectlist[i].DOPath(path, cardTime, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(_cardRectlist[i].gameObject);
          _cardRectlist[i].DORotate(_cardRectlist[i].GetRectTransformInformation("展开1").eulerAngles, cardTime * 0.65f)
              .SetEase(Ease.Linear).SetLink(_cardRectlist[i].gameObject).SetDelay(cardTime * 0.35f);
      }

      // The third argument is false, so this 0.7 s delay follows the time scale, matching the deal
      // tweens.
      _delayTween = DOVirtual.DelayedCall(cardTime, () => { CardExpand().Forget(); }, false).SetLink(_view.CardList);
  }

  //卡牌展开
  private async UniTaskVoid CardExpand()
  {
      // Waits for the length of whichever voice clip rightNum selects; cancellation or destruction
      // ends the method before any card moves.
      if(await UniTask.Delay(TimeSpan.FromSeconds(rightNum > 0? Audio.Voice.Play("settlement.seg/audio/voice/vcs11001.ogg").Length : Audio.Voice.Play("settlement.seg/audio/voice/vcs11004.ogg").Length), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
          return;
      // Card 0 snaps to "展开1". Card i then tweens to "展开" + (i + 1) over i × 0.07 s, with starts
      // 0.05 s apart. For example, card 3 starts 0.10 s after card 1 and moves for 0.21 s.
      _cardRectlist[0].SetRectTransformInfo("展开1");
      for (int i = 1; i < _cardRectlist.Count; i++)
      {   
          if(_cardRectlist[i].gameObject != null)
          {
              CardPerformance(_cardRectlist[i], "展开" + (i + 1), i * 0.07f);
          }

          if(await UniTask.Delay(TimeSpan.FromSeconds(0.05f), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
              return;
      }

      // Click handlers are registered only after every card has started its fan move.
      _canClick = true;
      for (int i = 0; i < _cardRectlist.Count; i++)
      {
          _cardRectlist[i].gameObject.OnClick(OnclickCard);
      }

      // This delay has no SetLink, so it depends on OnclickCard killing it.
      _delayTween = DOVirtual.DelayedCall(_view.time, PlayGuide);
  }

  private void PlayGuide()
  {
      // Loops forever, every 5 s playing the hint voice and shaking a random card. The integer
      // Random.Range excludes its upper bound, so every index is valid.
      _tipTween = DOTween.Sequence();
      _tipTween.SetLink(_view.gameObject);
      _tipTween.AppendInterval(5);
      _tipTween.AppendCallback(()=>
      {
          Audio.Voice.Play("settlement.seg/audio/voice/vcs11002.ogg");
          CardShackTip(_cardRectlist[UnityEngine.Random.Range(0,_cardRectlist.Count)]);
      });
      _tipTween.SetLoops(-1);
  }
  
  private void CardShackTip(Transform card)
  {
      // Restoring the saved rotation after each shake keeps repeated hints from leaving the card
      // tilted.
      var originalRotation = card.rotation;
      card.DOShakeRotation(0.5f, new Vector3(0, 0, 10), 10, 90).OnComplete(() =>
      {
          card.rotation = originalRotation;
      }).SetLink(card.gameObject);
  }

  //点击方法

  private void OnclickCard(ClickEvent clickEvent)
  {
      if (!_canClick)
      {
          return;
      }

      _canClick = false;
      _delayTween?.Kill();
      _tipTween?.Kill();
      XPI.Log.Info("点击卡片",Color.magenta);
      var clickCard = clickEvent.gameObject;
      for (int i = 0; i < _cardRectlist.Count; i++)
      {
          if (clickCard != _cardRectlist[i].gameObject)
          {
              // Each unchosen card's back material is copied before fading, so the fade changes
              // only that image's copy.
              var backCard = _cardRectlist[i].Find("背面")?.GetComponent<Image>();
              var material = backCard.material;
              backCard.material = UnityEngine.Object.Instantiate(material);
              backCard.material.DOFade(0.0f, 0.3f).SetLink(_cardRectlist[i].gameObject);
              continue;
          }

          // The chosen card's running tweens are stopped and it snaps to its fan pose. The widget
          // is added only after the 0.3 s pulse finishes.
          clickCard.transform.DOKill();
          _cardRectlist[i].SetRectTransformInfo("展开" + (i + 1));
          SetBtnScale(clickCard.transform, () =>
          {
              _currentDrawcardWidget = AddWidget<DrawcardWidget>(clickCard.transform);
              _currentDrawcardWidget.InitDate(_drawType).Forget();
              _currentDrawcardWidget.ClickAction(() =>
              {
                  ShowProp().Forget();
              });
          });
      }
      // Sent once per accepted click, after the loop has handled every card.
      SendNotification("settlementcmds_change_background");
  }
  
  private void CardPerformance(RectTransform carditem,string information,float duration = 0.5f,Ease ease = Ease.Linear)
  {
      // Stops running tweens, then moves and rotates together to the named stored pose.
      carditem.transform.DOKill();
      carditem.DOAnchorPos(carditem.GetRectTransformInformation(information).anchorPosition, duration).SetEase(ease).SetLink(carditem.gameObject);
      carditem.DORotate(carditem.GetRectTransformInformation(information).eulerAngles, duration).SetEase(ease).SetLink(carditem.gameObject);
  }
  
  //播放精灵飞出动画
 private async UniTaskVoid ShowProp(float duration = 0.9f)
  {
      if (_currentDrawcardWidget != null)
      {
          // Waits in turn for the widget's ShowProp time, the 3.67 s from ShowCharacter, 0.6 s,
          // and the widget voice plus 1 s; any cancelled wait skips FinishDraw.
          if (await UniTask.Delay(TimeSpan.FromSeconds(_currentDrawcardWidget.ShowProp()), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
              return;
          if (await UniTask.Delay(TimeSpan.FromSeconds(ShowCharacter()), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
              return;

          _currentDrawcardWidget.RemoveOutline();

          if (await UniTask.Delay(TimeSpan.FromSeconds(0.6f), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
              return;

          if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
          {
              AppCore.Facade.SendNotification("entrycmds_move_in");
          }
          
          if (await UniTask.Delay(TimeSpan.FromSeconds(_currentDrawcardWidget.PlayVoice() + 1), cancellationToken: Token).SuppressCancellationThrow()
              || Destroyed)
              return;

          App.Main.EffectManager.HideHolders(_currentDrawcardWidget.gameObject.name, _currentDrawcardWidget.gameObject);

          if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
          {      
              var spritePos = _spriteRT.position;
              // The fly target keeps _spriteRT's x and y, but its z is forced to -500.
              spritePos.z = -500;
              var flyTime = _currentDrawcardWidget.DoFlyToSpriteLand(spritePos, duration,0.1f);
              if (await UniTask.Delay(TimeSpan.FromSeconds(flyTime), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
                  return;

              _currentDrawcardWidget.HideCard(0.2f);
              // The bridge names settlementcmds_add_sprite, which HandleNotices uses to move the
              // effect anchors. The ring hint then plays at Guang_quan_ti_shi for 1.5 s before the
              // entry UI moves out.
              AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "settlementcmds_add_sprite", 4, 0);
              App.Main.EffectManager.PlayHolders("汉字训练光圈提示", _view.Guang_quan_ti_shi);
          
              if (await UniTask.Delay(TimeSpan.FromSeconds(1.5), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
                  return;
          
              App.Main.EffectManager.HideHolders("汉字训练光圈提示", _view.Guang_quan_ti_shi);
              AppCore.Facade.SendNotification("entrycmds_move_out"); 
          }
          else
          {
              // Without the sprite island, the card fades over 0.5 s and the wait is a fixed 0.75
              // s instead of the fly time.
              _currentDrawcardWidget.HideCard(0.5f);
              AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "settlementcmds_add_sprite", 4, 0);
              if (await UniTask.Delay(TimeSpan.FromSeconds( 0.75), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
                  return;
          }
          
          // Reached only when no earlier delay was cancelled.
          _currentDrawcardWidget.Hide();   //关闭current uwg对象
          HideCharacter(); //多保龙一出来 关闭。  Goodjob。 动画 
          FinishDraw();
      }
  }
 
  //播放精灵结束信号
  private void FinishDraw()
  {
      // 学习限制 sends the limit-learning settlement notice and skips the stored callback; every other
      // type invokes the callback if one was given.
      switch (_drawType)
      {
          case DrawCardType.学习限制:
              SendNotification("spritetraincommoncmds_show_settlement_on_limit_learn");
              break;
          default:
              _drawfinishAction?.Invoke();
              break;
      }
  }
  

  //控制角色
  public float ShowCharacter()
  {
      // Returns a fixed 3.67 s that ShowProp waits for; inside it, the voice plays at 1 s and the
      // second sound at 2.5 s.
      Audio.Sound.Play("settlement.seg/audio/sound/sfxcggg01140.ogg");
      _view.DuoBaoBody.SetActive(true);
      _view.DiDa.SetActive(true);
      EffectPlayer.Play("向字卡注入能量");
      EffectPlayer.Play("字卡注入能量反馈");
     DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
     {
         Audio.Voice.Play("settlement.seg/audio/voice/vhzty00023.ogg");
     }).SetLink(_view.gameObject).AppendInterval(1.5f).AppendCallback(() =>
     {
         Audio.Sound.Play("settlement.seg/audio/sound/sfxcggg01141.ogg");
     }).SetLink(_view.gameObject);
      return 3.67f;
  }

  private void HideCharacter()
  {
      _view.DuoBaoBody.SetActive(false);
      _view.DiDa.SetActive(false);
  }

  //设置返回按钮
  private  async UniTaskVoid LoadBackButton()
  {
      var backButtonRes = await TaskUtil.TrackTask(AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab",Token));

      // Returns before instantiating when the mediator was destroyed during the load.
      if (Destroyed)
          return;
      
      if (backButtonRes != null)
      {
          var backButtonGo = UnityEngine.Object.Instantiate(backButtonRes.Result, _view.transform);
          _backButton = AddWidget<BackButtonWidget>(backButtonGo.transform);
          _backButton.BindTVButton();
          _backButton.SetClickCallBack(OnClickBackButton);
          // The button stays disabled for 2 s after loading, then the check below enables it if it
          // is still off.
          _backButton.SetButtonInteractable(false);
          if (backButtonGo.transform.childCount > 0) {
              SetRender(backButtonGo.transform.GetChild(0).gameObject);
          }
          SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
          
            // On TV the visible button object is hidden after the widget is set up.
            if (ChineseCharacterUtility.IsTV())
          {
              _backButton.BackButton.gameObject.SetActive(false);
          }
      }

      if (await UniTask.Delay(TimeSpan.FromSeconds(2), cancellationToken: Token).SuppressCancellationThrow() || Destroyed)
          return;
      if(!_backButton.BackButton_Button.interactable)
          _backButton.SetButtonInteractable(true);
  }

  private void SetRender(GameObject item)
  {
      if (null == item)
      {
          return;
      }

      // An override-sorting Canvas lets this child sort apart from its parent canvas.
      item.AddComponent<Canvas>().overrideSorting = true;
  }

  private void OnClickBackButton()
  {
      // Opens the map, resets the training review type and closes this window.
      SendNotification("appcmd_open_map");
      AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").ReSetReviewType();
      AppCore.UI.Close(Main.UIs.WndDrawCards);
  }

  private void SetBtnScale(Transform tf,Action clickAction)
  {
      // Scales to 1.15 times the current size over 0.15 s, back over 0.15 s, then runs clickAction
      // at 0.3 s; the sequence replaces _tipTween.
      tf.DOKill();
      var scale = tf.transform.localScale;
      var sequence = DOTween.Sequence();
      sequence
          .Append(tf.DOScale(scale * 1.15f, 0.15f).SetLink(tf.gameObject))
          .Append(tf.DOScale(scale, 0.15f).SetLink(tf.gameObject))
          .AppendCallback(()=>
          {
              clickAction?.Invoke();
          })
          .SetLink(tf.gameObject);
      _tipTween = sequence;
  }

}
}
