/*
 * Runs a round where each right answer carries a herb onto a dagger and deepens a blend on the
 * blade. A herb prefab is loaded once, and a copy goes under every item widget. On a right answer
 * the copy shrinks and flies to a point under the dagger, then an effect and a sound play and the
 * blade's _Transitions value is tweened up. At the halfway round the dagger turns and its second
 * renderer takes over; at the last round the camera moves to an end point.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0205Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsJingKe0205Block);
        private Camera _targetCamera;
        private Transform _daggerTran;
        private MeshRenderer _daggerRenderOne;
        private MeshRenderer _daggerRenderTwo;
        private MeshRenderer _daggerCurrentRender;
        private Transform _startPoint;
        private GameObject _daggerEffectObj;
        private Transform _cameraEndPoint;
        private Vector3 _startPos;
        private float _mixValue;
        private MaterialPropertyBlock _materialBlock;
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// The herb prefab is fetched before base.Load is awaited. If the fetch fails, _itemPre
        /// stays null and widgets get no herb copy. SuppressCancellationThrow turns a cancelled
        /// base load into a result instead of an exception.
        /// </summary>
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterjingke.seg/prefab/item/毒草.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsJingKe0205ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy is parented under the widget, and SetItem then gives it its fixed pose.
                GameObject go = Object.Instantiate(_itemPre, tran);
                ((HsJingKe0205ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _daggerTran = FindObjectInGame<Transform>("匕首/新汉字-李白关卡-剑");
            _daggerRenderOne = FindObjectInGame<MeshRenderer>("匕首/新汉字-李白关卡-剑");
            _daggerRenderTwo = FindObjectInGame<MeshRenderer>("匕首/新汉字-李白关卡-剑/新汉字-李白关卡-剑 (1)");
            _startPoint = FindObjectInGame<Transform>("匕首/StartPoint");
            _daggerEffectObj = FindObjectInGame("抹毒草特效");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOint");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // One MaterialPropertyBlock serves both dagger renderers and is rewritten on every
            // tween update.
            _materialBlock = new MaterialPropertyBlock();
            _daggerCurrentRender = _daggerRenderOne;
            _startPos = OnSetPos(_startPoint.position, _targetCamera);
            // Herbs fly to the start point's mapped position, 50 units lower.
            _startPos.y -= 50;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            _currentRoundCount++;
            HsJingKe0205ItemWidget item = (HsJingKe0205ItemWidget)itemBase;
            // Shrinks the herb from the widget's scale of 490 to 250 during the flight. It is then
            // set to zero on arrival, and ShowItem restores it.
            item.FlowerTran.DOScale(250, 1).SetLink(item.FlowerTran.gameObject);
            item.FlowerTran.DOMove(_startPos, 1).SetLink(item.FlowerTran.gameObject).OnComplete(() =>
            {
                item.FlowerTran.localScale = Vector3.zero;
                App.Main.EffectManager.PlayHolders(_daggerEffectObj.name, _daggerEffectObj);
                _ = Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0205001.ogg", Token);
                // The target blend grows by 0.166 per round and wraps every six rounds. Round 3
                // gives 0.498, round 6 gives 1, and round 7 restarts at 0.166. The 2 s tween
                // starts from the current _mixValue.
                DOTween.To(()=> _mixValue,x=> _mixValue = x,_currentRoundCount % 6 == 0 ? 1 : 0.166f * (_currentRoundCount %6),2).SetLink(_view.GamePrefab)
                    .OnUpdate(() =>
                    {
                        _materialBlock.SetFloat("_Transitions", _mixValue);
                        _daggerCurrentRender.SetPropertyBlock(_materialBlock);
                    }).OnComplete(() =>
                    {
                        App.Main.EffectManager.HideHolders(_daggerEffectObj.name, _daggerEffectObj);
                        // At the halfway round (for example round 6 of 12), the second renderer
                        // takes over with the blend reset to 0. The dagger pulls back to z -0.3,
                        // turns to -180 on y from 0.5 s to 1.4 s, and returns to its first z from
                        // 1 s to 1.5 s. Only then does the base handling run.
                        if (_currentRoundCount == RoundCount * 0.5f)
                        {        
                            _daggerCurrentRender = _daggerRenderTwo;
                            _mixValue = 0;
                            // Read before any tween starts, so the last move returns to the first
                            // z.
                            var oriZ = _daggerTran.localPosition.z;
                            _daggerTran.DOLocalMoveZ(-0.3f, 0.5f).SetLink(_daggerTran.gameObject);
                            _daggerTran.DOLocalRotate(new Vector3(0, -180, 0), 0.9f).SetDelay(0.5f)
                                .SetLink(_daggerTran.gameObject);
                            _daggerTran.DOLocalMoveZ(oriZ, 0.5f).SetDelay(1).SetLink(_daggerTran.gameObject)
                                .OnComplete( () =>
                                {
                                    base.OnAnswerRight(item);
                                });
                        }
                        else if (_currentRoundCount == RoundCount)
                        {
                            // At the last round the base handling waits for the 1.2 s camera move.
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
            });
        }
    }
}
