/*
 * Runs a healing game where each right answer sends a herb prefab instance from its item widget
 * onto one of six wound objects on a leg. Load fetches the prefab before the base load,
 * AddItemWidget gives each widget its own copy, and InitGameData moves the heal effect and the leg
 * under the UI object with reset transforms. OnAnswerRight chains a move, a sound, a shake and the
 * effect, then advances the round. Two answers go to each wound: the first halves its scale and
 * the second hides it.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0205Block : HsGameBaseBlock
    {
        public new const string NAME = "HsDuFu0205Block";
        private readonly float _scale = 0.6f;
        private GameObject _itemPre;
        private Transform _effect;
        private Transform[] _shangKou;
        private Transform _leg;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            // If the block was destroyed during the load, base.Load is skipped as well.
            if(Destroyed) return;
            if(res!=null&&res.Result!=null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _effect = FindObjectInGame<Transform>("治疗特效");

            _leg = FindObjectInGame<Transform>("腿和伤口");
            // Only the first six children of the leg count as wounds, so the leg needs at least
            // six.
            _shangKou = new Transform[6];
            for (int i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _leg.GetChild(i);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsDuFu0205ItemWidget>(tran);
            // Without the prefab the widget gets no EffectObj, which ShowItem and OnAnswerRight
            // both use.
            if(_itemPre!=null)
            {
                var newItem = GameObject.Instantiate(_itemPre, tran);
                ((HsDuFu0205ItemWidget)Items[index]).SetItem(newItem.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;

            _leg.SetParent(_uiProfile.uiObj.transform);
            _leg.localPosition = new Vector3(9f, 0f, 100f);
            _leg.localEulerAngles = Vector3.zero;
            _leg.localScale = Vector3.one*1.4f;
            _leg.gameObject.SetActive(true);

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsDuFu0205ItemWidget)itemBase;
            item.EffectObj.DOScale(Vector3.one * _scale, 1f).SetLink(item.EffectObj.gameObject);
            // Two answers share a wound: rounds 0 and 1 hit wound 0, and rounds 2 and 3 hit wound
            // 1, so six wounds hold at most twelve answers.
            var aimPos = _shangKou[_currentRoundCount / 2].position;
            // The z is set to zero before the herb moves to the wound.
            aimPos.z = 0f;
            item.EffectObj.DOMove(aimPos, 1f)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg", Token) ;
                    item.EffectObj.DOShakePosition(0.5f, new Vector3(30f, 30f, 0))
                    .SetLink(item.EffectObj.gameObject)
                    .OnComplete(() =>
                    {
                        item.EffectObj.localScale = Vector3.zero;
                        _effect.position = aimPos;
                        EffectManager.HideHolders(_effect.name, _effect.gameObject);
                        EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                        AddTimeOut(() => {
                            _currentRoundCount++;
                            // With the count after the increment, 1 is odd, so wound 0 is halved;
                            // 2 is even, so wound 2/2-1 = 0 is hidden.
                            if(_currentRoundCount%2==0)
                            {
                                _shangKou[_currentRoundCount/2-1].gameObject.SetActive(false);
                            }
                            else
                            {
                                _shangKou[_currentRoundCount / 2].DOScale(_shangKou[_currentRoundCount / 2].localScale * 0.5f, 0.5f).SetLink(_leg.gameObject);
                            }
                            base.OnAnswerRight(item);
                        }, 0.2f);
                    });
                }).SetLink(item.EffectObj.gameObject);

        }
    }
}
