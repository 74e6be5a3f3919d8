/*
 * Runs a stone-picking quiz in which four stones are drawn from the scene, each answer widget
 * floats above one of them, and a correct pick flies that stone along a curved path into an
 * animated bag. FindGameObject gathers the stones and disappearance effects, InitGameData gives
 * each stone a glow and loads the bag controller, and InitItems binds widgets to stones. _stones
 * is shared state: picked stones are removed from it, so after the last round it holds only
 * unpicked ones, which are hidden behind effects before the bag moves into view.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening; 
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 
    /// 0205 选石头 
    /// </summary>
    public class HsXuXiaKe0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0205Block";
        private Camera _targetCamera;
        private GameObject _glowEffectOrifinal;
        
        /// <summary> 
        /// 背包终点
        /// </summary> 
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;
        private Transform _stoneParent;
        private List<Transform> _currentStones = new List<Transform>();
        private List<Transform> _stones = new List<Transform>();
        /// <summary>
        /// Control points for the stone's flight (start, raised midpoint, end), rewritten by each
        /// GetPath call.
        /// </summary>
        private  Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// _scale places the midpoint 90% of the way to the end. _offestY and _offestZ then lift it
        /// along the end point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.9f; 
        private readonly float _offestY = 1;
        private readonly float _offestZ = 0.5f;
        private GameObject[] _disappearEffects;
        private Vector3 _newPos;
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuXiaKe0205ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            //每块石头都加上光圈
            for (int i = 0; i < _stones.Count; i++)
            {
                // The last stone takes the original glow object itself and the earlier ones get
                // copies, so no spare original is left in the scene.
                if (i==_stones.Count-1)
                {
                    _glowEffectOrifinal.transform.SetParent(_stones[i].GetChild(0));
                    _glowEffectOrifinal.transform.localPosition = Vector3.zero;
                    _glowEffectOrifinal.transform.localEulerAngles = Vector3.zero;
                    _glowEffectOrifinal.transform.localScale = Vector3.one;
                }
                else
                {
                    GameObject.Instantiate(_glowEffectOrifinal,_stones[i].GetChild(0),false);
                }
            }
            LoadBag();
        }

        /// <summary>
        /// Runs as async void, so InitGameData does not wait for it. The loaded controller is
        /// wrapped in an AnimatorOverrideController before being assigned, and the Destroyed check
        /// drops the result if the block was torn down meanwhile.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res != null)
            {
                var newAnimatorController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = newAnimatorController;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _glowEffectOrifinal = FindObjectInGame("石头发光特效");
            _downTran = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/sp");
            _stoneParent = FindObjectInGame<Transform>("石头");
            for (int i = 0; i < _stoneParent.childCount; i++)
            {
                _stones.Add(_stoneParent.GetChild(i));
            }
            
            var effect = FindObjectInGame<Transform>("消失特效");
            _disappearEffects = new GameObject[effect.childCount];
            for (int i = 0; i < effect.childCount; i++)
            {
                _disappearEffects[i] = effect.GetChild(i).gameObject;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStones.Clear();
            // _stones is reordered with OutOfOrder and its first four entries become this round's
            // stones. The list must therefore hold at least four, and Items must not outnumber
            // them.
            _stones.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStones.Add(_stones[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                _newPos = OnSetPos(_currentStones[i].position,_targetCamera);
                // The widget is lifted by 5 times the UI root's x scale; for example, a root scale
                // of 0.01 raises it by 0.05 above the projected stone position.
                _newPos.y += 5f*AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                ((HsXuXiaKe0205ItemWidget)Items[i]).SetItem(_currentStones[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsXuXiaKe0205ItemWidget)itemBase;
            // The counter rises before the tweens start, so the completion check below compares
            // the already-updated count with RoundCount.
            _currentRoundCount++;
            // Removing the picked stone leaves _stones holding only stones still in the scene,
            // which the final-round cleanup hides.
            _stones.Remove(item.StoneTran);
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put"); 
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StoneTran.position, _downTran.position); 
            // The shrink starts 0.5 after the flight begins and lasts 0.7, so it ends together
            // with the 1.2 path tween.
            item.StoneTran.DOScale( _downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.StoneTran.gameObject);
            item.StoneTran.DOPath(_paths, 1.2f, PathType.CatmullRom).OnStart(()=>
            {
                //放进背包后改layer
                item.StoneTran.gameObject.SetLayer(0,true); 
                //删掉stone后的Effect文件夹
                GameObject.Destroy(item.StoneTran.GetChild(0).GetChild(0).gameObject);
            }).SetLink(item.StoneTran.gameObject).OnComplete(() =>
            {
                // Parenting to the bag makes the stone follow the bag when it is later moved,
                // rotated and scaled.
                item.StoneTran.SetParent(_bagAnim.transform);
                if (_currentRoundCount == RoundCount)
                {
                    //播放背包汇聚在一起的动画
                    AddTimeOut(() =>
                    {
                        for (int i = 0; i < _stones.Count; i++)
                        {
                            // Stones beyond the number of disappearance effects are hidden without
                            // an effect.
                            if (i<_disappearEffects.Length)
                            {
                                _disappearEffects[i].transform.position = _stones[i].position;
                                _disappearEffects[i].SetActive(true);
                            } 
                            _stones[i].gameObject.SetActive(false);
                        }
                        AddTimeOut(() =>
                        {
                            // Scale, rotation and position tween together over 1 toward
                            // _bagShowTran. Only the move's completion triggers the shake and ends
                            // the round.
                            _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                        }, 0.8f);
                    }, 0.6f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        
        /// <summary>
        /// For example, start (0,0,0) and end (10,0,0) give a midpoint of (9,0,0). That midpoint is
        /// then raised 1 along _downTran.up and pushed 0.5 along _downTran.forward. The returned
        /// array is the shared _paths.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos=(endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos+_downTran.up*_offestY+_downTran.forward*_offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
    /// <summary>
    /// 石头选项控制
    /// </summary>
    public class HsXuXiaKe0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform StoneTran
        {
            get; private set;
        }

        protected HsXuXiaKe0205ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// OnAnswerRight reads StoneTran, so InitItems must set it before any answer is handled.
        /// </summary>
        public void SetItem(Transform item)
        {
            StoneTran = item;
        }
    }
}
