/*
 * Runs a find-the-treasure round. Each right answer opens the chosen item's box and flies its
 * Yuanbao along a curved three-point path into a bag held under the camera. When the flight and
 * its delays finish, the base answer flow takes over. The bag's animator controller is loaded
 * asynchronously after game data is set up, and that one Animator receives the Open, Put and Shake
 * triggers during play. On the last round every box is hidden and the bag moves to a display point
 * before the base step runs.
 */
using DG.Tweening;
using App;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 李白:找元宝
    /// </summary>
    public class HsLiBai0404Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;

        private Transform _showPoint;
        private Animator _bagAnim;
        private Transform _endPoint;
        //------------参数
        private readonly float _scale = 0.82f;
        private readonly float _offestY = 1f;
        private readonly float _offestZ = .7f;

        //*******其他
        public const string NAME = "HsLiBai0404Block";

        /// <summary>
        /// Every GetPath call reuses this array. DOPath is given this field rather than GetPath's
        /// return value, so the two must stay the same array.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// The load is fire-and-forget. The Destroyed check after the await keeps a block torn down
        /// during loading from touching _bagAnim.
        /// </summary>
        private async void LoadBag()
        {
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if (anim != null)
            {
                // Wrapping the loaded controller in an AnimatorOverrideController gives the bag
                // its own instance to drive with triggers.
                AnimatorOverrideController aoc = new AnimatorOverrideController(anim.Result);
                _bagAnim.runtimeAnimatorController = aoc;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (3)");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (3)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (3)/EndPoint");
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBai0404ItemWidget>(tran);
            Items[index].SetRightObjOrWrongObj();
            // Option children under 选项 are matched to Items by index, so their order must follow
            // the items'.
            var itemTran = FindObjectInGame<Transform>("选项").GetChild(index);
            (Items[index] as HsLiBai0404ItemWidget).SetItem(itemTran);
            // Places the UI widget 200 units above the spot OnSetPos returns for the option's
            // world position, scaled by the UI root's x scale so the lift follows the UI's
            // scaling.
            Items[index].transform.parent.position = OnSetPos(itemTran.position, _sceneCamera) + new Vector3(0, 200, 0) * AppCore.UI.UIRoot.transform.localScale.x;
        }

        //播放答对音效或者打img对号
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// The middle point is 82% of the way along, then lifted by 1 along EndPoint's up and 0.7
        /// along its forward. Example: from (0,0,0) to (10,0,0) with EndPoint aligned to world
        /// axes, the middle point is (8.2,1,0.7), so the Yuanbao arcs up before dropping in.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            Audio.Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0404001.ogg", Token);
            var item = itemBase as HsLiBai0404ItemWidget;
            item.OpenBox();
            // Timeline from the answer: the box opens at 0 s, the flight starts at 1 s and lasts
            // 1.2 s, and the bag's Put trigger fires at 1.8 s while the Yuanbao is still in the
            // air.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
            }, 1.8f);
            var par = 1.2f;
            AddTimeOut(() =>
            {
                // The shrink starts 0.4 s in and lasts 0.8 s, so it ends together with the 1.2 s
                // path. The put-bag sound plays when the shrink begins.
                item.Yuanbao.DOScale(0.12f, par / 1.5f).SetDelay(par / 3.0f).OnStart(() => { PlayPutBagSound(); })
                .SetLink(item.Yuanbao.gameObject);
                GetPath(item.Yuanbao.position, _endPoint.position);
                var tween = item.Yuanbao.DOPath(_paths, par, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.Yuanbao.gameObject);
                tween.OnComplete(() =>
                {
                    item.CloseBox();
                    // Zero scale keeps the Yuanbao hidden until ShowItem restores its stored scale
                    // and position.
                    item.Yuanbao.localScale = Vector3.zero;
                    _currentRoundCount++;
                    // The count is raised here, after the flight, so the last-round branch runs
                    // only once the final Yuanbao is in the bag.
                    if (_currentRoundCount >= RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            for (int i = 0; i < Items.Length; i++)
                            {
                                (Items[i] as HsLiBai0404ItemWidget)?.HideBox();
                            }
                        }, 1);
                        // At 1.5 s the bag moves, turns and scales to the display point over 1 s,
                        // then shakes, and the base step runs 0.5 s later.
                        AddTimeOut(() =>
                        {
                            _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 0.5f);
                            });
                        }, 1.5f);
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    }
                });
            }, 1);
        }
    }
}
