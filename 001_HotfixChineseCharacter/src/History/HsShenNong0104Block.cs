/*
 * Runs a round-based herb game: a herb prefab is loaded once and cloned onto each answer item. On
 * a right answer the chosen herb flies along a curved path into the medicine pot, which then plays
 * its effect, fire animation and blend-shape pulse. Load fetches the prefab, FindGameObject
 * resolves the scene objects, and InitGameData uses the pot's TargetPos and camera to fix the
 * landing point. Each right answer advances _currentRoundCount, and after the last round the
 * camera glides to CameraEndPoint before the base class finishes the answer.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0104Block";

        /// <summary>
        /// Start, control and end points of the herb's flight, rewritten on every right answer.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _gallipotAnim;
        private GameObject _gallipotEffect;
        private SkinnedMeshRenderer _jarSkinMeshRenderer;
        private Transform _targetPos;
        
        /// <summary>
        /// Landing point shared by all flights, computed once in InitGameData from the pot's
        /// TargetPos.
        /// </summary>
        private Vector3 _newPos;
        
        /// <summary>
        /// Stays null if the prefab load fails, and then items get no herb clone.
        /// </summary>
        private GameObject _itemPre;
        
        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // hscharactershennong.seg/prefab/item/草药.prefab
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactershennong.seg/prefab/item/草药.prefab", Token);
            // The block can be torn down while the load is awaited, so stopping here keeps the
            // result from touching destroyed state.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        

        protected override void InitGameData()
        {
            base.InitGameData();
            
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
            
            // _targetPos and _targetCamera are set in FindGameObject, so this needs them to be
            // found before game data is initialised.
            _newPos = OnSetPos(_targetPos.position, _targetCamera);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                var instance = Object.Instantiate(_itemPre, tran);
                ((HsShenNong0104ItemWidget)Items[index]).SetItem(instance.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0104ItemWidget) itemBase;
            
            _paths[0] = item.FlowerTran.position;
            _paths[2] = _newPos;
            // The control point lies 70% of the way to the pot and 200 units higher, which bends
            // the Catmull-Rom curve into an arc. For a start of (0,0,0) and an end of (100,0,0) it
            // is (70,200,0).
            _paths[1] = _paths[0] + (_paths[2] - _paths[0]) * 0.7f + Vector3.up * 200f;

            Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0104001.ogg", Token);
            
            // The scale tween takes 0.3 s and the flight takes 1 s, so the herb grows early and
            // then travels at full size.
            item.FlowerTran.DOScale(160, 0.3f).SetLink(item.FlowerTran.gameObject);

            item.FlowerTran.DOPath(_paths, 1f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(item.FlowerTran.gameObject).OnComplete(() =>
            {
                // Zero scale hides the herb when it arrives, and ShowItem later restores the
                // stored scale.
                item.FlowerTran.localScale = Vector3.zero;
                EffectManager.PlayHolders(_gallipotEffect.name, _gallipotEffect);
                
                _gallipotAnim.SetTrigger("Fire");
                
                // Drives blend shape 0 from 0 to 100 over 0.8 s, runs this twice, and resets it to
                // 0 only after both loops finish.
                DOTween.To(() => 0, (x) =>
                {
                    _jarSkinMeshRenderer.SetBlendShapeWeight(0, x);
                }, 100, 0.8f).OnComplete(() =>
                {
                    _jarSkinMeshRenderer.SetBlendShapeWeight(0, 0f);
                }).SetEase(Ease.Linear).SetLoops(2).SetLink(_jarSkinMeshRenderer.gameObject);

                // Waits 1.5 s after the herb lands so the pot animation can play before the round
                // is counted.
                AddTimeOut(() =>
                {
                    _gallipotAnim.SetTrigger("Idle");
                    
                    _currentRoundCount++;
                    
                    // On the last round the base answer handling waits until the camera move is
                    // finished.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight((item));
                    }
                }, 1.5f);
            });
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _gallipotAnim = FindObjectInGame<Animator>("汉字@药罐_互动_熬药_1");
            _gallipotEffect = FindObjectInGame("汉字@药罐_互动_熬药_1/新汉字-药锅/草药进入锅特效");
            _jarSkinMeshRenderer = FindObjectInGame<SkinnedMeshRenderer>("汉字@药罐_互动_熬药_1/新汉字-药锅");
            _targetPos = FindObjectInGame<Transform>("汉字@药罐_互动_熬药_1/新汉字-药锅/TargetPos");
        }
    }

    public class HsShenNong0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform FlowerTran { get; private set; }
        
        private Vector3 _oriLoFlowerScale;
        private Vector3 _oriLoFlowerPos;

        protected HsShenNong0104ItemWidget(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// Places the herb clone at a fixed pose under the item, records that pose for ShowItem,
        /// and makes the herb the shake target.
        /// </summary>
        public void SetItem(Transform item)
        {
            FlowerTran = item;

            item.localPosition = new Vector3(28, -68, 0);
            item.localEulerAngles = new Vector3(0, 180, -45);
            item.localScale = 420 * Vector3.one;

            _oriLoFlowerPos = FlowerTran.localPosition;
            _oriLoFlowerScale = FlowerTran.localScale;

            _shakeTran = item;
        }

        /// <summary>
        /// Puts the herb back where SetItem placed it, which undoes the flight and the zero scale
        /// from a right answer.
        /// </summary>
        public override void ShowItem()
        {
            FlowerTran.localPosition = _oriLoFlowerPos;
            FlowerTran.localScale = _oriLoFlowerScale;
            
            base.ShowItem();
        }
    }
}
