/*
 * A collectible coin whose first child holds the visible mesh and its BoxCollider. SetInfo must
 * supply the key first. Show then activates the coin and plays an entry animation chosen by
 * GoldShowType. A collider named with "Car" collects it, which sends notifications chosen by the
 * key's second '_'-separated part, and GoldDis then hides the coin as the GoldDisType says. The
 * spin tween is kept in _tList so GoldDis can kill it. Alpha and rim values reach the renderer
 * through a shared MaterialPropertyBlock.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class GoldWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/gold/gold.prefab";

        /// <summary>
        /// Target scale of the visual for every show type.
        /// </summary>
        private float _scaleValue = 1.25f;

        /// <summary>
        /// Each pair sets how far along the horizontal (x) and the vertical (y) distance one
        /// InitGoldPath waypoint sits. Horizontal progress therefore runs ahead of vertical
        /// progress until both reach 1.
        /// </summary>
        private Vector2[] _jumpPercent = new[]
        {
            new Vector2(0.6f, 0.25f),
            new Vector2(0.8f, 0.55f),
            new Vector2(0.9f, 0.8f),
            new Vector2(0.95f, 0.85f),
            new Vector2(0.98f, 0.92f),
            new Vector2(1f, 0.98f),
        };

        private MapItemProxy _mapItemProxy;

        public bool isShow;
        protected MaterialPropertyBlock _goldMatBlock = new MaterialPropertyBlock();
        private GameObject _goldEffect;
        private MeshRenderer _goldMeshRenderer;
        private Tween _rotateT;
        /// <summary>
        /// Holds the spin tween from RotateSelf until GoldDis kills it. It is created in InitFinder
        /// because RotateSelf adds to it.
        /// </summary>
        private List<Tween> _tList;
        private Transform _goldTran;
        private Transform _oriTransParent;
        private BoxCollider _box;
        private MapItemProxy.GoldShowType _type;
        private string _key;
        private MapItemProxy.GoldDisType _disType;
        /// <summary>
        /// The blinking sequence of 计时_2.
        /// </summary>
        private Tween _autoDisT;
        private Material _goldMat;

        private void OnTriggerEnter(object obj)
        {
            if (!((Collider) obj).name.Contains("Car"))
            {
                return;
            }

            // Collecting the coin stops the 计时_2 auto-dismiss, so it cannot call GoldDis again
            // later.
            _autoDisT?.Kill();
            AppCore.Facade.SendNotification("appcmd_get_coin", 1, false);
            // The key needs at least one '_'. For example, "p_ZR_3" looks up its point in the map
            // item proxy, while QR and QF keys send the same element update.
            if (_key.Split('_')[1].Equals("ZR"))
            {
                AppCore.Facade.SendNotification("mapitemelementcmds_update_reward_obstacle",
                    _mapItemProxy.pointInfoDic[_key].transform);
            }
            else if (_key.Split('_')[1].Equals("QR"))
            {
                AppCore.Facade.SendNotification("mapcmds_update_goldelement", _key);
            }else if (_key.Split('_')[1].Equals("QF"))
            {
                AppCore.Facade.SendNotification("mapcmds_update_goldelement", _key);
            }
            // This extra notice requires the exact name "Car", not just a name containing it, and
            // applies only to 依次冒 coins.
            if (((Collider) obj).gameObject.name.Equals("Car") && _type == MapItemProxy.GoldShowType.依次冒)
            {
                AppCore.Facade.SendNotification("mapgoldinstancecmds_trigger_enter", _key, _type);
            }

            GoldDis();
        }

        public void SetOri()
        {
            // Scale zero keeps the coin invisible until Show scales the visual up.
            _goldTran.localPosition = Vector3.zero;
            _goldTran.localScale = Vector3.zero;
        }

        public void SetInfo(string key)
        {
            _key = key;
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>();
        }

        public void Show(MapItemProxy.GoldShowType type, int num = 0)
        {
            // The collider is switched on here, but both 计时 cases switch it off again until their
            // flight path ends.
            gameObject.SetActive(true);
            _box.enabled = true;
            isShow = true;
            _type = type;
            RotateSelf();
            _goldTran.localPosition = new Vector3(0, 0, 0);
            // Setting the value only changes the block; the renderer receives it only when the
            // second timed show below applies the block.
            _goldMatBlock.SetFloat("_RimPower", 5f);
            switch (type)
            {
                case MapItemProxy.GoldShowType.固定:
                    _goldTran.DOScale(_scaleValue, 0.3f);
                    break;
                case MapItemProxy.GoldShowType.计时_1:
                    // The sound plays only when num is 0.
                    if (num == 0)
                    {
                        Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900003.ogg");
                    }

                    _box.enabled = false;
                    // Moving to the grandparent and zeroing the local position puts the coin at
                    // the grandparent's origin. Reparenting back keeps that world position, so the
                    // path flies from there to the original parent's position.
                    _oriTransParent = transform.parent;
                    transform.SetParent(_oriTransParent.parent);
                    transform.localPosition = Vector3.zero;
                    transform.SetParent(_oriTransParent);
                    // The collider returns only when the 1.5 s path completes, so the coin can't
                    // be taken mid-flight.
                    transform.DOPath(InitGoldPath(transform.position, _oriTransParent.position).ToArray(), 1.5f,
                            PathType.CatmullRom)
                        .SetEase(Ease.InSine).OnComplete(() => { _box.enabled = true; });
                    _goldTran.DOScale(_scaleValue, 0.3f);
                    break;
                case MapItemProxy.GoldShowType.计时_2:
                    _box.enabled = false;
                    _oriTransParent = transform.parent;
                    transform.SetParent(_oriTransParent.parent);
                    transform.localPosition = Vector3.zero;
                    transform.SetParent(_oriTransParent);
                    transform.DOPath(InitGoldPath(transform.position, _oriTransParent.position).ToArray(), 1.2f,
                            PathType.CatmullRom)
                        .SetEase(Ease.InSine).OnComplete(() => { _box.enabled = true; });
                    _goldTran.DOScale(_scaleValue, 0.3f);
                    // Alpha starts at 1 again, as a coin taken mid-fade keeps its last alpha.
                    SetGoldAlpha(1f);
                    var sq = DOTween.Sequence();
                    // Each loop is 1.2 s idle, a 1 s fade to 0.3 and 1 s back to 1, 3.2 s in all.
                    // Five loops give 16 s before GoldDis runs.
                    sq.AppendInterval(1.2f)
                        .Append(DOVirtual.Float(1, 0.3f, 1f, SetGoldAlpha))
                        .Append(DOVirtual.Float(0.3f, 1, 1f, SetGoldAlpha)).SetLoops(5).OnComplete(GoldDis);
                    _autoDisT = sq;
                    break;
                case MapItemProxy.GoldShowType.依次冒:
                    // num -1 only scales up. Any other num pops the coin up with a 1.7-unit jump
                    // after num × 0.2 s, so num 3 starts 0.6 s late.
                    if (num == -1)
                    {
                        _goldTran.DOScale(_scaleValue, 0.3f);
                    }
                    else
                    {
                        var sequence = DOTween.Sequence();
                        sequence.Append(_goldTran.transform.DOScale(_scaleValue, 0.4f));
                        sequence.Insert(0, _goldTran.transform.DOLocalJump(UnityEngine.Vector3.zero, 1.7f, 1, 0.5f));
                        sequence.SetDelay(num * 0.2f);
                    }

                    if (num == 1)
                    {
                        Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900002.ogg");
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a 15-point Catmull-Rom path. Start, the six _jumpPercent points and end make 8
        /// points. Seven midpoints between neighbours, each raised or lowered to the end's height,
        /// are woven in between them. With start (0,0,0) and end (10,10,0), the first percent point
        /// is (6,2.5,0), and the midpoint before it is (3,10,0).
        /// </summary>
        private List<Vector3> InitGoldPath(Vector3 start, Vector3 end)
        {
            List<Vector3> resList = new List<Vector3>();
            for (int i = 0; i < _jumpPercent.Length; i++)
            {
                var tempPos = start + (end - start) * _jumpPercent[i].x;
                resList.Add(new Vector3(tempPos.x, start.y + (end - start).y * _jumpPercent[i].y, tempPos.z));
            }

            resList.Insert(0, start);
            resList.Add(end);
            List<Vector3> extraList = new List<Vector3>();
            for (var i = 1; i < resList.Count; i++)
            {
                var posH = resList[i - 1] + (resList[i] - resList[i - 1]) * 0.5f;
                posH.y = end.y;
                extraList.Add(posH);
            }

            // Even slots take from resList and odd slots from extraList. The 8 + 7 points
            // therefore alternate, starting and ending on a resList point.
            var count = resList.Count + extraList.Count;
            var finalList = new List<Vector3>();
            for (int i = 0; i < count; i++)
            {
                if (i % 2 == 0)
                {
                    finalList.Add(resList[0]);
                    resList.RemoveAt(0);
                }
                else
                {
                    finalList.Add(extraList[0]);
                    extraList.RemoveAt(0);
                }
            }

            return finalList;
        }

        public void SetDisType(MapItemProxy.GoldDisType disType)
        {
            _disType = disType;
        }


        /// <summary>
        /// Reactivates the object and restarts the spin, without resetting the collider or isShow.
        /// </summary>
        public void Rewind()
        {
            gameObject.SetActive(true);
            RotateSelf();
        }


        private void GoldDis()
        {
            isShow = false;
            _box.enabled = false;
            // Kills every tracked tween, including the spin, so a later Show or Rewind must
            // restart rotation.
            if (null != _tList && _tList.Count > 0)
            {
                for (int i = 0; i < _tList.Count; i++)
                {
                    _tList[i].Kill();
                }

                _tList.Clear();
            }
            else
            {
                _tList = new List<Tween>();
            }

            // Other GoldDisType values leave the object active with its collider off.
            switch (_disType)
            {
                case MapItemProxy.GoldDisType.上升消失:
                    // The vanish effect is loaded under this transform and sent with the
                    // effect-add notification before the coin is hidden.
                    var effect = EffectManager.Load("vehicleworld/effect/金币消失特效.prefab", transform);
                    AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", effect.gameObject, 0.9f, 0f);
                    gameObject.SetActive(false);
                    break;
                case MapItemProxy.GoldDisType.原地消失:
                    gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }


        private void RotateSelf()
        {
            _rotateT?.Kill();
            // Adds 360° around the visual's local Y every 2 s at a linear rate, looping until
            // killed.
            _rotateT = _goldTran.DOBlendableRotateBy(new Vector3(0, 360, 0), 2, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetLoops(-1);
            _tList.Add(_rotateT);
        }

        /// <summary>
        /// Sets the coin's alpha in the block and applies the block to the renderer.
        /// </summary>
        private void SetGoldAlpha(float value)
        {
            _goldMatBlock.SetFloat("_Alpha", value);
            _goldMeshRenderer.SetPropertyBlock(_goldMatBlock);
        }

        protected GoldWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _tList = new List<Tween>();
            // Child 0 is the visual. Its collider starts off, so the coin can't be collected
            // before Show.
            _goldTran = transform.GetChild(0);
            _goldMeshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
            _goldTran.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            _box = _goldTran.GetComponent<BoxCollider>();
            _box.enabled = false;
            // Seeds the block with the renderer's current overrides, so later SetPropertyBlock
            // calls keep them.
            _goldMeshRenderer.GetPropertyBlock(_goldMatBlock);
        }
    }
}
