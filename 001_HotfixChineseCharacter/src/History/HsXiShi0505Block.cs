/*
 * Runs a house-building round: on each correct answer a single shared effect flies from the
 * answered item to the current loose house piece, and that piece then travels to its slot in the
 * assembled house, trailed by an effect. Loose pieces and their slots sit in two arrays matched by
 * index, and _currentRoundCount picks the pair for the current round. The count only rises in a
 * delayed callback after the move has finished. On the final round the camera glides to an end
 * pose before base handling runs. FindGameObject must fill the arrays and the trail object before
 * any answer arrives.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0505Block : HsGameBaseBlock
    {
        /// <summary>
        /// Set in InitGameData from the first entry of _itemEffectTrans, and reused and restarted
        /// on every round.
        /// </summary>
        private Transform _itemEffectTran;
        public const string NAME = "HsXiShi0505Block";

        #region GameObject

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _dragEffect;
        /// <summary>
        /// Filled in hierarchy child order, so piece i pairs with the slot at index i of
        /// _houseMaterialTargetList, and child order fixes the order in which rounds build the
        /// house.
        /// </summary>
        private Transform[] _houseMaterialList;
        private Transform[] _houseMaterialTargetList;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            LoadDragEffect();
        }

        /// <summary>
        /// After the await the block may already be gone, so the trail prefab is only instantiated
        /// when Destroyed is false and the load returned an object; otherwise the trail object
        /// stays empty without any error.
        /// </summary>
        private async void LoadDragEffect()
        {
            var resPath = "historystory.seg/effect/物件拖尾/物件拖尾.prefab";
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(resPath, Token, ReleasePolicy.Scene);
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    Object.Instantiate(res.Result, _dragEffect.transform);
                    _dragEffect.SetLayer(2);
                }
            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            Transform houseMat = _houseMaterialList[_currentRoundCount];
            Transform houseMatTarget = _houseMaterialTargetList[_currentRoundCount];
            Transform dragPos = houseMat.GetChild(0);
            PlayItemColorEffectFlySound();
            _itemEffectTran.transform.position = item.transform.position;
            // Turning the effect off and then on re-runs its enable logic, even though it is
            // already active from an earlier round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
       
            _itemEffectTran.DOMove(OnSetPos(dragPos.position, _sceneCamera), 0.8f, false).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _dragEffect.gameObject.SetActive(false);
                _dragEffect.SetActive(true);
                _dragEffect.transform.position = dragPos.position;
                // Assigning parent keeps the world pose, so the piece becomes a sibling of its
                // slot before the world-space rotate and move line it up with the slot.
                houseMat.parent = houseMatTarget.parent;
                houseMat.DORotateQuaternion(houseMatTarget.rotation, 1.2f).SetLink(houseMat.gameObject);
                dragPos.DOScale(houseMatTarget.localScale, 1.2f).SetLink(dragPos.gameObject);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg",Token);
                float scale = 1.1f;

                // Rounds 2 to 4 (the third to fifth pieces) slide straight in and pulse to 1.3
                // times size; the other rounds arc in and pulse to 1.1 times.
                if (_currentRoundCount >= 2 && _currentRoundCount <= 4)
                {
                    scale = 1.3f;
                    houseMat.DOMove(houseMatTarget.position, 1.2f, false).SetLink(houseMat.gameObject).OnUpdate(() =>
                    {
                        _dragEffect.transform.position = dragPos.position;
                    });
                }
                else
                {
                    Vector3[] wayPoints = new Vector3[3];
                    wayPoints[0] = houseMat.position;
                    wayPoints[2] = houseMatTarget.position;
                    // The apex lies 70% of the way along the line and 2.3 units up: a start of
                    // (0,0,0) and a slot at (10,0,0) give (7,2.3,0), and CatmullRom passes through
                    // it.
                    wayPoints[1] = (wayPoints[2] - wayPoints[0]) * 0.7f + wayPoints[0] + Vector3.up * 2.3f;
                    houseMat.DOPath(wayPoints, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(houseMat.gameObject).OnUpdate(() =>
                    {
                        _dragEffect.transform.position = dragPos.position;
                    });
                }

                // At 1 s, which falls inside the 1.2 s move, the piece's first child grows for
                // 0.08 s and yoyos back. The assignment also multiplies the slot's own localScale
                // in place, and that product is the tween's end value.
                AddTimeOut(() =>
                {
                    Transform child = houseMat.GetChild(0);
                    Transform parent = houseMatTarget;
                    child.DOScale(parent.localScale = parent.localScale * scale, 0.08f).SetLoops(2, LoopType.Yoyo).SetLink(houseMat.gameObject);
                }, 1);

                // The 1.4 s delay outlasts the 1.2 s move, so the round count only rises after the
                // piece has landed.
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount >= RoundCount)
                    {
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        });
                    } 
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 1.4f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效 (1)");
            Transform stack = FindObjectInGame<Transform>("新汉字-西施关卡5-房子/组装完成");
            // Each loose-pieces group needs at least RoundCount children, because OnAnswerRight
            // indexes both arrays by round.
            _houseMaterialTargetList = new Transform[stack.childCount];
            for (int i = 0; i < stack.childCount; i++)
            {
                _houseMaterialTargetList[i] = stack.GetChild(i);
            }
            stack = FindObjectInGame<Transform>("新汉字-西施关卡5-房子/零散部件");
            _houseMaterialList = new Transform[stack.childCount];
            for (int i = 0; i < stack.childCount; i++)
            {
                _houseMaterialList[i] = stack.GetChild(i);
            }
        }
    }
}
