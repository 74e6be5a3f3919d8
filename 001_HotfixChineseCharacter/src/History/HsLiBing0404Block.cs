/*
 * Runs a round-based game in which each item carries two copies of a tool: a UI-side copy
 * instantiated from a loaded prefab and a 3D copy taken from the scene camera's children. Load
 * fetches the prefab before the base load, so AddItemWidget can pair the copies through SetTool. A
 * correct answer swaps the UI tool for the 3D one at the same screen spot and flies it onto the
 * current stone. It then plays the strike animation, effect and sound, hides the stone and throws
 * the tool aside before the round advances. After the last round the camera moves to an end point.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0404Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private float _distance;
        private Vector3 _pos;

        public const string NAME = "HsLiBing0404Block";
        private Camera _targetCamera;
        private Transform _hitEffectTran;
        private Transform _cameraEndPoint;
        private Transform[] _stoneLists;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var pre = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibing.seg/prefab/item/镐子.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            // If the prefab fails to load, _itemPre stays null and AddItemWidget skips the tool
            // setup.
            if (pre != null && pre.Result != null)
            {
                _itemPre = pre.Result;
            }
            // The base load runs only after the prefab is ready; SuppressCancellationThrow keeps a
            // cancelled token from throwing out of this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBing0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The prefab instance sits under the item and becomes the UI-side tool, while the
                // camera's child at the same index becomes the 3D tool. The camera therefore needs
                // one child per item slot, in matching order.
                var tool = Object.Instantiate(_itemPre, tran);
                var parent = FindObjectInGame<Transform>("Camera").GetChild(index);
                ((HsLiBing0404ItemWidget)Items[index]).SetTool(parent, tool.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLiBing0404ItemWidget)itemBase;
            var tool3d = item.Tool3dTran;
            // Depth of the 3D tool along the camera's view axis, minus the near clip distance
            // because ScreenPointToRay starts its ray on the near plane.
            _distance = Vector3.Dot(item.Tool3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.ToolUITran.position);
            // The UI tool's screen position is cast through the scene camera and the 3D tool is
            // placed on that ray, so it appears where the UI tool was just before the UI copy is
            // hidden.
            tool3d.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.ToolUITran.gameObject.SetActive(false);
            // Parenting the tool to the current stone's first child and tweening local rotation,
            // scale and position to identity over 1 s lands it exactly on that anchor.
            tool3d.SetParent(_stoneLists[_currentRoundCount].GetChild(0));
            tool3d.gameObject.SetActive(true);
            tool3d.DOLocalRotate(Vector3.zero, 1f).SetLink(tool3d.gameObject);
            tool3d.DOScale(Vector3.one, 1).SetLink(tool3d.gameObject);
            tool3d.DOLocalMove(Vector3.zero, 1).SetLink(tool3d.gameObject).OnComplete(() =>
            {
                _hitEffectTran.position = item.EffectPosTran.position;
                item.ToolAnim.SetTrigger("Play");
                Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0404001.ogg", Token);
                // Timeouts count from the landing. The effect plays at 0.3 s, and the tool returns
                // to its original parent and the stone hides at 1.3 s. At 2 s the effect stops and
                // the tool moves to x 10, z 6 over 0.5 s, keeping its height.
                AddTimeOut(() =>
                {
                    EffectManager.PlayHolders(_hitEffectTran.name, _hitEffectTran.gameObject);
                }, 0.3f);
                AddTimeOut(() =>
                {
                    tool3d.SetParent(item.OriTool3dParent);
                    // The round counter has not advanced yet, so this hides the stone just struck.
                    _stoneLists[_currentRoundCount].gameObject.SetActive(false);
                }, 1.3f);
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_hitEffectTran.name, _hitEffectTran.gameObject);
                    var targetPos = tool3d.position;
                    targetPos.x = 10f;
                    targetPos.z = 6f;
                    tool3d.DOMove(targetPos, 0.5f).SetLink(tool3d.gameObject).OnComplete(() =>
                    {
                        // The counter advances only after the throw-away tween, about 3.5 s after
                        // the answer: 1 s landing, 2 s wait and 0.5 s move.
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
                }, 2f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _hitEffectTran = FindObjectInGame<Transform>("镐子敲击特效");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var stoneTrans = FindObjectInGame<Transform>("石头");
            _stoneLists = new Transform[stoneTrans.childCount];
            for (int i = 0; i < stoneTrans.childCount; i++)
            {
                _stoneLists[i] = stoneTrans.GetChild(i);
            }
        }
    }
}
