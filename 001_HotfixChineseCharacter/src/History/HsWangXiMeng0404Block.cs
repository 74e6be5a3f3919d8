/*
 * Loads four item prefabs and attaches one to each item widget. A right answer flies that item's
 * model along an arc to the first _pigment point, fires the Play trigger on _anim and reveals the
 * _pigment matching the item's index. Unless the round count has reached RoundCount, the
 * animator's parent group then slides out to the right and back in from the left before the base
 * answer handling runs. The widget records its model's starting pose so ShowItem can undo each
 * flight.
 */
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using static Hotfix.ChineseCharacter.History.HistoryRes;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0404Block";

        /// <summary>
        /// These set the arc shape in GetPath: the control point sits _scale of the way to the
        /// target and is raised _high units.
        /// </summary>
        private readonly float _high = 200f;
        private readonly float _scale = 0.8f;

        /// <summary>
        /// A reused buffer that GetPath fills and DOPath reads, holding the raised control point
        /// and then the end point.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];
        /// <summary>
        /// Indexed like Items, so slot i is the prefab shown on item i and only four items can be
        /// filled.
        /// </summary>
        private GameObject[] _itemPre;
        private Animator _anim;
        private Transform[] _pigment;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected async override UniTask Load()
        {
            _itemPre = new GameObject[4];
            string[] itemPaths =
            {
                $"{AB_HsCharacterWangXiMeng}/prefab/item/颜料1.prefab",
                $"{AB_HsCharacterWangXiMeng}/prefab/item/颜料2.prefab",
                $"{AB_HsCharacterWangXiMeng}/prefab/item/颜料3.prefab",
                $"{AB_HsCharacterWangXiMeng}/prefab/item/颜料4.prefab"
            };
            // Prefabs load one at a time, and a failed load leaves that slot null instead of
            // stopping the loop.
            for (var i = 0; i < itemPaths.Length; i++)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(itemPaths[i], Token);
                if (Destroyed) return;//防止异步触发
                if (res != null && res.Result != null)
                {
                    _itemPre[i] = res.Result;
                }
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _anim=FindObjectInGame<Animator>("新汉字-王希孟关卡-矿物颜料-碗/汉字@石杵_互动_研磨_1");
            _pigment=new Transform[4];
            _pigment[0]= FindObjectInGame<Transform>("新汉字-王希孟关卡-矿物颜料-碗/新汉字-王希孟关卡-矿物颜料05");
            _pigment[1]= FindObjectInGame<Transform>("新汉字-王希孟关卡-矿物颜料-碗/新汉字-王希孟关卡-矿物颜料06");
            _pigment[2]= FindObjectInGame<Transform>("新汉字-王希孟关卡-矿物颜料-碗/新汉字-王希孟关卡-矿物颜料07");
            _pigment[3]= FindObjectInGame<Transform>("新汉字-王希孟关卡-矿物颜料-碗/新汉字-王希孟关卡-矿物颜料08");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiMeng0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject obj = Object.Instantiate(_itemPre[index], tran);
                (Items[index] as HsWangXiMeng0404ItemWidget).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Moves the animator's parent group under the UI object with a fixed local pose and a
            // scale of 700, so it shows inside the form.
            _anim.transform.parent.SetParent(_uiProfile.uiObj.transform);
            _anim.transform.parent.localPosition=new Vector3(0,-148,605);
            _anim.transform.parent.localEulerAngles=new Vector3(-25,0,0);
            _anim.transform.parent.localScale=Vector3.one*700;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsWangXiMeng0404ItemWidget;
            itemBase.SpecialHide();
            // Finds the answered widget's position in Items, which picks the _pigment to reveal;
            // it stays 0 if the widget is not found.
            int itemIndex = 0;
            for (var i = 0; i < Items.Length; i++)
            {
                if (Items[i]==itemBase)
                {
                    itemIndex = i;
                }
            }
            Audio.Sound.PlayAsync($"{AB_HsCharacterWangXiMeng}/audio/sound/wxm0404001.ogg",Token);
            _currentRoundCount++;
            // The flight always ends at _pigment[0]'s position, whichever item was answered; only
            // the revealed pigment depends on the index.
            GetPath(item.Effect.position, _pigment[0]);
            item.Effect.DOScale(100, 1).SetLink(item.Effect.gameObject);
            // The scale and path tweens both last one second, so the model reaches 100 scale as it
            // lands.
            item.Effect.DOPath(_paths, 1f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(item.Effect.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync($"{AB_HsCharacterWangXiMeng}/audio/sound/wxm0404003.ogg",Token);
                    _anim.SetTrigger("Play");
                    // 0.7 s after the Play trigger, the model shrinks away and the matching
                    // pigment grows in from zero scale.
                    AddTimeOut(() =>
                    {
                        item.Effect.DOScale(0, 1);
                        _pigment[itemIndex].gameObject.SetActive(true);
                        _pigment[itemIndex].DOScale(0, 1).From();
                        AddTimeOut(() =>
                        {
                            // On the last round the group stays in place and the base handling
                            // runs at once.
                            if (_currentRoundCount == RoundCount)
                            {
                                base.OnAnswerRight(item);
                                return;
                            }

                            Audio.Sound.PlayAsync($"{AB_HsCharacterWangXiMeng}/audio/sound/wxm0404002.ogg",Token);
                            _anim.transform.parent.DOMoveX(800, 0.5f).SetRelative()
                                .SetLink(_anim.gameObject).OnComplete(() =>
                                {
                                    _pigment[itemIndex].gameObject.SetActive(false);
                                    // After the 800 slide right, the group jumps 1600 left so the
                                    // second 800 slide ends where it began; for example, x goes 0
                                    // to 800, then to -800, then back to 0.
                                    _anim.transform.parent.position -= Vector3.right * 800*2;
                                    _anim.transform.parent.DOMoveX(800, 0.5f).SetRelative()
                                        .SetLink(_anim.gameObject).OnComplete<Tweener>(()=> base.OnAnswerRight(item));
                                });
                        }, 1.5f);
                    }, 0.7f);
                });
        }
        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            // For example, a start of (0,0,0) and an end of (100,0,0) give a mid point of (80,0,0)
            // and a control point of (80,200,0).
            var midPos = ((endPos.position - starPos) * _scale) + starPos;
            _paths[0] = midPos + Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }
    }

    public class HsWangXiMeng0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsWangXiMeng0404ItemWidget(Transform transform) : base(transform)
        {
        }

        private Vector3 _oriPos;
        private Vector3 _oriScale;

        /// <summary>
        /// This must run before ShowItem, which restores the pose recorded here after a flight has
        /// moved and scaled the model; it also makes the model the shaken transform.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect = item;
            _oriScale=Effect.localScale;
            _oriPos = Effect.localPosition;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            Effect.localScale = _oriScale;
            Effect.localPosition = _oriPos;
            base.ShowItem();
        }
    }
}
