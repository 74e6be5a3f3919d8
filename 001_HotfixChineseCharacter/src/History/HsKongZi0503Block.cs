/*
 * Runs a throwing round in which each item carries an instantiated clod. A right answer flies that
 * clod along a curved path to the target model, plays its hit effect, and fires the Attacked
 * trigger, or the Die trigger on the round that reaches RoundCount. Load fetches the clod prefab,
 * AddItemWidget attaches a copy to each HsKongZi0503ItemWidget, and InitGameData moves the target
 * under the UI object. The throw shrinks the clod to zero at impact, and the widget's ShowItem
 * restores the pose and scale it recorded in SetItem.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 孔子-用土块砸立夏
    /// </summary>
    public class HsKongZi0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0503Block";

        /// <summary>
        /// _high lifts the path's middle waypoint, and _scale sets where that waypoint sits along
        /// the line from start to target (0.5 is halfway).
        /// </summary>
        private readonly float _high = 100;
        private readonly float _scale = 0.5f;

        private Animator _liXiaAnim;
        private GameObject _effect;
        private GameObject _itemPre;

        /// <summary>
        /// Waypoint buffer that GetPath overwrites on every throw.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab is loaded before awaiting base.Load. If the load returns nothing,
            // _itemPre stays null and AddItemWidget attaches no clod.
            var data = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharacterkongzi_seg.prefab.item._tu_kuai_prefab, Token);
            if (data != null && data.Result != null)
                _itemPre = data.Result;


            await base.Load();
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKongZi0503ItemWidget>(tran);

            //加载土块并初始化
            if (_itemPre != null)
            {
                var effect = GameObject.Instantiate(_itemPre, tran);
                HsKongZi0503ItemWidget itemWidget = (HsKongZi0503ItemWidget)Items[index];
                itemWidget.SetItem(effect.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The target's parent is moved under the UI object and given a fixed local pose,
            // turned 180° and scaled by 560.
            Transform transform = _liXiaAnim.transform.parent;
            transform.SetParent(_uiProfile.uiObj.transform);
            transform.localPosition = new Vector3(0.37409f, -53.74692f, 695f);
            transform.localEulerAngles = new Vector3(0, 180, 0);
            transform.localScale = 560 * Vector3.one;
            
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsKongZi0503ItemWidget item = (HsKongZi0503ItemWidget)itemBase;
            // Fills _paths from the clod's position to the target's parent. The return value is
            // ignored because DOPath reads _paths directly.
            GetPath(item.Effect.position, _liXiaAnim.transform.parent);
            Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0503001.ogg", Token);
            //把特效给隐藏以下
            App.Main.EffectManager.HideHolders(_effect.name, _effect);
            //播放飞行动画
            item.Effect.DOScale(Vector3.one * 200, 0.5f).SetLink(item.Effect.gameObject);
            // The scale to 200 and the path run in parallel over the same 0.5 s, so the clod
            // shrinks from its scale of 560 as it flies.
            item.Effect.DOPath(_paths, 0.5f, PathType.CatmullRom).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                //播放出发的特效
                item.Effect.localScale = Vector3.zero;
                // The clod has just been scaled to zero so it vanishes at impact, and the hit
                // effect plays at the target.
                App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                    _liXiaAnim.SetTrigger("Die");
                else
                    _liXiaAnim.SetTrigger("Attacked");

                // The base right-answer handling waits 1 s so the hit or death reaction can show.
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            // Example: a start of (0,0,0) and a target at (10,0,0) give the waypoints (5,100,0)
            // and (10,1,0). The Catmull-Rom path arcs through the raised midpoint and lands just
            // above the target.
            var itemStart = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = itemStart + Vector3.up * _high;
            _paths[1] = endPos.position + new Vector3(0, 1f, 0);
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _liXiaAnim = FindObjectInGame<Animator>("立夏/立夏_NOani_0 (1)");
            _effect = FindObjectInGame("立夏/被砸特效");
        }
    }

    public class HsKongZi0503ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;

        protected HsKongZi0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(-20.3f, 1f, 100);
            Effect.localEulerAngles = new Vector3(-44.336f, 142.021f, -110.047f);
            Effect.localScale = 560 * Vector3.one;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            // The clod also becomes the widget's _shakeTran, so shaking acts on the clod.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Undoes the throw's move and its zero scale before the item is shown again.
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            base.ShowItem();
        }
    }
}
