/*
 * Runs a clickable home-scene furniture piece that owns a set of moving bubble widgets.
 * InitFurniture hooks the render object's invisibility event, registers the widget with
 * HlHouseProxy once base setup finishes, and starts a looping 3D sound. When interaction is turned
 * on for an unlocked piece, a prefab is loaded and four bubbles are spawned. Each bubble gets a
 * type and a start side, and the bubbles then move in turn through NextMove, which they receive as
 * a callback. ContinueMove, CanEnterBubbleState, CloseAllBox and OpenAllBox let outside code steer
 * the bubbles, and turning interaction off destroys and disposes them.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePaopaoWidget : HlHouseFurnitureBaseWidget
    {
        IAudioPlaybackInfo _loopInfo;
        bool _isShowing;
        GameObject _box, _renderObj;
        BoxCollider _collider;

        /// <summary>
        /// Rebuilt on each spawn, and the index order matters: slot 0 and slot 3 get special types
        /// in ManagerBubbles.
        /// </summary>
        public List<HlHouseBubbleWidget> bubbles;
        GameObject _bubblePre;

        bool _hasCleanTool;
        bool _hasPaoPaoTool;
        int _bubbleNum;

        protected HlHousePaopaoWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            _collider = gameObject.GetComponent<BoxCollider>();
            _box = BaseView.FindObject("hitBox", transform);
            _renderObj = BaseView.FindObject("汉字主版本-精灵之家-客厅-泡泡机", transform);
            _renderObj.HandleOnBecameInvisibleEvent(BecameInvisible);

            // Suppressing cancellation returns a result instead of throwing, so the proxy
            // registration and sound below still run after a cancelled base init.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").paopaoWidget = this;

            // With linear rolloff between 3 and 6.58, the sound plays at full volume within 3
            // units of the target node and drops to silence at 6.58. A SpatialBlend of 1 makes it
            // fully 3D.
            var os = new PlayOptions()
            {
                Loop = true,
                SpacialSettings = new SpatialSettings()
                {
                    Target = BaseView.FindObject("3D音效节点", transform.parent).transform,
                    SpatialBlend = 1,
                    RollOffMode = AudioRolloffMode.Linear,
                    MinDistance = 3f,
                    MaxDistance = 6.58f
                }
            };
            Audio.Sound.Play($"homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01002.ogg",os);
        }

        /// <summary>
        /// Runs through the hook added in InitFurniture and removed in OnDispose. It re-enables the
        /// furniture's own collider.
        /// </summary>
        void BecameInvisible()
        {
            _isShowing = false;
            _loopInfo?.Pause(false);
            _collider.enabled = true;
        }

        /// <summary>
        /// The prefab load uses the widget's Token. Each bubble is given the widget position and
        /// NextMove, which links its moves into the rotation.
        /// </summary>
        async void InstantiateBubbleList()
        {
            bubbles = new List<HlHouseBubbleWidget>();

            var handle = await AppCore.Res.LoadAsync<GameObject>($"homelandspritehouse.seg/prefab/卫生间/bubble.prefab",
                Token);
            if (handle != null && handle.Result != null)
            {
                // The count of four matches the modulo 4 used by NextMove and ContinueMove.
                for (int i = 0; i < 4; i++)
                {
                    _bubblePre = Object.Instantiate(handle.Result, transform);
                    var bubbleItem = AddWidget<HlHouseBubbleWidget>(_bubblePre.transform);
                    bubbleItem.Init(transform.position, NextMove);
                    bubbles.Add(bubbleItem);
                    bubbleItem.SetIsCanInteractive(true);
                }
            }

            ManagerBubbles();
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            if (isCanInteractive && !_isLock)
            {
                InstantiateBubbleList();

                for (int i = 0; i < bubbles.Count; i++)
                {
                    bubbles[i].SetIsCanInteractive(isCanInteractive);
                }
            }
            else
            {
                // The list is not cleared here; the next InstantiateBubbleList call replaces it.
                if (bubbles != null)
                {
                    for (int i = 0; i < bubbles.Count; i++)
                    {
                        Object.Destroy(bubbles[i].gameObject);
                        bubbles[i].Dispose(false);
                    }
                }
            }
        }

        /// <summary>
        /// Slot 0 gets 厕所清洁剂 and sets _hasCleanTool, slot 3 gets 泡泡棒 and sets _hasPaoPaoTool, and
        /// slots 1 and 2 get 无. With four bubbles, the break at slot 3 ends the loop.
        /// </summary>
        void ManagerBubbles()
        {
            //按顺序  厕所  无  无  泡泡
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (i == 0)
                {
                    _hasCleanTool = true;
                    bubbles[i].SetBubbleType(HlHouseBubbleWidget.BubbleType.厕所清洁剂);
                }
                else if (i == 3)
                {
                    _hasPaoPaoTool = true;
                    bubbles[i].SetBubbleType(HlHouseBubbleWidget.BubbleType.泡泡棒);
                    break;
                }
                else
                {
                    bubbles[i].SetBubbleType(HlHouseBubbleWidget.BubbleType.无);
                }
            }

            //设置oriPos
            for (int i = 0; i < bubbles.Count; i++)
            {
                // Even slots 0 and 2 pass true and odd slots 1 and 3 pass false, so neighbouring
                // bubbles start on opposite sides.
                bubbles[i].SetBubbleOriPos(i % 2 == 0);
            }
            
            // The first bubble moves at once, and NextMove starts the next one after 2 seconds.
            bubbles[0].AutoMove();
            ChineseCharacterUtility.Invoke(NextMove, 2f);
        }

        void NextMove()
        {
            // The index wraps and skips clicked bubbles. For example, from 3 it goes to 0, and if
            // bubble 0 has hasClick it moves on to 1.
            _currentState = (_currentState + 1) % 4;
            
            while (bubbles[_currentState].hasClick)
            {
                _currentState = (_currentState + 1) % 4;
            }
            
            bubbles[_currentState].AutoMove();
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // The null check covers disposal before InitFurniture has found the render object.
            if (null != _renderObj)
                _renderObj.UnHandleOnBecameInvisibleEvent(BecameInvisible);
            RemoveInteractiveState(gameObject);
        }

        public override async UniTask SetNormalState()
        {
            await base.SetNormalState().SuppressCancellationThrow();
            // The widget may be disposed while the base call is awaited, so it stops before
            // touching scene objects.
            if (IsDisposed)
                return;
            _box.gameObject.SetActive(true);
            BaseView.FindObject("汉字主版本-精灵之家-客厅-泡泡机", transform).SetActive(true);
        }

        protected override void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {
            // While interaction is blocked, the base press handling and the click sound are both
            // skipped.
            if (!CheckIsCanInteractive())
                return;

            base.ClickDown(data);

            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        protected override void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            // Returns early while opb is false, so neither the base release handling nor
            // CheckIsIgnoreClick runs.
            if (!opb)
                return;

            base.ClickUp(data);

            CheckIsIgnoreClick(data.position);
        }

        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            // SetNewState runs 0.1 seconds later, and 0.6 is returned to the caller.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetNewState, 0.1f, true);
            return 0.6f;
        }

        /// <summary>
        /// 泡泡出现必然在两个位置，自动出现一个之后，通过聊天触发再出现一个，直到两个出现就停止
        /// </summary>
        public void ContinueMove()
        {
            // Counts the bubbles whose GameObject is active. A count of two or more stops further
            // movement.
            int num = 0;
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].gameObject.activeSelf)
                {
                    num++;
                }
            }

            if (num >= 2)
                return;
            
            // Unlike NextMove, this step does not skip bubbles that have been clicked.
            _currentState = (_currentState + 1) % 4;
            
            bubbles[_currentState].AutoMove();
        }

        /// <summary>
        /// 再次点击对话后
        /// 修改所有正在检查的泡泡状态
        /// </summary>
        /// <param name="isInteractive"></param>
        public void CanEnterBubbleState(bool isInteractive)
        {
            // True puts every checking bubble on GetNoneSprite and false puts it on GetSprite.
            // Bubbles that are not checking are left unchanged.
            if (isInteractive)
            {
                for (int i = 0; i < bubbles.Count; i++)
                {
                    if (bubbles[i].isChecking)
                    {
                        bubbles[i].GetNoneSprite();
                    }
                }
            }
            else
            {
                for (int i = 0; i < bubbles.Count; i++)
                {
                    if (bubbles[i].isChecking)
                    {
                        bubbles[i].GetSprite();
                    }
                }
            }
        }

        public void CloseAllBox()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                bubbles[i].SetBubbleCheckBox(false);
            }
        }

        public void OpenAllBox()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                // The only bubble left closed is one whose type is not 无 and which is
                // HouseProxy.questionBubble. Every other bubble has its check box opened.
                if (bubbles[i].BubbleEnum == HlHouseBubbleWidget.BubbleType.无 ||
                    bubbles[i] != HouseProxy.questionBubble)
                {
                    bubbles[i].SetBubbleCheckBox(true);
                }
            }
        }
    }
}
