/*
 * A ground pickup for a material prop. Init places it at a start transform and arcs it onto its
 * parent's position. From there it can fly to a UI target, be hidden by an NPC pickup, or shrink
 * away when the task ends. InitFinder must have cached the collider, model, effects and obstacle
 * before Init runs. The collider is enabled only while the item rests on the ground. The
 * NavMeshObstacle is switched on only for replenished items. Both flights share one waypoint
 * array.
 */
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.AI;
using App.Main;
using DG.Tweening;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using UnityEngine;
using static XPI.Res;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    // 从地上得到的 东西
    public class GetMaterialsPropItemWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 大小,有两种大小
        /// </summary>
        public MaterialSizeType SizeType { get; private set; }
        
        /// <summary>
        /// 材料种类:面粉为0,牛奶为1,其余为2
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// 是否已经到地上了
        /// </summary>
        public bool IsInGround { get; private set; }

                
        /// <summary>
        /// Target scales are indexed by the size cast to int, so that value must be 0 or 1. For
        /// example, flour at index 1 starts at 3 × 0.8 = 2.4 in Init and grows to 3 when it lands.
        /// </summary>
        private float[] _eggSize = { 1.3f,2.5f};
        private float[] _milkSize = { 1.3f,2.5f};
        private float[] _flourSize = { 1.3f,3f};

        /// <summary>
        /// Captured in Init so that NpcGetHide can play the disappear effect at the ground spot
        /// before the item is moved under another parent.
        /// </summary>
        private Transform _oriParent;
        
        #region 部件
        
        /// <summary>
        /// 碰撞体
        /// </summary>
        public BoxCollider Collider { get; private set; }
        
        /// <summary>
        /// 模型,需要关闭的时候就关闭
        /// </summary>
        public GameObject Model { get; private set; }
        
        /// <summary>
        /// 消失特效
        /// </summary>
        public GameObject DisappearEffect { get; private set; }
        
        /// <summary>
        /// 被选择之后变大的时候的特效
        /// </summary>
        public GameObject TrailEF { get; private set; }
        
        #endregion
        
        /// <summary>
        /// Enabled only for replenished items, and only from landing until the item is flown,
        /// hidden or removed.
        /// </summary>
        public NavMeshObstacle MeshObstacle { get; private set; }

        private bool _isReplenish;

        /// <summary>
        /// The collider stays off until the landing completes, so the item can't be picked
        /// mid-flight. The start scale is 80% of the target, so the landing tween grows it.
        /// </summary>
        public void Init(Transform startPos,MaterialSizeType size,bool isReplenish)
        {
            MeshObstacle.enabled = false;
            _oriParent = transform.parent;
            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05067.ogg");
            gameObject.SetActive(true);
            Model.SetActive(true);
            //大小
            SizeType = size;
            Collider.enabled = false;
            // GetSize also sets Level from the object's name, so Level is only valid from this
            // line on.
            transform.localScale = Vector3.one * GetSize(SizeType)*0.8f;
            transform.position = startPos.position;
            IsInGround = false;
            _isReplenish = isReplenish;
            
            FlyToGround();

        }
        
        /// <summary>
        /// Start, control and end points. FlyToGround and FlyToUI overwrite them on each call.
        /// </summary>
        Vector3[] _wps=new Vector3[3];
        private void FlyToGround()
        {
            _wps[0] = transform.position;
            // The parent's position is the landing spot, and the item flies from startPos to it.
            _wps[2] = transform.parent.position;
            // The control point is 40% of the way along, raised 2 units, which gives an arc. For
            // example, start (0,0,0) and end (10,0,0) give a control point of (4,2,0).
            _wps[1] = _wps[0] + ( _wps[2] - _wps[0]) * 0.4f + Vector3.up*2;            
            transform.DOScale(GetSize(SizeType), 0.4f).SetLink(gameObject);
            // IsInGround and the collider change only when the path ends, not when the shorter 0.4
            // s scale tween ends.
            transform.DOPath(_wps, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InQuad).SetLink(gameObject).OnComplete(() =>
            {
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05068.ogg");
                IsInGround = true;
                Collider.enabled = true;

                if (_isReplenish) MeshObstacle.enabled = true;
            });
        }

        /// <summary>
        /// The name is checked for flour first, then milk; any other name falls to the egg table
        /// with Level 2.
        /// </summary>
        private float GetSize(MaterialSizeType size)
        {
            if (transform.name.Contains("面粉"))
            {
                Level = 0;
                return _flourSize[(int)size];
            }
            else if (transform.name.Contains("牛奶"))
            {
                Level = 1;
                return _milkSize[(int)size];
            }
            else
            {
                Level = 2;
                return _eggSize[(int)size];
            }

        }
        /// <summary>
        /// 材料飞向UI界面
        /// </summary>
        public float FlyToUI(Vector3 endPos)
        {
            // Collision and the obstacle go off first, so the flying item can no longer be picked
            // up or block navigation.
            if (_isReplenish) MeshObstacle.enabled = false;
            Collider.enabled = false;
            _wps[0] = transform.position;
            _wps[2] = endPos;
            // This is the same 40% construction as the ground flight but only 1 unit high, a
            // flatter arc.
            _wps[1] = _wps[0] + ( _wps[2] - _wps[0]) * 0.4f + Vector3.up * 1f;
            PlayEffect();
            transform.DOScale(1.3f, 0.5f).SetLink(gameObject).SetEase(Ease.InBack);
            transform.DOPath(_wps, 0.5f,PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05076.ogg");
                Model.SetActive(false);
            });
            // The fixed 0.6 s return is longer than the 0.5 s path, so a caller waiting this long
            // sees the model already hidden.
            return 0.6f;


        }

        /// <summary>
        /// Plays the pickup sound and trail effect, then moves the item's hierarchy to layer 13.
        /// </summary>
        private void PlayEffect()
        {
            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05071.ogg");
            App.Main.EffectManager.PlayHolders("材料拖尾", TrailEF);
            int i = 0;
            while (TrailEF.transform.childCount==0)
            {
                i++;
                if (i > 100000) break;
            }
            Hotfix.ChineseCharacter.ChineseCharacterUtility.ChangeLayer(transform, 13);
             
        }

        /// <summary>
        /// The disappear effect is positioned 0.1 up under the original parent, started, and then
        /// carried along to the new parent. The item itself is deactivated at once, without a
        /// tween.
        /// </summary>
        public void NpcGetHide(Transform parent)
        {
            if (_isReplenish)
            {
                MeshObstacle.enabled = false;
            }
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            DisappearEffect.transform.SetParent(_oriParent);
            DisappearEffect.transform.localPosition = new Vector3(0,0.1f,0);
            DisappearEffect.transform.localScale = Vector3.one;
            App.Main.EffectManager.PlayHolders("消失特效", DisappearEffect);
            transform.SetParent(parent);
            DisappearEffect.transform.SetParent(parent);
            gameObject.SetActive(false);
        }
        
        /// <summary>
        /// 任务完成
        /// </summary>
        public void Disappear(Transform parent)
        {
            // Like the other exits, only replenished items ever enabled the obstacle, so only they
            // turn it off.
            if (_isReplenish)
            {
                MeshObstacle.enabled = false;
            }
            transform.SetParent(parent);
            // The model hides immediately, and the object deactivates when the 0.2 s shrink ends.
            transform.DOScale(0, 0.2f).SetLink(gameObject).OnComplete(()=>gameObject.SetActive(false));
            Model.SetActive(false);
        }
        
        protected GetMaterialsPropItemWidget(Transform transform):base(transform)
        {
        }

        /// <summary>
        /// The first child is taken as the model, and the effect holders are found by name under
        /// this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Model = transform.GetChild(0).gameObject;
            Collider = transform.GetComponent<BoxCollider>();
            DisappearEffect = BaseView.FindObject("消失特效", transform);
            TrailEF = BaseView.FindObject("材料拖尾", transform);
            MeshObstacle = transform.GetComponent<NavMeshObstacle>();
        }
    }
}
