/*
 * Plays a wine-pouring sequence for each correct answer in a round-based item game. Load fetches a
 * wine material, and each pour works on its own copy of it. InitGameData works out where the item
 * effect should fly to, and also where the flagon rests. Both depend on the objects FindGameObject
 * found. OnAnswerRight then chains several tweens: the effect flies to its end point, the flagon
 * moves to the current round's wine object and tilts, and the pour effect plays. The wine's
 * "_high" value rises, then the flagon returns and base.OnAnswerRight runs last.
 */
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0205Block";

        /// <summary>
        /// Added to the target wine object's position so the flagon stops 0.4 to the right of it
        /// and 0.1 above it.
        /// </summary>
        private readonly Vector3 _flagonOffset = new (0.4f, 0.1f, 0f); 
        
        private Transform _itemEffectTran;
        
        private Material _wineMaterial;

        private Camera _sceneCamera;
        private Transform _flagon;
        private GameObject _pourEffect;
        /// <summary>
        /// Indexed by _currentRoundCount, so the number of rounds played must stay below this
        /// array's length.
        /// </summary>
        private Transform[] _wineList;

        private Vector3 _flagonOriPos;
        private Vector3 _effectEndPosition;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _flagon = FindObjectInGame<Transform>("新汉字-李白互动-酒壶");
            _pourEffect = FindObjectInGame("新汉字-李白互动-酒壶/倒酒特效");
            var wineRoot = FindObjectInGame<Transform>("道具");
            _wineList = new Transform[wineRoot.childCount];
            for (var i = 0; i < wineRoot.childCount; i++)
            {
                // Each child of the root must have at least one child of its own, and the first
                // one is taken as that slot's wine object.
                _wineList[i] = wineRoot.GetChild(i).GetChild(0);
            }
        }
        
        protected override void InitData()
        {
            base.InitData();
            // Exactly one common item effect is requested, and InitGameData reads it at index 0.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var result = await AppCore.Res.LoadAsync<Material>("hscharactertaoyuanming.seg/material/酒.mat", Token);
            // If the block was destroyed during the await, nothing is assigned. A null result
            // leaves _wineMaterial unset.
            if(Destroyed) return;
            if(result != null)
                _wineMaterial = result.Result;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // The point 0.2 above the flagon is passed through OnSetPos with the scene camera. Its
            // z is then zeroed.
            _effectEndPosition =
                OnSetPos(_flagon.position + Vector3.up * 0.2f, _sceneCamera);
            _effectEndPosition.z = 0;
            // Saved so that the flagon can return to this position after every pour.
            _flagonOriPos = _flagon.position;
        }

        private Material RandomWineMat()
        {
            // Each wine object gets its own instance, so animating "_high" or "_amplitude" on one
            // leaves the others untouched.
            var newMaterial = new Material(_wineMaterial);
            newMaterial.SetFloat("_amplitude", Random.Range(0.002f, 0.005f));
            newMaterial.SetFloat("_Speed", Random.Range(2f, 5f));
            newMaterial.SetFloat("_remap2_oMax", Random.Range(6f, 10f));
            return newMaterial;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Deactivating and then reactivating the effect object restarts it from its beginning
            // on every answer.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_effectEndPosition, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() => {
                AddTimeOut(()=> Audio.Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0205001.ogg", Token), 0.3f);
                _flagon.DOMove(_wineList[_currentRoundCount].position + _flagonOffset, 0.5f).SetDelay(0.3f).SetLink(_flagon.gameObject);
                _flagon.DOLocalRotate(Vector3.forward * 40, 0.5f).SetDelay(0.3f).SetEase(Ease.InOutSine).SetLink(_flagon.gameObject).OnComplete(() => {
                    EffectManager.PlayHolders(_pourEffect.name, _pourEffect);
                    var wineMat = RandomWineMat();
                    _wineList[_currentRoundCount].GetComponent<Renderer>().material = wineMat;
                    AddTimeOut(()=> EffectManager.StopHolders(_pourEffect.name, _pourEffect), 1.2f);
                    // Fills the wine by tweening "_high" from 0 to 0.03 over 1.5s. The tween
                    // starts after a 0.7s delay.
                    DOTween.To(() => 0f, (x)=> wineMat.SetFloat("_high", x), 0.03f, 1.5f).SetDelay(0.7f).OnComplete(() => {
                        // The count advances only after the fill, so every earlier step in this
                        // chain addresses the same wine slot.
                        _currentRoundCount++;
                        _flagon.DOLocalRotate(Vector3.zero, 0.5f).SetLink(_flagon.gameObject);
                        // The ripple settles from its initial 0.002–0.005 amplitude toward a
                        // random value between 0 and 0.0008.
                        DOTween.To(()=> wineMat.GetFloat("_amplitude"),(x)=> wineMat.SetFloat("_amplitude", x), Random.Range(0f,0.0008f), 1.5f).SetDelay(Random.Range(0.5f,1.2f)).SetLink(_view.GamePrefab);
                        _flagon.DOMove(_flagonOriPos, 0.5f).SetDelay(0.1f).SetLink(_flagon.gameObject).OnComplete(() =>
                        {
                            // Called only after the flagon is back at its original position.
                            base.OnAnswerRight(item);
                        });
                    });
                });
            });
        }
    }
}
