/*
 * Runs a digging mini-game in which each correct answer moves a shovel tool over a hole, plays a
 * dig animation with effect and sound, and lowers the hole mesh's first blend shape weight by one
 * step. The tool is then sent away, and after the final round the camera moves to an end point
 * before the base right-answer handling runs. Load fetches the tool and dust-effect prefabs, and
 * AddItemWidget instantiates both under each item and passes them to HsXuXiaKe0403ItemWidget.
 * _oldScale and _currentScale track the blend weight from 100 downward in steps of _delta.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0403Block : HsGameBaseBlock
    {

        private GameObject _itemPre;

        private GameObject _itemEffect;

        private float _delta;

        private float _oldScale = 100f;

        private float _currentScale = 100f;

        public const string NAME = "HsXuXiaKe0403Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private SkinnedMeshRenderer _holeMeshRender;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> iRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token);
            // Each await is followed by this check so that no fields are set on a block destroyed
            // while loading.
            if (Destroyed)
            {
                return;
            }
            // A failed load leaves _itemPre null, and AddItemWidget then creates no tool for the
            // item.
            if ((iRes) != null && (iRes.Result) != null)
            {
                _itemPre = iRes.Result;
            }
            IRes<GameObject> iRes1 = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            if ((iRes1) != null && (iRes1.Result) != null)
            {
                _itemEffect = iRes1.Result;
            }
            // The base load runs only after both prefabs are loaded.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuXiaKe0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemPrefab = GameObject.Instantiate(_itemPre, tran);
                // The effect is parented to the tool instance so it follows the tool as it moves.
                var itemEffectPrefab=GameObject.Instantiate(_itemEffect,itemPrefab.transform);
                ((HsXuXiaKe0403ItemWidget) Items[index]).SetItem(itemPrefab.transform,itemEffectPrefab);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Each later round lowers the weight by 100/11, about 9.09.
            _delta = 100.0f / 11;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsXuXiaKe0403ItemWidget) itemBase;
            // In the first round both values stay 100, so that dig tweens 100 to 100. From the
            // second round it steps down, e.g. 100 to 90.91, then 90.91 to 81.82.
            if (_currentRoundCount > 0)
            {
                _oldScale = _currentScale;
                _currentScale -= _delta;
            }
            // The tool's target comes from OnSetPos on the hole's position and the scene camera.
            var vec3 = OnSetPos(_holeMeshRender.transform.position, _sceneCamera);
            item.ToolAnima.transform.DOMove(vec3,0.5f).SetLink(item.ToolAnima.gameObject).OnComplete((() =>
            {
                //播放工具挖土动画和音效
                AddTimeOut(() =>
                {
                    item.Effect.SetActive(true);
                    // Only in the first round, when the counter has not yet been incremented
                    // below, is the forest widget added under the scene object and HideHole
                    // called.
                    if (_currentRoundCount==0)
                    {
                        var forest1Widget=AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform);
                        forest1Widget.HideHole();
                    }
                },0.32f);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg",Token,true);
                item.ToolAnima.SetTrigger("挖土");
                // The weight tween waits the same 0.32 s as the effect timeout, runs 0.45 s, and
                // on completion stops the dig sound started above using the same path.
                DOTween.To(()=>_oldScale,x=>
                {
                    _holeMeshRender.SetBlendShapeWeight(0,x);
                },_currentScale,0.45f).SetDelay(0.32f).SetLink(_holeMeshRender.gameObject).
                    OnComplete((() =>
                    {
                        ((IAudioControl)Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty08001.ogg"))?.Stop(false, true);
                        // The tool moves 1500 units along x over 1 s.
                        item.ToolAnima.transform.DOMove(item.ToolAnima.transform.position+new Vector3(1500,0,0),1.0f).
                            SetLink(item.ToolAnima.gameObject).OnComplete((() =>
                            {
                                item.Effect.SetActive(false);
                                // The pre-increment raises the counter only after the whole dig
                                // sequence. With RoundCount 3, the third answer makes it 3 and
                                // triggers the camera move.
                                if ((RoundCount) == (++_currentRoundCount))
                                {
                                    _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.0f).
                                        SetLink(_sceneCamera.gameObject);
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).
                                        SetLink(_sceneCamera.gameObject).OnComplete((() =>
                                        {
                                            // The base handler waits for the camera tween, so the
                                            // game ends only once the end view is reached.
                                            base.OnAnswerRight(item);
                                        }));
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            
                            }));
                    }));
            }));
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            // The hole's SkinnedMeshRenderer provides the blend shape whose weight is animated in
            // OnAnswerRight.
            _holeMeshRender = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
        }
    }
}
