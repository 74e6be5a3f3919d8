/*
 * Runs a hide-and-seek round: several roles hide behind six shelters and a rabbit hides as well,
 * and the round ends once five finds are counted. Init builds the role and shelter controllers and
 * hands the shelters callbacks into this class, then StartGame runs one long coroutine that places
 * the hiders and then keeps moving a hidden role to a free shelter. A second coroutine gives hints
 * by voice and by a click guide. Shelters, roles and the rabbit report back through these
 * callbacks, and that drives the can-hide list, the find count and the closing sequence in
 * FinishGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class MainCtrl:BaseWidgetWithSObject
    {
        private Interaction_0x4ebaWidget _view;
        private Action _finishCallBack;
        private RoleCtrl[] _roleCtrls;
        private RabbitCtrl _rabbitCtrl;
        
        /// <summary>
        /// Where the role whose catch count equals _targetCount is placed when the game ends.
        /// </summary>
        private Transform _waitingPoint;

        private ShelterCtrl[] _shelterCtrls;
        /// <summary>
        /// Total finds so far. It is handed to each found role as its catch count, so the fifth
        /// role found gets catch count 5.
        /// </summary>
        private int _findCount;
        /// <summary>
        /// Free shelters a role may move into. _canHideShelterLength always changes with it and
        /// bounds the search in GetCanHidingShelter.
        /// </summary>
        private List<ShelterCtrl> _canHideShelter;
        private int _canHideShelterLength = 0;
        /// <summary>
        /// Number of finds that ends the round. It also sizes the array from GetPos.
        /// </summary>
        private int _targetCount = 5;
        
        private CoroutineID _gameCor;
        private CoroutineID _tipsCor;
        /// <summary>
        /// While true, the main loop in StartGameAnimation stops moving hidden roles, so the
        /// shelter a hint points at keeps its role.
        /// </summary>
        private bool _isTipsState = false;
        /// <summary>
        /// Kept so FinishGame can kill a pending rabbit retry.
        /// </summary>
        private Tween _addRabbitTween;

        /// <summary>
        /// Number of roles hidden so far. It starts at 2, 3 or 4 by device performance and
        /// AddKakurenboChild raises it up to 5.
        /// </summary>
        private int _childCount;
        private RoleCtrl _talkChild=null;
        
        private bool _isBindTVButton;
        private string _character;
        protected MainCtrl(Transform trans) : base(trans)
        {
        }
        /// <summary>
        /// async void, so callers can't await it. Both awaits are followed by an IsDisposed check,
        /// because the widget may be disposed while the progress bar or the effect prefab is still
        /// loading.
        /// </summary>
        public async void Init(Interaction_0x4ebaWidget view,string character, Action finishCallBack)
        {
            AppCore.UI.Show(UIs.WndPartitionProgressBar);
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(-725, 70, 0), "z_0x4eba.seg/texture/baricon.png");
            
            if (IsDisposed)
            {
                return;
            }
            _finishCallBack = finishCallBack;

            _canHideShelter = new List<ShelterCtrl>();

            _view = view;
            Transform jiaoSe = _view.Jiao_se.transform;
            int count = jiaoSe.childCount;
            _roleCtrls = new RoleCtrl[count];

            var effectRes = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);

            // A failed effect load stops setup here, before any role or shelter exists, and the
            // game never starts.
            if (IsDisposed || effectRes == null) return;

            for (int i = 0; i < count; i++)
            {
                Transform role = jiaoSe.GetChild(i);
                RoleCtrl roleCtrl=AddWidget<RoleCtrl>(role);
                _roleCtrls[i] = roleCtrl;
                // The role type comes from a substring of the child's name. A name with neither
                // substring becomes an Adult.
                if (role.name.Contains("公主"))
                {
                    roleCtrl.Init(PeopleType.Girl,FinishGame, AddFindCount,character,effectRes.Result);
                }else if (role.name.Contains("男"))
                {
                    roleCtrl.Init(PeopleType.Boy,FinishGame, AddFindCount,character,effectRes.Result);
                }
                else
                {
                    roleCtrl.Init(PeopleType.Adult,FinishGame, AddFindCount, character, effectRes.Result);
                }
            }
            
            // The shelter array has a fixed size of six, one for each view object below, whatever
            // the number of roles.
            count = 6;
            _shelterCtrls = new ShelterCtrl[count];
            
            _shelterCtrls[0]=AddWidget<ShelterCtrl>(_view.Shu.transform);
            // Every shelter gets the same five callbacks. This is how shelters add themselves to
            // or remove themselves from the can-hide list, ask for a new hider, and stop or
            // restart hints.
            _shelterCtrls[0].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            _shelterCtrls[1]=AddWidget<TyreShelterCtrl>(_view.Lun_tai.transform);
            _shelterCtrls[1].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            _shelterCtrls[2]=AddWidget<SlipperySlideShelterCtrl>(_view.Hua_hua_ti.transform);
            _shelterCtrls[2].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            _shelterCtrls[3]=AddWidget<GrassclusterShelterCtrl>(_view.Guan_mu_cong.transform);
            _shelterCtrls[3].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            _shelterCtrls[4]=AddWidget<CheirShelterCtrl>(_view.Yi_zi.transform);
            _shelterCtrls[4].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            _shelterCtrls[5]=AddWidget<RockShelterCtrl>(_view.Diao_xiang.transform);
            _shelterCtrls[5].Init(AddCanHideShelter,RemoveCanHideShelterdKakurenboChild, AddKakurenboChild,StopTips,DoTips);
            
             _rabbitCtrl=AddWidget<RabbitCtrl>(_view.Tu_zi.transform);
             _rabbitCtrl.Init(AddKakurenboRabbit);

            _waitingPoint = _view.Gu_ding_dian.transform;
            StartGame();
            
        }

        public void StartGame()
        {
            _gameCor=ILRSTunnel.CurrentScene.Coroutine
                .Add(RefSObject, StartGameAnimation());
        }

        /// <summary>
        /// Shows each role with a 0.15 s stagger and waits for all of them. With 4 roles the delays
        /// are 0, 0.15, 0.3 and 0.45 and the wait is 0.5 + 4 × 0.15 = 1.1 s. Then the first role
        /// talks, and the shelters and roles are shuffled and paired by index.
        /// </summary>
        private IEnumerator StartGameAnimation()
        {
            float duration = 0.5f;
            
            for (int i = 0; i < _roleCtrls.Length; i++)
            {
                _roleCtrls[i].Show(0.15f*i);
                duration += 0.15f;
            }
            
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00101_1.ogg",Token);
            
            yield return Coro.Wait(duration);

            // _roleCtrls is still unshuffled here, so the talker is the first child under Jiao_se.
            _talkChild = _roleCtrls[0];

            Animator talkChildAni = _talkChild.GetAnimator();
            talkChildAni.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("z_0x4eba.seg/audio/voice/vxzren009.ogg").Length + 0.3f);
            
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            talkChildAni.SetBool("Idle", true);
            SortRandomShelter(_shelterCtrls);
            // Roles and shelters are paired by the same index below, so shuffling both gives
            // random hiding spots.
            SortRandomShelter(_roleCtrls);
            
            switch (XPI.Sys.Perf.Overall)
            {
                case XPI.Sys.PerfLevel.Low:
                    _childCount = 2;
                    break;
                case XPI.Sys.PerfLevel.Mid:
                    _childCount = 3;
                    break;
                case XPI.Sys.PerfLevel.High:
                    _childCount = 4;
                    break;
            }
            
            RoleCtrl child= null;
            int kakurenboChildLength = _roleCtrls.Length;
            bool isAddRabbit = false;
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00101.ogg", Token);
            // Finds where the adult sits in the shuffled role array. The shelter with that index
            // is the one the adult will hide in.
            int adultIndex = GetAdultIndex();
            ShelterCtrl shelter = _shelterCtrls[adultIndex];
            // If the adult's shelter is a 滑滑梯 or 大树, each qualifying shelter is swapped into
            // adultIndex in turn. The last qualifying one stays there, which matches the rule in
            // GetCanHidingShelter.
            if (shelter.ShelterType == ShelterType.滑滑梯 || shelter.ShelterType == ShelterType.大树)
            {
                for (int i = 0; i < _shelterCtrls.Length; i++)
                {
                    shelter=_shelterCtrls[i];
                    if (shelter.ShelterType!= ShelterType.滑滑梯&&shelter.ShelterType!= ShelterType.大树)
                    {
                        _shelterCtrls[i] = _shelterCtrls[adultIndex];
                        _shelterCtrls[adultIndex] = shelter;
                    }
                }
            }
            
            // Indices below _childCount get a hidden role. At higher indices the role plays a hide
            // and is then marked not hiding, and the shelter is reset and made unclickable. The
            // first such shelter that isn't a 滑滑梯 gets the rabbit. child is cleared on each pass,
            // so shelters beyond the role count get no role.
            for (int i = 0; i < _shelterCtrls.Length; i++)
            {
                shelter = _shelterCtrls[i];
                if (i < kakurenboChildLength)
                {
                    child = _roleCtrls[i];
                }
                
                if (i >= _childCount)
                {
                    if (child != null)
                    {
                        HidingChildFirst(child, shelter,false);
                        yield return Coro.Wait(0.16f);
                        child.SetIsHiding(false);
                    }
                    shelter.Reset(true);
                    shelter.SetCanClick(false);

                    if (!isAddRabbit&&shelter.ShelterType!= ShelterType.滑滑梯)
                    {
                        isAddRabbit = true; 
                        shelter.SetKakurenboRabbit(_rabbitCtrl);
                    }
                }
                else
                {
                    HidingChildFirst(child, shelter);
                    yield return Coro.Wait(0.16f);
                    
                }

                child = null;
            }

            talkChildAni.SetBool("Idle",false);
            // All shelters become clickable only after placement ends, so clicks can't happen
            // during the hiding animations.
            for (int i = 0; i < _shelterCtrls.Length; i++)
            {
                _shelterCtrls[i].SetCanClick(true);
            }
            _tipsCor = ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, Tips(true));

            // The relocation period is 6 s on TV and 3 s elsewhere.
            var wait = Coro.Wait(ChineseCharacterUtility.IsTV() ? 6f : 3f);
            while (true)
            {
                yield return wait;
                if (!_isTipsState)
                {
                    // When four finds are done, islast changes which shelters count as hiding. A
                    // hidden role moves to the first suitable free shelter, and its old shelter
                    // returns to the can-hide list.
                    shelter= GetHindingShelter(_findCount>= _targetCount-1);
                    if (shelter != null)
                    {
                        child = shelter.CurrentKakurenboChild;
                        var tempShelter = GetCanHidingShelter(child.PeopleType);
                        if (tempShelter != null)
                        {
                            RemoveCanHideShelterdKakurenboChild(tempShelter);
                            AddCanHideShelter(shelter);
                            shelter.CurrentKakurenboChild = null;

                            tempShelter.DoScaleHint();
                            HidingChild(child,tempShelter);
                        }
                    }
                }

            }
        }
     

        /// <summary>
        /// Returns -1 when no role is an Adult.
        /// </summary>
        private int GetAdultIndex()
        {
            for (int i = 0; i < _roleCtrls.Length; i++)
            {
                if (_roleCtrls[i].PeopleType== PeopleType.Adult)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Passed to every role as its finish callback. It stops both coroutines and any pending
        /// rabbit retry, and disables all shelters so no further clicks count.
        /// </summary>
        private void FinishGame()
        {
            if (_gameCor != null)
            {
                ILRSTunnel.CurrentScene.Coroutine.Remove(_gameCor);
            }

            if (_addRabbitTween != null)
            {
                _addRabbitTween.Kill();
            }

            if (_tipsCor != null)
            {
                ILRSTunnel.CurrentScene.Coroutine.Remove(_tipsCor);
            }

            for (int i = 0; i < _shelterCtrls.Length; i++)
            {
                _shelterCtrls[i].IsWork = false;
            }
            RoleCtrl catchChild=null;

            // Picks the role whose catch count equals 5. If none matches, the loop ends on the
            // last role.
            for (int i = 0; i < _roleCtrls.Length; i++)
            {
                catchChild = _roleCtrls[i];
                if (catchChild.GetCatchCount()==_targetCount)
                {
                    break;
                }

            }
            
            
            Vector3[] pos = GetPos();
            int j = 0;
            Animator animator=null;
            
            // Every role except the picked one is shown again and moved to the next position from
            // GetPos. The picked role plays Happy where it stands.
            for (int i = 0; i < _roleCtrls.Length; i++)
            {
                var temp=_roleCtrls[i];
                animator = temp.GetAnimator();
                animator.Play("待机动作");
                if (temp!=catchChild)
                {
                    temp.Show(0,true);
                    temp.transform.position = pos[j];
                    j++;
                }
                else
                {
                    animator.SetTrigger("Happy");
                }
                temp.transform.localEulerAngles = Vector3.zero;

            }
            
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00115.ogg", Token);
            // Waits for the closing voice plus 0.2 s, then shrinks all roles and shows the finish
            // effect, and calls _finishCallBack 1.3 s later. Linking to the view kills the
            // sequence if the view is destroyed.
            DOTween.Sequence()
                .AppendInterval(Audio.Voice.Play("z_0x4eba.seg/audio/voice/vxzren010.ogg").Length + 0.2f)
                .AppendCallback(() =>
                {
                    for (int i = 0; i < _roleCtrls.Length; i++)
                    {
                        int index = i;
                        _roleCtrls[index].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack)
                            .SetLink(_roleCtrls[index].gameObject);
                    }

                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                })
                .AppendInterval(1.3f)
                .AppendCallback(()=>
                { 
                    _finishCallBack?.Invoke();
                })
                .SetLink(_view.gameObject);

        }

        /// <summary>
        /// Walks the shelters in order and fills at most _targetCount positions. The shelter whose
        /// role has catch count 5 gives _waitingPoint. The others give OverShowTf, and a shelter
        /// without one is skipped.
        /// </summary>
        private Vector3[] GetPos()
        {
            Vector3[] vector3s = new Vector3[_targetCount];
            int length = _shelterCtrls.Length;
            ShelterCtrl shelterCtrl;
            int j = 0;
            for (int i = 0; i < length; i++)
            {
                if (j>= vector3s.Length)
                {
                    break;
                }

                shelterCtrl = _shelterCtrls[i];
                if (shelterCtrl.CurrentKakurenboChild == null ||
                    shelterCtrl.CurrentKakurenboChild.GetCatchCount()!= _targetCount)
                {
                    if (shelterCtrl.OverShowTf != null)
                    {
                        vector3s[j] = shelterCtrl.OverShowTf.position;
                        j++;
                    }
                }
                else
                {
                    vector3s[j] =  _waitingPoint.position;
                    j++;
                }
            }

            return vector3s;
        }

        /// <summary>
        /// Passed to shelters. It ends the hint coroutine, clears the tips state and hides the
        /// click guide.
        /// </summary>
        private void StopTips()
        {
            if (_tipsCor != null)
            {
                ILRSTunnel.CurrentScene.Coroutine.Remove(_tipsCor);
            }

            _isTipsState = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Restarts hints with the three tips-animation rounds first. StopTips runs before it, so
        /// two hint coroutines never run at once.
        /// </summary>
        private void DoTips()
        {
            StopTips();
            
            _tipsCor = ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, Tips(false));
        }

        /// <summary>
        /// With isFirst false, it runs three rounds. Each waits 2 s, polls every 0.01 s until a
        /// shelter holds a hidden role, plays that shelter's tips animation and waits 1.2 s. Then
        /// it loops for good over the voice prompt and the click guide.
        /// </summary>
        private IEnumerator Tips(bool isFirst=false)
        {
            Coro.CoroWaiter waitTime = Coro.Wait(0);
            ShelterCtrl shelter;
            if (!isFirst)
            {
                waitTime =Coro.Wait(0.01f);
                
                for (int j = 0; j < 3; j++)
                {
                    yield return Coro.Wait(2);
                    _isTipsState = true;
                    shelter= GetHindingShelter(_findCount>= _targetCount-1);
                    while (shelter==null)
                    {
                        yield return waitTime;
                        shelter = GetHindingShelter(_findCount>= _targetCount-1);
                    }
                    
                    shelter.PlayTipsAnimation();
                    yield return Coro.Wait(1.2f);
                    _isTipsState = false;
                }
            }
            
            _isTipsState = true;
            // The target shelter is chosen once here and not looked up again in the loop below.
            shelter=GetHindingShelter(_findCount>= _targetCount-1);
            float time = 0f;
            while (true)
            {
                // On the first pass the voice plays and the wait is set to its length + 5 s
                // without yielding, so the guide shows at once. Each later pass waits that long
                // and replays the voice.
                if (time==0)
                {
                    time =Audio.Voice.Play("z_0x4eba.seg/audio/voice/vxzren008.ogg").Length + 5;
                    waitTime = Coro.Wait(time); 
                }
                else
                {
                    yield return waitTime;
                    Audio.Voice.PlayAsync("z_0x4eba.seg/audio/voice/vxzren008.ogg",Token);
                }
                
                
                if (shelter!=null)
                {
                    // The guide and TV binding are shown only while the chosen shelter still holds
                    // a hidden role.
                    if (shelter.CheckHindingChild(_findCount>= _targetCount-1))
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",shelter.TipsPoint.position);
                        BindTVButton(shelter);
                    }
                }
                
            }
        }
        /// <summary>
        /// Passed to roles and called once per find. At 5 finds all roles stop running out, the
        /// progress bar hides 0.5 s later and TV buttons are unbound.
        /// </summary>
        private void AddFindCount(RoleCtrl child)
        { 
            _findCount++;
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            child.SetCatchCount(_findCount);
            if (_findCount>= _targetCount)
            {
                for (int i = 0; i < _roleCtrls.Length; i++)
                {
                    _roleCtrls[i].SetCanRunOut(false);
                }

                DOTween.Sequence()
                    .AppendInterval(0.5f)
                    .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                    })
                    .SetLink(_view.gameObject);
                
                UnbindTVButton();
            }
        }

        /// <summary>
        /// The shelter becomes clickable only when the hide animation finishes, so a role in motion
        /// can't be caught.
        /// </summary>
        private void HidingChild(RoleCtrl child, ShelterCtrl shelter)
        {
           child.DoHiding(shelter.HidingPoint,shelter.ShelterType, true, 0, () =>
            {
                shelter.SetCanClick(true);
            });
            shelter.SetKakurenboChild(child);
        }
        /// <summary>
        /// Used during the first placement. There is no completion callback, because
        /// StartGameAnimation turns on all clicks itself afterwards.
        /// </summary>
        private void HidingChildFirst(RoleCtrl child, ShelterCtrl shelter,bool isNeedShow=true)
        {
            child.DoHiding(shelter.HidingPoint,shelter.ShelterType, isNeedShow, 0,null);
            shelter.SetKakurenboChild(child);
        }
        /// <summary>
        /// Passed to shelters. It hides the next role that can hide in a free shelter that suits
        /// it. If either is missing, it retries every 1 s while _childCount stays below 5.
        /// </summary>
        private void AddKakurenboChild()
        {
            if (_childCount<5)
            {
                
                ShelterCtrl shelterCtrl = null;
                RoleCtrl roleCtrl = GetCanHidingChild();

                if (roleCtrl!=null)
                {
                    shelterCtrl = GetCanHidingShelter(roleCtrl.PeopleType);
                }
                
                
                if (shelterCtrl!=null&&roleCtrl!=null)
                {
                    // The shelter leaves the can-hide list before the role goes in, so a second
                    // request can't pick it.
                    RemoveCanHideShelterdKakurenboChild(shelterCtrl);
                    HidingChild(roleCtrl,shelterCtrl);
                    _childCount++;
                    return;
                }
                
                
                DOTween.Sequence()
                    .AppendInterval(1)
                    .AppendCallback(() =>
                    {
                        AddKakurenboChild();
                    })
                    .SetLink(_view.gameObject);
            }
        }
        
        /// <summary>
        /// Duplicates are ignored, which keeps _canHideShelterLength equal to the list size.
        /// </summary>
        private void AddCanHideShelter(ShelterCtrl shelter)
        {
            if (!_canHideShelter.Contains(shelter))
            {
                _canHideShelter.Add(shelter);
                _canHideShelterLength++;
            }
        }
        private void RemoveCanHideShelterdKakurenboChild(ShelterCtrl shelter)
        {
            if (_canHideShelter.Contains(shelter))
            {
                _canHideShelter.Remove(shelter);
                _canHideShelterLength--;
            }
        }

        /// <summary>
        /// Called by the rabbit. Asking with Boy lets any free shelter match. With none free it
        /// retries every 1 s, keeping the tween so FinishGame can cancel it.
        /// </summary>
        private void AddKakurenboRabbit()
        {
            ShelterCtrl shelterCtrl = GetCanHidingShelter(PeopleType.Boy);
            if (shelterCtrl == null)
            {
                _addRabbitTween = DOTween.Sequence()
                    .AppendInterval(1)
                    .AppendCallback(AddKakurenboRabbit)
                    .SetLink(_view.gameObject);
                return;
            }
            
            shelterCtrl.SetKakurenboRabbit(_rabbitCtrl);
        }
        
        /// <summary>
        /// Returns the first shelter in the current array order whose CheckHindingChild passes for
        /// the islast flag, or null.
        /// </summary>
        private ShelterCtrl  GetHindingShelter(bool islast=false)
        {
            ShelterCtrl shelter;
            for (int i = 0; i < _shelterCtrls.Length; i++)
            {
                shelter=_shelterCtrls[i];
                
                if (shelter.CheckHindingChild(islast))
                {
                    return shelter;
                }
                
            }
            return null;
        }
        
        
        /// <summary>
        /// 获取当前能藏的掩体
        /// 滑滑梯和大树不能藏大人
        /// </summary>
        private ShelterCtrl GetCanHidingShelter(PeopleType type)
        {
            // Returns the first list entry for a non-adult. For an Adult it skips 滑滑梯 and 大树, and
            // returns null when only those are free.
            for (int i = 0; i < _canHideShelterLength; i++)
            {
                var temp = _canHideShelter[i];
                if (type!= PeopleType.Adult)
                {
                    return temp;
                }
                if ((temp.ShelterType!= ShelterType.滑滑梯&&temp.ShelterType!= ShelterType.大树))
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取到还没藏进去宝宝
        /// </summary>
        private RoleCtrl GetCanHidingChild()
        {
            RoleCtrl roleCtrl;
            for (int i = 0; i < _roleCtrls.Length; i++)
            {
                roleCtrl = _roleCtrls[i];
                if (roleCtrl.CheckCanHide())
                {
                    return roleCtrl;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Takes object[] so both the shelter and the role arrays can be passed through array
        /// covariance. From the last slot down, each slot swaps with a random slot at a lower
        /// index, because Random.Range with int arguments excludes its maximum.
        /// </summary>
        private void SortRandomShelter(System.Object[] array)
        {
            int indexA;
            System.Object temp;
            for (int i = array.Length - 1; i > 0; i--)
            {
                indexA = UnityEngine.Random.Range(0, i);
                temp = array[i];
                array[i] = array[indexA];
                array[indexA] = temp;
            }
        }
        
        /// <summary>
        /// Closes the progress bar, kills tweens on the view, stops the end sound and disables the
        /// shelters. TV unbinding is skipped inside UnbindTVButton if it was never bound.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            if (_view != null && _view.transform != null)
            {
                _view.transform.DOKill();
            }

            var audio=Audio.Sound.GetInfo("z_0x4eba.seg/audio/sound/sfxcgxzren00115.ogg");
            audio?.Stop(false, true);
            
            if (_shelterCtrls!=null)
            {
                for (int i = 0; i < _shelterCtrls.Length; i++)
                {
                    var shelterCtrl = _shelterCtrls[i];
                    if (shelterCtrl != null)
                    {
                        shelterCtrl.IsWork = false;
                    }
                }
            }
            UnbindTVButton();
        }
        
        /// <summary>
        /// Runs at most once per binding, and only on TV. It gives each shelter a remote-control
        /// entry anchored at its TipsPoint and seen through the scene camera, registers them, and
        /// makes the hinted shelter the default selection.
        /// </summary>
        private void BindTVButton(ShelterCtrl guideShelter)
        {
            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV()&&!_isBindTVButton)
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;
                    
                _isBindTVButton = true;
                RemoteControlItemConfig item=_view.gameObject.AddComponent<RemoteControlItemConfig>();
                    
                GameObject[] gameObjects = new GameObject[_shelterCtrls.Length];
                    
                Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (int i = 0; i < _shelterCtrls.Length; i++)
                {
                    gameObjects[i] = _shelterCtrls[i].gameObject;
                        
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                    info.item = gameObjects[i];
                    info.anchor = _shelterCtrls[i].TipsPoint.gameObject;
                    info.camera = camera;
                    item.configs.Add(info);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",manifestName, gameObjects);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",manifestName ,item);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",manifestName ,guideShelter.gameObject);
                RemoteControlManager.IsShowCursor = true;
            }
        }

        /// <summary>
        /// Undoes BindTVButton. The gameObject and bind-flag checks make repeat calls from
        /// AddFindCount and OnDispose do nothing.
        /// </summary>
        private void UnbindTVButton()
        {
            if (gameObject == null)
            {
                return;
            }
            
            if (!_isBindTVButton)
            {
                return;
            }
            
            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;

                GameObject[] gameObjects = new GameObject[_shelterCtrls.Length];
                for (int i = 0; i < _shelterCtrls.Length; i++)
                {
                    gameObjects[i] = _shelterCtrls[i].gameObject;
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons",manifestName, gameObjects);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",manifestName);
                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
