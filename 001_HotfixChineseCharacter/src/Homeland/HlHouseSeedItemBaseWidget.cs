/*
 * Serves as the base for draggable seed tools, holding the seed type, count and drag animator.
 * InitSeed and PutDownSeed are virtual hooks. The base InitSeed does nothing, and the base
 * PutDownSeed only sets _isOnPutDown, which stops edge callbacks from moving the seed. Helpers
 * fire animator triggers, tween the local x, and search children by name.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSeedItemBaseWidget : HlHouseToolBaseWidget
    {
        protected HlHouseProxy.PlantingSeedType _seedType;
        protected ToolGetType _getType;
        protected int _toolCount;
        protected bool _isOnPutDown;
        protected Animator _dragTranAnim;

        protected HlHouseSeedItemBaseWidget(Transform transform) : base(transform)
        {
        }

        public virtual async UniTask InitSeed(string tName, HlHouseProxy.PlantingSeedType plantingSeedType, ToolGetType getType, int price, int toolCount, bool isLock,bool isNew)
        {
            await UniTask.CompletedTask;
        }

        public virtual async void PutDownSeed(Transform hitTf, GameObject groundEffect)
        {
            _isOnPutDown = true;
        }
        public string toolName;
        protected override void InEdgeCallback(Vector3 pos)
        {
            // Once the seed is put down, edge movement is ignored so the drag transform stays
            // where it landed.
            if (_isOnPutDown) return;
            if (pos != Vector3.zero && _dragTrans != null)
            {
                var newPos = GetPosition(pos);
                // Clamps x to at least 33.2. For example, x 31 becomes 33.2.
                if (newPos.x < 33.2f)
                {
                    newPos.x = 33.2f;
                }
                _dragTrans.position = newPos;
            }
        }

        /// <summary>
        /// Despite its name, this fires a trigger. The animator is enabled first if needed, and it
        /// does nothing when no animator is set.
        /// </summary>
        public void SetAnimBool(string animName)
        {
            if(!_dragTranAnim)return;
            if(!_dragTranAnim.enabled)_dragTranAnim.enabled = true;
            _dragTranAnim.SetTrigger(animName);
        }

        public void DoLocalMoveX(float x,System.Action callback = null)
        {
            // The callback runs on every tween update over the 0.25 s, not just once at the end.
            transform.DOLocalMoveX(x, 0.25f).OnUpdate(()=>
            {
                callback?.Invoke();
            }).SetLink(gameObject);
        }
        /// <summary>
        /// Depth-first search. Direct children are checked first, then each child is searched in
        /// order. Returns null when the name is not found.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            Transform found = target.Find(childName);
            if (found != null)
                return found;
            Transform result = null;
            for (int i = 0; i < target.childCount; i++)
            {
                found = target.GetChild(i);
                result = this.GetTransform(found, childName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
