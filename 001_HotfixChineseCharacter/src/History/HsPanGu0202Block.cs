/*
 * Runs a round-based choice game in which each round shows four wooden items and a correct pick
 * flies along a curved path into an animated bag. InitGameData wraps every child of the item root
 * in a widget and starts loading the bag's animator controller. InitItems then fills Items from
 * _itemAllList each round. OnAnswerRight takes the picked item out of _itemAllList, so later
 * rounds draw only from the items left. Once _currentRoundCount reaches RoundCount, the remaining
 * items vanish with effects and the bag moves to the show point before the base handler runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using static XPI.Res;
using UnityEngine;
using Object=UnityEngine.Object;


namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0202Block: HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0202Block";
        /// <summary>
        /// Camera passed to OnSetPos to turn scene positions into positions for the effects
        /// parented under the UI object.
        /// </summary>
        private Camera           _sceneCamera;
        private Animator _anim;
        private Transform        _itemAll;  
        private Transform        _showPoint;
        private Transform        _endPoint;
        private GameObject       _dispearEffect;
	    /// <summary>
	    /// Fraction of the start-to-end distance at which GetPath places its middle control point.
	    /// </summary>
	    private readonly float   _scale      = 0.75f;
	    private readonly float   _offestY    = 1f;
	    private readonly float   _offestZ    = 0.5f; 
        /// <summary>
        /// Shared path buffer that GetPath overwrites on every correct answer and DOPath then
        /// reads.
        /// </summary>
        private Vector3[]        _paths      = new Vector3[3];
        /// <summary>
        /// Items still in play; correct answers are removed, so it shrinks by one each round.
        /// </summary>
        private List<HsWoodenItemWidget> _itemAllList         = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem           = false;
            _shakePosDelta              = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera        = FindObjectInGame<Camera>("Camera");
            _anim               = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _itemAll            = FindObjectInGame<Transform>("木桩");
            _showPoint          = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint           = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/木头落点");
            _dispearEffect      = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            for (int i = 0; i < _itemAll.childCount; i++)
            {
                HsWoodenItemWidget item = this.AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                // The show effect is moved under the UI object, so its position is set from the
                // word text's scene position converted through the scene camera.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 scnPos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = scnPos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale       = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }
            LoadBag();
        }

        /// <summary>
        /// Fire-and-forget load; on success the bag animator gets an override controller built from
        /// the loaded controller. On null, or once the block is destroyed, the animator is left
        /// unchanged.
        /// </summary>
        private async void LoadBag()
        {
            Task<IRes<RuntimeAnimatorController>> task = AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            IRes<RuntimeAnimatorController> res = await task;
            if(Destroyed)
            {
                return;
            }
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Hides the previous round's four items before a new set is chosen.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();

            // Reorders the remaining items and takes the first four, so at least four must remain
            // in _itemAllList each round.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            Items = _currentShowItemList.ToArray();

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // The Open trigger on the bag runs only for a correct answer, alongside its sound.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

		protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
		}

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // Removing the item here keeps it out of later rounds and out of the final disappear
            // pass.
            _itemAllList.Remove(item);

            // The Put trigger fires at 0.8 s, while the item is still on its 1.2 s path into the
            // bag.
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            
                          
           // The 0.8 s shrink starts after 0.4 s, so it ends at 1.2 s, together with the path.
           item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
           GetPath(item.transform.position, _endPoint.position);
           // Flies through start, lifted midpoint and bag drop point; the layer is set to 0 only
           // when the tween starts.
           item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Sidescroller2D, 10)
                .SetLink(item.gameObject).OnStart(()=> { item.gameObject.SetLayer(0, true); }).OnComplete(() =>
                {
                    // The round count goes up only after the flight finishes, so the last-round
                    // check sees the updated value.
                    _currentRoundCount++;
                    item.gameObject.SetActive(false);

                    if (_currentRoundCount >= RoundCount) //最后一个
                    {
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            // The last remaining item reuses the original effect object, moved to
                            // it; every other item gets an instantiated copy under the same
                            // parent.
                            if (i == _itemAllList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                GameObject effect = Object.Instantiate(_dispearEffect,_itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }
                        // After 0.8 s the bag scales, rotates and moves to the show point over 1
                        // s. The base handler runs only when the move completes, after the Shake
                        // trigger.
                        AddTimeOut(() =>
                        {
                            _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() =>
                            {
                               _anim.SetTrigger("Shake");
                               base.OnAnswerRight(item);
                            });
                        }, 0.8f);
                        
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }

        /// <summary>
        /// Builds a three-point CatmullRom path whose middle point sits at _scale of the way along
        /// the line, raised along the drop point's up and forward. For example, start (0,0,0), end
        /// (4,0,0), up (0,1,0), forward (0,0,1) gives mid (3,0,0) and control point (3,1,0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 mid = ((endPos - starPos) * _scale) + starPos;
            _paths[0]   = starPos;
            _paths[1]   = (mid + (_endPoint.up * _offestY)) + (_endPoint.forward * _offestZ);
            _paths[2]   = endPos;
            return _paths;
        }
    }
}
