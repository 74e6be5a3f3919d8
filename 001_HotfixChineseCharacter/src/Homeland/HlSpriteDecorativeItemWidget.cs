/*
 * Lets the player drag decorative items off a sprite in the wardrobe, and puts saved items back on
 * it. The items are this widget's child transforms. Init records each child's starting local
 * position, rotation and scale by name, then shows every tool saved in the sprite's wardrobe data
 * for this widget's part type. A press raycasts for an item that WardrobeToolPartControl knows and
 * reparents it to the sprite parent, and dragging moves it with x clamped to a right limit. On
 * release, head data is cleared for the head part, and the item tweens down before the part
 * control removes it.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteDecorativeItemWidget : HlToolBaseWidget
    {
        /// <summary>
        /// Keyed by child name: [0] local position, [1] local Euler angles, [2] local scale;
        /// ShowDecorative reads these back to reset an item.
        /// </summary>
        private Dictionary<string, Vector3[]> _oriLocalPositionDic;
        private Dictionary<string, Transform> _itemDic;
		public string spriteID;
		private SpriteWardrobeData _spriteWardrobeData;
		private Transform _spriteParent;
        private DecoratePartType _decoratePartType;
        private WardrobeToolPartControl _wardrobeToolPartControl;
        private HlWardrobeProxy _proxy;
        
        public DecoratePartType DecoratePartType => _decoratePartType;
        
        public void Init(Transform spriteParent, SpriteWardrobeData spriteWardrobeData, DecoratePartType decoratePartType)
		{
			_wardrobeToolPartControl = new WardrobeToolPartControl(spriteID);
			transform.GetComponent<BoxCollider>().enabled = true;
            _spriteParent = spriteParent;
            _proxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            // The camera comes from the proxy, so HlWardrobeCameraWidget.Init, which stores it
            // there, must run before this; the drag plane below depends on it.
            _mainCamera = _proxy.mainCamera;
            _spriteWardrobeData = spriteWardrobeData;
            _decoratePartType = decoratePartType;
            _oriLocalPositionDic = new Dictionary<string, Vector3[]>();
            _itemDic = new Dictionary<string, Transform>();
            
            // Child names become dictionary keys, so two children sharing a name make Add throw.
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                _oriLocalPositionDic.Add(child.name, new Vector3[] { child.localPosition, child.localEulerAngles, child.localScale});
                _itemDic.Add(child.name, child);
            }

            var partWardrobeTool = _spriteWardrobeData.partWardrobeTool;
            // Only the first entry whose part type matches is used, and its saved tool names are
            // shown in order.
            if (partWardrobeTool != null && partWardrobeTool.Count > 0)
            {
                for (int i = 0; i < partWardrobeTool.Count; i++)
                {
                    if (partWardrobeTool[i].decoratePartType == _decoratePartType)
                    {
                        for (int j = 0; j < partWardrobeTool[i].wardrobeTools.Count; j++)
                        {
                            ShowDecorative(partWardrobeTool[i].wardrobeTools[j]);
                        }
                        break;
                    }
                }
            }
            
            // The drag plane faces along the camera's forward axis and passes through a point one
            // unit along -z from this widget.
            _dragPlane = new Plane(_mainCamera.transform.forward, transform.position - Vector3.forward);
            
            InitNormalData();
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Only an item that the part control reports through GetPartToolInfo can be grabbed;
            // any other press leaves _dragTrans null, so the later handlers return early.
            _dragTrans = PointerGetWardrobeTool(data);
            if (_dragTrans == null)
            {
                return;
            }
            _dragTrans.SetParent(_spriteParent);
        }
        
        protected override void BeginDrag(PointerEventData data)
        {
            if (_dragTrans == null)
            {
                return;
            }
            _isDraging = true;
            // PreRemoveTool runs here at drag start and runs again on release, before the removal
            // tween.
            _wardrobeToolPartControl.PreRemoveTool(_dragTrans.gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (_dragTrans == null)
            {
                return;
            }
            _isDraging = false;
            
            OnRemoveDecorative();
            
            var pos = _dragTrans.position;
            // The target keeps the drop x but fixes y at -1 and z at -2. The item tweens there
            // over 0.25 s with OutCirc, and RemoveTool runs only when the tween completes. It acts
            // on removeTarget because _dragTrans is cleared immediately afterwards.
            pos.y = -1;
            pos.z = -2;
            // Stops any tween still running on the item, such as one started by an earlier
            // release.
            _dragTrans.DOKill();
            var removeTarget = _dragTrans.gameObject;
            _wardrobeToolPartControl.PreRemoveTool(removeTarget);
            _dragTrans.DOMove(pos, 0.25f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                _wardrobeToolPartControl.RemoveTool(removeTarget, _spriteWardrobeData, _decoratePartType);
            }).SetLink(gameObject);
            _dragTrans = null;
        }
        
        /// <summary>
        /// Casts up to 100 units and returns the first hit, in RaycastAll's unsorted order, whose
        /// collider name the part control recognises.
        /// </summary>
        private Transform PointerGetWardrobeTool(PointerEventData data)
        {
            var rays = Physics.RaycastAll(_mainCamera.ScreenPointToRay(data.position), 100);
            for (int i = 0; i < rays.Length; i++)
            {
                var hitName = rays[i].collider.gameObject.name;
                var toolInfo = _wardrobeToolPartControl.GetPartToolInfo(hitName);
                if (toolInfo != null)
                {
                    return toolInfo.toolGo.transform;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Rotation is reset on every drag step and x is capped at the proxy's right limit; no
        /// other axis is clamped here.
        /// </summary>
        protected override void OnDragAction(Vector3 pos)
        {
            _dragTrans.localEulerAngles = Vector3.zero;
            var position = GetPosition(pos);

            if (position.x > _proxy.decorativeItemDragRightLimit)
            {
                position.x = _proxy.decorativeItemDragRightLimit;
            }
            
            _dragTrans.position =position;
        }
        
        //移除 衣柜头饰
        private void OnRemoveDecorative()
        {
            // Only the head part runs this: it plays the sound and gives each head entry in the
            // data HomelandProxy returns for this sprite a new empty tool list.
            if (_decoratePartType == DecoratePartType.头)
            {
                Sound.Play("homelandwardrobe.seg/audio/sound/sfxcgjld01183.ogg", false);
                var partWardrobeTool = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                    .GetSpriteWardrobeData(_spriteWardrobeData.spriteID).partWardrobeTool;
                for (int i = 0; i < partWardrobeTool.Count; i++)
                {
                    if (partWardrobeTool[i].decoratePartType == DecoratePartType.头)
                    {
                        partWardrobeTool[i].wardrobeTools = new List<string>();
                    }
                }
            }
        }
        
        /// <summary>
        /// Chooses an upward offset by aspect ratio and item name. Example: 2340x1080 gives 2.17,
        /// so screenRate is 2 with no side shift and an ordinary item returns its position plus 0.3
        /// up. At 4:3 (1.33) screenRate is 1, giving 0.35 up and 0.15 left. The two named head
        /// covers use 0.65, 0.6 or 0.55.
        /// </summary>
        public Vector3 GetToolPos(string toolName)
        {
            var bianyiPos = Vector3.left * 0.15f;
            //超宽屏设备调整
            var screenRate = 1;
            if (Screen.width * 1.0f / Screen.height > 2.3f)
            {
                screenRate = 3;
                bianyiPos = Vector3.left * 0.0f;
            }
            else if (Screen.width * 1.0f / Screen.height > 1.5f)
            {
                screenRate = 2;
                bianyiPos = Vector3.zero;
            }

            if (toolName.Equals("衣柜_帽子_头套_游泳比赛_奶茶头套")|| toolName.Equals("衣柜_帽子_头套_游泳比赛_彩色发套"))
            {
                if (screenRate == 1)
                {
                    return _itemDic[toolName].position + Vector3.up * 0.65f + bianyiPos;
                } 
                else if (screenRate == 2)
                {
                    return _itemDic[toolName].position + Vector3.up * 0.6f + bianyiPos;
                }
                return _itemDic[toolName].position + Vector3.up * 0.55f + bianyiPos;
            }
            else
            {
                if (screenRate == 1)
                {
                    return _itemDic[toolName].position + Vector3.up * 0.35f + bianyiPos;
                }
                else if (screenRate == 2)
                {
                    return _itemDic[toolName].position + Vector3.up * 0.3f + bianyiPos;
                }
                return _itemDic[toolName].position + Vector3.up * 0.2f + bianyiPos;
            }
            
        }
        
        /// <summary>
        /// A null or empty name returns false, and the name must be a child recorded in Init
        /// because the indexer throws KeyNotFoundException for any other. The null check catches a
        /// recorded Transform that Unity has since destroyed.
        /// </summary>
        public bool ShowDecorative(string toolName)
        {
            if (toolName.IsNullOrEmpty())
            {
                return false;
            }
            
            var trans = _itemDic[toolName];
            
            if (trans == null)
            {
                return false;
            }
            
            // Killing tweens first stops a removal tween from moving the item after its pose is
            // reset.
            trans.DOKill();
            trans.SetParent(transform);
            trans.localPosition = _oriLocalPositionDic[toolName][0];
            trans.localEulerAngles = _oriLocalPositionDic[toolName][1];
            trans.localScale = _oriLocalPositionDic[toolName][2];
            
            _wardrobeToolPartControl.Show(toolName,trans.gameObject, _spriteWardrobeData, _decoratePartType);

            return true;
        }

        protected HlSpriteDecorativeItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
