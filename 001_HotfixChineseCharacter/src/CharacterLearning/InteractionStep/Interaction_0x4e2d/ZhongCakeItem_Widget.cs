/*
 * Controls one cake item. Initialize starts it at zero scale and collects and hides the children
 * of the 手指饼 and 蛋糕盖子 nodes found by InitFinder, so those nodes must already be set. InitCakeItem
 * loads a hidden character effect under the ChinesePos node. PutStickBiscuit and PutCreamCake each
 * replay that effect with the pronunciation notice, set their flag, show only the chosen child and
 * tween it into place before calling back. MoveCakeToPlayFly reparents the item and disables its
 * collider and effect node.
 */
using System;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class ZhongCakeItem_Widget : BaseWidget
    {
        public GameObject StickBiscuitParent { get; private set; }
        
        public GameObject CreamCakeParent { get; private set; }
        
        /// <summary>
        /// 饼干的碰撞体
        /// </summary>
        private Collider _collider;

        /// <summary>
        /// 饼干替换物
        /// </summary>
        private Transform[] _stickBiscuits;

        /// <summary>
        /// 蛋糕响应动画
        /// </summary>
        private Transform[] _creamCakes;

        /// <summary>
        /// 是否摆好手指饼
        /// </summary>
        public bool isPutBiscuit;

        /// <summary>
        /// 是否摆好蛋糕盖子
        /// </summary>
        public bool isPutCake;
        
        /// <summary>
        /// 节点
        /// </summary>
        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// 汉字生效
        /// </summary>
        private GameObject _characterEffect;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Starts invisible at zero scale, and ShowCakeInitState later tweens it to full size.
            transform.localScale = Vector3.zero;
            _collider = transform.GetComponent<Collider>();
            // Arrays follow sibling order, so the index given to the Put methods is a sibling
            // index under each parent.
            _stickBiscuits = new Transform[StickBiscuitParent.transform.childCount];
            //获取所有的饼干等待修改
            for (int i = 0; i < _stickBiscuits.Length; i++)
            {
                _stickBiscuits[i] = StickBiscuitParent.transform.GetChild(i);
            }
            _creamCakes = new Transform[CreamCakeParent.transform.childCount];
            //获取所有的蛋糕等待修改
            for (int i = 0; i < _creamCakes.Length; i++)
            {
                _creamCakes[i] = CreamCakeParent.transform.GetChild(i);
            }
            // Hides every biscuit and lid child, so none shows until one is placed.
            Start();
        }

        private void Start()
        {
            for (int i = 0; i < _stickBiscuits.Length; i++)
            {
                _stickBiscuits[i].gameObject.SetActive(false);
            } 
            for (int i = 0; i < _creamCakes.Length; i++)
            {
                _creamCakes[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        public void InitCakeItem(string character)
        {
            LoadCharacterEffect(character);
        }

        /// <summary>
        /// 显示初始化的蛋糕
        /// </summary>
        public void ShowCakeInitState()
        {
            // SetLink ties the tween to this object, so DOTween kills it if the object is
            // destroyed.
            transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject);
        }

        /// <summary>
        /// 放置饼干
        /// </summary>
        public void PutStickBiscuit(int index,Action action)
        {
            PlayCharacterEFandAudio();
            isPutBiscuit = true;
            // Only the child at index stays active. An index outside the array leaves all children
            // hidden, and SetPutStickBiscuit then throws.
            for (int i = 0; i < _stickBiscuits.Length; i++)
            {
                if (i == index)
                {
                    _stickBiscuits[i].gameObject.SetActive(true);
                }
                else
                {
                    _stickBiscuits[i].gameObject.SetActive(false);
                }
            }
            Audio.Sound.Play("z_0x4e2d.seg/audio/sound/sfxcgxzzhong08201.ogg");
            SetPutStickBiscuit(index, ()=>
            {
                action?.Invoke();
            });
        }

        /// <summary>
        /// Starts the child at 1.4 scale at (0,0,-0.5). The move to zero takes 0.2 and the joined
        /// scale back to 1 starts after 0.1 and lasts 0.1, so both end at 0.2, and the callback
        /// runs after that.
        /// </summary>
        private void SetPutStickBiscuit(int index,TweenCallback callback)
        {
            Transform ts = _stickBiscuits[index];
            ts.localScale = Vector3.one*1.4f;
            ts.localPosition = new Vector3(0, 0, -0.5f);
            DOTween.Sequence()
                .Append(ts.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutSine).SetLink(ts.gameObject))
                .Join(ts.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBounce).SetDelay(0.1f).SetLink(ts.gameObject))
                .AppendCallback(() =>
                {
                    callback?.Invoke();
                }).SetLink(ts.gameObject);
        }
        
        /// <summary>
        /// 放置蛋糕
        /// </summary>
        public void PutCreamCake(int index, Action action)
        {
            PlayCharacterEFandAudio();
            isPutCake = true;
            // Same selection rule as for biscuits: only the child at index is left active.
            for (int i = 0; i < _creamCakes.Length; i++)
            {
                if (i == index)
                {
                    _creamCakes[i].gameObject.SetActive(true);
                }
                else
                {
                    _creamCakes[i].gameObject.SetActive(false);
                }
            }
            Audio.Sound.Play("z_0x4e2d.seg/audio/sound/sfxcgxzzhong08202.ogg");
            SetPutCakeLip(index, ()=>
            {
                action?.Invoke();
            });
        }

        /// <summary>
        /// Same timing as the biscuit tween, but the lid starts at (0,0.2,-0.2), and SetLink is set
        /// on the sequence and not on each tween.
        /// </summary>
        void SetPutCakeLip(int index,TweenCallback callback)
        {
            Transform ts = _creamCakes[index];
            ts.localScale = Vector3.one*1.4f;
            ts.localPosition = new Vector3(0, 0.2f, -0.2f);
            DOTween.Sequence()
                .SetLink(ts.gameObject)
                .Append(ts.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutSine))
                .Join(ts.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBounce).SetDelay(0.1f))
                .AppendCallback(() =>
                {
                    callback?.Invoke();
                });
        }

        /// <summary>
        /// 蛋糕进行飞行
        /// </summary>
        public void MoveCakeToPlayFly(Transform tf)
        {
            // Hides the effect node and disables the collider, so the item no longer takes hits
            // after it is reparented.
            CharacterEffect.SetActive(false);
            transform.SetParent(tf);
            _collider.enabled = false;
        }
        
        /// <summary>
        /// 加载拼音效果
        /// </summary>
        public void LoadCharacterEffect(string character)
        {
            // The prefab is loaded synchronously through Result and configured with 叠字, 红色 face
            // and white outline. The instance is then hidden and appears only when
            // PlayCharacterEFandAudio activates it.
            CharacterEffect.SetActive(true);
            var prefab = AppCore.Res
                .Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab")
                .Result;
            _characterEffect = UnityEngine.Object.Instantiate(prefab, CharacterEffect.transform);
            var effectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(ColorType.红色);
            effectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }
        
        /// <summary>
        /// 播放汉字特效和读音
        /// </summary>
        private void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // Deactivating before activating restarts an effect that is already showing, because
            // its components receive OnDisable and then OnEnable. The check uses
            // activeInHierarchy, so an instance under a hidden parent is not toggled off first.
            if (_characterEffect.activeInHierarchy)
            {
                _characterEffect.SetActive(false);
            }
            _characterEffect.SetActive(true);
        }

        protected ZhongCakeItem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Nodes are looked up by name under this item's own transform.
            StickBiscuitParent = BaseView.FindObject("手指饼", transform);
            CreamCakeParent = BaseView.FindObject("蛋糕盖子", transform);
            CharacterEffect =BaseView.FindObject("ChinesePos", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
