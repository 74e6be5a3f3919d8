/*
 * Runs a round-based block whose items each get a stick copy from a prefab loaded during Load,
 * instantiated under every item widget as it is added. FindGameObject and InitGameData fetch the
 * scene camera, a scene stick, fire and spark effects, and move a UI stick onto the UI root. Each
 * right answer flies the picked stick into the scene, plays a spin-and-spark animation on the
 * scene stick, and hands control to base.OnAnswerRight after a delay. The final round also shows
 * the fire and waits longer.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0404Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public const string NAME = nameof(HsSuiRen0404Block);

        private Camera _sceneCamera;
        private Transform _woodInUI;
        private Transform _wood;
        private Transform _fire;
        private Transform _effectBoom;
        private Vector3 _oriPos;
        private Vector3 _moveEndPos;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> res=await AppCore.Res.LoadAsync<GameObject>("hscharactersuiren.seg/prefab/item/木条.prefab",Token);
            // The block can be destroyed while the load is awaited; returning here also skips
            // base.Load.
            if (Destroyed)
            {
                return;
            }
            // On a failed load _itemPre stays null, so AddItemWidget creates widgets without a
            // stick copy and their Item stays null.
            if (res!= null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsSuiRen0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy is parented under the item's transform, and SetItem then resets its
                // local pose inside that parent.
                GameObject gameObject = GameObject.Instantiate(_itemPre, tran);
                ((HsSuiRen0404ItemWidget)Items[index]).SetItem(gameObject.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera=FindObjectInGame<Camera>("Camera");
            _woodInUI = FindObjectInGame<Transform>("UI木条");
            _wood = FindObjectInGame<Transform>("新汉字-燧人关卡-钻木/新汉字-燧人关卡-木条");
            _fire = FindObjectInGame<Transform>("火焰特效_燧人");
            _effectBoom = FindObjectInGame<Transform>("新汉字-燧人关卡-钻木/火花特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // _oriPos keeps the scene stick's start position, so each round can reset the stick
            // there and later move it back.
            _oriPos = _wood.position;
            _moveEndPos = OnSetPos(_wood.position, _sceneCamera);
            // Reparenting comes first, so the local position and scale that follow are measured in
            // the UI root's space.
            _woodInUI.SetParent(_uiProfile.uiObj.transform);
            _woodInUI.localPosition=new Vector3(138,277,0);
            _woodInUI.localScale=Vector3.one*470;
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSuiRen0404ItemWidget item = (HsSuiRen0404ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0404002.ogg", Token);
            // All three tweens last 0.5s, so the OnComplete on the rotation marks the end of the
            // whole flight. SetLink kills each tween if the item's object is destroyed.
            item.Item.DOMove(_moveEndPos, 0.5f).SetLink(item.Item.gameObject);
            item.Item.DOScale(_woodInUI.localScale * 1.4f, 0.5f).SetLink(item.Item.gameObject);
            item.Item.DORotate(_woodInUI.eulerAngles, 0.5f).SetLink(item.Item.gameObject).OnComplete(() =>
            {
                item.Item.gameObject.SetActive(false);
                _wood.position = _oriPos;
                _wood.gameObject.SetActive(true);
                // With RoundCount 3, only the third right answer makes the counts equal. That
                // answer shows the fire and waits 4.5s; earlier rounds wait 3.5s.
                _currentRoundCount++;
                if (RoundCount == _currentRoundCount)
                {
                    _fire.gameObject.SetActive(true);
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 4.5f);
                }
                else
                {
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 3.5f);
                }



                // The stick's chain takes 0.5s to rise, 2s to spin, 0.8s to return and 0.7s to
                // slide, 4.0s in all. On a non-final round the 3.5s timeout therefore fires during
                // the slide.
                _wood.DOLocalMoveY(0.689f, 0.5f).SetLink(_wood.gameObject).OnComplete(() =>
                {
                    EffectManager.PlayHolders(_effectBoom.name, _effectBoom.gameObject);
                });
                // SetDelay(0.5f) starts the two 360° turns about the local Y axis only once the
                // rise has ended.
                _wood.DORotate(new Vector3(0, 720, 0), 2, RotateMode.LocalAxisAdd).SetDelay(0.5f)
                    .SetLink(_wood.gameObject).OnComplete(() =>
                    {
                        EffectManager.HideHolders(_effectBoom.name, _effectBoom.gameObject);
                        _wood.DOMove(_oriPos, 0.8f).SetLink(_wood.gameObject).OnComplete(() =>
                        {
                            // SetRelative makes the slide go 7 units right of the restored start
                            // position rather than to a fixed point.
                            _wood.DOMove(Vector3.right * 7, 0.7f).SetRelative().SetLink(_wood.gameObject)
                                .OnComplete(() => { _wood.gameObject.SetActive(false); });
                        });
                    });
            });
        }
    }
}
