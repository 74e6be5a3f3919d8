/*
 * Runs the cake-making writing interaction: it registers its proxy, installs the cake widget as
 * the interaction widget, gives it random flavors for each floor and starts it with a stroke
 * count, passing FinishGame as the callback that ends the game after a short wait. When the
 * completion show runs it asks the widget how many floors were built and plays one of two ending
 * coroutines, which differ only in the final flight animation. RandomCakeFlavorType remembers
 * flavors handed out earlier so that consecutive cakes avoid repeating them until too few unused
 * flavors remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MakeCakeBlock : WriteInteractionBaseBlock
    {
        public const string NAME = "W_MakeCakeBlock";

        private W_MakeCakeWidget _makeCakeWidget;

        private RandomCakeFlavorType _randomMrg;

        public W_MakeCakeBlock(string mediatorName) : base(mediatorName)
        {
        }

        public W_MakeCakeBlock(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _registerProxies; the cake proxy is appended to that same list,
            // which is then returned.
            base.RegisterProxies();
            _registerProxies.Add(new W_MakeCakeProxy());
            return _registerProxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // No command types are registered by this block.
            return null;
        }

        /// <summary>
        /// Sends the PageItemInfo_MakeCake settings together with the mounted page items of
        /// _interactionWidget, which InitWidget sets.
        /// </summary>
        protected override void InitPageItem()
        {
            //这里初始化 挂载好的pageItem 的数据
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_MakeCake().pageItemInfoDic, _interactionWidget.PageItems);
        }


        protected override void InitWidget()
        {
            _makeCakeWidget = AddWidget<W_MakeCakeWidget>(_interactionTrans);

            // The base class works through _interactionWidget, so the cake widget is kept under
            // both fields.
            _interactionWidget = _makeCakeWidget;
        }

        protected override void ResetInitInteraction()
        {
            // Created lazily and kept for the block's lifetime so its memory of used flavors
            // carries across resets.
            if (_randomMrg == null)
            {
                _randomMrg = new RandomCakeFlavorType();
            }
            
            // A reset uses the current strokeCount, while SetCourseInitInteraction uses
            // allStrokeCount; in both, the flavor list is given to the widget before Init starts.
            var rantypeList = _randomMrg.RandomCakeTypeList(_wProxy.strokeCount);
            _makeCakeWidget.SetFlavorTypeList(rantypeList);
            
            // Forget starts the UniTask without awaiting it; FinishGame is passed as the
            // completion callback.
            _makeCakeWidget.Init(_wProxy.strokeCount,FinishGame).Forget();
        }
        
        
        protected override void SetCourseInitInteraction()
        {
            if (_randomMrg == null)
            {
                _randomMrg = new RandomCakeFlavorType();
            }
            
            var rantypeList = _randomMrg.RandomCakeTypeList(_wProxy.allStrokeCount);
            _makeCakeWidget.SetFlavorTypeList(rantypeList);
            
            
            _makeCakeWidget.Init(_wProxy.allStrokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_makecake.seg/ui/start.png";
            _guideSpritePath = "writestep_makecake.seg/ui/end.png";

            _penColor = new Color(
                0.8901961f
                , 0.3921569f
                , 0.2431373f
                , 1);
        }


        protected override void CompleteShow()
        {
            if (_makeCakeWidget == null)
            {
                XPI.Log.Info("====获取 W_MakeCakeWidget 失败===", Color.magenta);
                return;
            }

            // Floor counts 1 and 2 share one ending and 3 uses the other; any other value, such as
            // 0, starts no ending.
            var floorNum = _makeCakeWidget.mgrWidget.GetFloorNum();

            switch (floorNum)
            {
                case 1:
                case 2:
                    _refSObject.StartCor(EatOneOrTwoFloorCakeShow());
                    break;
                case 3:
                    _refSObject.StartCor(EatThreeFloorCakeShow());
                    break;
            }
        }

        IEnumerator EatOneOrTwoFloorCakeShow()
        {
            // Order: pronounce the character, wait 1, play happy, speak the ending voice and wait
            // its length, then switch to flying idle and start the final effect.
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(1);

            _makeCakeWidget.PlayHappy();

            _makeCakeWidget.PlaySpriteAnim(SpriteAnimType.Speak);
            // The wait equals the voice clip's Length, so the speak animation lasts through the
            // whole line.
            float sec = Audio.Voice.Play(_makeCakeWidget.GetEndingKey()).Length;
            yield return Coro.Wait(sec);

            _makeCakeWidget.PlaySpriteAnim(SpriteAnimType.FlyIdle);
            _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
        }

        IEnumerator EatThreeFloorCakeShow()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(1);

            _makeCakeWidget.PlayHappy();
            
            _makeCakeWidget.PlaySpriteAnim(SpriteAnimType.Speak);
            float sec = Audio.Voice.Play(_makeCakeWidget.GetEndingKey()).Length;
            yield return Coro.Wait(sec);

            // The only step that differs from the one- or two-floor ending: Fly is played instead
            // of FlyIdle.
            _makeCakeWidget.PlaySpriteAnim(SpriteAnimType.Fly);
            _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
        }

        public void FinishGame()
        {
            // Runs as a coroutine on _refSObject so Finish is called after a 0.6 wait rather than
            // at once.
            _refSObject.StartCor(ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            Finish();
        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {
        }
    }


    /// <summary>
    /// Picks distinct random flavors for each cake and keeps those already handed out in
    /// _flavorTypes, so the next cake draws from unused ones first.
    /// </summary>
    public class RandomCakeFlavorType
    {
        /// <summary>
        /// Flavors handed out since the last wrap-around; it grows on each successful draw and is
        /// replaced when too few unused flavors remain.
        /// </summary>
        private List<FlavorType> _flavorTypes=new List<FlavorType>();
        public List<FlavorType> RandomCakeTypeList(int strokesLength)
        {
            List<FlavorType> flavorTypes = new List<FlavorType>();
            
            // Same floor rule as MakeCakeData: strokes / 6 rounded up, capped at 3; for example 13
            // strokes give 2 + 1 = 3.
            var floorNum = strokesLength / 6;

            if (strokesLength % 6 > 0)
            {
                floorNum += 1;
            }

            if (floorNum > 3)
            {
                floorNum = 3;
                
            }
            
            // Tries to draw every floor from flavors not handed out yet; a null result means too
            // few remain.
            var resultList = MultiRangeEnum<FlavorType>(floorNum, _flavorTypes.ToArray());

            if (resultList != null)
            {
                flavorTypes.AddRange(resultList);
                _flavorTypes.AddRange(resultList);
            }
            else
            {
                // Fallback: takes every still-unused flavor, draws the missing count from the
                // other flavors, and restarts the memory with only those new draws. For example,
                // with three floors and one unused flavor F, F is taken, two more come from the
                // used ones, and the memory becomes just those two.
                var allFlavorArr =  (FlavorType [])Enum.GetValues(typeof(FlavorType)); //--->Get all Enum

                flavorTypes.AddRange(allFlavorArr.Except(_flavorTypes));
             
                var num = floorNum - flavorTypes.Count;
                var newlList = MultiRangeEnum<FlavorType>( num, flavorTypes.ToArray());
                
                flavorTypes.AddRange(newlList);
                
                _flavorTypes.Clear();
                
                _flavorTypes.AddRange(newlList);
            }
            
            return flavorTypes;
            
            
            
        }
        
        /// <summary>
        ///     随机多个 exclude 之外的 不包含exclude1
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="count">随机数量</param>
        /// <param name="exclude">排出</param>
        /// <returns></returns>
        public List<T> MultiRangeEnum<T>(int count, params T[] exclude)
        {
            // Starts from every value of enum T, drops any listed in exclude, returns null if
            // fewer than count remain, otherwise returns count distinct random picks; a count of
            // zero gives an empty list.
            var typeSource = new List<T>(System.Enum.GetValues(typeof(T)) as T[]);

            if (exclude != null)
            {
                typeSource = typeSource.ToArray().Except(new List<T>(exclude));
            }

            if (typeSource.Count < count)
            {
                //没有那么多可用元素
                return null;
            }

            var newSource = new List<T>();

            for (var index = 0; index < count; index++)
            {
                var result = typeSource[UnityEngine.Random.Range(0, typeSource.Count)];

                newSource.Add(result);
                typeSource.Remove(result);
            }

            return newSource;
        }
        
        
    }
}
