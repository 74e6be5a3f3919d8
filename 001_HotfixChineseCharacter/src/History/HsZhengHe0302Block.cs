/*
 * Runs a fish-catching minigame. Each right answer makes a character cast a magic effect at the
 * chosen whirlpool, and a cloned fish then swims to the boat. AddItemWidget ties each item to the
 * whirlpool child with the same index and floats the widget above it. OnAnswerRight chains an
 * attack trigger, a delayed splash, the magic flight, the fish swap and the swim tween, and only
 * then calls the base handler.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhengHe0302Block";

        /// <summary>
        /// 方块动画
        /// </summary>
        private Animator _anim;

        /// <summary>
        /// 鱼跳动动画
        /// </summary>
        private Animator _fishAnim;

        /// <summary>
        /// 活鱼
        /// </summary>
        private GameObject _fish;

        /// <summary>
        /// 鱼游往的位置
        /// </summary>
        private Transform _endPos;

        /// <summary>
        /// 鱼游动的中间路径点
        /// </summary>
        private Transform _path;

        /// <summary>
        /// 魔法特效的初始位置
        /// </summary>
        private Transform _startPos;

        /// <summary>
        /// 魔法效果
        /// </summary>
        private Transform _magicEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _anim = this.FindObjectInGame<Animator>("汉字@船_互动_待机/太一");
            _fishAnim = this.FindObjectInGame<Animator>("鱼/汉字@鱼_互动_跳出水面 (4)");
            _fish = FindObjectInGame("鱼");
            _endPos = this.FindObjectInGame<Transform>("汉字@船_互动_待机/EndPos");
            _path = this.FindObjectInGame<Transform>("汉字@船_互动_待机/Pos");

            _startPos = this.FindObjectInGame<Transform>(
                "汉字@船_互动_待机/太一/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/R_CBlian/RUpperarm/RForearm/RPalm/Startpos");
            _magicEffect = this.FindObjectInGame<Transform>("汉字@船_互动_待机/太一/郑和3-2魔法特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0302ItemWidget>(tran);
            // Uses the child of 旋涡 at the same index as the item, so the whirlpool children must
            // be ordered like the items.
            var oriItem = this.FindObjectInGame<Transform>("旋涡").GetChild(index);
            var item = (HsZhengHe0302ItemWidget)Items[index];
            item.SetItem(oriItem);
            var cam = this.FindObjectInGame<Camera>("Camera");
            var dest = OnSetPos(oriItem.position, cam);
            // Lifts the widget 150 units above the point OnSetPos returns, scaled by the UI root's
            // x scale. At a scale of 0.01 that is 1.5 world units.
            dest += new Vector3(0, 150, 0) * AppCore.UI.UIRoot.transform.localScale.x;
            item.transform.position = dest;
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            // Holds the jumping fish at 40% of the 跳出水面 clip by starting there and setting the
            // animator speed to zero.
            _fishAnim.Play("跳出水面", 0, 0.4f);
            _fishAnim.speed = 0;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhengHe0302ItemWidget)itemBase;
            item.SpecialHide();
            _anim.SetTrigger("AttackM");
            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0302001.ogg", Token);
            AddTimeOut(() =>
            {
                // Hiding before playing restarts the splash effect if it is still running from an
                // earlier answer.
                App.Main.EffectManager.HideHolders(item.OutEffect.name, item.OutEffect);
                App.Main.EffectManager.PlayHolders(item.OutEffect.name, item.OutEffect);
                Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0302002.ogg", Token);
            }, 0.3f);
            item.PlayAnim();
            _magicEffect.position = _startPos.position;
            App.Main.EffectManager.HideHolders(_magicEffect.name, _magicEffect.gameObject);
            App.Main.EffectManager.PlayHolders(_magicEffect.name, _magicEffect.gameObject);
            _magicEffect.DOMove(item.SpawnPos.position, 1).OnComplete(() =>
            {
                item.Fish.SetActive(false);
                // The item's own fish is hidden and replaced by a clone of the scene's 鱼 object at
                // the spawn point. The clone is the one that swims.
                var fish = Object.Instantiate(_fish, item.SpawnPos.position, Quaternion.identity);
                AddTimeOut(() =>
                {
                    // A random spread of up to 0.2 on x and z keeps the fish from all landing on
                    // one spot.
                    var ran = new Vector3(Random.Range(-0.2f, 0.2f), 0, Random.Range(-0.2f, 0.2f));
                    var endPos = _endPos.position + ran;
                    // DOPath starts from the fish's current position, so the curve runs from the
                    // spawn point through _path to the end point.
                    var path = new[]
                    {
                        _path.position,
                        endPos
                    };
                    fish.transform.DOScale(0.5f, 1.2f).SetLink(fish);
                    fish.transform
                        .DOPath(path, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                        .SetLink(fish).OnComplete(() =>
                        {
                            // Base handling runs only after the fish arrives, about 2.7 seconds
                            // after the answer: 1 s of magic flight, a 0.5 s wait and a 1.2 s
                            // swim.
                            base.OnAnswerRight(item);
                        });
                }, 0.5f);
            });
        }
    }
}
