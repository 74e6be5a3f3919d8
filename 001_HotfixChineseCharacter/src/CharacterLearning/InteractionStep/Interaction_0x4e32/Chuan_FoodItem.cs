/*
 * Reacts when another collider enters this food object's trigger. The widget is told to show
 * effects and the word, the other object loses its Rigidbody, and this object and its pieces are
 * reparented under it and scale-bounced. After 0.2 seconds the other object is moved to a target
 * point from the widget, and the success count picks a voice line. When the other object arrives,
 * the widget's current food is cleared, the bamboo movement restarts and the renderers switch
 * material. SetData must run before any trigger fires.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class Chuan_FoodItem : BaseWidgetWithSObject
    {
        #region OpCode
        public Material changeMaterial;
        public MeshRenderer[] renderers;
        Interaction_0x4e32_Widget _interaction0X4E32Widget;

        /// <summary>
        /// Stores what OnTriggerEnter and Ripe use, and returns this so the call can be chained.
        /// </summary>
        public Chuan_FoodItem SetData(Interaction_0x4e32_Widget widget, Material changeMaterial, MeshRenderer[] renderers)
        {
            _interaction0X4E32Widget = widget;
            this.renderers = renderers;
            this.changeMaterial = changeMaterial;
            return this;
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        void OnTriggerEnter(object obj)
        {
            var other = (obj ) as Collider;
            // Switching off the entering BoxCollider keeps a single contact from being handled
            // twice.
            other.GetComponent<BoxCollider>().enabled = false;
            _interaction0X4E32Widget.GetFoodEffect(transform, other.transform);
            Audio.Sound.Play("z_0x4e32.seg/audio/sound/sfxcgxzchuan11402.ogg");
            // After 0.02 seconds, the entering transform's tweens are killed without being
            // completed.
            ChineseCharacterUtility.Invoke(RefSObject, ()=> other.transform.DOKill(false) , 0.02f);
            _interaction0X4E32Widget.PlayWord();
            _interaction0X4E32Widget.isEnter = true;
            other.gameObject.GetComponent<Rigidbody>().DestroySelf();
            transform.SetParent(other.transform);
            // Slots are the direct children of the entering object's first child, and pieces are
            // this object's direct children; each piece goes to the slot with the same index.
            var targetTfs = other.transform.GetChild(0).GetComponentsInFirstHierarchyChildren<Transform>();
            var tfs = transform.GetComponentsInFirstHierarchyChildren<Transform>();
            // 每一个食物，放向对应位置，然后缩放生长
            if (tfs.Length > 1)
            {
                // Both arrays are taken before any reparenting, so the indexes stay valid. With
                // more than one piece, indexes 3 down to 0 are used, so each array needs at least
                // four entries. Every piece moves to its slot's origin over 0.2 seconds and then
                // scale-bounces.
                for (int i = 3; i >= 0; i--)
                {
                    tfs[i].SetParent(targetTfs[i]);
                    tfs[i].DOLocalMove(Vector3.zero, 0.2f).SetLink(tfs[i].gameObject);
                    DoTranScale(tfs[i]);
                }
            }
            else
            {
                tfs[0].SetParent(targetTfs[0]);
                tfs[0].DOLocalMove(Vector3.zero, 0.2f).SetLink(tfs[0].gameObject);
                DoTranScale(tfs[0]);
            }
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // 找到food所在的目的地，然后逐渐往下掉
                var parents = _interaction0X4E32Widget.GetTargetPoint();
                other.transform.SetParent(parents);
                other.transform.DOMove(parents.position, 0.5f).SetLink(other.gameObject).OnComplete(() =>
                {
                    _interaction0X4E32Widget.currentFood = null;
                    _interaction0X4E32Widget.BamboosEnter(_interaction0X4E32Widget.DoPathMove);
                    Ripe();
                    // The parent is now the target point, so the target point's first child is
                    // switched on.
                    other.transform.parent.GetChild(0).gameObject.SetActive(true);
                    Audio.Sound.Play("z_0x4e32.seg/audio/sound/sfxcgxzchuan11405.ogg");
                });
                // The count rises when the move starts, not when it ends. Counts 1 to 5 each have
                // their own clip, and a count of 6 or more uses the default clip.
                _interaction0X4E32Widget.succeedCount++;
                switch (_interaction0X4E32Widget.succeedCount)
                {
                    case 1:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan003.ogg");
                        break;
                    case 2:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan001.ogg");
                        break;
                    case 3:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan004.ogg");
                        break;
                    case 4:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan008.ogg");
                        break;
                    case 5:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan002.ogg");
                        break;
                    default:
                        Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan006.ogg");
                        break;
                }

            }, 0.2f);
        }

        void Ripe()
        {
            // A single copy of changeMaterial is made and shared by every renderer.
            var newMat = GameObject.Instantiate(changeMaterial);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material = newMat;
            }
        }
        
        /// <summary>
        /// Bounces only the X scale through three tweens of 0.2, 0.15 and 0.1 seconds. Names
        /// containing any of the three listed substrings go to 1.5, then 0.9, and settle at 1.2;
        /// all other names go to 1.8, then 1.2, and settle at 1.5.
        /// </summary>
        void DoTranScale(Transform tf)
        {
            var end = 1.5f;
            if (tf.name.Contains("肉") || tf.name.Contains("花菜") || tf.name.Contains("鱼"))
            {
                end = 1.2f;
                tf.DOScaleX(1.5f, 0.2f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.DOScaleX(0.9f, 0.15f).SetLink(tf.gameObject).OnComplete(() =>
                    {
                        tf.DOScaleX(end, 0.1f).SetLink(tf.gameObject);
                    });
                });
            }
            else
            {
                tf.DOScaleX(1.8f, 0.2f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.DOScaleX(1.2f, 0.15f).SetLink(tf.gameObject).OnComplete(() =>
                    {
                        tf.DOScaleX(end, 0.1f).SetLink(tf.gameObject);
                    });
                });
            }
        }


        #endregion
        #region Initialization
        protected Chuan_FoodItem(Transform transform) : base(transform)
        {}

        protected override void InitFinder()
        {
            base.InitFinder();
        }
		#endregion

        #region CallMethod

        #endregion

        #region Callback

        #endregion

        #region OtherMethod
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
