/*
 * Hosts one read interaction chosen by the type in ReadStepProxy. LoadInteraction uses
 * defaultInteraction when one is set. Otherwise it loads the prefab for the type asynchronously,
 * marks the interaction ready and calls back. Init then instantiates the prefab, attaches the
 * widget subclass that matches the type and runs that widget's Init. A type change removes and
 * destroys the old instance and loads again. Most other public methods only forward to
 * _interaction and expect LoadInteraction and Init to have set it.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class ReadInteractionManagerWidget : BaseWidgetWithSObject
    {
        public const string AB = "readstep.seg/prefab/readinteractionmanager.prefab";
        public ReadInteractionType type;

        /// <summary>
        /// 默认的跟读互动
        /// </summary>
        public ReadInteractionBase defaultInteraction;

        /// <summary>
        /// Either defaultInteraction or the widget attached to _interactionIns.
        /// </summary>
        private ReadInteractionBase _interaction;

        /// <summary>
        /// 跟读互动是否准备加载完成
        /// </summary>
        public bool isInteractionReady;

        /// <summary>
        /// The loaded prefab is kept across loads; _interactionIns is its instantiated copy under
        /// this transform.
        /// </summary>
        private GameObject _interactionPre;
        private GameObject _interactionIns;
        /// <summary>
        /// Blocks overlapping loads. A call made while a load runs returns before storing its
        /// callback, so that callback is not invoked.
        /// </summary>
        private bool _isloading;

        private System.Action _loadCallback;

        public ReadStepProxy ReadStepProxy
        {
            get { return Facade.GetProxy<ReadStepProxy>("ReadStepProxy"); }
        }

        /// <summary>
        /// Needs to run before Init, which does nothing until isInteractionReady is true.
        /// </summary>
        public async void LoadInteraction(System.Action callback)
        {
            // Updated from the proxy before the loading guard, so a refused call still changes
            // type.
            type = ReadStepProxy.Type;
            if (_isloading)
            {
                return;
            }

            _loadCallback = callback;
            if (defaultInteraction != null) // 有默认的跟读互动 创建此跟读互动
            {
                // A default interaction overrides the type from the proxy.
                type = defaultInteraction.type;
                _interaction = defaultInteraction;
                isInteractionReady = true;
                _loadCallback?.Invoke();
                return;
            }

            string str = ReadStepProxy.GetInteractionPathStr(type);
            if (_interaction == null)
            {
                isInteractionReady = false;
                _isloading = true;
                // A prefab already held is reused and readiness is signalled at once, without a
                // new load.
                if (null == _interactionPre)
                {
                    var res = await AppCore.Res.LoadAsync<GameObject>(str, Token);

                    // The asset is recorded only while this widget is live and the load returned a
                    // result.
                    if (IsDisposed == false && null != res.Result)
                    {
                        OnGetInteraction(res.Result);
                    }
                }
                else
                {
                    OnGetInteraction(null);
                }
            }
            else
            {
                // A different type needs a fresh prefab, so the old widget is removed and its
                // instance destroyed first.
                if (_interaction.type != type)
                {
                    isInteractionReady = false;
                    RemoveWidget(_interaction, false);
                    _interaction = null;
                    Object.DestroyImmediate(_interactionIns);
                    
                    _isloading = true;

                    var res = await AppCore.Res.LoadAsync<GameObject>(str, Token);

                    if (IsDisposed == false && null != res.Result)
                    {
                        OnGetInteraction(res.Result);
                    }
                }
                else
                {
                    // Same type as the attached interaction: nothing to load, so it is ready at
                    // once.
                    isInteractionReady = true;
                    _isloading = false;
                    _loadCallback?.Invoke();
                }
            }
        }

        public GameObject GetInteractionPageItem()
        {
            return _interaction.pageItem;
        }

        public Dictionary<int, PageItemInfo> GetInteractionPageInfoDic()
        {
            return _interaction.infoDic;
        }

        private void OnGetInteraction(GameObject obj)
        {
            // A null argument keeps the prefab already held.
            if (obj != null)
            {
                _interactionPre = obj;
            }

            isInteractionReady = true;
            // The callback runs before _isloading is cleared, so a LoadInteraction call made from
            // inside it returns at the guard.
            _loadCallback?.Invoke();
            _isloading = false;
        }

        /// <summary>
        /// May return null even when an interaction exists, if it has no far camera point.
        /// </summary>
        public Transform GetInteractionCamPoint()
        {
            if (_interaction == null)
            {
                return null;
            }

            return _interaction.farCameraPoint;
        }

        public void Init()
        {
            if (isInteractionReady == false)
            {
                return;
            }
            
            if (_interaction == null)
            {
                if (null != _interactionPre)
                {
                    // Each type listed below attaches its own widget subclass; any other type
                    // leaves _interaction null, and the Init call at the end is skipped.
                    _interactionIns = Object.Instantiate(_interactionPre, transform);
                    switch (type)
                    {
                        case ReadInteractionType.LayEggs:
                            _interaction = AddWidget<LayEggsWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.TugOfWar:
                            _interaction = AddWidget<TugOfWarWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.OpenFlower:
                            _interaction = AddWidget<OpenFlowerWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.PlayJet:
                            _interaction = AddWidget<PlayJetWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.MakeJuice:
                            _interaction = AddWidget<MakeJuiceWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.Firework:
                            _interaction = AddWidget<FireworkWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.CottonCandyMachine:
                            _interaction = AddWidget<CottonCandyMachineWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.EggTwistingMachine:
                            _interaction = AddWidget<EggTwistingMachineWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.Camera:
                            _interaction = AddWidget<ReadStepCameraWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.Balloon:
                            _interaction = AddWidget<ReadStepBalloonWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.Fishing:
                            _interaction = AddWidget<ReadStepFishingWidget>(_interactionIns.transform);
                            break;
                        case ReadInteractionType.MagicMirror:
                            _interaction = AddWidget<ReadStepMagicMirrorWidget>(_interactionIns.transform);
                            break;
                    }
                }
                else
                {
                    // Ready without a prefab cannot be built, so readiness is cleared and
                    // LoadInteraction has to run again.
                    isInteractionReady = false;
                    return;
                }
            }

            // Also runs for a default or already attached interaction, so each Init call runs that
            // interaction's Init again.
            _interaction?.Init();
        }

        /// <summary>
        /// Returns true when no interaction is set.
        /// </summary>
        public bool IsInteraction()
        {
            return this._interaction == null;
        }

        public void PlayStart(System.Action cb)
        {
            // Logs and returns without invoking cb.
            if (_interaction == null)
            {
                Log.Info("_interaction为空", Color.red);
                return;
            }

            _interaction.PlayStart(cb);
        }

        public void ShowEffectFromFlower(int level = 0)
        {
            _interaction.ShowEffectFromFlower(level);
        }

        public void SetLevel(int level, int score)
        {
            _interaction.SetLevel(level, score);
        }

        public int GetTailNum()
        {
            return _interaction.GetTail();
        }

        public float GetTailMoveTime()
        {
            return _interaction.GetTailMoveTime();
        }

        public bool IsNeedTailFeedBack()
        {
            return _interaction.isNeedTailFeedBack;
        }

        /// <summary>
        /// Uses the main scene camera from SceneCameraProxy as the source camera and eventCam as
        /// the UI camera for the last path point.
        /// </summary>
        public List<Vector3> GetTailMovePathV3(Camera eventCam, int num)
        {
            SceneCameraProxy sceneCameraProxy = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            return _interaction.GetTailEffectMovePath(eventCam, sceneCameraProxy.mainCameraWidget.Self_Camera, num);
        }

        /// <summary>
        /// Returns 0 when the interaction has no effect object array.
        /// </summary>
        public int GetShowEffectFromFlower()
        {
            if (_interaction.gotoShowSpriteEffectObjs == null)
            {
                return 0;
            }

            return _interaction.gotoShowSpriteEffectObjs.Length;
        }

        public float AfterHidePanel()
        {
            return _interaction.AfterHidePanel();
        }

        public float PlayBadFeedback()
        {
            return _interaction.PlayBadFeedback();
        }

        public float PlayEndVoice()
        {
            return _interaction.PlayEndVoice();
        }

        public void Stop()
        {
            if (_interaction != null)
            {
                _interaction.Stop();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Destroys the default interaction's object as well as the instantiated one below.
            if (defaultInteraction != null && null != defaultInteraction.gameObject)
            {
                Object.DestroyImmediate(defaultInteraction.gameObject);
                defaultInteraction = null;
            }
            
            if (_interaction != null && null != _interaction.gameObject)
            {
                RemoveWidget(_interaction, false);
                _interaction = null;
                Object.DestroyImmediate(_interactionIns);
            }
        }

        public void Skip()
        {
            // Disposes RefSObject first, then raises the interaction's card-show id and stops its
            // tracked sounds.
            RefSObject?.Dispose();
            
            if (_interaction != null)
            {
                _interaction?.Skip();
            }
        }

        public void Reset()
        {
            _interaction?.Reset();
        }

        /// <summary>
        /// Plays the follow-read prompt voice and returns its length. The cotton candy machine gets
        /// its own clip and a talk animation for that length.
        /// </summary>
        public float PlayFollowReadLoud()
        {
            var readTime = 0f;
            if (type == ReadInteractionType.CottonCandyMachine)
            {
                var _interaction = this._interaction as CottonCandyMachineWidget;
                _interaction?.SpriteAnim_Animator.SetTrigger("talk");
                readTime = Audio.Voice.Play("readstep.seg/audio/voice/vxzty1505.ogg").Length;
                // A tween from 0 to 1 that does nothing, used as a timer of readTime that sets the
                // idle trigger when it ends. SetLink ties it to this object, so it is killed when
                // the object is destroyed.
                DOTween.To(() => 0, x => { }, 1, readTime).OnComplete(() => { _interaction?.SpriteAnim_Animator.SetTrigger("idle"); })
                    .SetLink(gameObject);
            }
            else
            {
                readTime = Audio.Voice.Play("readstep.seg/audio/voice/vxzty1504.ogg").Length;
            }
           
            return readTime;
        }
        
        protected ReadInteractionManagerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
