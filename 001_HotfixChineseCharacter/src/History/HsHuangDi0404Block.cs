/*
 * Runs one catapult throw for each correct answer. The answer's stone flies to a fixed mid point,
 * and then the scene stone is thrown in two tween legs onto a landing point, where an impact
 * effect plays. FindGameObject and InitGameData cache the landing positions and the stone's start
 * and mid points. Load fetches the stone prefab that AddItemWidget attaches to each item, and
 * OnFirstInitItem picks which landing points the rounds use.
 */
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 新汉字-黄炎帝争天下 投石机 互动图 
    /// </summary>
    public class HsHuangDi0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0404Block";
        private Transform _endEffect;
        
        private Animator _stoneMachineAnima;

        private Transform _oriStone;
        private Vector3 _oriStonePos;
        private Vector3 _midPos;

        private Transform _endPointAll;

        private Camera _sceneCamera;

        private List<Vector3> _endPosLists = new List<Vector3>();

        private int _beginIndex = 0;

        private GameObject _itemPre;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endEffect = FindObjectInGame<Transform>("石头落点/砸地面特效");
            _stoneMachineAnima = FindObjectInGame<Animator>("汉字@投石机_互动_投石");
            _oriStone = FindObjectInGame<Transform>("新汉字-石头");
            _endPointAll = FindObjectInGame<Transform>("石头落点");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // Positions are copied in child order, so entry i of _endPosLists is the position of
            // the i-th child of the landing-point group.
            foreach (Transform item in _endPointAll)
            {
                _endPosLists.Add(item.position);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterhuangdi.seg/prefab/item/石头.prefab",
                    Token);
            // Stops before base.Load if the block was destroyed during the prefab load; a null
            // result only leaves _itemPre unset.
            if (Destroyed) return;
            if (res != null && res.Result!=null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsHuangDi0404ItemWidget>(tran);
            // When the prefab did not load, the widget is never given a stone through SetItem.
            if (_itemPre != null)
            {
                var obj = Object.Instantiate(_itemPre, tran);
                ((HsHuangDi0404ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _oriStonePos = _oriStone.position;
            // _midPos is where every answer stone flies before the scene stone takes over; it is
            // derived from the stone's start position through OnSetPos with the scene camera.
            _midPos = OnSetPos(_oriStonePos, _sceneCamera);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Uses the last RoundCount landing points. With 5 points and RoundCount 3, _beginIndex
            // is 2, so rounds 0, 1 and 2 land on indices 2, 3 and 4.
            _beginIndex = _endPosLists.Count - RoundCount;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsHuangDi0404ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0404001.ogg", Token);
            // The tweens are linked to their GameObjects, so they are killed if those objects are
            // destroyed mid-flight.
            item.Stone.DOScale(196f, 0.5f).SetLink(item.Stone.gameObject);
            item.Stone.DOMove(_midPos, 0.5f).SetLink(item.Stone.gameObject).OnComplete(() =>
            {
                // The answer stone is hidden and the scene stone appears in its place; the
                // widget's ShowItem later restores the answer stone's pose.
                item.Stone.gameObject.SetActive(false);
                _oriStone.gameObject.SetActive(true);
                AddTimeOut(() =>
                {
                    _endEffect.position = _endPosLists[_currentRoundCount + _beginIndex];
                    _stoneMachineAnima.SetTrigger("投石");
                    AddTimeOut(() => { Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0404002.ogg", Token); }, 0.2f);
                    // First leg: after a 0.2 s delay, the stone rises over 0.5 s to height 20 at
                    // 0.8 of the landing x. The second leg then drops it onto the landing point in
                    // 0.4 s.
                    _oriStone.DOMove(new Vector3(_endPosLists[_currentRoundCount + _beginIndex].x * 0.8f, 20,
                                _endPosLists[_currentRoundCount + _beginIndex].z), 0.5f).SetDelay(0.2f)
                        .SetLink(_oriStone.gameObject).OnComplete(() =>
                        {
                            _oriStone.DOMove(_endPosLists[_currentRoundCount + _beginIndex], 0.4f)
                                .SetLink(_oriStone.gameObject).OnComplete(() =>
                                {
                                    App.Main.EffectManager.PlayHolders(_endEffect.name,
                                        _endEffect.gameObject);
                                    _oriStone.gameObject.SetActive(false);
                                    _oriStone.position = _oriStonePos;
                                    // The counter rises only after every lookup for this throw, so
                                    // all uses read the same landing index. base.OnAnswerRight
                                    // runs about 2.1 s (0.5 + 0.5 + 0.2 + 0.5 + 0.4) after the
                                    // answer.
                                    _currentRoundCount++;
                                    base.OnAnswerRight(item);
                                });
                        });
                }, 0.5f);
            });
        }
    }
}
