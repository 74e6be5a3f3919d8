/*
 * A tappable cloud target built on HitTargetItemBase that can be turned into one of four shaped
 * clouds. Initialize hands its parts to the base fields and collects the shape templates from the
 * scene, and LoadCharacter builds the character effect shown on a hit. ChangeToCloud swaps the
 * plain cloud for a copy of a template, plays effects and a voice line, and starts the recycle
 * coroutine. MoveTo then flies the item to a target, and ResetItem destroys the copy so the item
 * can be reused as a plain cloud. Hide takes a shortened path while a shape copy exists.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class CloudItem : HitTargetItemBase
    {
        public Transform ItemTrans { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject ShowItemObj { get; private set; }
        public GameObject HitEffectObj { get; private set; }
        public Transform CloudsShapeParent { get; private set; }

        public GameObject[] shapeCloudPrefList;

        private GameObject _shapeCloud;
        
        protected override void Initialize()
        {
            // The base-class fields are filled before base.Initialize is called. upDistance 1.2
            // and waitToRecycleDuration 2.5 are this item's settings.
            itemTrans = transform;
            coll = Coll;
            showItemObj = ShowItemObj;
            upDistance = 1.2f;
            waitToRecycleDuration = 2.5f;

            shapeCloudPrefList = new GameObject[4];
            // The templates are the first four children of the fifth child (index 4) of the
            // ancestor four levels up. This item must therefore sit exactly that deep, and that
            // child needs at least four children, or GetChild throws.
            CloudsShapeParent = transform.parent.parent.parent.parent.GetChild(4);
            for (int i = 0; i < 4; i++)
            {
                shapeCloudPrefList[i] = CloudsShapeParent.GetChild(i).gameObject;
            }
            
            base.Initialize();
        }

        public override void LoadCharacter(string character)
        {
            // Child 1 is activated first and becomes the parent of the loaded effect, and
            // _characterEffect is then reassigned to the new instance. The prefab load blocks on
            // .Result, and the instance is left inactive until the item is hit.
            _characterEffect = transform.GetChild(1).gameObject;
            _characterEffect.SetActive(true);
            var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", XPI.Res.ReleasePolicy.Default).Result;
            _characterEffect = Object.Instantiate(prefab, transform.GetChild(1));
            var effectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(ColorType.红色);
            effectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            
            if (_shapeCloud != null)
            {
                // Destroying the shape copy returns the item to its plain form, so Hide goes back
                // to the base path.
                Object.Destroy(_shapeCloud);
                _shapeCloud = null;
            }
        }

        public override void Hide()
        {
            // While a shape copy exists, the base hide is skipped. Only the hide-countdown flag is
            // cleared and the hide callback fires, so the shaped cloud stays visible.
            if (_shapeCloud == null)
            {
                base.Hide();   
            }
            else
            {
                isCountToHide = false;
                _onHide?.Invoke(this);
            }
        }

        /// <summary>
        /// index selects both the template and the voice line and must be 0 to 3. A larger index
        /// throws on the array before any voice plays. Example: index 2 clones the third template
        /// and plays the case 2 voice.
        /// </summary>
        public void ChangeToCloud(int index)
        {
            _onHide?.Invoke(this);
            // DOKill(true) completes running tweens on the item before killing them, so it rests
            // at their end values. The collider is disabled so the item cannot be hit again.
            ItemTrans.DOKill(true);
            Coll.enabled = false;
            if (_waitToHideCor != null) { ChineseCharacterUtility.RemoveCor(_waitToHideCor); }
            
            _shapeCloud = Object.Instantiate(shapeCloudPrefList[index], ItemTrans);
            // The copy starts at zero scale at the item's origin and bounces up to full size in
            // 0.3 s.
            _shapeCloud.transform.localScale = Vector3.zero;
            _shapeCloud.transform.localPosition = Vector3.zero;
            Audio.Sound.Play("z_0x4e91.seg/audio/sound/sfxcgxzyun02002.ogg",false);
            _shapeCloud.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).SetLink(_shapeCloud);

            ShowItemObj.SetActive(false);
            _characterEffect.SetActive(false);
            // The effect is switched off, moved to layer 13 and switched on again, so it is
            // enabled afresh on each change.
            ChineseCharacterUtility.ChangeLayer(_characterEffect.transform, 13);
            _characterEffect.SetActive(true);
            
            App.Main.EffectManager.PlayHolders("通用变身效果", HitEffectObj);
            // The coroutine id is kept so OnDispose can remove it.
            _waitToRecycleCor = ChineseCharacterUtility.StartCor(RefSObject,WaitToRecycle());

            switch (index)
            {
                case 0:
                    Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun007.ogg", false);
                    break;
                case 1:
                    Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun006.ogg", false);
                    break;
                case 2:
                    Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun005.ogg", false);
                    break;
                case 3:
                    Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun004.ogg", false);
                    break;
            }
        }

        public void MoveTo(Vector3 pos, Vector3 scale, float d)
        {
            // Layer 13 matches the layer ChangeToCloud gives the character effect. Move and scale
            // run linearly for the same d seconds. Only the move has a completion callback, which
            // hides the shape copy if one exists.
            ChineseCharacterUtility.ChangeLayer(transform, 13);
            ItemTrans.DOMove(pos, d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject).OnComplete((() => { if (null != _shapeCloud) { _shapeCloud.SetActive(false); } }));
            ItemTrans.DOScale(scale, d).SetEase(Ease.Linear).SetLink(ItemTrans.gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_waitToRecycleCor != null) { ChineseCharacterUtility.RemoveCor(_waitToRecycleCor); }
        }

        protected CloudItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemTrans = transform;
            itemPointObj = BaseView.FindObject("云_NOani_0/云01/云02/云03", transform);
            Coll = BaseView.FindObject("云_NOani_0/新汉字-新字教学-第2课角色-白云01", transform).GetComponent<Collider>();
            ShowItemObj = BaseView.FindObject("云_NOani_0",transform);
            HitEffectObj = BaseView.FindObject("通用变身效果",transform);
        }
    }
}
