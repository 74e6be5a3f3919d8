/*
 * Runs a round in which chosen papers fly into a backpack. FindGameObject collects the scene's
 * camera, bag, drop point, display spot and papers, and InitItems binds one paper to each item
 * widget. Each right answer sends its paper along a curve into the bag. Comparing
 * _currentRoundCount with RoundCount decides whether base.OnAnswerRight runs as soon as the paper
 * lands, or only after the leftover papers vanish and the bag moves to its display spot.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsZuChongZhi0404Block";
        private Camera _targetCamera;
        private readonly float _offestZ = -100;
        private readonly float _offestY = 200;
        private readonly float _scale = 0.75f;
        private Transform _paperTran;
        private Transform _downTran;
        private List<Transform> _currentPaper = new List<Transform>();
        /// <summary>
        /// Reused by every GetPath call, so each call overwrites the previous path.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Animator _bagAnim;
        /// <summary>
        /// All papers under 白纸/白纸; right answers remove theirs, and the rest are hidden after the
        /// last round.
        /// </summary>
        private List<Transform> _paper = new List<Transform>();
        private Transform _bagShowTran;
        private GameObject _dispearEffect;


        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("白纸/Camera");
            _dispearEffect = FindObjectInGame("白纸/帐篷消失特效");
            _downTran = FindObjectInGame<Transform>("白纸/汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("白纸/汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("白纸/背包展示位置");
            _paperTran = FindObjectInGame<Transform>("白纸/白纸");
            for (int i = 0; i < _paperTran.childCount; i++)
            {
                _paper.Add(_paperTran.GetChild(i));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var request = AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller", Token);
            var res = await request;
            // The block may be torn down during the load; returning here keeps the callback from
            // touching destroyed objects.
            if (Destroyed)
            {
                return;
            }

            if (null != res)
            {
                AnimatorOverrideController controller = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentPaper.Clear();
            // The first four papers after OutOfOrder become this round's papers, so _paper needs
            // at least four children and Items at most four entries.
            _paper.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentPaper.Add(_paper[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Moves each item to the point OnSetPos derives from its paper's position and the
                // paper camera, then binds the paper.
                Items[i].transform.position = OnSetPos(_currentPaper[i].position, _targetCamera);
                ((HsZuChongZhi0404ItemWidget)Items[i]).SetItem(_currentPaper[i]);
            }

            base.InitItems(words);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZuChongZhi0404ItemWidget>(tran);
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The top point sits at _scale (75%) of the way to the end, lifted 200 along the drop
            // point's up axis and 100 back along its forward axis: from (0,0,0) to (100,0,0), with
            // world-aligned axes, it is (75,200,-100).
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        /// <summary>
        /// 回答正确
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZuChongZhi0404ItemWidget item = (HsZuChongZhi0404ItemWidget)itemBase;

            // Removing the paper leaves only unpicked papers in _paper for the final clean-up.
            _currentRoundCount++;
            _paper.Remove(item.PaperTran);
            // The Put trigger and sound fire 0.8 s in, while the paper is still in flight.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            var path = GetPath(item.PaperTran.position, _downTran.position);
            // Scale and rotation tween to the drop point from 0.5 s to 1.2 s, ending with the 1.2
            // s path; SetLink ties each tween to the paper's lifetime.
            item.PaperTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.PaperTran.gameObject);
            item.PaperTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f).SetLink(item.PaperTran.gameObject);
            item.PaperTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(item.PaperTran.gameObject).OnStart(() => { item.Shadow.SetActive(false); }).OnComplete(() =>
                {
                    // Parenting to the bag makes the paper follow the bag's later move.
                    item.PaperTran.SetParent(_bagAnim.transform);

                    // On the last round the base handling waits for the clean-up and the bag's
                    // move; otherwise it runs as soon as the paper lands.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            for (int i = 0; i < _paper.Count; i++)
                            {
                                // The last leftover paper reuses _dispearEffect itself; earlier
                                // ones get clones under the same parent, so each paper shows its
                                // own effect.
                                if (i == _paper.Count - 1)
                                {
                                    _dispearEffect.transform.position = _paper[i].transform.position;
                                    App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                }
                                else
                                {
                                    GameObject go = Object.Instantiate(_dispearEffect, _paper[i].transform.position,
                                        Quaternion.identity, _dispearEffect.transform.parent);
                                    App.Main.EffectManager.PlayHolders(go.name, go);
                                }

                                _paper[i].gameObject.SetActive(false);
                            }

                            // The bag takes the display spot's scale, rotation and position over 1
                            // s, then shakes before the base handling runs.
                            _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject)
                                .OnComplete(() =>
                                {
                                    _bagAnim.SetTrigger("Shake");
                                    base.OnAnswerRight(item);
                                });
                        }, 1.6f);
                        return;
                    }

                    base.OnAnswerRight(item);
                });
        }
    }
}
