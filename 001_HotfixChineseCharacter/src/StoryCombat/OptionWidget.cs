/*
 * Runs the answer options for one character-picking combat round. SetOptionCharacter fills the
 * first length option items: one random slot gets the target character and the other slots get
 * distractor words. It also rebuilds the in-use list and its count. ClickOption is gated by a
 * click flag. It hides the other options, releases TV remote buttons, and then compares the chosen
 * text with the stored character to call either the right-pick or the wrong-pick callback. On TV,
 * BindTVButton registers the in-use items with the remote-control system through notifications,
 * and OnDispose removes that configuration.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class OptionWidget: BaseWidget
    {
        public GameObject Tong_yong_shou_ji02 { get; private set; }
        public GameObject Xuan_xiang { get; private set; }
        public GameObject ThreePoint { get; private set; }
        protected Transform[] _optionTfs;
        protected Vector3[] _threeOptionPoints;
        protected Vector3[] _fourOptionPoints;
        protected float _oriScale;
        protected Vector3 _oriRot;
        protected OptionItemWidget[] _optionItemWidgets;
        protected List<OptionItemWidget> _useOptionItemWidgetList;
        /// <summary>
        /// Kept in step with _useOptionItemWidgetList by hand. SetOptionCharacter resets it, and
        /// RemoveUseOptionWidget lowers it only when the widget was present, so removing the same
        /// widget twice leaves it unchanged.
        /// </summary>
        protected int _useOptionItemWidgetListCount;
        /// <summary>
        /// Gate for ClickOption. The first accepted click clears it, so later clicks are ignored
        /// until SetClick(true).
        /// </summary>
        protected bool _isCanClick;
        protected ISObject _refSObject;
        protected string _character;
        protected Action<OptionItemWidget> _rightClick;
        protected Action<OptionItemWidget> _errorClick;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            _useOptionItemWidgetList = new List<OptionItemWidget>();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveTVConfig();
            _refSObject?.Dispose();
        }

        /// <summary>
        /// Only the two click callbacks are stored; ClickOption calls one of them after each
        /// accepted click.
        /// </summary>
        public virtual void Init(Action<OptionItemWidget> rightClick, Action<OptionItemWidget> errorClick, Action hitPlayer)
        {
            _rightClick = rightClick;
            _errorClick = errorClick;
        }

        public void SetCharacter(string character)
        {
            _character = character;
        }

        /// <summary>
        /// The index points into the in-use list, which shrinks as wrong picks are removed, so an
        /// index that was valid right after SetOptionCharacter can later fall out of range.
        /// </summary>
        public OptionItemWidget GetOptionItemWidget(int index)
        {
            return _useOptionItemWidgetList[index];
        }

        /// <summary>
        /// A length of 1 takes the middle of the three-point layout, and a length of 2 takes its
        /// outer two points. Lengths 3 and 4 return the preset arrays themselves rather than new
        /// ones. Any other length yields an array of default vectors.
        /// </summary>
        public Vector3[] GetSpawnPoints(int length)
        {
            Vector3[] list = new Vector3[length];
            switch (length)
            {
                 case 1:
                    list[0] = _threeOptionPoints[1];
                    break;
                case 2:
                    list[0] = _threeOptionPoints[0];
                    list[1] = _threeOptionPoints[2];
                    break;
                case 3:
                    list = _threeOptionPoints;
                    break;
                 case 4:
                    list = _fourOptionPoints;
                    break; 
             }
             return list;
        }

        public void RemoveUseOptionWidget(OptionItemWidget widget)
        {
            if (_useOptionItemWidgetList.Contains(widget))
            {
                _useOptionItemWidgetList.Remove(widget);
                _useOptionItemWidgetListCount--;
            }
        }

        public int GetUseOptionWidgetCount()
        {
            return _useOptionItemWidgetListCount;
        }
        
        public void SetClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// Loops over every option item, not only the in-use ones. DOKill stops running tweens so
        /// they cannot fight the half-second shrink to zero scale.
        /// </summary>
        public void HideOtherOption(OptionItemWidget widget)
        {
            for (int i = 0; i < _optionItemWidgets.Length; i++)
            {
                if (_optionItemWidgets[i] != widget)
                {
                    var tfOption = _optionItemWidgets[i].transform;
                    tfOption.DOKill();
                    tfOption.DOScale(0, 0.5f).SetLink(gameObject);
                }
            }
        }

        protected void ClickOption(OptionItemWidget widget)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            // Cleared before any callback runs, so a second tap during the following animations is
            // ignored.
            _isCanClick = false;
            widget.transform.DOKill();
            HideOtherOption(widget);
            UnbindTVButton();
            // Right or wrong is decided by exact string equality between the item's displayed text
            // and the value set through SetCharacter.
            if (widget.Tmp.text == _character)
            {
                _rightClick?.Invoke(widget);
            }
            else
            {
                AppCore.Facade.SendNotification("storycombatcmds_tv_player_move_switch", true);
                // A wrong item shakes and is dropped from the in-use list before the error
                // callback runs, so that callback already sees the reduced count.
                widget.ShakeOption();
                RemoveUseOptionWidget(widget);
                _errorClick?.Invoke(widget);
            }
        }
        
        public void ShowHitOptionEffect(Vector3 targetPos)
        {
            Tong_yong_shou_ji02.transform.position = targetPos;
            EffectManager.ShowHolders("通用受击02", Tong_yong_shou_ji02);
            // Hides the effect after 0.5 seconds. Linking the sequence to the effect object ends
            // it if that object is destroyed first.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                EffectManager.HideHolders("通用受击02", Tong_yong_shou_ji02);
            }).SetLink(Tong_yong_shou_ji02);
        }
        
        /// <summary>
        /// Example with length 3 and rightIndex 1: item 0 gets errorWord[0], item 1 gets character,
        /// and item 2 gets errorWord[1]. So errorWord needs at least length - 1 entries. Items past
        /// length keep their old text and are left out of the in-use list.
        /// </summary>
        public OptionItemWidget SetOptionCharacter(int length, string character, string[] errorWord)
        {
            var rightIndex = UnityEngine.Random.Range(0, length);
            var index = 0;
            _useOptionItemWidgetList.Clear();
            _useOptionItemWidgetListCount = 0;
            for (int i = 0; i < length; i++)
            {
                if (i == rightIndex)
                {
                    _optionItemWidgets[i].Tmp.text = character;
                }
                else
                {
                    _optionItemWidgets[i].Tmp.text = errorWord[index];
                    index++;
                }
                _useOptionItemWidgetList.Add(_optionItemWidgets[i]);
                _useOptionItemWidgetListCount++;
            }
            return _optionItemWidgets[rightIndex];
        }
        
        protected virtual void AddTVConfig()
        {
            
        }
        
        public void RemoveTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }
        
        /// <summary>
        /// Each in-use option becomes a remote button, and the first one is the default selection.
        /// An empty in-use list makes the [0] access throw.
        /// </summary>
        public void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                for (int i = 0; i < _useOptionItemWidgetList.Count; i++)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, _useOptionItemWidgetList[i].gameObject);
                }
                
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _useOptionItemWidgetList[0].gameObject);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.WrapReal);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }
        
        public void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Removes buttons for every option item, matching the set that HideOtherOption
                // shrinks rather than only the in-use ones.
                for (int i = 0; i < _optionItemWidgets.Length; i++)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _optionItemWidgets[i].gameObject);
                    RemoteControlManager.IsShowCursor = false;
                }
            }
        }
        
        protected OptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The effect holder is found under the same name that ShowHitOptionEffect passes to
            // EffectManager.
            Tong_yong_shou_ji02 = FindObject("通用受击02", transform);
            Xuan_xiang = FindObject("选项", transform);
            ThreePoint = FindObject("ThreePoint", transform);
        }
    }
}
