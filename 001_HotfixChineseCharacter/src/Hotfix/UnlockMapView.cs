/*
 * Drives a persistent unlock-map animation built from a prefab: the constructor clones it, keeps
 * it across scene loads and finds its children by path. Init chooses the benben or daidai objects
 * by comparing the map id with a threshold from the config proxy, and tints the loading mask to
 * match the map. StopTimeline turns off whichever timeline was chosen. ShowMask and Hide shrink
 * and grow the circular mask with DOTween, and Dispose destroys the clone.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix
{
    public class UnlockMapView
    {
        private GameObject _parent;

        private GameObject _benbenObj;
        private GameObject _daidaiObj;
        
        private GameObject _benbenTimeline;
        private GameObject _daidaiTimeline;
        
        private GameObject _circleMaskObj;
        
        private RectTransform _maskRect;
        private Image[] _maskImages;
        private readonly Color32 _map01Color = new Color32(112, 201, 209, 255);
        private readonly Color32 _map02Color = new Color32(253, 186, 151, 255);
        private readonly Color32 _map03Color = new Color32(223, 227, 106, 255);
        private readonly Color32 _map04Color = new Color32(255, 223, 112, 255);
        private readonly Color32 _map05Color = new Color32(239, 202, 250, 255);
        private readonly Color32 _map06Color = new Color32(168, 238, 136, 255);
        
        public AudioSource source1;
        public AudioSource source2;
        public AudioSource source3;
        
        private Tweener _tweener;

        private bool _isBenbenBoss;
        
        public UnlockMapView(GameObject prefab)
        {
            GameObject obj = GameObject.Instantiate(prefab);
            // DontDestroyOnLoad keeps the clone alive through scene changes, so only Dispose
            // removes it.
            GameObject.DontDestroyOnLoad(obj);
            _parent = obj;
            FindObj();
        }

        private void FindObj()
        {
            // Children other than the audio sources are required, and a missing path throws here.
            // A missing audio child only leaves the matching source null.
            _benbenObj = _parent.transform.Find("场景/笨笨大魔王").gameObject;
            _benbenTimeline = _parent.transform.Find("笨笨大魔王").gameObject;
            _daidaiObj = _parent.transform.Find("场景/呆呆大魔王").gameObject;
            _daidaiTimeline = _parent.transform.Find("呆呆大魔王").gameObject;
            source1 = _parent.transform.Find("Audio/1")?.GetComponent<AudioSource>();
            source2 = _parent.transform.Find("Audio/2")?.GetComponent<AudioSource>();
            source3 = _parent.transform.Find("Audio/3")?.GetComponent<AudioSource>();
            _circleMaskObj = _parent.transform.Find("[遮罩Loading]").gameObject;
            _maskRect = _circleMaskObj.transform.Find("LoadingMask").GetComponent<RectTransform>();

            // The masked image and the four side images are stored together so SetMaskColor can
            // tint all five at once.
            _maskImages = new Image[5];
            _maskImages[0] = _circleMaskObj.transform.Find("LoadingMask/Mask/Image").GetComponent<Image>();
            _maskImages[1] = _circleMaskObj.transform.Find("LoadingMask/上").GetComponent<Image>();
            _maskImages[2] = _circleMaskObj.transform.Find("LoadingMask/下").GetComponent<Image>();
            _maskImages[3] = _circleMaskObj.transform.Find("LoadingMask/左").GetComponent<Image>();
            _maskImages[4] = _circleMaskObj.transform.Find("LoadingMask/右").GetComponent<Image>();
        }

        public float Init(int mapID)
        {
            XPI.Log.Info(string.Format("当前课程：{0},displaybenbenmapId：{1}",mapID, AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").displayBenBenMapId), Color.green);
            
            // A map id below displayBenBenMapId selects the benben objects, and any other id,
            // including an equal one, selects daidai. For example, with a threshold of 5, map 4
            // uses benben and map 5 uses daidai.
            _isBenbenBoss = mapID < AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").displayBenBenMapId;
            if (_isBenbenBoss)
            {
                _benbenObj?.SetActive(true);
                _benbenTimeline?.SetActive(true);
            }
            else
            {
                _daidaiObj?.SetActive(true);
                _daidaiTimeline?.SetActive(true);
            }
            
            // The id is lowered by one before it is compared with the EMapID values.
            ChangeMaskColor(mapID-1);
            
            // Returns 3.85 for the benben branch and 4 otherwise.
            return _isBenbenBoss ? 3.85f : 4f;
        }

        public void StopTimeline()
        {
            // Relies on Init having set _isBenbenBoss; before Init it turns off the daidai
            // timeline.
            if (_isBenbenBoss)
                _benbenTimeline.SetActive(false);
            else
                _daidaiTimeline.SetActive(false);
        }

        public void ShowMask()
        {
            _circleMaskObj.SetActive(true);
            _maskRect.sizeDelta = new Vector2(2048f, 2048f);
            // The mask starts at 2048×2048 and shrinks to zero over 0.8 s. SetLink ties the tween
            // to the clone so destroying the clone kills it, and the tween is kept so Hide can
            // stop it.
            _tweener = _maskRect.DOSizeDelta(Vector2.zero, 0.8f).SetLink(_parent);
        }

        /// <summary>
        /// 隐藏动画
        /// </summary>
        public void Hide()
        {
            // Any running ShowMask tween is killed first so the two tweens do not both drive
            // sizeDelta. The mask then opens from zero back to 2048 over 0.5 s at constant speed,
            // and this tween is not stored.
            _tweener?.Kill();
            _maskRect.sizeDelta = Vector2.zero;
            _maskRect.DOSizeDelta(new Vector2(2048f, 2048f), 0.5f)
                .SetEase(Ease.Linear)
                .SetLink(_parent);
        }

        public void Dispose()
        {
            // Unity's bool conversion skips Destroy when the clone is already gone.
            if(_parent)
                GameObject.Destroy(_parent);
        }

        private void ChangeMaskColor(int mapID)
        {
            // Six colours are shared out over the map ids in fixed groups. Any id outside the
            // listed ones falls back to the first colour.
            if (mapID == (int)EMapID.Map01 || mapID == (int)EMapID.Map07 || mapID == (int)EMapID.Map14)
            {
                SetMaskColor(_map01Color);
            }
            else if (mapID == (int)EMapID.Map02 || mapID == (int)EMapID.Map08 || mapID == (int)EMapID.Map12)
            {
                SetMaskColor(_map02Color);
            }
            else if (mapID == (int)EMapID.Map03 || mapID == (int)EMapID.Map09 || mapID == (int)EMapID.Map16)
            {
                SetMaskColor(_map03Color);
            }
            else if (mapID == (int)EMapID.Map04 || mapID == (int)EMapID.Map10 || mapID == (int)EMapID.Map13)
            {
                SetMaskColor(_map04Color);
            }
            else if (mapID == (int)EMapID.Map05 || mapID == (int)EMapID.Map11 || mapID == (int)EMapID.Map17)
            {
                SetMaskColor(_map05Color);
            }
            else if (mapID == (int)EMapID.Map06 || mapID == (int)EMapID.Map15)
            {
                SetMaskColor(_map06Color);
            }
            else
            {
                SetMaskColor(_map01Color);
            }
        }

        private void SetMaskColor(Color32 color)
        {
            for (int i = 0; i < _maskImages.Length; i++)
            {
                _maskImages[i].color =color;
            }
        }
    }
}
