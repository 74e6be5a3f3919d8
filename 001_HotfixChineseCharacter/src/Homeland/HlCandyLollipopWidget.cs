/*
 * Shows a lollipop that builds up in three colored layers as the level rises. Init prepares the
 * pick order, the fade ranges and the effect objects. InitLollipop then picks one lollipop under
 * LollipopAll, colors it by name and hides its layers. UpToLayer reveals a layer by tweening its
 * material's _high value, and ShowEffect plays the matching effect. GetLollipopIndex cycles
 * through the three lollipops in a reordered sequence that avoids picking the same one twice in a
 * row across rounds.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyLollipopWidget : BaseWidget
    {
        public const string AB = "homelandcandysprite.seg/prefab/hlcandylollipop.prefab";
        
        public GameObject LollipopAll { get; private set; }
        public GameObject Effect { get; private set; }

        /// <summary>
        /// Start and end values of the _high tween for each layer; the array index matches the
        /// layer.
        /// </summary>
        Vector2[] _fadeRange;
        /// <summary>
        /// Layer colors as 0–255 components. SetColorData fills them, and InitLollipop turns them
        /// into _colors.
        /// </summary>
        Vector4[] _colorNums;
        Transform _targetLollipop;
        GameObject[] _layers;
        Material[] _layerMats;
        GameObject _outLine;
        HlCandyLollipopLevelType _currentLevel;
        public HlCandyLollipopLevelType CurrentLevel => _currentLevel;
        Color[] _colors;
        /// <summary>
        /// Visit order of the three lollipop children; _lollipopIndex is the next position to
        /// return.
        /// </summary>
        int[] _lollipopIndexes;
        int _lollipopIndex;

        public void Init()
        {
            _lollipopIndexes = new int[3];
            for (int i = 0; i < _lollipopIndexes.Length; i++)
            {
                _lollipopIndexes[i] = i;
            }
            _lollipopIndexes = ChineseCharacterUtility.OutOfOrder(_lollipopIndexes);
            _lollipopIndex = 0;
            _fadeRange = new Vector2[]
            {
                new Vector2(0.09f, 0.51f),
                new Vector2(0.4f, 0.7f),
                new Vector2(0.65f, 1.0f)
            };
            _colorNums = new Vector4[3];
            _showEffect_1 = Effect.transform.GetChild(0).gameObject;
            _showEffect_2 = Effect.transform.GetChild(1).gameObject;
            _showEffect_3 = Effect.transform.GetChild(2).gameObject;
        }

        void SetColorData()
        {
            // Colors are chosen by the picked child's name. Any name other than 棒棒糖0 and 棒棒糖1 gets
            // the third set.
            switch (_targetLollipop.name)
            {
                case "棒棒糖0":
                    _colorNums[0] = new Vector4(238, 122, 180, 255);
                    _colorNums[1] = new Vector4(238, 122, 180, 255);
                    _colorNums[2] = new Vector4(255, 255, 255, 255);
                    break;
                case "棒棒糖1":
                    _colorNums[0] = new Vector4(87, 170, 38, 255);
                    _colorNums[1] = new Vector4(87, 170, 38, 255);
                    _colorNums[2] = new Vector4(239, 254, 192, 255);
                    break;
                default:
                    _colorNums[0] = new Vector4(245, 237, 88, 255);
                    _colorNums[1] = new Vector4(139, 221, 73, 255);
                    _colorNums[2] = new Vector4(88, 170, 244, 255);
                    break;
            }
        }

        public void InitLollipop()
        {
            // Init must have run first, because the pick order and _colorNums are created there.
            _targetLollipop = LollipopAll.transform.GetChild(GetLollipopIndex());
            SetColorData();
            _layers = new GameObject[3];
            _layerMats = new Material[3];
            for (int i = 0; i < _layers.Length; i++)
            {
                _layers[i] = _targetLollipop.GetChild(i).gameObject;
                Renderer renderer = _layers[i].GetComponent<Renderer>();
                // Each layer gets its own material copy, so the color and _high changes below
                // affect only this renderer.
                _layerMats[i] = new Material(renderer.material);
                renderer.material = _layerMats[i];
            }
            // Child 3 is the outline, which stays shown until the top layer finishes filling.
            _outLine = _targetLollipop.GetChild(3).gameObject;
            _outLine.SetActive(true);
            _currentLevel = HlCandyLollipopLevelType.初始状态;

            _colors = new Color[_colorNums.Length];
            for (int i = 0; i < _colors.Length; i++)
            {
                // Converts 0–255 values to 0–1; for example, 238 becomes about 0.933.
                _colors[i] = new Color(_colorNums[i].x / 255, _colorNums[i].y / 255, _colorNums[i].z / 255, _colorNums[i].w / 255);
            }

            for (int i = 0; i < _layers.Length; i++)
            {
                // Layers start hidden, and UpToLayer shows them one at a time.
                _layers[i].SetActive(false);
            }
            _targetLollipop.gameObject.SetActive(true);
        }

        public void UpToLayer(HlCandyLollipopLevelType levelType, float d = 1f)
        {
            // 简单 and 初始状态 map to layer 0, 中等 maps to 1, and 困难 or any other value maps to 2.
            int layer = 0;
            switch (levelType)
            {
                case HlCandyLollipopLevelType.简单:
                case HlCandyLollipopLevelType.初始状态:
                    layer = 0;
                    break;
                case HlCandyLollipopLevelType.中等:
                    layer = 1;
                    break;
                case HlCandyLollipopLevelType.困难:
                default:
                    layer = 2;
                    break;
            }
            _layers[layer].SetActive(true);
            _layerMats[layer].SetColor("_Color", _colors[layer]);
            _layerMats[layer].SetFloat("_high", _fadeRange[layer].x);
            // Tweens _high from the start of the range to its end over d seconds; for example, 中等
            // runs from 0.4 to 0.7 in 1 s by default. SetLink ties the tween to this widget's
            // GameObject, so the tween stops when that object is destroyed.
            DOTween.To(
                () => _fadeRange[layer].x,
                (x) =>
                {
                    _layerMats[layer].SetFloat("_high", x);
                },
                _fadeRange[layer].y,
                d
            ).OnComplete(
                () =>
                {
                    // Only finishing the top layer hides the outline.
                    if (layer == _layers.Length - 1)
                    {
                        _outLine.SetActive(false);
                    }
                }
            ).SetLink(gameObject);
            // Updated immediately, before the tween finishes.
            _currentLevel = levelType;
        }

        int GetLollipopIndex()
        {
            // After all three lollipops have been used, a new order is drawn. If it would start
            // with the last one shown, the first and last entries swap. For example, if the
            // previous round ended on 0, a new order [0, 2, 1] becomes [1, 2, 0].
            if (_lollipopIndex >= _lollipopIndexes.Length)
            {
                int lastIndex = _lollipopIndexes[_lollipopIndexes.Length - 1];
                _lollipopIndexes = ChineseCharacterUtility.OutOfOrder(_lollipopIndexes);
                if (_lollipopIndexes[0] == lastIndex)
                {
                    _lollipopIndexes[0] = _lollipopIndexes[_lollipopIndexes.Length - 1];
                    _lollipopIndexes[_lollipopIndexes.Length - 1] = lastIndex;
                }
                _lollipopIndex = 0;
            }
            // Returns the current entry, then advances. Init starts the cursor at 0, so the first
            // call returns the first entry.
            return _lollipopIndexes[_lollipopIndex++];
        }

        public void HideCurrentLollipop()
        {
            _targetLollipop.gameObject.SetActive(false);
        }

        GameObject _showEffect_1;
        GameObject _showEffect_2;
        GameObject _showEffect_3;

        public void ShowEffect(HlCandyLollipopLevelType levelType)
        {
            // 初始状态 falls to the default case and plays the third effect.
            switch (levelType)
            {
                case HlCandyLollipopLevelType.简单:
                    App.Main.EffectManager.ShowHolders("棒棒糖特效1层_Holder", _showEffect_1);
                    break;
                case HlCandyLollipopLevelType.中等:
                    App.Main.EffectManager.ShowHolders("棒棒糖特效2层_Holder", _showEffect_2);
                    break;
                case HlCandyLollipopLevelType.困难:
                default:
                    App.Main.EffectManager.ShowHolders("棒棒糖特效3层_Holder", _showEffect_3);
                    break;
            }
        }

        #region 界面元素绑定

        protected HlCandyLollipopWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both objects are looked up by name under this widget's transform; Init reads the
            // three effect children from Effect.
            LollipopAll = BaseView.FindObject("LollipopAll", transform);
            Effect = BaseView.FindObject("Effect", transform);
        }

        #endregion
    }
}
