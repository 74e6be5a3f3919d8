/*
 * Runs a round-based answer game in which each item carries a radish cloned from a prefab that is
 * loaded before the base load. A right answer flies that radish from its item onto a target
 * transform built in InitGameData at the screen point of the scene radish. The radish is then
 * swapped for the scene radish and the horse animation is triggered, and after a delay control
 * returns to the base answer handling. The item widget stores the radish's starting pose so that
 * ShowItem can undo the flight before the item appears again.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsWuChenEn0404Block";

        private GameObject _itemPre;
        private Transform _radishPosTran;

        private Camera _targetCamera;
        private Animator _horseAnim;
        private GameObject _radish;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            // Set after base.InitData so that this block's value overrides the base setting.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var go = await AppCore.Res.LoadAsync<GameObject>("hscharacterwuchenen.seg/prefab/item/萝卜.prefab",Token);
            // If the block was destroyed while the prefab loaded, base.Load is skipped entirely. A
            // failed load instead leaves _itemPre null, and the base load still runs.
            if (Destroyed)
            {
                return;
            }

            if (go != null && go.Result != null)
            {
                _itemPre = go.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWuChenEn0404ItemWidget>(tran);
            // Without a loaded prefab the widget gets no radish, and its RadishTran stays null.
            if (_itemPre!=null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsWuChenEn0404ItemWidget) Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            var obj = new GameObject();
            obj.transform.SetParent(_uiProfile.uiObj.transform);
            _radishPosTran = obj.transform;
            
            // Only the rotation and scale of this pose last, because the position is replaced
            // below by the scene radish's position mapped through the target camera. This needs
            // _radish and _targetCamera to have been set already by FindGameObject.
            _radishPosTran.localPosition = new Vector3(166.2f, -84.9f, 0);
            _radishPosTran.localEulerAngles = new Vector3(-180f, 0, -52.809f);
            _radishPosTran.localScale = Vector3.one*398;

            var afterPos = OnSetPos(_radish.transform.position, _targetCamera);
            _radishPosTran.position = afterPos;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            _currentRoundCount++;
            var item=(HsWuChenEn0404ItemWidget)itemBase;
            // All three tweens last 1 s and are linked to the radish object, so destroying the
            // radish ends them. Rotation targets world euler angles, while scale targets the local
            // scale.
            item.RadishTran.DOScale(_radishPosTran.localScale,1f).SetLink(item.RadishTran.gameObject);
            item.RadishTran.DORotate(_radishPosTran.eulerAngles,1f).SetLink(item.RadishTran.gameObject);
            item.RadishTran.DOMove(_radishPosTran.position, 1).SetLink(item.RadishTran.gameObject).OnComplete(() =>
            {
                // Zero scale hides the flown radish until ShowItem restores it, and the scene
                // radish stays visible for only 0.5 s.
                item.RadishTran.localScale=Vector3.zero;
                _radish.SetActive(true);
                _horseAnim.SetTrigger("EatRadish");
                Audio.Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0404001.ogg",Token);
                AddTimeOut(()=>{_radish.SetActive(false);},0.5f);
                AddTimeOut(() =>
                {
                    // The camera glides to the end point only after the last round, and it starts
                    // at the same moment as the base handling.
                    if (_currentRoundCount==RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    }
                    base.OnAnswerRight(item);
                },3.6f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera=FindObjectInGame<Camera>("Camera");
            _horseAnim=FindObjectInGame<Animator>("汉字@马_互动_吃东西");
            _radish=FindObjectInGame("萝卜");
            _cameraEndPoint=FindObjectInGame<Transform>("CameraEndPoint");
        }
    }

    public class HsWuChenEn0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform RadishTran { get; private set; }
        
        private Vector3 _oriLoRadishPos;
        private Vector3 _oriLoRadishEuler;
        private Vector3 _oriLoRadishScale;
        
        protected HsWuChenEn0404ItemWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetItem(Transform item)
        {
            RadishTran = item;
            // These fixed values become the original pose that ShowItem restores after
            // OnAnswerRight has moved the radish and scaled it to zero.
            RadishTran.localPosition = new Vector3(24.6f, 47.1f, 0);
            RadishTran.localEulerAngles = new Vector3(0, 180, 27.5f);
            RadishTran.localScale = Vector3.one *700;

            _oriLoRadishPos = RadishTran.localPosition;
            _oriLoRadishEuler = RadishTran.localEulerAngles;
            _oriLoRadishScale = RadishTran.localScale;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            RadishTran.localPosition = _oriLoRadishPos;
            RadishTran.localEulerAngles = _oriLoRadishEuler;
            RadishTran.localScale = _oriLoRadishScale;
            base.ShowItem();
        }
    }
}
