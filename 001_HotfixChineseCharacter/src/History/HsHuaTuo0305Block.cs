/*
 * Runs the herb-pot round: each correct answer sends a flower effect along an arc into a medicine
 * pot, which then flares, plays its Fire animation and swells through a blend shape. Load fetches
 * the flower prefab before the base loading, and AddItemWidget puts a copy under each answer slot
 * and passes it to HsHuaTuo0305ItemWidget. InitGameData converts the pot's target point through
 * the camera once, and every answer flies to that point. After the last round the camera glides to
 * CameraEndPoint before the base handler runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {
public class HsHuaTuo0305Block : HsGameBaseBlock
{
    public const string NAME = "HsHuaTuo0305Block";

    private Camera _targetCamera;
    private Transform _cameraEndPoint;
    private Vector3 _newPos;
    private Animator _gallipotAnim;
    private GameObject _gallipotEffectObj;
    private SkinnedMeshRenderer _jarSkinMeshRenderer;
    private Transform _targetPos;
    private GameObject _itemPre;
    private Vector3[] _paths=new Vector3[3];
    
    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }
    
    protected override void FindGameObject()
    {
        base.FindGameObject();
        _targetCamera = FindObjectInGame<Camera>("Camera");
        _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        _gallipotAnim = FindObjectInGame<Animator>("汉字@药罐_互动_熬药_1");
        _gallipotEffectObj = FindObjectInGame("汉字@药罐_互动_熬药_1/新汉字-药锅/草药进入锅特效");
        _jarSkinMeshRenderer = FindObjectInGame<SkinnedMeshRenderer>("汉字@药罐_互动_熬药_1/新汉字-药锅");
        _targetPos = FindObjectInGame<Transform>("汉字@药罐_互动_熬药_1/新汉字-药锅/TargetPos");
    }

    protected override async UniTask Load()
    {
        IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterhuatuo.seg/prefab/item/曼陀罗花.prefab", Token);
        if (Destroyed) return;
        // A failed load leaves _itemPre null, and AddItemWidget then creates items without
        // flowers.
        if (res != null && res.Result != null) _itemPre = res.Result;
        await base.Load().SuppressCancellationThrow();
    }
    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsHuaTuo0305ItemWidget>(tran);
        if (_itemPre!=null)
        {
            GameObject go = Object.Instantiate(_itemPre, tran);
            ((HsHuaTuo0305ItemWidget)Items[index]).SetFlower(go.transform);
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        // Computed once; every answer's path ends at this same point.
        _newPos = OnSetPos(_targetPos.position, _targetCamera);
        Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg",Token, true);
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        HsHuaTuo0305ItemWidget item = (HsHuaTuo0305ItemWidget) itemBase;
        _paths[0] = item.FlowerTran.position;
        _paths[2] = _newPos;
        // The middle point sits 70% of the way to the pot and 200 units higher; from (0,0,0) to
        // (100,0,0) it is (70,200,0), which gives the arc.
        _paths[1] = _paths[0] + (_paths[2] - _paths[0]) * 0.7f + Vector3.up * 200;
        Audio.Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0305001.ogg", Token,false);
        // The flower is shrunk to zero and its detached effect object makes the flight instead;
        // the widget restores both in ShowItem.
        item.FlowerTran.localScale = Vector3.zero;
        item.FlowerEffectTran.gameObject.SetActive(true);
        item.FlowerEffectTran.DOPath(_paths,1f, PathType.CatmullRom, PathMode.Full3D,10).SetLink(item.FlowerEffectTran.gameObject).OnComplete(() =>
        {
            _gallipotEffectObj.SetActive(true);
            _gallipotAnim.SetTrigger("Fire");
            const int start = 0, end = 100;
            DOGetter<int> getter = () => start;
            // Drives blend shape 0 from 0 to 100 over 0.8 s, twice, restarting from 0 on the
            // second loop, and sets it back to 0 after the second loop ends.
            DOTween.To(getter, x =>
            {
                _jarSkinMeshRenderer.SetBlendShapeWeight(0, x);
            }, end, 0.8f).SetLink(_jarSkinMeshRenderer.gameObject).OnComplete(() =>
            {
                _jarSkinMeshRenderer.SetBlendShapeWeight(0, 0);
            }).SetLoops(2).SetEase(Ease.Linear);
            AddTimeOut(() =>
            {
                _gallipotEffectObj.SetActive(false);
                _gallipotAnim.SetTrigger("Idle");
                // The round is counted only after the 1.5 s pot sequence, so the last-round check
                // includes this answer.
                _currentRoundCount++;
                if (_currentRoundCount >= RoundCount)
                {
                    _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f).SetLink(_targetCamera.gameObject);
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() => base.OnAnswerRight(item));
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            },1.5f);
        });
    }
}
}
