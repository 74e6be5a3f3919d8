/*
 * Runs a round in which each correct answer sends two item effects to the next two rice plants in
 * _riceList. Those plants hop, shrink and fly along a curved path into the bag. _riceList is
 * shared state: each plant is removed once its flight ends, so the next answer takes fresh entries
 * from the front. Only the second plant's callback counts the round. After RoundCount answers, the
 * bag is tweened to _showPoint and shaken before the base class handles the answer. LoadBag uses
 * _bagAnim, which FindGameObject fills in.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.AssetToolkit;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI.Impl;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Sequence = DG.Tweening.Sequence;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0504Block : HsGameBaseBlock
    {
        /// <summary>
        /// Hit effects attached to a rice plant shortly after the item effect reaches it, then
        /// detached to the game prefab root when the plant starts flying.
        /// </summary>
        private Transform _effect1;
        private Transform _effect2;
        /// <summary>
        /// Taken from _itemEffectTrans slots 0 and 1, which needs _itemEffectNum set to 2 in
        /// InitData.
        /// </summary>
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        
        
        public const string NAME = "HsShenNong0504Block";
        private Camera _camera;
        /// <summary>
        /// Fraction of the way from start to end where GetPath puts its middle control point.
        /// </summary>
        private readonly float _scale = 0.75f;
        
        /// <summary>
        /// Lift added to that middle point along _endPoint's up and forward axes, which bends the
        /// path into an arc.
        /// </summary>
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        
        private Animator _bagAnim;
        private Transform _endPoint;
        private Transform _showPoint;

        /// <summary>
        /// Twelve plants found in FindGameObject; each answer removes two, so the list holds enough
        /// for six answers.
        /// </summary>
        private List<Transform> _riceList;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Must match the two indices read in InitGameData.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];

            LoadBag();
        }

        /// <summary>
        /// Fire-and-forget load; the Destroyed check after the await keeps a torn-down block from
        /// touching _bagAnim. If the load returns null, the animator keeps its current controller.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            
            if (res != null)
            {
                AnimatorOverrideController controller = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = controller;
            }
        }
        
        protected override void InitItems(List<string> words)
        {
            // The four item parents get fixed x positions before base setup runs, which requires
            // at least four Items.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            //播放字特效音效
            PlayItemEffectRightSound();
            //开篮子动画
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// Hides the item, then runs two plant sequences in parallel. Only the second passes a
        /// callback, so each answer counts once.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //先不让点击
            item.SpecialHide();
            
            GetRice(item, _itemEffect1, _riceList[0], _effect1, null);
            GetRice(item, _itemEffect2, _riceList[1], _effect2, () =>
            {
                //判断是否全部获得
                _currentRoundCount++;
                // On the last round, waits 0.8 s and then moves the bag over 1 s. The base answer
                // handling runs only after the move ends and Shake has fired.
                if(_currentRoundCount >= RoundCount)
                {
                    
                    AddTimeOut(() =>
                    {
                        //拿到稻米，放大，旋转，放到最前面，然后抖动
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 0.8f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });

            // Put fires 3 s after the answer, whatever state the rice tweens are in.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
            }, 3);
        }

        /// <summary>
        /// Timeline: the effect flies for 1 s, and then the plant's first child is hidden and a
        /// sound plays. The hit effect attaches after 0.35 s. The plant hops 0.4 units over 0.5 s.
        /// After the hop, the scale tween (1 s delay plus 0.8 s) and the path tween (0.6 s delay
        /// plus 1.2 s) both end 1.8 s later.
        /// </summary>
        private void GetRice(HsGameItemBaseWidget item, Transform itemEffect, Transform rice, Transform getEffect, Action action)
        {
            //字飞向稻田
            PlayItemEffectFlySound();
            // Deactivating before moving means the effect is re-enabled at the item's position,
            // not its previous one.
            itemEffect.gameObject.SetActive(false);
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(true);
            // The target is the plant position passed through OnSetPos with _camera.
            itemEffect.DOMove(OnSetPos(rice.position, _camera), 1f).SetLink(itemEffect.gameObject).OnComplete(() =>
            {
                rice.GetChild(0).gameObject.SetActive(false);
                
                Audio.Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0504001_1.ogg", Token, false);
                    
                AddTimeOut(() =>
                {
                    //激活特效
                    getEffect.gameObject.SetActive(false);
                    getEffect.SetParent(rice);
                    getEffect.localPosition = Vector3.zero;
                    getEffect.gameObject.SetActive(true);
                }, 0.35f);

                rice.DOBlendableMoveBy(Vector3.up * 0.4f, 0.5f).SetEase(Ease.InBack).SetLink(rice.gameObject).OnComplete(() =>
                {
                    // Shrinks to 0.3 and then snaps to zero, so the plant disappears as it
                    // arrives. OnStart plays the bag sound when the 1 s delay ends.
                    rice.DOScale(0.3f, 0.8f).SetDelay(1f)
                        .OnComplete(() =>
                        {
                            rice.localScale = Vector3.zero;
                        }).SetLink(rice.gameObject).OnStart(() =>
                        {
                            PlayPutBagSound();
                        });

                    Vector3[] paths = GetPath(rice.position, _endPoint.position);
                    rice.DOPath(paths, 1.2f,PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.6f).SetLink(rice.gameObject).OnStart(() =>
                        {
                            // Detaching here keeps the hit effect from following the plant along
                            // its path.
                            getEffect.SetParent(_view.GamePrefab.transform);
                        })
                        .OnComplete(() =>
                        {
                            // Removing the plant makes the next answer's _riceList[0] and [1] new
                            // plants.
                            _riceList.Remove(rice);
                            action?.Invoke();
                        });
                });
            });
        }

        /// <summary>
        /// 计算路线
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Three control points for the Catmull-Rom path. For example, start (0,0,0), end
            // (4,0,0), up (0,1,0) and forward (0,0,1) give a midpoint of (3,0,0) + (0,2,0) +
            // (0,0,0.5) = (3,2,0.5).
            Vector3[] path = new Vector3[3];

            Vector3 pos = (endPos - starPos) * _scale + starPos;
            
            path[0] = starPos;
            path[1] = pos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            path[2] = endPos;

            return path;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnim = this.FindObjectInGame<Animator>("Camera (1)/汉字@背包_剧情_NOani_0");
            _endPoint = this.FindObjectInGame<Transform>("Camera (1)/汉字@背包_剧情_NOani_0/EndPoint");
            _showPoint = this.FindObjectInGame<Transform>("Camera (1)/背包显示点 (3)");
            _effect1 = this.FindObjectInGame<Transform>("拔草特效1");
            _effect2 = this.FindObjectInGame<Transform>("拔草特效2");
            _camera = this.FindObjectInGame<Camera>("Camera (1)");
            Transform land = this.FindObjectInGame<Transform>("新汉字-土地");
            _riceList = new List<Transform>();
            // Reads the first twelve children of land; a child without a matching descendant adds
            // null.
            for (int i = 0; i < 12; i++)
            {
                _riceList.Add(land.GetChild(i).Find("新汉字-水稻"));
            }
        }
    }
}
