/*
 * Drives a row of up to four word cards: it builds the card widgets from its first four children,
 * puts them on one of three sets of slot transforms chosen by how many words are shown, and runs
 * DOTween animations that show, shake, drop, flip, raise, jump and hide them. A click on a card
 * reaches the callback given to Init, together with that card's index and text. Timed methods
 * return their duration so a caller can wait before the next step. On TV it registers the cards
 * with the remote-control system through notifications, and it removes them again when a card is
 * chosen or the widget is disposed.
 */
using Babybus.Evo.RemoteControl;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    
    /// <summary>
    /// 原饰品卡片控制器
    /// </summary>
    public class CardCtrlWidget : BaseWidget
    {
        /// <summary>
        /// Initialize reads the three slot groups, so they must be found before it runs.
        /// </summary>
        public GameObject LevelOne { get; private set; }  //两个字卡的排列
        public GameObject LevelTwo { get; private set; }  //三个字卡的排列
        public GameObject LevelThree { get; private set; }  //四个字卡的排列
        /// <summary>
        /// Text color for each card index; all four entries hold the same value, so every card gets
        /// one color.
        /// </summary>
        private Color[] _colorArray;
        /// <summary>
        /// Slot transforms in child order; card i is placed on point i, so a group needs at least
        /// as many children as the cards it lays out.
        /// </summary>
        private Transform[] _levelOnePoints;
        private Transform[] _levelTwoPoints;
        private Transform[] _levelThreePoints;
        private int _count;

        /// <summary>
        /// Always four entries, taken in Initialize from the first four children of this transform.
        /// </summary>
        private CardItemWidget[] _cardItems;
        /// <summary>
        /// Set by SetWord and read by SetWordCard, which indexes it up to the length it is given.
        /// </summary>
        private string[] _wordList;
        /// <summary>
        /// Guards AddTVConfig so the config component is added and sent once per widget.
        /// </summary>
        private bool _isAddedConfig;

        protected CardCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // These paths are searched under this widget's own transform.
            LevelOne = BaseView.FindObject("移动点位/阶段1", transform);
            LevelTwo = BaseView.FindObject("移动点位/阶段2", transform);
            LevelThree = BaseView.FindObject("移动点位/阶段3", transform);
        }

        protected override void Initialize ()
        {
            _colorArray = new Color[4] 
            {
                new Color(0.29411765f, 0.29019608f, 0.29019608f, 01f),
                new Color(0.29411765f, 0.29019608f, 0.29019608f, 01f),
                new Color(0.29411765f, 0.29019608f, 0.29019608f, 01f),
                new Color(0.29411765f, 0.29019608f, 0.29019608f, 01f)
            };
            // The first four children must be the cards; GetChild throws when there are fewer than
            // four.
            var count = 4;
            _cardItems = new CardItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                _cardItems[i] = AddWidget<CardItemWidget>(transform.GetChild(i));
            }
            // Cards start hidden: a zero-length scale tween to 0 whose completion callback
            // deactivates each card.
            HideCard(true, 0, 0f);

            //两个字排列
            var obj = LevelOne.transform;
            // Child order sets slot order: child 0 becomes the slot for card 0.
            count = obj.childCount;
            _levelOnePoints = new Transform[count];
            for(int i = 0;i < count;i ++)
            {
                _levelOnePoints[i] = obj.GetChild(i);
            }

            //三个字
            obj = LevelTwo.transform;
            count = obj.childCount;
            _levelTwoPoints = new Transform[count];
            for(int i = 0;i < count;i ++)
            {
                _levelTwoPoints[i] =  obj.GetChild(i);
            }

            //四个字
            obj = LevelThree.transform;
            count = obj.childCount;
            _levelThreePoints = new Transform[count];
            for(int i = 0;i < count;i ++)
            {
                _levelThreePoints[i] = obj.GetChild(i);
            }
        }

        protected override void OnDispose ()
        {
            // On disposal every card and the item config are taken off the remote-control manager.
            UnbindTVButton();
        }

        /// <summary>
        /// Call after Initialize has built _cardItems; each card gets its index i, so the callback
        /// can tell which card was clicked.
        /// </summary>
        public void Init(System.Action<int, string> clickCallback)
        {
            for (int i = 0; i < _cardItems.Length; i++)
            {
                _cardItems[i].Init(i, clickCallback);
            }
        }

        #region 控制卡片
        //隐藏其它字卡
        public float HideOtherCard (int index, float duration = 0.3f)
        {
            // Each active card other than index shrinks away, the others take the else branch and
            // play the select effect, and every card is unbound from the remote whichever branch
            // ran.
            for (int i = 0; i < _cardItems.Length; i++)
            {
                var cardItem = _cardItems[i];
                if (index != i && cardItem.gameObject.activeInHierarchy) // 非需要选中的字，且显示状态隐藏
                {
                    CardItemScale(duration, i);
                }
                else
                {
                    cardItem.ShowSelectEffect();
                }
                UnbindTVButton(cardItem.gameObject); //解绑所有遥控器的东西
            }
            // 隐藏鼠标
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            // Returns the hide duration, 0.3s by default, so the caller can wait for the other
            // cards to vanish.
            return duration;
        }

        //抖动卡片
        public void ShakeCardDown(int index)
        {
            var card = _cardItems[index].transform;
            // The card is taken off the remote and the default button is reset before the shake
            // starts.
            UnbindTVButton(card.gameObject);
            SetDefaultButton();
            // Shakes for 0.5s with strength 0.2 and 10 vibrations, then DownCard drops it; SetLink
            // kills the tween if the card's GameObject is destroyed.
            card.DOShakePosition(0.5f, 0.2f, 10, 90, false, true).OnComplete ( () =>{
            DownCard ( index);
            }).SetLink(card.gameObject);
        }
        

        //卡片下落
        private float DownCard(int index ,float power = 1, int numJump = 1, float duration = 0.5f)
        {
            var card = _cardItems[index].transform;
            var pos = card.localPosition;
            // The jump target is 2 units lower and 0.2 further left in local space than where the
            // card is now.
            pos.y -= 2;
            pos.x -= 0.2f;
            card.DOLocalJump(pos, power, numJump, duration).OnComplete<Sequence>(() =>
            {
                // A zero duration makes the shrink immediate, so the card is deactivated as soon
                // as it lands.
                HideCard(false, index, 0f);
                
            }).SetLink(card.gameObject);

            return duration;
        }

        //隐藏卡片
        public float HideCard (bool hideAll = false, int index = 0, float duration = 0.45f)
        {
            // With hideAll, index is ignored and every card shrinks; otherwise only the card at
            // index does.
            if (hideAll)
            {
                for (int i = 0; i < _cardItems.Length; i++)
                {
                    CardItemScale(duration, i);
                }
            }
            else
            {
                CardItemScale(duration, index);
            }
            return duration;
        }

        /// <summary>
        /// Scales the card linearly to 0 and deactivates it only when the tween completes, so it
        /// stays visible while it shrinks; ShowCard and ReSet bring the scale back to 1.
        /// </summary>
        private void CardItemScale(float duration, int index)
        {
            var item = _cardItems[index];
            item.transform.DOScale(0, duration).SetEase(Ease.Linear).OnComplete<TweenerCore<Vector3, Vector3, VectorOptions>>(() =>
            {
                item.gameObject.SetActive(false);
            }).SetLink(item.gameObject);
        }

        //翻转卡面
        public float DoFlipSide(int index, float angle = 180, float duration = 0.45f)
        {
            // The layer depends only on the target angle: 180 gives 13, and any other angle gives
            // 12.
            var layer = 12;
            if(angle == 180)
            {
                layer = 13;
            }
            var item = _cardItems[index];
            //隐藏卡面
            DOTween.Sequence().AppendInterval(duration / 2).AppendCallback(() => 
            {
                item.ChangeMeshLayer(layer);
            }).SetLink(item.gameObject);
            // The rotation goes to the absolute local angle (0, angle, 0), so turning a card back
            // means calling again with the earlier angle.
            item.transform.DOLocalRotate(new Vector3(0, angle, 0), duration).SetEase(Ease.Linear).SetLink(item.gameObject);
            return duration;
        }

        // 全部卡牌都翻转
        public float DoFlipSideAll(float angle = 180, float duration = 0.45f)
        {
            // All cards flip at the same time, so the wait is one duration, not one per card.
            for(int i = 0; i < _cardItems.Length; i++)
            {
                DoFlipSide(i, angle, duration);
            }
            return duration;
        }

        //飞出组
        public float DoCardFly(float y = 0.44f, float duration = 0.45f)
        {
            var length = _cardItems.Length;
            for (int i = 0; i < length;i ++)
            {
                var item = _cardItems[i];
                // Cards rise one after another: card i waits i times duration. With four cards and
                // 0.45s the delays are 0, 0.45, 0.9 and 1.35s, and the returned 1.8s is when the
                // last card arrives.
                item.transform.DOLocalMoveY(y, duration).SetEase(Ease.Linear).SetDelay(i * duration).SetLink(item.gameObject);
            }
            return duration * length;
        }

        //飞向精灵
        public float DoFlyToSpirit(int index, Vector3 targetPos ,float power = 1, int numJump = 1, float duration = 0.5f)
        {
            var item = _cardItems[index];
            // Jumps in world space to targetPos and, on landing, puts the card back under this
            // widget, so a parent set earlier by SetCardRotate does not stay.
            item.transform.DOJump(targetPos, power, numJump, duration).OnComplete<Sequence>(() =>
            {
                item.transform.SetParent(transform);
            }).SetLink(item.gameObject);
            return duration;
        }

        public void ChangeRightCardLayer(int index)
        {
            _cardItems[index].ChangeCardLayer();
        }

        /// <summary>
        /// Unlike HideCard(bool, int, float) this hides at once with no tween; a single int
        /// argument selects this overload.
        /// </summary>
        public void HideCard(int index)
        {
            _cardItems[index].Hide();
        }
        //卡片旋转
        public float SetCardRotate(int index, Vector3 rotate, Transform parent = null, float duration = 0.5f)
        {
            // With a parent the card is reparented first, so the rotation runs in that parent's
            // local space; both branches then rotate over duration.
            if(parent != null)
            {
                var item = _cardItems[index];
                item.transform.SetParent(parent);
                item.transform.DOLocalRotate(rotate, duration).SetLink(item.gameObject);
            }
            else
            {
                var item = _cardItems[index];
                item.transform.DOLocalRotate(rotate, duration).SetLink(item.gameObject);
            }
            return duration;
        }

        //设置卡片显示位置
        public void SetCardPos(int length,bool isShowCard = true)
        {
            // -1 leaves every card where it is. 2 uses the first slot group, 3 the second, and any
            // other value the third; e.g. length 4 puts cards 0 to 3 on the four points of
            // LevelThree, and cards from index length up are not touched.
            if(length != -1)
            {        
                for(int i = 0; i < length;i++)
                {
                 
                    if(length == 2)
                    {
                   
                        _cardItems[i].transform.position =  _levelOnePoints[i].position;            
                    }
                    else if(length == 3)
                    { 
                        _cardItems[i].transform.position =  _levelTwoPoints[i].position;
                    }
                    else
                    {
                        _cardItems[i].transform.position = _levelThreePoints[i].position;
                    }
                    
                    // isShowCard also reactivates the card at full scale and resets its text
                    // color.
                    if(isShowCard)
                    {
                        _cardItems[i].ReSet();
                        _cardItems[i].SetColor(_colorArray[i]);
                    }
                }
            } 
        }
        //设置字卡列表
        public void SetWord(string[] words)
        {
            _wordList = words;
        }
        

        //显示放大动画
        public void ShowCard(int index)
        {
            var item = _cardItems[index];
            // The card grows to scale 1 over 0.5s with an OutBack overshoot, and the sound plays
            // on every call.
            item.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(item.gameObject);
            item.gameObject.SetActive(true);
            item.SetColor(_colorArray[index]);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01013.ogg", false);
        }

        //显示字卡
        public void SetWordCard(int length)
        {
            // SetWord must have been called with at least length words; setting a card's word also
            // turns its clicks back on.
            for (int i = 0; i < length; i++)
            {
                _cardItems[i].SetWord(_wordList[i]);
            }
        }

        //点击开关
        public void ClickSwitch(int index, bool enable)
        {
            _cardItems[index].SetCanClick(enable);
        }
        #endregion
        #region 遥控器绑定、解绑操作

        //解绑所有遥控器的东西
        private void UnbindTVButton ()
        {
            if (ChineseCharacterUtility.IsTV ())
            {
                // _cardItems is null before Initialize, hence the check; the cursor is hidden and
                // the default item config removed even when there are no cards to unbind.
                if (_cardItems != null && null != _cardItems[ 0 ].gameObject)
                {
                    for (int i = 0 ; i < _cardItems.Length ; i++)
                    {
                        UnbindTVButton ( _cardItems[ i ].gameObject );
                    }
                }
                // 隐藏鼠标
                RemoteControlManager.IsShowCursor = false;
                // 移除遥控器管理
                AppCore.Facade.SendNotification ( "tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName );
            }
        }

        //解绑单个遥控器
        private void UnbindTVButton (GameObject obj)
        {
            if (ChineseCharacterUtility.IsTV ())
            {
                // Removes one object from the default manifest; on other platforms nothing
                // happens.
                AppCore.Facade.SendNotification ( "tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, obj );
            }
        }

        //设置TV默认按钮
        private void SetDefaultButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName);
            }
        }
        
        public void AddTVConfig()
        {
            if (_isAddedConfig)
                return;
            _isAddedConfig = true;
            // Adds a component to this GameObject and fills it with one entry per card, each with
            // a screen offset of (0, -20); the _isAddedConfig flag stops later calls from adding
            // another.
            var config = gameObject.AddComponent<RemoteControlItemConfig>();
            for (int i = 0;i < _cardItems.Length;i++)
            {
                var cfg = new RemoteControlItemConfigInfo
                {
                    item = _cardItems[i].gameObject,
                    screenOffset = new Vector2(0, -20f)
                };
                config.configs.Add ( cfg );
            }
            AppCore.Facade.SendNotification( "tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config );
        }

        //绑定控制器操作
        public void BindTVButton(int length)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Only the first length cards become buttons, and length must be at least 1
                // because items[0] becomes the default item.
                AddTVConfig();
                var items = new GameObject[length];
                for (int i = 0; i < length; i++)
                {
                    items[i] = _cardItems[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, items);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, items[0]);
                // After the buttons are added, navigation is set to horizontal with wrap-around.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0,
                      RemoteControlNavigation.Mode.Horizontal);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }
        #endregion
    }
}
