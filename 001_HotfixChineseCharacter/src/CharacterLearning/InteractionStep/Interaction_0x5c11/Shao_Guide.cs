/*
 * Guides the player through stars in Shao_GameController.Ins.creatStars that share a GameObject
 * name. ShowGuide picks a random star, points the click-guide finger at it and starts the first
 * voice hint. ShowSecond then moves the finger to a different star with the same name and switches
 * to the second voice. StartLoop runs a per-frame coroutine that, while fewer than two wrong picks
 * are recorded, wobbles such a pair after 5 seconds without input, replays the voice and resets on
 * any touch or click.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Product;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using DG;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class Shao_Guide : BaseWidgetWithSObject
    {
        public Transform FirstTf { get; set; }
        public bool isGuide;
        public AudioHintManagerWidget audioHintManager;

        /// <summary>
        /// Set by Shao_Role when the hit count completes; ShowSecond clears it, and the LoopVoice
        /// timer branches do nothing while it is true.
        /// </summary>
        public bool isGameOver;

        public bool isShowGuide;

        /// <summary>
        /// Star the guide points at; GetStarTf reuses it and picks a random star only when it is
        /// null.
        /// </summary>
        public GameObject _guideObj;
        
        public ILRSCoroutine.CoroutineID _loopVoiceID;

        private bool _isShake;
        
        private Transform _shakeTf1;

        private Transform _shakeTf2;
        protected Shao_Guide(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            isShowGuide = true;
        }
        public void ShowGuide()
        {
            isGuide = true;
            FirstTf = Shao_GameController.Ins.creatStars.GetRandom().transform;
            _guideObj = FirstTf.gameObject;
            // The finger is offset 0.2 left and 0.2 up from the star; a star at (1, 2, 0) gives
            // (0.8, 2.2, 0).
            Vector3 guidePos = new Vector3(FirstTf.position.x-0.2f,FirstTf.position.y+0.2f,FirstTf.position.z);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",guidePos);//显示手指
            
            var audioLength = Audio.Voice.Play("z_0x5c11.seg/audio/voice/vxzshao002.ogg",false).Length;
              audioHintManager.StartHint("z_0x5c11.seg/audio/voice/vxzshao002.ogg",audioLength);
        }

        
        public void ShowSecond()
        {
            ChineseCharacterUtility.StartCor(RefSObject, LaterShowGuide());

        }

        IEnumerator LaterShowGuide()
        {
            // If ShowGuide has not run, FirstTf is null and the coroutine ends without moving the
            // finger.
            yield return Coro.Wait(0.2f);
            int count = 0;
            if (FirstTf == null)
                yield break;
            Transform tf = null;
            GameObject obj = Shao_GameController.Ins.creatStars.Find((n) =>
            {
                return n.name == FirstTf.name;
            });
            if (null != obj)
            {
                tf = obj.transform;
            }
            
            // Walks same-named stars by index, one per frame, until one differs from FirstTf.
            // Example: with stars [A1, A2] and FirstTf A1, Find gives A1, so pass one sets tf to
            // A1 and pass two to A2. Pass three then shows the guide at A2. The coroutine ends
            // quietly if the list runs out or Find returned nothing.
            while (true)
            {
                if (tf == FirstTf)
                {
                    List<GameObject> obj_list = new List<GameObject>();
                    obj_list = Shao_GameController.Ins.creatStars.FindAll((n) =>
                    {
                        return n.name == FirstTf.name;
                    });
                    if (obj_list.Count <= 0 || obj_list.Count <= count)
                        yield break;
                    tf = obj_list[count].transform;
                    count++;
                    yield return null;
                }
                else
                {
                    if (null == tf)
                        break;
                    Vector3 guidePos = new Vector3(tf.position.x-0.2f,tf.position.y+0.2f,tf.position.z);
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",guidePos);//显示手指
                    audioHintManager.StopHint(false);
                   
                    var audioLength = Audio.Voice.Play("z_0x5c11.seg/audio/voice/vxzshao003.ogg",false).Length;
                  audioHintManager.StartHint("z_0x5c11.seg/audio/voice/vxzshao003.ogg",audioLength);
                    isGuide = false;
                    isGameOver = false;
                    break;
                }

            }
        }

        public void StartLoop()
        {
            _loopVoiceID = ChineseCharacterUtility.StartCor(RefSObject, LoopVoice());
            
        }
        
        IEnumerator LoopVoice()
        {
            
             yield return Coro.Wait(2f);  
             float time = 0f;
            while (true)
            {
                // RemoveCor gets this coroutine's own ID; the rest of this frame still runs, but
                // the timer branches check !isGameOver.
                if (isGameOver)
                    ChineseCharacterUtility.RemoveCor(_loopVoiceID);
                // Idle timing and tap handling only run while worngCount is below 2; at 2 or more
                // the loop just waits frame by frame.
                if (Shao_GameController.Ins.worngCount < 2)
                {
                    // Without a shake, reaching 5 s starts a wobble and voice and resets the
                    // timer. While the wobble runs, the first branch is blocked, so the voice
                    // repeats every 7 s instead.
                    time += Time.deltaTime;
                
                    if (time >= 5f && !_isShake && !isGameOver)
                    {
                        time = 0;
                        Shake();
                        Audio.Voice.Play("z_0x5c11.seg/audio/voice/vxzshao002.ogg",false);
                    }else if (time >= 7f && !isGameOver)
                    {
                        time = 0;
                         Audio.Voice.Play("z_0x5c11.seg/audio/voice/vxzshao002.ogg",false);
                    }

                    // A new touch or left click counts as activity: voices stop, the wobble tweens
                    // are killed and rotations return to (0, 180, 0), so the 5 s wait starts over.
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began ) || Input.GetMouseButtonDown(0) )
                    {
                        Audio.Voice.StopAll(false, true);
                        if (_shakeTf1 != null)
                        {
                            _shakeTf1.DOKill();
                            _shakeTf1.localEulerAngles = new Vector3(0, 180f, 0);
                        }

                        if (_shakeTf2 != null)
                        {
                            _shakeTf2.DOKill();
                            _shakeTf2.localEulerAngles = new Vector3(0, 180f, 0);
                        }
                        
                        _isShake = false;
                        time = 0;
                    }

           
                }

                yield return null;
            }
        }

        private void Shake()
        {
            _isShake = true;
            Transform[] tfs = GetStarTf();
            Transform tf1 = tfs[0];
            Transform tf2 = tfs[1];
            // With no star chosen yet both stars wobble; once one is chosen, only the other does.
            if (Shao_GameController.Ins.FirstChose == null)
            {
                // A 0.05 s tween to Z 10 is followed by an endless yoyo between Z 10 and -10, 0.1
                // s per leg. SetLink ties each tween to its object's lifetime.
                tf1.DOLocalRotate(new Vector3(0, 180f, 10), 0.05f).SetLink(tf1.gameObject).OnComplete(delegate
                {
                    tf1.DOLocalRotate(new Vector3(0, 180f, -10), 0.1f).SetLoops(-1, LoopType.Yoyo)
                        .SetLink(tf1.gameObject);
                });
                    
            }

            tf2.DOLocalRotate(new Vector3(0, 180f, 10), 0.05f).SetLink(tf2.gameObject).OnComplete(delegate
            {
                tf2.DOLocalRotate(new Vector3(0, 180f, -10), 0.1f).SetLoops(-1, LoopType.Yoyo)
                    .SetLink(tf2.gameObject);
            });
            _shakeTf1 = tf1;
            _shakeTf2 = tf2;
        }


        public Transform[] GetStarTf()
        {

            // Keeps the guide star stable across calls; a random star is chosen and cached only if
            // none is set.
            GameObject obj =_guideObj !=null ? _guideObj : Shao_GameController.Ins.creatStars.GetRandom();
            _guideObj = obj;
            if (obj == null)
                return null;
            Transform tf1 = obj.transform;
            if (Shao_GameController.Ins.FirstChose != null)
            {
                tf1 = Shao_GameController.Ins.FirstChose.transform;
            }
                
            obj = Shao_GameController.Ins.creatStars.Find((n) =>
            {
                return n.name == tf1.name;
            });
            if (obj == null)
                return null;
            Transform tf2 = obj.transform;
            int count = 0;//每轮找第几个同名物体
            // Steps through the FindAll results by index until a transform other than tf1 turns
            // up.
            while (tf2 == tf1)
            {
                tf2 = Shao_GameController.Ins.creatStars.FindAll((n) =>
                {
                    return n.name == tf1.name;
                })[count].transform;
                count++;
            }
                
            return new Transform[]{tf1,tf2};
        }
        
        
        /// <summary>
        /// The new modifier hides the base method, so this empty version runs only when called
        /// through a Shao_Guide reference.
        /// </summary>
        public new void FindOutside(Transform outParent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
        }

    }
}
