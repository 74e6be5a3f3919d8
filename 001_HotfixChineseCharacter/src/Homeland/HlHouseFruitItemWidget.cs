/*
 * Turns a grown fruit into a draggable item in the homeland scene, from growth through placement.
 * InitFruit takes the soil widget that grew it and takes one of two paths. A mushroom becomes
 * draggable at once. Any other fruit scales up from zero and only becomes draggable when that
 * tween completes. StorageFruitInit restores a fruit that was already picked, taking its state
 * from saved HouseSpriteFruitData. The first click or drag runs SetDragState, which lifts the
 * fruit off its plant, sends a subtitle notification with a voice clip and tells the soil that the
 * fruit was picked. On release, ClickUp either hands the fruit to a sprite found by raycast or
 * drops it through SetLimitPosX, which reports the new position to HomelandProxy.
 */
using System;
using static Hotfix.AppCore;
using System.Xml.Serialization;
using App.Main;
using DG.Tweening;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using Cinemachine;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseFruitItemWidget : HlHouseToolBaseWidget
    {
        // 水果所在的土地
        private HlHouseSoilItemWidget _soilItemWidget;
        // 水果拖拽的父级节点
        private Transform _fruitDragParentTf;
        /// <summary>
        /// Found under the drag root for mushrooms and under the fruit model for other seeds; kept
        /// hidden while the fruit grows or is held, and shown once the fruit rests on the ground.
        /// </summary>
        private GameObject _shadow;
        /// <summary>
        /// Disabled during growth and dragging so the held fruit does not block the nav mesh;
        /// enabled after the drop tween lands and on restore.
        /// </summary>
        private NavMeshObstacle _obstacle;
        /// <summary>
        /// Drag model for non-mushroom seeds only; for mushrooms, SetDragState shows the first
        /// child of the widget's own transform instead.
        /// </summary>
        private GameObject _fruitModel;
        // 水果种植状态下，挂载到特点种子位置的水果预设体
        private GameObject _fruitModelInPlant;

        public HlHouseProxy.PlantingSeedType SeedType
        {
            get { return _seedType; }
        }
        // 种子类型
        private HlHouseProxy.PlantingSeedType _seedType;

        // 是否收获了
        private bool _isPickOff;

        /// <summary>
        /// Either supplied by StorageFruitInit or built once by GetData, then returned as is.
        /// </summary>
        private HouseSpriteFruitData _fruitData;
        // 是否为大种子
        private bool _isBig;
        private string _soilName;
        private HomelandProxy _proxy;
        /// <summary>
        /// Created on first use by SetLimitPosX to pick the drop depth.
        /// </summary>
        private System.Random _random;

        protected HlHouseFruitItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run before any interaction. It fetches the proxy that both init paths use, and the
        /// soil widget's seedType decides which path runs.
        /// </summary>
        public void InitFruit(HlHouseSoilItemWidget widget, GameObject fruitModelInPlant, GameObject fruitModel, Transform fruitDragParentTf, bool isBig)
        {
            // 保存
            _soilItemWidget = widget;
            _fruitDragParentTf = fruitDragParentTf;
            _seedType = widget.seedType;
            _fruitModelInPlant = fruitModelInPlant;
            _fruitModel = fruitModel;
            // Cleared so that the first SetDragState reports the pick back to the soil widget.
            _isPickOff = false;
            _isBig = isBig;
            _soilName = _soilItemWidget.transform.name;
            if (_proxy == null)
            {
                _proxy = Facade.GetProxy<HomelandProxy>("HomelandProxy");
            }
            if (_seedType == HlHouseProxy.PlantingSeedType.MushRoom)
            {
                InitMushRoom();
            }
            else
            {
                InitOtherFruit();
            }
        }

        /// <summary>
        /// Mushrooms register with the proxy immediately, with the collider on and the obstacle and
        /// shadow off until they are dropped.
        /// </summary>
        public void InitMushRoom()
        {
            // 交互设置
            _dragTrans = transform;
            _boxCollider = _dragTrans.GetComponent<BoxCollider>();
            _boxCollider.enabled = true;
            // 阻挡
            _obstacle = gameObject.GetOrAddComponent<NavMeshObstacle>();
            _obstacle.enabled = false;
            // 影子
            _shadow = _dragTrans.Find("影").gameObject;
            _shadow.SetActive(false);
            // 拖拽的噪点
            _dragOffset = new Vector3(-0.1f, 0.1f, 0.0f);
            
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.花园限制区);
            SetIsCanDrag(true);
            _proxy.AddCurSceneFruitWidgets(GetData());
        }
        
        /// <summary>
        /// The drag model stays hidden while the widget grows from scale 0 to 1 over 0.35 s. The
        /// input limit, dragging and proxy registration are applied only in the completion
        /// callback.
        /// </summary>
        public void InitOtherFruit()
        {
            _fruitModel.SetActive(false);
            _obstacle = _fruitModel.GetOrAddComponent<NavMeshObstacle>();
            _obstacle.enabled = false;
            _shadow = _fruitModel.transform.Find("影").gameObject;
            _shadow.SetActive(false);
            
            // 交互设置
            _dragTrans = transform;
            _oriLocalPos = _dragTrans.localPosition;
            // Set to one rather than read from the transform, because the transform is zeroed just
            // below for the growth tween; SetLimitPosX scales back to this value on drop.
            _oriScale = Vector3.one;
            // 拖拽的噪点
            _dragOffset = new Vector3(-0.1f, 0.1f, 0.0f);
            
            transform.localScale = Vector3.zero;
            var tween = _dragTrans.DOScale(1.0f, 0.35f);
            // DOTween kills a linked tween when that object is destroyed, so the completion
            // callback does not run for a destroyed fruit.
            tween.SetLink(gameObject);
            tween.OnComplete(() =>
            {
                InitNormalData();
                SetInputLimit(HouseLimitAreaType.花园限制区);
                SetIsCanDrag(true);
                _proxy.AddCurSceneFruitWidgets(GetData());
            });
        }

        // 家园重新进入初始化
        public void StorageFruitInit(HouseSpriteFruitData data, GameObject model)
        {
            _fruitData = data;
            _soilName = data.soilName;
            _isBig = data.isBig;
            _seedType = data.seedType;
            _fruitModel = model;
            _isPickOff = true;
            _fruitDragParentTf = transform.parent;
            _soilItemWidget = null;
            _fruitModelInPlant = null;
            if(_seedType == HlHouseProxy.PlantingSeedType.MushRoom)
            {
                // 交互设置
                _dragTrans = transform;
                _boxCollider = _dragTrans.GetComponent<BoxCollider>();
                _boxCollider.enabled = true;
                // 阻挡
                _obstacle = gameObject.GetOrAddComponent<NavMeshObstacle>();
                _obstacle.enabled = true;
                // 影子
                _shadow = _dragTrans.Find("影").gameObject;
                _shadow.SetActive(true);
                // 拖拽的噪点
                _dragOffset = new Vector3(-0.1f, 0.1f, 0.0f);
                
                InitNormalData();
                SetInputLimit(HouseLimitAreaType.花园限制区);
                SetIsCanDrag(true);
            }
            else
            {
                _fruitModel.SetActive(true);
                _obstacle = _fruitModel.GetOrAddComponent<NavMeshObstacle>();
                _obstacle.enabled = true;
                _shadow = _fruitModel.transform.Find("影").gameObject;
                _shadow.SetActive(true);
                
                // 交互设置
                _dragTrans = transform;
                _oriLocalPos = _dragTrans.localPosition;
                _oriScale = Vector3.one;
                // 拖拽的噪点
                _dragOffset = new Vector3(-0.1f, 0.1f, 0.0f);

                InitNormalData();
                SetInputLimit(HouseLimitAreaType.花园限制区);
                SetIsCanDrag(true);
            }
        }

        /// <summary>
        /// Offset from the soil position: mushroom subtitles sit at y 1.0, every other seed at 0.8.
        /// </summary>
        private Vector3 GetShowSubtitleOffset(HlHouseProxy.PlantingSeedType type)
        {
            if(type == HlHouseProxy.PlantingSeedType.MushRoom)
            {
                return new Vector3(-0.3f, 1.0f, 0);
            }
            
            return new Vector3(-0.3f, 0.8f, 0);
        }

        /// <summary>
        /// The first block runs only while the fruit still hangs under its plant, so the subtitle
        /// and voice play once per fruit. _soilItemWidget must be set whenever the parent differs.
        /// </summary>
        protected override void SetDragState()
        {
            if(_dragTrans.parent != _fruitDragParentTf)
            {
                // 由于水果长在树上。所以要做下特殊处理
                // 播放字母
                var type = _soilItemWidget.seedType;
                Facade.SendNotification("homelandspritehousecmds_show_subtitle", HouseProxy.GetSeedFruitName(type), _soilItemWidget.transform.position + GetShowSubtitleOffset(type), false, true, ReadVoice(type));
                // 改变父级
                _dragTrans.SetParent(_fruitDragParentTf);
                _dragTrans.localEulerAngles = Vector3.zero;
            }
            
            if(_seedType == HlHouseProxy.PlantingSeedType.MushRoom)
            {
                _dragTrans.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                // 显示拖拽模型
                if(_fruitModel)
                {
                    _fruitModel.SetActive(true);
                }
                // 关闭土地上的果实
                if(_fruitModelInPlant)
                {
                    _fruitModelInPlant.SetActive(false);
                }
            }
            // Turned back on by SetLimitPosX once the drop tween finishes.
            _obstacle.enabled = false;
            _shadow.SetActive(false);

            if(!_isPickOff)
            {
                // Reported only while the soil still holds this seed type. If the types differ,
                // _isPickOff stays false and the check repeats on the next press.
                if(_soilItemWidget != null && _soilItemWidget.seedType == _seedType)
                {
                    _soilItemWidget.CheckFruitsInPlant(this);
                    _isPickOff = true;
                }
            }
            
            base.SetDragState();
        }

        /// <summary>
        /// Plays the clip for the seed and returns its Length as the subtitle duration. A seed type
        /// with no case plays nothing and returns 1.0.
        /// </summary>
        private float ReadVoice(HlHouseProxy.PlantingSeedType seedType)
        {
            float time = 1.0f;
            switch (seedType)
            {
                case HlHouseProxy.PlantingSeedType.Corn:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01254.ogg").Length;
                    break;
                case HlHouseProxy.PlantingSeedType.MushRoom:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01255.ogg").Length;
                    break;
                case HlHouseProxy.PlantingSeedType.Pepper:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01256.ogg").Length;
                    break;
                case HlHouseProxy.PlantingSeedType.Watermelon:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01259.ogg").Length;
                    break;
                case HlHouseProxy.PlantingSeedType.Lemon:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01257.ogg").Length;
                    break;
                case HlHouseProxy.PlantingSeedType.Strawberry:
                    time = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01258.ogg").Length;
                    break;
            }
            return time;
        }
        
        protected override void InEdgeCallback(Vector3 pos)
        {
            // A zero vector is treated as "no position" and ignored.
            if (pos != Vector3.zero && _dragTrans != null)
            {
                _dragTrans.position = GetPosition(pos);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            _isClicking = true;
            SetDragState();
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            _isDraging = true;
            // ClickDown has normally set _isClicking already; this branch covers a drag that
            // begins without it, so SetDragState still runs once per press.
            if (!_isClicking)
            {
                _isClicking = true;
                SetDragState();
            }
        }

        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isCanDrag || !_isDraging || _dragTrans == null)
            {
                return;
            }
            
            _dragTrans.position = GetPosition(pos);
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Ignores a release that had no accepted press before it.
            if (!_isCanDrag || !_isClicking)
            {
                return;
            }

            _isClicking = false;
            _isDraging = false;

            // Falls back to a child collider when none is cached, which is the case for
            // non-mushroom fruit set up by InitOtherFruit.
            if (_boxCollider == null)
            {
                _boxCollider = transform.GetComponentInChildren<BoxCollider>();
            }
            Vector3 randomPos = transform.position;
            if (_boxCollider)
            {
                // Aims at the collider's centre height instead of the pivot; for example, a pivot
                // at y 0 with center.y 0.3 aims 0.3 higher.
                randomPos = transform.position + new Vector3(0, _boxCollider.center.y, 0);
            }

            // Converting to screen space and back yields a camera ray through that point, so a
            // target anywhere along the line of sight is found.
            Vector3 screenPos = _mainCamera.WorldToScreenPoint(randomPos);
            Ray ray = _mainCamera.ScreenPointToRay(screenPos);
            // At most 10 hits within 500 units are kept. RaycastNonAlloc does not sort them, so
            // among several matches the first one stored wins.
            RaycastHit[] hits = new RaycastHit[10];
            int count = Physics.RaycastNonAlloc(ray, hits, 500.0f);
            Transform targetTf = null;
            for (int i = 0; i < count; i++)
            {
                // Accepts a collider whose name contains the marker text, unless HouseProxy
                // reports that sprite as in the balloon.
                if (hits[i].collider.transform.name.Contains("场景精灵检测") && !HouseProxy.CheckIsSpriteInBalloon(hits[i].collider.transform.name))
                {
                    targetTf = hits[i].collider.transform;
                    break;
                }
            }
            
            if (targetTf != null)
            {
                if (_proxy == null)
                {
                    _proxy = Facade.GetProxy<HomelandProxy>("HomelandProxy");
                }
                // The fruit leaves the proxy's scene list before it is sent to the target sprite
                // by name along with this transform.
                _proxy.RemoveCurSceneFruitWidgets(GetData());
                RemoveDragState(true);
                Facade.SendNotification("hlhousespritecmds_put_plant_fruit_to_sprite", targetTf.name, transform);
            }
            else
            {
                SetLimitPosX();
            }
        }

        // 限制水果摆放的X轴坐标
        private void SetLimitPosX()
        {
            // Only x comes from the release point, clamped to [35.5, 40]. y is forced to 0 and z
            // is chosen at random.
            if(_random == null)
            {
                _random = new System.Random();
            }
            // Next(-6, -2) excludes its upper bound and returns -6 to -3, so z is -0.6, -0.5, -0.4
            // or -0.3; a roll of -4 gives -0.4.
            float pz = _random.Next(-6, -2) * 0.1f;
            float py = 0;
            float px = transform.position.x;
            // For example, a release at x 33 lands at 35.5, one at 41.2 lands at 40, and one at 37
            // stays at 37.
            if(px <= 35.5f)
            {
                px = 35.5f;
            }
            else if(px >= 40.0f)
            {
                px = 40.0f;
            }
            // 松手
            RemoveDragState(false);
            // 尺寸恢复到标准大小
            var tweenScale = _dragTrans.DOScale(_oriScale, 0.2f);
            tweenScale.SetLink(_dragTrans.gameObject);
            var tween = _dragTrans.DOMove(new Vector3(px, py, pz), 0.2f);
            tween.SetLink(gameObject);
            // The obstacle, the shadow and the proxy update wait for the 0.2 s move, so the proxy
            // records the landed position rather than the release point.
            tween.OnComplete(() =>
            {
                _obstacle.enabled = true;
                _shadow.SetActive(true);

                if (_proxy == null)
                {
                    _proxy = Facade.GetProxy<HomelandProxy>("HomelandProxy");
                }
                _proxy.UpdateFruitDatas(GetData(), true, transform);
                
                // 通知果实本体改变位置
                Facade.SendNotification("hlhouseplantingcmds_update_fruits_pos", this);
            });
        }

        /// <summary>
        /// Returns half the collider width in local units, ignoring scale: the widget's own box if
        /// it has one, otherwise the fruit model's box. A size.x of 0.8 gives 0.4.
        /// </summary>
        public float GetFruitR()
        {
            BoxCollider box = transform.GetComponent<BoxCollider>();
            if(box != null)
            {
                // 平铺水果
                return box.size.x / 2.0f;
            }
            else
            {
                // 模型水果
                return _fruitModel.GetComponent<BoxCollider>().size.x / 2.0f;
            }
        }

        /// <summary>
        /// The snapshot takes the fields and transform as they are on the first call; later moves
        /// or picks are not copied into it here.
        /// </summary>
        public HouseSpriteFruitData GetData()
        {
            if(_fruitData == null)
            {
                _fruitData = new HouseSpriteFruitData();
                _fruitData.soilName = _soilName;
                _fruitData.seedType = _seedType;
                _fruitData.fruitName = transform.name;
                _fruitData.isBig = _isBig;
                _fruitData.isPickOff = _isPickOff;
                _fruitData.fruitPos = transform.position;
                _fruitData.fruitEulerAngles = transform.eulerAngles;
                _fruitData.fruitScale = transform.localScale;
            }

            return _fruitData;
        }
        
    }
}
