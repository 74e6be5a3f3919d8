/*
 * Drives a writing-practice screen: it loads the shared write-panel prefab, loads a brush material
 * for each pen in the pen list, and then routes writing notices to the panel's free-write system.
 * Subclasses fill _penList, and can use GetPenData to build its entries, before LoadOtherUI runs.
 * Once the write panel exists, HandleNotices forwards completion, erase, effect and writing-state
 * notices to it. CREATE_WORD also moves to the next pen in rotation, and each pen change is
 * broadcast as a CHANGE_PEN notice.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
namespace  Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_SpriteTrainWriteBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        //写字板控件
        private WritePanelWidget _writePanel;
        //笔的种类所有数据
        protected int _penTypeIndex = 0;
        private PenData _currentPen;

        public PenData CurrentPen
        {
            get => _currentPen;
            // Every assignment broadcasts CHANGE_PEN with the new pen's type, so listeners follow
            // the pen shown on the panel.
            set
            {
                _currentPen = value;
                SendNotification(SpriteTrainCommonCmds.CHANGE_PEN,_currentPen.penType);
            } 
        }

        // 笔的列表
        protected List<PenData> _penList = new List<PenData>();
        public UI_Frm_SpriteTrainWriteBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        /// <summary>
        /// Returns this class's five notices followed by the base class's, so the base notices are
        /// still handled.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> initInterests = new List<string>();
            initInterests.Add(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE);//重做
            initInterests.Add(SpriteTrainCommonCmds.PLAY_WRITE_COMPLETE_EFFECT);//播放各种效果
            initInterests.Add(SpriteTrainCommonCmds.DELETE_WORD);//擦除
            initInterests.Add(SpriteTrainCommonCmds.CREATE_WORD);//展示图片sdf切换笔刷材质为图片材质
            initInterests.Add(SpriteTrainCommonCmds.SET_SYSTEM_IS_WRITING);
            initInterests.AddRange(base.ListenNotices());
            return initInterests;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base class handles its own notices first; the cases below only touch the write
            // panel, so they assume LoadOtherUI has already created it.
            base.HandleNotices(name, args);
            switch (name)
            {
                case SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE:
                    _writePanel.freeWriteSystem.IsWritingComplete = (bool)args[0];
                    break;
                case SpriteTrainCommonCmds.PLAY_WRITE_COMPLETE_EFFECT:
                    // args must hold a Vector3 position and a bool, in that order. The effect
                    // coroutine is registered with the current scene rather than run by this
                    // mediator.
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, _writePanel.PlayCompleteEffect((Vector3)args[0],(bool)args[1]));
                    break;
                case SpriteTrainCommonCmds.DELETE_WORD:
                    _writePanel.freeWriteSystem.DeleteWord();
                    break;
                case SpriteTrainCommonCmds.CREATE_WORD:
                    OnCreateWord((string)args[0]);
                    break;
                case SpriteTrainCommonCmds.SET_SYSTEM_IS_WRITING:
                    _writePanel.freeWriteSystem.IsWriting = (bool)args[0];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加载其他页面资源，继承类专用
        /// </summary>
        protected override async void LoadOtherUI()
        {
            // If the mediator is destroyed while the prefab loads, nothing is instantiated. If the
            // load result is null, base.LoadOtherUI is never reached.
            var loadRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/writepanel.prefab", Token);
            if (!Destroyed)
            {
                if (loadRes != null)
                {
                    var canvus = UnityEngine.GameObject.Instantiate(loadRes.Result, lns.transform);
                    _writePanel = AddWidget<WritePanelWidget>(canvus.transform);

                    // Pen materials load one after another. SuppressCancellationThrow turns a
                    // cancelled load into a normal return, so the loop still continues to the next
                    // pen.
                    for (int i = 0; i < _penList.Count; i++)
                    {
                        await LoadPenMaterial(_penList[i]).SuppressCancellationThrow();
                    }
                    
                    // Called only after every pen has had its material load attempted.
                    base.LoadOtherUI();
                }
            }
        }
        

        public override void HideCommonPanel()
        {
            base.HideCommonPanel();
            // Assumes the write panel has already been loaded.
            _writePanel.gameObject.SetActive(false);
        }

        protected PenData GetPenData(PenType penType)
        {
            PenData penData = new PenData();
            penData.penType = penType;
            // The three themed pens get a larger brush (0.3) and a draw point span of 15. Every
            // other pen type gets 0.2 and 1.
            switch (penType)
            {
                case PenType.大饼:
                case PenType.花:
                case PenType.草莓:
                    penData.brushScale = 0.3f;//写字笔刷大小
                    penData.drawPointSpan = 15;//东点获取间隔
                    break;
                default:
                    penData.brushScale = 0.2f;//写字笔刷大小
                    penData.drawPointSpan = 1;//东点获取间隔
                    break;
            }

            return penData;
        }
        
        async UniTask LoadPenMaterial(PenData data)
        {
            string abPath = null;
            // Picks the material path from the pen type. A type not listed here leaves abPath
            // null, so no load happens and penMaterial keeps its previous value.
            if (data.penType == PenType.大饼)
            {
                abPath = "spritetraincommon.seg/material/写字笔刷_大饼.mat";
            }
            else if (data.penType == PenType.花)
            {
                abPath = "spritetraincommon.seg/material/写字笔刷_花.mat";
            }
            else if (data.penType == PenType.草莓)
            {
                abPath = "spritetraincommon.seg/material/写字笔刷_草莓.mat";
            }
            else if (data.penType == PenType.默认)
            {
                abPath = "spritetraincommon.seg/material/写字笔刷.mat";
            }

            if (!string.IsNullOrEmpty(abPath))
            {
                var matLoadRes = await AppCore.Res.LoadAsync<UnityEngine.Material>(abPath, Token);
                // Stops if the mediator was destroyed during the load. A null result also leaves
                // penMaterial unchanged.
                if (Destroyed) return;
                if (matLoadRes != null)
                {
                    data.penMaterial = matLoadRes.Result;
                }
            }
        }

        private void OnCreateWord(string word)
        {
            // Rotates through the pens only when there is more than one. For example, with 3 pens
            // the index goes 0→1→2→0. With a single pen, CurrentPen is left as it was.
            if (_penList.Count > 1)
            {
                _penTypeIndex++;
                if (_penTypeIndex >= _penList.Count)
                {
                    _penTypeIndex = 0;
                }
                CurrentPen = _penList[_penTypeIndex];
            }
            _writePanel.CreateWord(word,CurrentPen);
        }
    }
}
