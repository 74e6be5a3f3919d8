/*
 * Plays the end-of-round ceremony when the settlement notification arrives. The first time, it
 * loads and instantiates the settlement UI and caches the award camera, three podiums, three rank
 * marks and the crown. Every time after that, it resets those parts to their cached starting poses
 * and ranks the three balls by candy count. Two chained coroutines then slide the background and
 * podiums in, drop each ball on its podium, raise the podiums by place, show the rank marks and a
 * crown above the winner, and display a reward that depends on the player's place. Finally the
 * ranking is stored in the homeland proxy and the supermarket scene is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Homeland;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 糖果屋 - 棒棒糖斗转星移结算模块
    /// </summary>
    public class HlCandySettlementBlock:BlockMediator 
    {
        public const string NAME = "HlCandySettlementBlock";
        private HomelandCandySpriteSceneView _view;
        private HlCandySettlementUiWidget _settlementUiWidget;
        
        private GameObject _awardCameraObj;
        private Transform _podiumsParent;
        /// <summary>
        /// Podiums and rank marks come from children 0–2 and 3–5 of the podium parent, and the
        /// crown comes from child 6. Index i of _podiums always holds the ball at sorted position
        /// i.
        /// </summary>
        private Transform[] _podiums;
        private Transform[] _rankMarks;
        private Transform _crown;

        private HlCandyPlayerBallWidget _winner;
        private HlCandyPlayerBallWidget[] _spriteBallItems;
        /// <summary>
        /// Maps a finishing place (0 = most candy) to its ball. It is rebuilt each settlement in
        /// the sorted order, so each key equals that ball's index in _spriteBallItems.
        /// </summary>
        private Dictionary<int, HlCandyPlayerBallWidget> _rankDic;
        
        /// <summary>
        /// Captured once when the UI is first loaded and restored at the start of every settlement,
        /// so slide-in tweens always begin from the same spot.
        /// </summary>
        private Vector3 _oriPodiumsParentPos;
        private Vector3 _oriBarPos;
        /// <summary>
        /// Set to 1 on load and passed to SetOnPoint unchanged.
        /// </summary>
        private float _spriteFactor;
        
        public HlCandySettlementBlock() : base(NAME)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        public override List<string> ListenNotices()
        {
            List<string>  s = new List<string>();
            s.Add("homelandcandyspritecmds_start_settlement");
            return s;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcandyspritecmds_start_settlement":
                    StartSettlement();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandCandySpriteSceneView;
        }

        protected override void OnRemoved()
        {
          
        }
       
        private async void StartSettlement()
        {
            // Loading happens only while the widget is still uncached; later settlements reuse
            // everything built here.
            if(_settlementUiWidget == null)
            {
               var result =  await AppCore.Res.LoadAsync<GameObject>("homelandcandysprite.seg/prefab/hlcandysettlementui.prefab",Token);
               // If the mediator was destroyed during the await, or the load failed, nothing is
               // cached. The next settlement notice then tries the load again.
               if (!Destroyed && result.IsLoaded)
               {
                   var go = Object.Instantiate(result.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
                    _settlementUiWidget = AddWidget<HlCandySettlementUiWidget>(go.transform);
                    // The settlement scene's children are expected in this order: 0 is the award
                    // camera and 1 is the podium parent.
                    _awardCameraObj = _view.SettllementScene.transform.GetChild(0).gameObject;
                    _podiums = new Transform[3];
                    _rankMarks = new Transform[3];
                    _podiumsParent = _view.SettllementScene.transform.GetChild(1);
                    _podiums[0] = _podiumsParent.GetChild(0);
                    _podiums[1] = _podiumsParent.GetChild(1);
                    _podiums[2] = _podiumsParent.GetChild(2);
                    _rankMarks[0] = _podiumsParent.GetChild(3);
                    _rankMarks[1] = _podiumsParent.GetChild(4);
                    _rankMarks[2] = _podiumsParent.GetChild(5);
                    _crown = _podiumsParent.GetChild(6);
                    _spriteFactor = 1;
                    _oriBarPos = _settlementUiWidget.RankBar.transform.position;
                    _oriPodiumsParentPos = _podiumsParent.position;
                   
               }
               else
               {
                   return;
               }
            }
            _settlementUiWidget.Init();
            _winner = null;
            //常规类别
            InitNormalSettlementData();
            
            _settlementUiWidget.RankBar.transform.position = _oriBarPos;
            _podiumsParent.position = _oriPodiumsParentPos;
            _crown.gameObject.SetActive(false);
            // Clears the spin left on the crown's child by the previous ceremony's endless
            // rotation.
            _crown.GetChild(0).localEulerAngles = Vector2.zero;
            for (int i = 0; i < _podiums.Length; i++)
            {
                // 0.21 is the resting height. PlayPodiums raises first and second place from here,
                // and third stays at it.
                _podiums[i].localPosition = new Vector3(_podiums[i].localPosition.x,0.21f,_podiums[i].localPosition.z);
                _rankMarks[i].gameObject.SetActive(false);
            }
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayStart());
        }
        
        private void InitNormalSettlementData()
        {
            _spriteBallItems = new HlCandyPlayerBallWidget[3];
            _spriteBallItems[0] = _view.HlCandyAiBall_0_Widget;
            _spriteBallItems[1] = _view.HlCandyPlayerBall_Widget;
            _spriteBallItems[2] = _view.HlCandyAiBall_1_Widget;
            // A descending bubble sort on CandyCount. Because the swap uses a strict <, ties keep
            // the starting order of AI 0, player, AI 1. For example, counts 2, 5, 5 become the
            // player (5), AI 1 (5), then AI 0 (2).
            for (int i = 0; i < _spriteBallItems.Length - 1; i++)
            {
                for (int j = 0; j < _spriteBallItems.Length - 1 - i; j++)
                {
                    if (_spriteBallItems[j].CandyCount < _spriteBallItems[j + 1].CandyCount)
                    {
                        var temp = _spriteBallItems[j];
                        _spriteBallItems[j] = _spriteBallItems[j + 1];
                        _spriteBallItems[j + 1] = temp;
                    }
                }
            }
            _rankDic = new Dictionary<int, HlCandyPlayerBallWidget>();
            for (int i = 0; i < _spriteBallItems.Length; i++)
            {
                _rankDic.Add(i,_spriteBallItems[i]);
            }
            App.Main.EffectManager.ShowHolders("通用结算彩带01_Holder",
                _view.SettlemmentCanvas.transform.GetChild(0).GetChild(0).gameObject);
        }
        
        private IEnumerator PlayStart()
        {
            yield return Coro.Wait(0.5f);
            _awardCameraObj.SetActive(true);
            _settlementUiWidget.SettlementBg.gameObject.SetActive(true);
            // The background starts far to the right at x 4380 and slides to x 18 in 0.7s.
            _settlementUiWidget.SettlementBg.transform.position =
                new Vector3(4380f, 16.6f, 0);
            _settlementUiWidget.SettlementBg.transform.DOMove(new Vector3(18,16.6f,0), 0.7f).SetLink(_settlementUiWidget.SettlementBg);
            // With From(), the podium parent starts 43.62 to the right of its reset position and
            // slides back into place over the same 0.7s as the background.
            _podiumsParent.gameObject.SetActive(true);
            //同时将领奖台移动进来
            _podiumsParent.DOBlendableMoveBy(Vector3.right * 43.62f, 0.7f).From().SetLink(_podiumsParent.gameObject);
            // 0.35s is halfway through the slide-in, so the balls land while the podiums are still
            // arriving.
            yield return Coro.Wait(0.35f); 
            //顿挫效果，抛出去
            if (_spriteBallItems != null)
            {
                for (int i = 0; i < _spriteBallItems.Length; i++)
                {
                    // Ball i goes on podium i, so the highest candy count stands on podium 0. Each
                    // ball takes its podium's layer so both render the same way.
                    _spriteBallItems[i].SetOnPoint(_podiums[i], true, _spriteFactor);
                    _spriteBallItems[i].SetLayer(_podiums[i].gameObject.layer);
                }
            }
            yield return Coro.Wait(1.2f);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,PlayPodiums());
        }
        
        public IEnumerator PlayPodiums()
        {
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05014.ogg");
           _winner = null;
            // Holds the player's place as 1–3. It stays 0 if no non-AI ball is matched, and the
            // reward switch treats 0 the same as third.
            int rank = 0;
            int[] podiumRanks = new int[_podiums.Length];
            for (int i = 0; i < _spriteBallItems.Length; i++)
            {
                  // Finds the ranking entry for ball i by spriteId and isAi. Because the
                  // dictionary was built from this same array, the match is key i whenever those
                  // pairs are distinct.
                  foreach (var VARIABLE in _rankDic)
                  {
                      if (VARIABLE.Value.spriteId.Equals(_spriteBallItems[i].spriteId) && VARIABLE.Value.isAi == _spriteBallItems[i].isAi)
                      {
                          if (VARIABLE.Key == 0)
                          {
                              if (!_spriteBallItems[i].isAi)
                              {
                                  rank = 1;
                              }
                              _winner = _spriteBallItems[i];
                              // First place rises to 0.45 over 0.8s, second rises to 0.31 over
                              // 0.4s, and third stays at 0.21.
                              _podiums[i].DOLocalMoveY(0.45f, 0.8f).SetLink(_podiums[i].gameObject);
                              // podiumRanks maps a place to a podium index; it is read below for
                              // the rank marks and the crown.
                              podiumRanks[0] = i;
                          }
                          else if (1 == VARIABLE.Key)
                          {
                              if (!_spriteBallItems[i].isAi)
                              {
                                  rank = 2;
                              }
                              _podiums[i].DOLocalMoveY(0.31f, 0.4f).SetLink(_podiums[i].gameObject);
                              podiumRanks[1] = i;
                          }
                          else
                          {
                              if (!_spriteBallItems[i].isAi)
                              {
                                  rank = 3;
                              }
                              podiumRanks[2] = i;
                          }
                      }
                  }
            }
            
            yield return Coro.Wait(1);
            for (int i = 0; i < _rankMarks.Length; i++)
            {
                // Placed after a 1s wait, when both raise tweens (0.8s and 0.4s) have finished, so
                // the marks sit at the podiums' final heights.
                _rankMarks[i].position = _podiums[podiumRanks[i]].position;
                _rankMarks[i].gameObject.SetActive(true);
            }
            
            yield return Coro.Wait(1);
            float time = 0;

            // The clip depends on whether the winner is the player, and its length sets how long
            // the crown is shown below.
            time = Voice.Play(!_winner.isAi
                ? "homelandcandysprite.seg/audio/voice/vjld05017.ogg"
                : "homelandaudio.seg/homelandcandysprite/audio/voice/vjld05018.ogg").Length;
            _winner.JumpUp(0.35f);
            yield return Coro.Wait(0.35f);
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05015.ogg");
            // The crown goes a ball's diameter plus 0.7 above the winning podium; for example,
            // Radius 0.5 puts it 1.7 up.
            _crown.position = _podiums[podiumRanks[0]].position + Vector3.up * (_winner.Radius * 2 + 0.7f);
                
            var isSquareScreen = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").IsSquareScreen();
            // The crown bobs 0.1 up and back every 2s, its child spins once every 5s (both loop
            // forever), and it pops in from scale 0 over 0.3s.
            _crown.DOBlendableLocalMoveBy(Vector3.up * 0.1f, 2).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo).SetLink(_crown.gameObject);
            _crown.GetChild(0).DOBlendableLocalRotateBy(Vector3.up * -360, 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetLink(_crown.gameObject);
            _crown.DOScale(0, 0.3f).From().SetLink(_crown.gameObject);
            _crown.gameObject.SetActive(true);
            // Waits for the winner voice plus 0.25s, then kills the endless crown loops.
            yield return Coro.Wait(time + 0.25f);
            XPI.Log.Info($"当前角色排名：{rank}",UnityEngine.Color.green);
            _crown.transform.DOKill();
            _crown.GetChild(0).transform.DOKill();
            //处理奖励
            int count = 0;
            string word = "";
            Sprite icon;
            // Place 1 shows three reward items, place 2 shows two, and anything else (3 or an
            // unmatched 0) shows one. Each place has its own icon and voice line.
            switch (rank)
            {
                case 1:
                    count = 3;
                    // The icon is loaded with the Persistent release policy.
                    icon = AppCore.Res.Load<Sprite>("homelandcandysprite.seg/ui/超市_零食_糖果屋_棒棒糖_1.png", ReleasePolicy.Persistent).Result;
                    word = "homelandcandysprite.seg/audio/voice/vjld05022.ogg";
                    break;
                case 2:
                    count = 2;
                    icon = AppCore.Res.Load<Sprite>("homelandcandysprite.seg/ui/超市_零食_糖果屋_棒棒糖_2.png", ReleasePolicy.Persistent).Result;
                    word = "homelandcandysprite.seg/audio/voice/vjld05021.ogg";
                    break;
                case 3:
                default:
                    count = 1;
                    icon = AppCore.Res.Load<Sprite>("homelandcandysprite.seg/ui/超市_零食_糖果屋_棒棒糖_3.png", ReleasePolicy.Persistent).Result;
                    word = "homelandcandysprite.seg/audio/voice/vjld05020.ogg";
                    break;
            }
            
            // Fills and shows the first count item slots under the item-display node, numbered
            // from 0, each with the same icon and effect.
            for (int i = 0; i < count; i++)
            {
                App.Main.EffectManager.ShowHolders("通用展示效果01_UI层_Holder", 
                    _view.SettlemmentCanvas.transform.Find($"道具展示/道具区块/道具_{i}/通用展示效果01_UI层_Holder").gameObject);
                var image = _view.SettlemmentCanvas.transform.Find($"道具展示/道具区块/道具_{i}/Icon").GetComponent<Image>();
                image.sprite = icon;
                image.SetNativeSize(); 
                _view.SettlemmentCanvas.transform.Find($"道具展示/道具区块/道具_{i}").gameObject.SetActive(true);
            }
            // This layer is hidden only when the player is the winner.
            if (!_winner.isAi)
            {
                _view.SettlemmentCanvas.transform.Find($"SettlementWindowLayer").gameObject.SetActive(false);
            }
            _view.SettlemmentCanvas.transform.Find($"道具展示").gameObject.SetActive(true);
            _view.SettlemmentCanvas.SetActive(true);
            // Waits for the reward voice plus 0.5s before leaving the scene.
            yield return Coro.Wait(Voice.Play(word).Length + 0.5f);
            // The ranking and return flag are written before the supermarket scene load begins.
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetCandyRanking(rank);
             AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempCandyBackToSuperMarket(true);
             AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog("homelandsupermarket.seg/homelandsupermarket.unity");
        }

        private IEnumerator PlayOutOfScreen()
        {
            // Slides the background off to x −5490 and the podiums 55 units left over 1s. After
            // 0.3s it sends the finish notice, whose argument says whether the player's ball won.
            // After another 1.8s it hides both and stops the crown tweens.
            _settlementUiWidget.SettlementBg.transform.DOMove(new Vector3(-5490f,16.6f,0), 1f).SetLink(_settlementUiWidget.SettlementBg);
            _settlementUiWidget.PlayOut(1);
            _podiumsParent.DOBlendableMoveBy(Vector3.right * -55, 1).SetLink(_podiumsParent.gameObject);
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification($"homelandcandyspritecmds_finish_settlement",_winner == _view.HlCandyPlayerBall_Widget);
            yield return Coro.Wait(1.8f);
            _settlementUiWidget.SettlementBg.SetActive(false);
            _podiumsParent.gameObject.SetActive(false);
            _crown.transform.DOKill();
            _crown.GetChild(0).transform.DOKill();
        }
    }
}
