/*
 * Runs a round-based game over straws scattered in the scene. On init the pool of straws under the
 * grass root is reordered, four are paired with the item widgets, and each widget is placed in UI
 * space above its straw. A right answer hides the widget, drops its straw from the pool, and flies
 * the straw along a three-point arc into the bag, whose animator gets Put partway through. When
 * the round count is reached, the straws left in the pool vanish with effects, and the bag moves
 * to the show point and shakes. Only then is base right-answer handling called; earlier rounds
 * call it as soon as the flight ends.
 */
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0302Block";
        private UnityEngine.Camera _sceneCamera;//与场景相机相同
        private UnityEngine.Animator _bagAnim;
        private UnityEngine.Transform   _showPoint; //呈现的位置
        private UnityEngine.Transform _endPoint;//落点
        private readonly float _scale = 0.5f;//决定二阶贝塞尔曲线生成点的位置 距离起点与终点的比例
        private readonly float _offestY = 1.2f;//偏移高度
        private readonly float _offestZ = 1f;//偏移深度
        private System.Collections.Generic.List<UnityEngine.Transform> _currentStraw = new System.Collections.Generic.List<UnityEngine.Transform>();//当前显示的草根
        private UnityEngine.Transform _strawAll;//展露的草根
        private System.Collections.Generic.List<UnityEngine.Transform> _straws = new System.Collections.Generic.List<UnityEngine.Transform>();//草根
        /// <summary>
        /// Reused buffer for GetPath holding start, lifted control point and end; each call
        /// overwrites all three entries.
        /// </summary>
        private UnityEngine.Vector3[] _paths = new UnityEngine.Vector3[3];
        private UnityEngine.GameObject _dispearEffect;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _bagAnim = FindObjectInGame<UnityEngine.Animator>("Camera/汉字@背包_剧情_NOani_0");
            _showPoint = FindObjectInGame<UnityEngine.Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<UnityEngine.Transform>("Camera/汉字@背包_剧情_NOani_0/落点位置");
            _strawAll = FindObjectInGame<UnityEngine.Transform>("草");
            // Every direct child of the grass root becomes a candidate straw; InitItems needs at
            // least four of them.
            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _straws.Add(_strawAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, UnityEngine.Transform tran)
        {
            Items[index] = AddWidget<HsZhuGeLiang0302ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var anim = await AppCore.Res.LoadAsync<UnityEngine.RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block can be torn down during the await, so returning here keeps the loaded
            // controller from being applied after teardown.
            if (Destroyed)
                return;
            // A null handle leaves the bag with whatever controller it already had.
            if (anim != null)
            {
                UnityEngine.AnimatorOverrideController overrideController = new UnityEngine.AnimatorOverrideController(anim.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            _currentStraw.Clear();
           _straws.OutOfOrder();//打乱顺序
            // Takes the first four straws after reordering; _straws needs at least four entries
            // and Items.Length must not exceed four, since the next loop indexes _currentStraw by
            // item index.
            for (int i = 0; i < 4; i++)
            {
                _currentStraw.Add(_straws[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Maps the straw's world position into the UI through the scene camera, then lifts
                // it by 50 units scaled by the UI root, e.g. 25 when the root scale is 0.5.
                UnityEngine.Vector3 pos = OnSetPos(_currentStraw[i].position,_sceneCamera);
                pos.y += (50*AppCore.UI.UIRoot.transform.localScale.x);
                Items[i].transform.position = pos;
                ((HsZhuGeLiang0302ItemWidget)Items[i]).SetItem(_currentStraw[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0302ItemWidget item = (HsZhuGeLiang0302ItemWidget)itemBase;
            item.SpecialHide();
            // Counted before the flight so the completion callback can compare the finished rounds
            // with RoundCount.
            _currentRoundCount++;
            // After removal, _straws holds only uncollected straws, which are the ones the final
            // round makes vanish.
            _straws.Remove(item.StrawTran);
            // Put fires 0.8 s in, while the straw is still on its 1.2 s flight.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // Fills _paths, which the DOPath call below reads.
            GetPath(item.StrawTran.position, _endPoint.position);
            // Shrinking runs from 0.5 s to 1.2 s, so the straw reaches zero scale just as the path
            // ends.
            item.StrawTran.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.StrawTran.gameObject).OnStart(() =>
            {
                  item.StrawTran.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                // Parented to the bag so it travels with the bag when the bag later moves to the
                // show point.
                item.StrawTran.SetParent(_bagAnim.transform);
                if (_currentRoundCount == RoundCount)//放完三个物品
                {
                       //草根消失 并生成消失特效
                       for (int i = 0; i < _straws.Count; i++)
                    {
                        // The last remaining straw uses the scene's effect object itself and every
                        // other one gets a copy under the same parent, so n straws give n effects
                        // and an empty pool plays none.
                        if (i == _straws.Count - 1)
                        {
                            _dispearEffect.transform.position = _straws[i].transform.position;
                            App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(_dispearEffect, _straws[i].transform.position, UnityEngine.Quaternion.identity, _dispearEffect.transform.parent);
                            App.Main.EffectManager.PlayHolders(obj.name, obj);
                        }
                        _straws[i].DOScale(0, 0.3f).SetLink(_straws[i].gameObject);
                       
                    }
                    // Waits 0.8 s, past the 0.3 s shrink, then over 1 s matches the bag's scale,
                    // rotation and position to the show point; base handling runs only after that
                    // move completes.
                    AddTimeOut(() =>//放大 位移 选中
                    {
                        _bagAnim.transform.DOScale(_showPoint.lossyScale, 1f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Shake");
                            base.OnAnswerRight(item);   
                        });
                    }, 0.8f);
                }
                else
                {
                    base.OnAnswerRight(item);  
                }
            } );
        }

        private UnityEngine.Vector3[] GetPath(UnityEngine.Vector3 starPos, UnityEngine.Vector3 endPos)
        {
            // The control point sits _scale (0.5) of the way from start to end, lifted 1.2 along
            // the end point's up and pushed 1 along its forward; e.g. start (0,0,0), end (2,0,0),
            // up (0,1,0), forward (0,0,1) gives (1,1.2,1).
            UnityEngine.Vector3 center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }

    public class HsZhuGeLiang0302ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// The scene straw this widget stands for; OnAnswerRight flies it into the bag and removes
        /// it from the pool.
        /// </summary>
        public UnityEngine.Transform StrawTran { get; private set; }
        protected HsZhuGeLiang0302ItemWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public void SetItem(UnityEngine.Transform item)
        {
            StrawTran = item;
            // Sets the base class's shake amount to 0.3 on x and y and its shake target to the
            // scene straw rather than the widget.
            _shakeVec3 = new UnityEngine.Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
