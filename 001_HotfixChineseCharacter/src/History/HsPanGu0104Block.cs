/*
 * In this healing game over six wounds on 盘古, each right answer sends cotton from the answered
 * item onto the front wounds. There the cotton rubs back and forth while a shared green material
 * fades in; then both shared materials fade out and those wounds are removed from the list. Load
 * fetches the cotton prefab that AddItemWidget puts into each item widget. InitGameData hides the
 * scene cotton and clones the two materials that SetWoundMaterial reassigns every round. After the
 * last round a finish effect plays, 盘古 gets the UnfreezeLegs trigger, and the camera moves and
 * zooms to the CEP point before the base answer handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0104Block : HsGameBaseBlock
    {
        private GameObject _itemPre;

        private Material _greenMaterial, _redMaterial;
        private Color _oriMedicineColor, _oriWoundColor;
        private Vector3 _oriCottonScale;
        private Vector3 _pos;
        private float _dis;
        public const string NAME = nameof(HsPanGu0104Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _panguAnimator;
        private GameObject _finishEffect;

        private Transform _cottonParent;
        private List<Cotton> _cotton;
        /// <summary>
        /// Pairs a scene cotton piece with its Animator; kept in the child order of 棉花, so cotton i
        /// is sent to wound i.
        /// </summary>
        private struct Cotton
        {
            public Transform cottonTran;
            public Animator cottonAni;

        }
        private List<Wound> _woundList;

        /// <summary>
        /// Holds the scene parts of one wound: its mesh, the 绿色药汁 overlay, the 1 and 2 rubbing
        /// endpoints and the 擦药特效 effect.
        /// </summary>
        private class Wound
        {
            public MeshRenderer woundMesh, medicineMesh;
            public Transform startPos, endPos;
            public GameObject medicineEffect;
        }
        private readonly float _endOrthographicSize = 1f;
        /// <summary>
        /// At this many rounds or more, each answer heals one wound; below it, each answer uses
        /// every cotton piece.
        /// </summary>
        private readonly int _maxNum = 6;

        protected override void InitData()
        {
            base.InitData();
            // 已加载特效
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var asset = await AppCore.Res.LoadAsync<GameObject>("hscharacterpangu.seg/prefab/item/棉花.prefab", Token);
            // The block may be torn down during the await; in that case the base load is skipped.
            if (Destroyed)
            {
                return;
            }
            if (asset != null && asset.Result != null)
            {
                // A failed load leaves _itemPre null, and AddItemWidget then creates widgets
                // without cotton.
                _itemPre = asset.Result;
            }
            // 确保棉花初始化完毕
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = AddWidget<HsPanGu0104ItemWidget>(tran);
            Items[index] = item;
            if (_itemPre != null)
            {
                // Each widget gets its own instance, parented under the item transform, which
                // SetItem then poses.
                GameObject obj = GameObject.Instantiate(_itemPre, tran);
                item.SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The first cotton's scale is taken as the shared full size before all pieces are
            // shrunk to zero until used.
            _oriCottonScale = _cotton[0].cottonTran.localScale;
            for (var i = 0; i < _cotton.Count; i++)
            {
                _cotton[i].cottonTran.localScale = Vector3.zero;
            }
            _panguAnimator.SetTrigger("Breath");
            // Medicine starts fully transparent and the wound fully opaque; SetWoundMaterial
            // restores these colours each round.
            _oriMedicineColor = new Color(1f, 1f, 1f, 0f);
            _oriWoundColor = new Color(1f, 1f, 1f, 1f);
            // These copies are shared by every wound they are assigned to, so one fade tween
            // changes all wounds of the round at once.
            _greenMaterial = new Material(_woundList[0].medicineMesh.material);
            _redMaterial = new Material(_woundList[0].woundMesh.material);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsPanGu0104ItemWidget)itemBase;
            AddCoroutine(ApplyMedicine(item));
        }

        private IEnumerator ApplyMedicine(HsPanGu0104ItemWidget item)
        {
            // With two cotton pieces and RoundCount 3, each answer heals min(2, wounds left) = 2;
            // with RoundCount 6 it heals 1, so the six wounds last exactly the rounds.
            var healCount = Mathf.Min(RoundCount < _maxNum ? _cotton.Count : 1, _woundList.Count);
            // 重置创伤面材质
            SetWoundMaterial(healCount);

            // 重置棉花的初始位置和缩放
            for (var i = 0; i < healCount; i++)
            {
                // Depth of the cotton along the camera's view direction, measured from the near
                // plane where ScreenPointToRay rays start.
                _dis = Vector3.Dot(_cotton[i].cottonTran.position - _sceneCamera.transform.position, _sceneCamera.transform.forward) - _sceneCamera.nearClipPlane;
                
                _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.cotton.position);

                Ray ray = _sceneCamera.ScreenPointToRay(_pos);
                // Placing the piece at that distance along the ray keeps its original depth while
                // putting it over the item on screen; for example, depth 10 with near plane 0.3
                // gives GetPoint(9.7).
                _cotton[i].cottonTran.position = ray.GetPoint(_dis);
                _cotton[i].cottonTran.localScale = _oriCottonScale;
            }
            // The item's own cotton is hidden; ShowItem on the widget restores its scale.
            item.cotton.localScale = Vector3.zero;

            for (var i = 0; i < healCount; i++)
            {
                // 棉花移动 放大
                _cotton[i].cottonTran.DOMove(_woundList[i].startPos.position, 1f)
                    .SetLink(_cotton[i].cottonTran.gameObject);
                // Scale matches the startPos marker, so each marker's scale sets the cotton size
                // at its wound.
                _cotton[i].cottonTran.DOScale(_woundList[i].startPos.localScale, 1f)
                    .SetLink(_cotton[i].cottonTran.gameObject);
            }
            yield return Coro.Wait(1f);

            for (var i = 0; i < healCount; i++)
            {
                // 治愈药涂抹特效
                App.Main.EffectManager.PlayHolders(_woundList[i].medicineEffect.name, _woundList[i].medicineEffect);
                // 棉花特效
                _cotton[i].cottonAni.SetBool("Apply", true);
                Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0104001.ogg", Token);
                // Six yoyo loops of 0.2s take 1.2s and, being an even count, end back at startPos,
                // matching the green fade and the wait below.
                _cotton[i].cottonTran.DOMove(_woundList[i].endPos.position, 0.2f)
                    .SetLink(_cotton[i].cottonTran.gameObject)
                    .SetLoops(6, LoopType.Yoyo);
            }
            _greenMaterial.DOFade(1f, 1.2f).SetLink(_view.GamePrefab);
            yield return Coro.Wait(1.2f);

            // 隐藏棉花
            for (var i = 0; i < healCount; i++)
            {
                _cotton[i].cottonTran.localScale = Vector3.zero;
                _cotton[i].cottonAni.SetBool("Apply", false);
            }
            // Both shared materials fade together, so the red wound and green overlay vanish over
            // the same 0.8s.
            _redMaterial.DOFade(0f, 0.8f).SetLink(_view.GamePrefab);
            _greenMaterial.DOFade(0f, 0.8f).SetLink(_view.GamePrefab);
            yield return Coro.Wait(0.8f);

            for (var i = 0; i < healCount; i++)
            {
                // Always index 0, because each pass removes the front wound, so healCount passes
                // remove exactly the wounds just healed.
                _woundList[0].woundMesh.transform.localScale = Vector3.zero;
                _woundList.RemoveAt(0);
            }
            _currentRoundCount++;
            // 抹药完成
            if (_currentRoundCount >= RoundCount)
            {
                // The finale plays the finish effect for 1s, then the unfreeze trigger, with a
                // second sound delayed by 1s while the camera tweens run.
                App.Main.EffectManager.PlayHolders(_finishEffect.name, _finishEffect);
                Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0104003.ogg", Token);
                yield return Coro.Wait(1f);
                App.Main.EffectManager.HideHolders(_finishEffect.name, _finishEffect);
                _panguAnimator.SetTrigger("UnfreezeLegs");
                Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0104002.ogg", Token); 

                AddTimeOut(() =>
                {
                    Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0102002.ogg", Token); // 哇啦啦啦啦啦
                }, 1f);

                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .SetLink(_sceneCamera.gameObject);
                RemoveCameraScreenAdapter(_sceneCamera);
                _sceneCamera.DOOrthoSize(_endOrthographicSize, 1f)
                    .SetLink(_sceneCamera.gameObject);
                yield return Coro.Wait(1.5f);
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        /// <summary>
        ///  重置前 count 个伤口和药汁的材质
        /// </summary>
        private void SetWoundMaterial(int count)
        {
            // Resets the alpha that the previous round faded to zero, since both materials are
            // reused every round.
            _redMaterial.SetColor("_Color", _oriWoundColor);
            _greenMaterial.SetColor("_Color", _oriMedicineColor);
            // Only the first count wounds, the ones this round heals, get the shared materials.
            for (var i = 0; i < count; i++)
            {
                // 重置伤口大部分为伤口红色材质（下层活动材料）
                _woundList[i].woundMesh.material = _redMaterial;
                // 重置伤口小部分为绿色药市材质（上层图片素材）
                _woundList[i].medicineMesh.material = _greenMaterial;
                _woundList[i].medicineMesh.transform.localScale = Vector3.one;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // 获取相机，相机的移动终点
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            // 盘古
            _panguAnimator = FindObjectInGame<Animator>("盘古");
            _finishEffect = FindObjectInGame("盘古/治愈完成特效");

            _cottonParent = FindObjectInGame<Transform>("棉花");
            _cotton = new List<Cotton>();
            for(var i = 0; i < _cottonParent.childCount; i++)
            {
                Cotton cot = new();
                cot.cottonTran = _cottonParent.GetChild(i);
                cot.cottonAni = cot.cottonTran.GetComponent<Animator>();
                _cotton.Add(cot);
            }
            // Wounds are listed in a fixed order, and rounds consume them from the front, so this
            // order is the healing order.
            _woundList = new List<Wound>();
            // 1
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_3/盘古_4/伤口1")));
            // 2
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_3/盘古_4/伤口2")));
            // 3
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_22/伤口3")));
            // 4
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_27/盘古_28/伤口4")));
            // 5
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_31/盘古_32/伤口5")));
            // 6
            _woundList.Add(GetWound(FindObjectInGame<Transform>("盘古/盘古_1/盘古_2/盘古_31/盘古_32/伤口6")));
        }
        private Wound GetWound(Transform tran)
        {
            // Expects child objects named 绿色药汁, 1, 2 and 擦药特效 under each wound.
            return new Wound()
            {
                woundMesh = tran.GetComponent<MeshRenderer>(),
                medicineMesh = tran.Find("绿色药汁").GetComponent<MeshRenderer>(),
                startPos = tran.Find("1"),
                endPos = tran.Find("2"),
                medicineEffect = tran.Find("擦药特效").gameObject
            };
        }
    }
}
