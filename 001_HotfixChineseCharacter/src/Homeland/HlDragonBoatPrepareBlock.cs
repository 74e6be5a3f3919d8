/*
 * Runs the preparation phase of the dragon-boat scene: painting the boat, placing sprites on it,
 * then handing over to the race. StartPrepareBoat builds four bucket widgets and gives each three
 * callbacks. Starting a drag locks the other buckets, a failed drag unlocks them, and a successful
 * drop locks every bucket and starts the paint coroutine. After painting, the player either drags
 * sprites in from the sprite bar or has owned sprites placed automatically after a voice line.
 * Both paths end in CompletePrepareBoat, which sends START_GAME_BOAT behind the loading mask.
 * Bucket hints come from a voice-tip timer held by the dragon-boat proxy.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatPrepareBlock: BlockMediator
    {
        public const string NAME = "HlDragonBoatPrepareBlock";
        private HomelandDragonBoatSceneView _view;
        /// <summary>
        /// One widget for each of the first four children of the bucket parent. Every callback
        /// reads this array, so StartPrepareBoat must run first.
        /// </summary>
        private HlPaintBucketWidget[] _paintBuckets;
        /// <summary>
        /// When true, the next hint callback is skipped once and the flag is cleared.
        /// </summary>
        private bool _isNeedIgnoreTip;
        
        public HlDragonBoatPrepareBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(HomelandDragonBoatCmds.START_PREPARE_STAGE);
            notices.Add(HomelandDragonBoatCmds.PUT_SPRITE_SUCCESS_SCENE);
            notices.Add(HomelandDragonBoatCmds.RESET_SPRITE_TO_UI_BAR_SCENE);
            notices.Add(HomelandDragonBoatCmds.COMPLETE_PREPARE_BOAT);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandDragonBoatCmds.START_PREPARE_STAGE:
                    StartPrepareBoat(); 
                    break;
                case HomelandDragonBoatCmds.PUT_SPRITE_SUCCESS_SCENE:
                    GenerateSprite((string)args[0]);
                    break;
                case HomelandDragonBoatCmds.RESET_SPRITE_TO_UI_BAR_SCENE:
                    ResetSpriteToUiBar((string)args[0]);
                    break;
                case HomelandDragonBoatCmds.COMPLETE_PREPARE_BOAT:
                    CompletePrepareBoat();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandDragonBoatSceneView;
        }

        protected override void OnRemoved()
        {
        }

        private void StartPrepareBoat()
        {
            _view.playerBoatWidget.transform.position = _view.PrepareModule.transform.Find("玩家龙舟点位").transform.position;
            // The bucket parent needs at least four children, or GetChild throws.
            _paintBuckets = new HlPaintBucketWidget[4];
            var bucketFather = _view.PrepareModule.transform.Find("油漆桶").transform;
            for (var i = 0; i < _paintBuckets.Length; i++)
            {
                _paintBuckets[i] = AddWidget<HlPaintBucketWidget>(bucketFather.GetChild(i));
                _paintBuckets[i].InitBucket(EnterDragStateCallback,ExitDragStateCallback,SuccessCallback);
                _paintBuckets[i].ShowBucket();
            }

            _isNeedIgnoreTip = Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasDragonBoatPaintGuide();
            // Gives the proxy the random-hint callback and the clear-all-hints callback for its
            // paint-guide voice tip.
            Hotfix.AppCore.Facade.GetProxy<HlDragonBoatProxy>(HlDragonBoatProxy.NAME).StartVoiceTip(1.0f,HlDragonBoatProxy.DragonBoatGuideType.涂色引导,new System.Action(RandomChoosePaintTip),RemoveAllHint);
            Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteDragonBoatPaintGuide();
        }

        //开始拖拽颜料桶
        private void EnterDragStateCallback(PaintBucketColorType colorType)
        {
            // Locks every bucket of another color, so only the dragged one stays draggable. The
            // voice tip stops once dragging begins.
            for (int i = 0; i < _paintBuckets.Length; i++)
            {
                if (_paintBuckets[i].ColorType != colorType)
                {
                    _paintBuckets[i].SetIsCanDrag(false);
                }
            }
            Hotfix.AppCore.Facade.GetProxy<HlDragonBoatProxy>(HlDragonBoatProxy.NAME).StopVoiceTip();
        }

        private void RandomChoosePaintTip()
        {
            // Skips exactly one hint, then lets later calls go through.
            if (_isNeedIgnoreTip)
            {
                _isNeedIgnoreTip = false;
                return;
            }
            // The integer overload of Random.Range excludes its upper bound, so the index is 0 to
            // 3.
            _paintBuckets[Random.Range(0, _paintBuckets.Length)].StartHint();
        }

        private void RemoveAllHint()
        {
            for (int i = 0; i < _paintBuckets.Length; i++)
            {
                _paintBuckets[i].StopHint();
            }
        }
        
        //拖拽没有成功时 显示所有桶
        private void ExitDragStateCallback(PaintBucketColorType colorType)
        {
            // Unlocks the other colors; the dragged bucket's own drag state is not changed here.
            for (int i = 0; i < _paintBuckets.Length; i++)
            {
                if (_paintBuckets[i].ColorType != colorType)
                {
                    _paintBuckets[i].SetIsCanDrag(true);
                }
            }
        }

        private void SuccessCallback(PaintBucketColorType colorType)
        {
            // Keeps the last bucket whose color matches and locks all four, so no second drag can
            // start during painting.
            HlPaintBucketWidget choosedBucket = null;
            for (int i = 0; i < _paintBuckets.Length; i++)
            {
                if (_paintBuckets[i].ColorType == colorType)
                {
                    choosedBucket = _paintBuckets[i];
                }
                _paintBuckets[i].SetIsCanDrag(false);
            }
            PlayVoice(colorType);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayPaint(choosedBucket));
        }

        private void PlayVoice(PaintBucketColorType colorType)
        {
            // A color with no case below plays no voice.
            switch (colorType)
            {
                case PaintBucketColorType.黄:
                    Audio.Voice.Play(
                        "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09012.ogg");
                    break;
                case PaintBucketColorType.蓝:
                    Audio.Voice.Play(
                        "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09013.ogg");
                    break;
                case PaintBucketColorType.红:
                    Audio.Voice.Play(
                        "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09014.ogg");
                    break;
                case PaintBucketColorType.紫:
                    Audio.Voice.Play(
                        "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09015.ogg");
                    break;
            }
        }

        IEnumerator PlayPaint(HlPaintBucketWidget bucket)
        {
            // The color-change callback may clear the flag, but the coroutine waits a fixed 3 s
            // either way. It then sets the flag again for the hide step.
            var isChecking = false;
            bucket.HideDragBucket();
            isChecking = true;
            _view.playerBoatWidget.PlayChangeColor(bucket.ColorType, () =>
            {
                isChecking = false;
            });
            yield return Coro.Wait(3f);
            isChecking = true;
            for (int i = 0; i < _paintBuckets.Length; i++)
            {
                _paintBuckets[i].HideBucket(()=>
                {
                    isChecking = false;
                });
            }

            // Any one of the four hide callbacks clears the flag, so the wait ends as soon as the
            // first bucket finishes hiding.
            while (isChecking)
            {
                yield return null;
            }
            StartChooseBoat();
        }

        private void StartChooseBoat()
        {
            Log.Info("开始选择精灵环节");
            
            var gotSprite = Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSprite();
            // More than five owned sprites goes to manual placement, and five or fewer go to
            // automatic placement. For example, 6 sprites show the sprite bar and 5 are placed
            // automatically.
            if (gotSprite.Count > 5)
            {
                Log.Info("大于五只 手动拖拽生成在场景中");
                _view.playerBoatWidget.ShowEmptyEffect();
                Hotfix.AppCore.Facade.SendNotification(HomelandCmds.SHOW_SPRITEBAR);
            }
            else
            {
                var audio = Audio.Voice.Play(
                    "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09008.ogg");
                // Placement waits for the length of the voice clip.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    // The temporary sprite's id is taken out of the list so it is not placed on
                    // the boat.
                    var tempSpriteId = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempSpriteId(true);
                    if (gotSprite.Contains(tempSpriteId))
                    {
                        gotSprite.Remove(tempSpriteId);
                    }
                    Log.Info("小于等于五只 直接生成在场景中");
                    for (int i = 0; i < gotSprite.Count; i++)
                    {
                        AutoGenerateSprite(gotSprite[i]);
                    }

                    // The automatic path finishes by itself. The manual path waits for a
                    // COMPLETE_PREPARE_BOAT notice instead.
                    CompletePrepareBoat();
                },audio.Length);
            }
        }

        private void ResetSpriteToUiBar(string spriteId)
        {
            Log.Info($"回退精灵：{spriteId}",Color.green);
            _view.playerBoatWidget.ResetSpriteToUiBar(spriteId);
        }

        private void GenerateSprite(string spriteId)
        {
            Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteDragonBoatPutSpriteGuide();
            Log.Info($"放置精灵：{spriteId}",Color.green);
            // Each placement makes a new copy of the prepare module's SpritePrefab child and hands
            // it to the boat.
            var sprite = UnityEngine.Object.Instantiate(_view.PrepareModule.transform.Find("SpritePrefab").gameObject);
            _view.playerBoatWidget.GenerateSprite(spriteId,sprite);
        }
        
        private void AutoGenerateSprite(string spriteId)
        {
            Log.Info($"自动放置精灵：{spriteId}",Color.green);
            var sprite = UnityEngine.Object.Instantiate(_view.PrepareModule.transform.Find("SpritePrefab").gameObject);
            _view.playerBoatWidget.AutoGenerateSprite(spriteId, sprite);
        }

        private void CompletePrepareBoat()
        {
            // Everything below runs once the mask is shown: the click mask is switched off, the
            // sprite bar is hidden and START_GAME_BOAT goes to the race block.
            _view.loadMaskWidget.ShowLoadingMask(() =>
            {
                Hotfix.AppCore.Facade.SendNotification(HomelandDragonBoatCmds.CLICK_MASK_SWITCH,false);
                Hotfix.AppCore.Facade.SendNotification(HomelandCmds.HIDE_SPRITEBAR); 
                Hotfix.AppCore.Facade.SendNotification(HomelandDragonBoatCmds.START_GAME_BOAT);
            });
        }
    }
}
