/*
 * Reassembles a figure one part per right answer. Children of one scene root are the loose parts,
 * and children of a second root, matched by child order, give their target poses. Each right
 * answer sends a single pooled effect from the answered widget to the current part's screen
 * position. Then the part turns to its target rotation and moves into place, with a trail effect
 * following it. A 1.2 s wait then hands control to base handling, and on the last round the camera
 * first moves to the end point.
 */
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0304Block";
        private UnityEngine.Camera _sceneCamera;//与场景相机相同
        private System.Collections.Generic.List<UnityEngine.Transform> _parts = new System.Collections.Generic.List<UnityEngine.Transform>();
        private System.Collections.Generic.List<UnityEngine.Transform> _partsPos = new System.Collections.Generic.List<UnityEngine.Transform>();
        private UnityEngine.Transform _cameraEndPoint;
        private UnityEngine.GameObject _dragEffect;
        private UnityEngine.Transform _itemEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<UnityEngine.Transform>("CEP");
            _dragEffect = FindObjectInGame("物件拖尾");
            var isComplete = FindObjectInGame<UnityEngine.Transform>("稻草人-散落状态");
            var notComplete = FindObjectInGame<UnityEngine.Transform>("稻草人-完整状态");
            // Parts and target transforms are paired by index, so both roots need matching child
            // order and at least RoundCount children each.
            foreach (UnityEngine.Transform item in isComplete)
            {
                _parts.Add(item);
            }
            foreach (UnityEngine.Transform item in notComplete)
            {
                _partsPos.Add(item);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            // Requests one pooled effect; InitGameData reads the first loaded transform.
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Relies on _itemEffectTrans holding an entry by the time the base call returns.
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Both effects are hidden on a right answer; OnAnswerRight turns each back on when its
            // stage starts.
            _dragEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // _currentRoundCount still points at this round's part here; it is only incremented
            // inside the completion callback.
            UnityEngine.Vector3 item2Pos = OnSetPos(_parts[_currentRoundCount].position, _sceneCamera);
            PlayItemColorEffectFlySound();
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(item2Pos, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.position = _parts[_currentRoundCount].position;
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                _parts[_currentRoundCount].gameObject.SetLayer(0);
                _parts[_currentRoundCount].DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1).SetLink(_parts[_currentRoundCount].gameObject);
                if (_currentRoundCount == 0)//先上一个往下移动的抛物线将碎物件送回
                {
                    UnityEngine.Vector3[] paths = new UnityEngine.Vector3[3];
                    paths[0] = _parts[_currentRoundCount].position;
                    paths[2] = _partsPos[_currentRoundCount].position;
                    // Midpoint lifted one unit: from (0,0,0) to (4,-2,0) the control point is
                    // (2,-1,0)+(0,1,0) = (2,0,0).
                    paths[1] = (paths[2] - paths[0]) * 0.5f + paths[0] + UnityEngine.Vector3.up * 1f;
                    _parts[_currentRoundCount].DOPath(paths, 1, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(_parts[_currentRoundCount].gameObject);
                    // The trail uses the same path, duration and ease so it stays on the part.
                    _dragEffect.transform.DOPath(paths, 1, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(_dragEffect);
                }
                else
                {
                    _parts[_currentRoundCount].DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear).SetLink(_parts[_currentRoundCount].gameObject);
                    _dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear).SetLink(_dragEffect);
                }
                // Advanced before the wait, so the check below compares finished rounds with
                // RoundCount.
                _currentRoundCount++;
                // The 1.2 s delay lets the 1 s move and rotation finish before control returns to
                // base handling.
                AddTimeOut(() => {
                     if (RoundCount == _currentRoundCount)
                     {
                         _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
                         _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                          {
                              base.OnAnswerRight(item);   
                          });
                     }
                     else
                     {
                         base.OnAnswerRight(item);
                     }
                }, 1.2f);
             });
        }
    }
}
