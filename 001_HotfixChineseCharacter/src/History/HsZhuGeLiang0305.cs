/*
 * Builds a figure on a boat one part per right answer. Setup gives each child of the boat root a
 * FlowEffectControllerWidget and collects the figure's parts, treating the first child of each
 * part as its shadow. Each answer widget gets a copy of the first part as its displayed prop. On a
 * right answer, the prop's UI position is carried into the scene, and the current part is placed
 * there. The part then flies along a lifted curve back to its own position while scaling and
 * turning in. On arrival its shadow shows, the round advances and base handling runs.
 */
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0305Block : HsGameBaseBlock
    {
        /// <summary>
        /// Added to the scene camera's world z to form the depth passed to ScreenToWorldPoint for
        /// the prop's start point.
        /// </summary>
        private readonly float _relativeDep = 36;
        private readonly float _high = 2;
        /// <summary>
        /// GetPath puts its control point this fraction of the way from start to end, lifted by
        /// _high.
        /// </summary>
        private readonly float _scale = 0.7f;
        public const string NAME = "HsZhuGeLiang0305Block";
        private UnityEngine.Camera _sceneCamera;//与场景相机相同
        private UnityEngine.Transform _root;
        private System.Collections.Generic.List<UnityEngine.Transform> _parts = new System.Collections.Generic.List<UnityEngine.Transform>();
        private System.Collections.Generic.List<UnityEngine.Transform> _shadow = new System.Collections.Generic.List<UnityEngine.Transform>();
        private UnityEngine.Vector3[] _paths = new UnityEngine.Vector3[2];

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
        }

        protected override void InitData()
        {
            base.InitData();
            _root = FindObjectInGame<UnityEngine.Transform>("船/新汉字-第八章战船/稻草人");
            var tempRoot = FindObjectInGame<UnityEngine.Transform>("船");
            foreach (UnityEngine.Transform item in tempRoot)
            {
                var widget = AddWidget<FlowEffectControllerWidget>(item);
                widget.NewSequence(true, true);
                widget.duration = 2;
                widget.rotationAmountX = 0.8f;
                widget.rotationAmountY = 0;
                widget.rotationAmountZ = 0;
                widget.moveAmount = 0.05f;
            }
            foreach (UnityEngine.Transform item in _root)
            {
                _parts.Add(item);
                // Shadow index matches part index, so each part needs at least one child.
                _shadow.Add(item.GetChild(0));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (UnityEngine.Transform item in _root)
            {  
                _parts.Add(item);
                _shadow.Add(item.GetChild(0));
            } 
        }

        protected override void AddItemWidget(int index, UnityEngine.Transform tran)
        {
            Items[index] = AddWidget<HsZhuGeLiang0305ItemWidget>(tran);
            // Each prop is a copy of the first part, so _parts must already hold an entry when
            // widgets are added.
            var itemParts = (UnityEngine.Object.Instantiate(_parts[0].gameObject, tran)).transform;
            ((HsZhuGeLiang0305ItemWidget)(Items[index])).SetProp(itemParts);
        }

        private UnityEngine.Vector3[] GetPath(UnityEngine.Vector3 starPos, UnityEngine.Transform endPos)
        {
            // Start (0,0,0) and end (10,0,0) give control point (7,2,0); the start isn't a
            // waypoint because DOPath begins from the target's current position.
            UnityEngine.Vector3 center = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = center + UnityEngine.Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            HsZhuGeLiang0305ItemWidget itemWidget = (HsZhuGeLiang0305ItemWidget)item;
            // The prop is drawn by the UI camera, so its world position goes to screen space
            // first.
            UnityEngine.Vector3 starPos = AppCore.UI.UICamera.WorldToScreenPoint(itemWidget.Prop.position);
            // ScreenToWorldPoint reads z as distance in front of the scene camera; here it is the
            // camera's world z plus 36, e.g. 26 for a camera at z -10.
            starPos.z = _sceneCamera.transform.position.z + _relativeDep;
            starPos = _sceneCamera.ScreenToWorldPoint(starPos);
            // The scene part takes over visually; ShowItem turns the prop back on.
            itemWidget.Prop.gameObject.SetActive(false);
            UnityEngine.Transform tf = _parts[_currentRoundCount];
            // GetPath reads tf's current position as the end, so it must run before tf is moved to
            // the start point below.
            GetPath(starPos, tf);
            // Layer 2 holds for 0.8 s of the 1 s flight, then the part returns to layer 0.
            _parts[_currentRoundCount].gameObject.SetLayer(2);
            AddTimeOut(() =>
            {
                tf.gameObject.SetLayer(0);

            }, 0.8f);
            tf.position = starPos;
            tf.gameObject.SetActive(true);
            // From() makes these begin at 0.7 scale and 180° Y rotation and end at the part's
            // current values.
            tf.DOScale(UnityEngine.Vector3.one * 0.7f, 1).From().SetLink(tf.gameObject);
            tf.DORotate(UnityEngine.Vector3.up * 180, 1).From().SetLink(tf.gameObject);
            tf.DOPath(_paths, 1, PathType.CatmullRom).OnComplete(() =>
             {
                 Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0305001.ogg", Token);
                 // Indexed before the increment, so the shadow belongs to the part that just
                 // landed.
                 _shadow[_currentRoundCount].gameObject.SetActive(true);
                 _currentRoundCount++;
                 base.OnAnswerRight(item);
             }).SetLink(tf.gameObject);
        }
    }
    public class HsZhuGeLiang0305ItemWidget : HsGameItemBaseWidget
    {
        public UnityEngine.Transform Prop { get; private set; }
        private UnityEngine.Vector3 _oriScle;
        private UnityEngine.Vector3 _oriPos;

        protected HsZhuGeLiang0305ItemWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public void SetProp(UnityEngine.Transform prop)
        {
            Prop = prop;
            // Fixed pose under the widget: 35 units up, turned 180° on Y, scaled by 200, on the
            // widget's layer.
            prop.localPosition = UnityEngine.Vector3.up * 35;
            prop.localEulerAngles = UnityEngine.Vector3.up * 180;
            prop.localScale = UnityEngine.Vector3.one *200;
            prop.gameObject.SetLayer(gameObject.layer);
            // Kept so ShowItem can put the prop back into this pose.
            _oriScle = Prop.localScale;
            _oriPos = Prop.localPosition;
            // Points the base class's shake target at the prop instead of the widget.
            _shakeTran = prop;
        }

        public override void ShowItem()
        {
            // Restores the pose and reactivates the prop that OnAnswerRight hid, before base
            // display runs.
            Prop.localPosition = _oriPos;
            Prop.localScale = _oriScle;
            Prop.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
