/*
 * Runs one drag-and-answer round per scattered part. On each correct answer, the dragged item is
 * hidden, a shared effect flies to the current part, and then the part and a drag trail glide onto
 * the matching target transform. Parts and targets are paired by child index in FindGameObject.
 * _currentRoundCount picks the pair and only moves forward once a part has landed. After the last
 * round, the whole assembly moves to _endShowPoint before the base answer handling runs.
 * InitGameData caches the first item effect and starts loading the trail asynchronously.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using static UnityEngine.EventSystems.EventTrigger;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0102Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            // Only one effect instance is used: InitGameData reads just element 0 of
            // _itemEffectTrans.
            _itemEffectPath = $"historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
         
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Not awaited, so the trail prefab attaches to _dragEffect whenever loading finishes.
            LoadDragEffect();
        }

        //加载拖到特效
        private async void LoadDragEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            // Skips instantiation if the block was torn down while the load was pending.
            if (!Destroyed)
                if (res != null && res.Result != null)
                {
                    GameObject.Instantiate(res.Result, _dragEffect.transform);
            
                    // Applied after the instance is added, so the new child is already under
                    // _dragEffect when the layer is set.
                    _dragEffect.SetLayer(LayerMask.NameToLayer("EffectUI"),
                        true);
            
                }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            // The target is read from the current part before any tween starts, mapped through the
            // scene camera.
            var endPos = OnSetPos(_parts[_currentRoundCount].position, _sceneCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            // Turning it off and then on restarts the effect, even if it is still active from the
            // previous round.
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(endPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // _currentRoundCount still names this round here, because it only increments in
                // the inner callback.
                Transform par = _parts[_currentRoundCount];
                _dragEffect.transform.SetParent(par);
                _dragEffect.transform.localPosition = Vector3.zero;
                // Parenting to the part and zeroing localPosition snaps the trail onto it at half
                // scale.
                _dragEffect.transform.localScale = Vector3.one * 0.5f;
                _dragEffect.gameObject.SetActive(false);
                _dragEffect.gameObject.SetActive(true);
                // SetParent keeps world position by default, so the trail stays on the part but is
                // no longer carried by it.
                _dragEffect.transform.SetParent(_view.GamePrefab.transform);
                // Trail and part both move linearly for 1 s to the same target, so the trail
                // visually follows the part.
                _dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear)
                    .SetLink(_dragEffect.transform.gameObject);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token, false);
                par.DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1).SetLink(par.gameObject);
                par.DOScale(_partsPos[_currentRoundCount].localScale, 1).SetLink(par.gameObject);
                par.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear).SetLink(par.gameObject).OnComplete(() =>
                {
                    // With RoundCount 3, the third landing makes the count 3 and takes the final
                    // branch.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // Moves the shared parent of the parts, so every placed part travels to
                        // the end point together.
                        _parts[0].parent.DOMove(_endShowPoint.position, 1).SetDelay(0.2f).SetLink(_parts[0].parent.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        // Between rounds, a 0.2 s pause passes before base handling continues.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                       
                        }, 0.2f);
                    }
                });
            });
        }

        #region 控件绑定变量声明，忽略编译器警告
#pragma warning disable CS0169, CS0414, CS0649
    #endregion
    public const string NAME = "HsQiJiGuang0102Block";
    private Transform _itemEffectTran;
    private Camera _sceneCamera;
    //拖拽
    private Transform[] _parts;
    /// <summary>
    /// Target transforms; _partsPos[i] is where _parts[i] ends up.
    /// </summary>
    private Transform[] _partsPos;
    private Transform _endShowPoint;

    private GameObject _dragEffect;

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = FindObjectInGame<Camera>("Camera");

        var p = FindObjectInGame<Transform>("新汉字-戚继光-木枪散乱");
        _parts = new Transform[p.childCount];
        // Collected by child index, so both roots need children in the same order, and at least
        // RoundCount of each.
        for (int i = 0; i < p.childCount; i++)
        {
            _parts[i] = p.GetChild(i);
        }   
        var pp = FindObjectInGame<Transform>("新汉字-戚继光-木枪完整");
        _partsPos = new Transform[pp.childCount];
        for (int i = 0; i < pp.childCount; i++)
        {
            _partsPos[i] = pp.GetChild(i);
        }
        
        
        _endShowPoint = FindObjectInGame<Transform>("EndShowPoint");
        _dragEffect = FindObjectInGame("拖尾特效");
    }
    #region 控件绑定变量声明，忽略编译器警告
#pragma warning restore CS0169, CS0414, CS0649
    #endregion
}
}
