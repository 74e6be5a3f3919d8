/*
 * Drives one planted item's animations. Each state name is built in a shared StringBuilder from
 * the proxy's plant name plus a suffix, and the seed type decides which suffix is used. The clip
 * is played on the child Animator, and its length is returned so callers can time the next step.
 * InitPlant must run before any other method, because it sets the animator, proxy, builder and
 * fruit-parent list that they all use. Fruit attach points are found by a recursive name search
 * below the first child.
 */
using System;
using System.Collections.Generic;
using System.Text;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePlantItemWidget : BaseWidget
    {
        /// <summary>
        /// Decides both the animation suffixes and which fruit node names the proxy returns.
        /// </summary>
        private HlHouseProxy.PlantingSeedType _seedType;
        private HlHouseSoilItemWidget _soilItemWidget;
        private HlHouseProxy _houseProxy;
        private Animator _animator;
        private StringBuilder _sb;
        private List<Transform> _fruitParents;
        private bool _isPlayFerilizer;
        public List<HlHouseFruitItemWidget> _curInPlantFruitWidgets;

        protected HlHousePlantItemWidget(Transform transform) : base(transform)
        {
        }

        public void InitPlant(HlHouseProxy.PlantingSeedType sType, HlHouseSoilItemWidget soilItemWidget)
        {
            // Takes the first Animator found on this object or its children.
            _animator = transform.GetComponentInChildren<Animator>();
            // A new list is made on every InitPlant, so parents collected before a re-init are
            // dropped.
            _fruitParents = new List<Transform>();
            // The proxy is looked up only once and then kept across re-inits.
            if (_houseProxy == null)
            {
                _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            }
            _seedType = sType;
            _soilItemWidget = soilItemWidget;
            if (_sb is null)
            {
                _sb = new StringBuilder();
            }
        }

        /// <summary>
        /// With manure it plays the ripe clip and returns that clip's length. Without manure it
        /// scales to the proxy's bigMushroom size and returns 0.5, the tween's own duration, so the
        /// caller waits exactly as long as the growth.
        /// </summary>
        public float GrowingMushRoom(bool isGetManure)
        {
            var tTime = 0.2f;
            if (isGetManure)
            {
                tTime = PlantRipe();
                Log.Info($"======MushRoom=动画长度：={tTime}");
            }
            else
            {
                // SetLink ties the tween to this GameObject, so DOTween kills it when the object
                // is destroyed.
                transform.DOScale(_houseProxy.bigMushroom, 0.5f).SetLink(gameObject);
                tTime = 0.5f;
            }
            return tTime;
        }


        public float GrowingRipe()
        {
            return PlantRipe();
        }

        public float PlantGrowing()
        {
            _sb.Clear();
            // Seed types ordered before MushRoom use the fruiting state names, the rest use the
            // sprouting and maturing ones.
            if (_seedType < HlHouseProxy.PlantingSeedType.MushRoom)
            {
                _sb.Append(_houseProxy.GetPlantName(_seedType))
                    .Append("_精灵之家_生长");
            }
            else
            {
                _sb.Append(_houseProxy.GetPlantName(_seedType))
                    .Append("_精灵之家_出芽");
            }

            // Layer 0 with normalized time 0 restarts the clip from its first frame, even if it is
            // already playing.
            _animator.Play(_sb.ToString(), 0, 0);
            // The length is read by the same name that was just played, so the returned wait
            // matches the clip.
            return _animator.GetAnimationLenghtByName(_sb.ToString());
        }

        public float PlantRipe()
        {
            _sb.Clear();
            if (_seedType < HlHouseProxy.PlantingSeedType.MushRoom)
            {
                _sb.Append(_houseProxy.GetPlantName(_seedType))
                    .Append("_精灵之家_结果");
            }
            else
            {
                _sb.Append(_houseProxy.GetPlantName(_seedType))
                    .Append("_精灵之家_成熟");
            }

            // Unlike PlantGrowing, no layer or start time is passed, so Unity's default Play
            // arguments apply.
            _animator.Play(_sb.ToString());
            return _animator.GetAnimationLenghtByName(_sb.ToString());
        }

        /// <summary>
        /// Only the apple seed reacts to fertilizer. _isPlayFerilizer stops a second trigger until
        /// the 1.53 s wait ends. Being async void, callers cannot await it.
        /// </summary>
        public async void GetManure()
        {
            if (_seedType == HlHouseProxy.PlantingSeedType.fruit_000_Apple && !_isPlayFerilizer)
            {
                _isPlayFerilizer = true;
                _sb.Clear();
                _sb.Append(_houseProxy.GetPlantName(_seedType))
                    .Append("_精灵之家_肥料反馈");
                _animator.Play(_sb.ToString(), 0, 0);

                // Suppressing cancellation keeps a cancelled delay from throwing inside async
                // void. The IsDisposed check stops the code from touching a widget destroyed while
                // it waited.
                await UniTask.DelaySeconds(1.53f).SuppressCancellationThrow();
                if (IsDisposed) return;
                _isPlayFerilizer = false;
            }
        }

        /// <summary>
        /// Found transforms are appended to the list made in InitPlant, and that same list is
        /// returned. The search starts under the first child, and a name that is not found adds
        /// null.
        /// </summary>
        public List<Transform> GetFruitParents(bool isBigFruit)
        {
            var names = _houseProxy.FruitParentNodeName(_seedType, isBigFruit);
            for (int i = 0; i < names.Count; i++)
            {
                _fruitParents.Add(GetTransform(transform.GetChild(0), names[i]));
            }

            return _fruitParents;
        }

        /// <summary>
        /// Depth-first search. Find is tried on direct children first, then each child is searched
        /// in index order, and the first match wins. Returns null when no descendant has the name.
        /// </summary>
        private Transform GetTransform(Transform target, string childName)
        {
            Transform found = target.Find(childName);
            if (found != null)
                return found;
            Transform result = null;
            for (int i = 0; i < target.childCount; i++)
            {
                found = target.GetChild(i);
                result = this.GetTransform(found, childName);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
