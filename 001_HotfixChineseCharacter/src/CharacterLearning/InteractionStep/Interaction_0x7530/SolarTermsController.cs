/*
 * Drives one clickable road in the step. Initialize picks the animators and sets roadNum to 0 when
 * the object's name contains "小满", or to 1 otherwise. Init stores a callback, builds three
 * coloured character effects once, and pops the object in. UpdateInsList keeps a queue of
 * clickable objects paired with colour indices, and OnPointerClick reports and removes the front
 * pair when canClick is set. MoveBranch attaches a branch clone to a target, and ShakeScale then
 * pulses and destroys that target. ShowCharacter flies the matching character effect to the
 * progress bar icon and sends the progress notifications.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class SolarTermsController :BaseWidgetWithSObject
    {
        #region 组件
        public GameObject DisEffect { get; private set; }
        
        public Transform AnimTrans { get; private set; }
        public Animator Anim { get; private set; }

        public Animator DJAnim { get; private set; }
        public GameObject Branch { get; private set; }
        
        #endregion

        #region 参数
        public bool canClick;
        public float tempTime = 0.45f;
        public float offsetYValue = 0.5f;
        /// <summary>
        /// Three instances indexed by colour number, so every colorNum passed to MoveBranch must be
        /// 0, 1 or 2.
        /// </summary>
        public GameObject[] characterEffect;
        
        /// <summary>
        /// Invoked as (roadNum, clicked object, colour index) from OnPointerClick.
        /// </summary>
        private System.Action<int,GameObject,int> _callBack;
        public int roadNum;
        /// <summary>
        /// _insList and _colorNumList are parallel lists: index k of one pairs with index k of the
        /// other.
        /// </summary>
        private List<GameObject> _insList;
        private List<int> _colorNumList;
        
        /// <summary>
        /// Each tail effect is a child of the character effect at the same index.
        /// </summary>
        private GameObject[] _tailEffect;
        #endregion

        protected SolarTermsController(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _insList = new List<GameObject>();
            _colorNumList = new List<int>();

            if (transform.name.Contains("小满"))
            {
                // For the "小满" variant, the first child carries both the animated transform and
                // its Animator.
                AnimTrans = transform.GetChild(0);
                Anim = AnimTrans.GetComponent<Animator>();
                roadNum = 0;
            }
            else
            {
                AnimTrans =FindObject("汉字新字教学@节气-豆豆类_汉字田_拿棍子待机_dj/小棍子_1/小棍子_2/小棍子_3",transform).transform;
                roadNum = 1;
                Anim = transform.GetChild(0).GetComponent<Animator>();
            }
            // The second child is both the throw animator and the Branch template that MoveBranch
            // clones.
            DJAnim = transform.GetChild(1).GetComponent<Animator>();
            Branch = DJAnim.gameObject;
            
            gameObject.OnClick(OnPointerClick);
        }

        public void Init(System.Action<int,GameObject,int> callBack,string character)
        {
            _callBack = callBack;
            LoadCharacterEffects(character);
            Show();
        }

        private void Show()
        {
            transform.gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            // Scales from zero to 1.5 over 0.2 seconds. SetLink ties the tween to the gameObject's
            // lifetime.
            transform.DOScale(1.5f,0.2f).SetLink(gameObject);
        }

        public void LoadCharacterEffects(string character)
        {
            // The early return means effects are built only once, so a later Init with a different
            // character keeps the first character's effects.
            if(null != characterEffect && characterEffect.Length > 0)
                return;
            
            // The grandparent is searched for both SunSpritePoint and TailEffect.
            var curDroplet = transform.parent.parent;
            Transform sunPointTrans = FindObject("SunSpritePoint", curDroplet).transform;
            characterEffect = new GameObject[3];
            _tailEffect = new GameObject[3];
            ColorType[] colorTypes = new[] {ColorType.淡紫色, ColorType.蓝色, ColorType.黄色};
            string path = BaseView.FindObject("TailEffect",curDroplet).GetComponent<EffectHolder>().Address;
            for (int i = 0; i < 3; i++)
            {
                // Effect i is parented to child 5 + i of SunSpritePoint (children 5, 6 and 7), so
                // that point needs at least eight children.
                var tempRouteIns = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result,sunPointTrans.GetChild(5 + i));
                CharacterEffectWidget temCharacterEffect= AddWidget<CharacterEffectWidget>(tempRouteIns.transform);
                temCharacterEffect.GetCharacterEffect(character,CharacterEffectType.叠字);
                temCharacterEffect.SetFaceColor(colorTypes[i]);
                temCharacterEffect.SetOutLineColor(Color.white);
                tempRouteIns.SetActive(false);
                tempRouteIns.SetLayer(13);
                characterEffect[i] = tempRouteIns;
                
                // The tail prefab address comes from the TailEffect holder. It is parented under
                // the character effect, so the two move together.
                var ins = GameObject.Instantiate(AppCore.Res.Load<GameObject>(path).Result,
                    tempRouteIns.transform);
                _tailEffect[i] = ins;
                _tailEffect[i].SetActive(false);
                _tailEffect[i].SetLayer(15);
            }
        }

        public void MoveBranch(Transform targetTrans,int colorNum)
        {
            var ins = UnityEngine.Object.Instantiate(Branch,transform);
            // The clone is re-parented to the target and then tweened linearly over 0.5 seconds to
            // a fixed local offset.
            ins.transform.SetParent(targetTrans);
            var temp = new Vector3(0.258f, -0.202f, -0.120f);
            ins.transform.DOLocalMove(temp,0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            ChineseCharacterUtility.StartCor(RefSObject,ShakeScale(targetTrans,colorNum));
        }
        
        IEnumerator ShakeScale(Transform targetTrans,int colorNum)
        {
            // The first EffectHolder under the target is detached so it survives the target's
            // destruction. With offsetYValue 0.5, the y offset is 0.5/3 − 0.2 ≈ −0.033.
            var temp = targetTrans.GetComponentInChildren<EffectHolder>().transform;
            temp.parent = null;
            temp.position = targetTrans.position + new Vector3(0,offsetYValue  / 3,-0.246f)+new Vector3(0,-0.2f,0)  ;
            temp.gameObject.SetActive(false);
            // Re-parented beside the character effect for this colour, then scaled to 2.
            // ShowCharacter destroys it later.
            temp.parent = characterEffect[colorNum].transform.parent;
            temp.localScale = 2 * Vector3.one;
            
            // After tempTime (0.45 s by default), the target grows to 1.7 and then shrinks to 1.3,
            // each over 0.2 seconds.
            yield return Coro.Wait(tempTime);
            targetTrans.DOScale(1.7f,0.2f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
            {
                targetTrans.DOScale(1.3f,0.2f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                {
                    temp.gameObject.SetActive(true);
                    temp.GetComponent<EffectHolder>().Play();
                    ChineseCharacterUtility.ChangeLayer(temp,12);
                    Object.Destroy(targetTrans.gameObject,0);
                    // The position is read and passed in the same frame as the Destroy call,
                    // before Unity removes the object.
                    ChineseCharacterUtility.StartCor(RefSObject,ShowCharacter(targetTrans.position,colorNum,temp, null));
                });
            });
        }

        public void PlayThrow()
        {
            Anim.SetTrigger("Throw");
            DJAnim.SetTrigger("Throw");
        }
        
        IEnumerator ShowCharacter(Vector3 pos, int colorNum,Transform trf,System.Action callBack)
        {
            characterEffect[colorNum].SetActive(false);
            // Placed offsetYValue/3 above the target (≈0.167 with the default 0.5), without the
            // extra −0.2 used for the burst effect.
            characterEffect[colorNum].transform.position = pos + new Vector3(0,offsetYValue  / 3,-0.246f);
            characterEffect[colorNum].SetActive(true);
            
            Vector3 scrPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            Camera temCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            Transform camera = temCamera.transform;
            // Projecting the camera-to-effect vector on the camera's forward axis gives the
            // effect's depth. Pairing that depth with the icon's screen x and y makes
            // ScreenToWorldPoint return a point at the same depth under the icon.
            Vector3 worldPos = Vector3.Project(characterEffect[colorNum].transform.position - camera.position, camera.forward);
            scrPos = new Vector3(scrPos.x,scrPos.y,worldPos.magnitude);
            Vector3 endWorldPos = temCamera.ScreenToWorldPoint(scrPos);
            _tailEffect[colorNum].SetActive(true);
            Audio.Sound.Play("z_0x7530.seg/audio/sound/sfxcgxztian07703.ogg");

            // The move and the shrink to 0.5 both last 0.5 seconds, matching the following wait.
            characterEffect[colorNum].transform.DOMove(endWorldPos,0.5f).SetLink(characterEffect[colorNum]);
            characterEffect[colorNum].transform.DOScale(0.5f,0.5f).SetLink(characterEffect[colorNum]);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            
            Audio.Sound.Play("z_0x7530.seg/audio/sound/sfxcgxztian07702.ogg");
            // The tail stays visible for 1.2 seconds after arrival, and then the detached burst
            // effect is destroyed.
            yield return Coro.Wait(1.2f);
            _tailEffect[colorNum].SetActive(false);
            Object.Destroy(trf.gameObject);

            callBack?.Invoke();
        }

        public bool IsAutoClick()
        {
            // True when the queue has a non-null front entry, the same test OnPointerClick applies
            // apart from canClick.
            return null != _insList && _insList.Count != 0 && null != _insList[0];
        }
        
        public void OnPointerClick()
        {
            if (canClick && null != _insList && _insList.Count != 0 && null != _insList[0])
            {
                // The collider is disabled before the callback, so the same object cannot register
                // a click again through it.
                _insList[0].GetComponent<BoxCollider>().enabled = false;
                _callBack?.Invoke(roadNum,_insList[0],_colorNumList[0]);
                _insList.RemoveAt(0);
                // Removing the first value equal to _colorNumList[0] always removes index 0
                // itself, keeping both lists aligned.
                _colorNumList.Remove(_colorNumList[0]);
            }
        }

        public void UpdateInsList(bool isCouldClick, GameObject ins, int colorNum)
        {
            if (isCouldClick)
            {
                // Duplicates are allowed; a later false call removes only the first matching pair.
                _insList.Add(ins);
                _colorNumList.Add(colorNum);
            }
            else
            {
                if (_insList.Contains(ins))
                {
                    int index = _insList.IndexOf(ins);
                    _insList.RemoveAt(index);
                    // The colour at the same index is the entry paired with ins.
                    _colorNumList.RemoveAt(index);
                }
            }
        }

        public void Dis()
        {
            gameObject.SetActive(false);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Clears the effect array only while gameObject is still non-null.
            if (null == gameObject)
                return;
            characterEffect = null;
        }
    }
}
