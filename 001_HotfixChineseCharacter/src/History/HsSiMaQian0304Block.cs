/*
 * Runs a round-based pick game over a patch of scene straws, moving each correct pick's straw into
 * a bag. FindGameObject gathers the straws, and InitItems puts one answer widget over each of four
 * of them. A right answer shakes the chosen straw and flies it along a curved three-point path to
 * the bag's drop point, then parents it to the bag. The round counter, raised on each right
 * answer, decides what happens next. On the last round the unpicked straws vanish with effects and
 * the bag flies to the camera end point before the base right-answer handling runs.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaQian0304Block";
        /// <summary>
        /// Fraction of the start-to-end distance where GetPath puts its middle control point: from
        /// (0,0,0) to (4,0,0) the middle is (3,0,0) before the lift and depth shift.
        /// </summary>
        private readonly float _scale = 0.75f;

        private readonly float _offestY = 1.5f;

        private readonly float _offestZ = -1;

        private List<Transform> _currentStraws = new List<Transform>();
        /// <summary>
        /// One shared buffer, so each GetPath call overwrites the points returned by the previous
        /// call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _straws = new List<Transform>();

        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;
        private Transform _starwParent;


        /// <summary>
        /// 帐篷消失特效
        /// </summary>
        private GameObject _dispearEffect;

        /// <summary>
        /// Turns off the proxy's isLoadStayItemEffect flag after the base data is set up.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaQian0304ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Fire-and-forget load; the Destroyed check after the await keeps a block torn down
        /// mid-load from touching the animator, and a null result leaves the bag's current
        /// controller in place.
        /// </summary>
        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController aniController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = aniController;
            }
        }


        /// <summary>
        /// The first four entries of _straws after OutOfOrder become this round's straws, so the
        /// patch needs at least four children.
        /// </summary>
        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Projects the straw's world position through the scene camera, then lifts it by
                // 50 times the UI root's x scale; at scale 0.01 the lift is 0.5.
                Vector3 pos = OnSetPos(_currentStraws[i].position, _targetCamera);
                pos.y += 50 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                ((HsSiMaQian0304ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }

            // The base setup runs only after every widget has been placed and bound to its straw.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// Builds start, raised middle and end points for the CatmullRom path; the middle sits at
        /// _scale along the line, then moves _offestY along the drop point's up and _offestZ along
        /// its forward.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 offest = endPos - starPos;
            Vector3 middle = offest * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middle + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSiMaQian0304ItemWidget item = (HsSiMaQian0304ItemWidget)itemBase;
            // The count is raised before any tween, so the completion callback below already sees
            // this round included.
            _currentRoundCount++;
            // Dropping the picked straw from _straws leaves only unpicked straws for the
            // last-round vanish loop.
            _straws.Remove(item.StrawTran); //颤动 删除
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 1.2f);

            // A 0.3 s shake after a 0.1 s delay; SetLink ties each tween to the straw's
            // GameObject, so destroying it kills the tween.
            item.StrawTran.DOShakePosition(0.3f, new Vector3(0.2f, 0.2f, 0), 10, 90, false, true)
                .SetDelay(0.1f).SetLink(item.StrawTran.gameObject).OnComplete(() =>
                {
                    // 曲线出框
                    item.StrawTran.DOPath(GetPath(item.StrawTran.position, _downTran.position), 1.2f, PathType.CatmullRom,
                            PathMode.Full3D).SetLink(item.StrawTran.gameObject)
                        .OnStart(() => { item.StrawTran.gameObject.SetLayer(0); })
                        .OnComplete(() =>
                        {
                            // Parenting to the bag makes placed straws follow the bag when it
                            // later flies to the camera.
                            item.StrawTran.SetParent(_bagAnim.transform);
                            if (_currentRoundCount == RoundCount)
                            {
                                AddTimeOut(() =>
                                {
                                    // Each unpicked straw gets an effect: the last one reuses the
                                    // scene effect object, the others get copies under the same
                                    // parent, so three straws give two copies plus the original;
                                    // with none left, no effect plays.
                                    for (int i = 0; i < _straws.Count; i++)
                                    {
                                        if (i == _straws.Count - 1)
                                        {
                                            _dispearEffect.transform.position = _straws[i].transform.position;
                                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                        }
                                        else
                                        {
                                            GameObject eff = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position,
                                                Quaternion.identity, _dispearEffect.transform.parent);
                                            EffectManager.PlayHolders(eff.name, eff);
                                        }
                                        _straws[i].gameObject.SetActive(false);
                                    }

                                    //包出背包
                                    _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject)
                                        .OnComplete(() =>
                                        {
                                            _bagAnim.SetTrigger("Shake");
                                            OnAnswerRight1(item);

                                        });
                                }, 1.6f);
                            }
                            else
                            {
                                OnAnswerRight1(item);
                            }
                        });

                    // Scale and rotation start 0.5 s into the 1.2 s path and last 0.7 s, so they
                    // end together with the path.
                    item.StrawTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f)
                        .SetLink(item.StrawTran.gameObject);
                    item.StrawTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f)
                        .SetLink(item.StrawTran.gameObject);
                });
        }

        /// <summary>
        /// Forwards to the base right-answer handling; it is the last step once the animations
        /// finish.
        /// </summary>
        private void OnAnswerRight1(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/CameraEndPoint");
            _starwParent = FindObjectInGame<Transform>("草丛");
            // Straws are added in child order, and InitItems reorders this list on each call.
            for (int i = 0; i < _starwParent.childCount; i++)
            {
                _straws.Add(_starwParent.GetChild(i));
            }
        }
    }
}
