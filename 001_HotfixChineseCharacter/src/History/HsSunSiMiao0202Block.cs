/*
 * Runs a water-scooping round. Each item widget carries its own ladle model, instantiated from a
 * prefab that is loaded before the base load. A right answer hides that ladle and animates a
 * single scene ladle: it flies in from the widget's ladle, scoops, moves to a pour point and
 * pours, and the water plane rises. The scene ladle is reused every round, so OnAnswerRight resets
 * its rotation on entry and its position at the end, using the values InitGameData records.
 * base.OnAnswerRight runs only after the whole sequence finishes.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunSiMiao0202Block";

        private Transform _ladle;
        private Animator _ladleAnim;
        private Transform _waterPlane;
        private Vector3 _waterPosition;
        private Transform _waterPoint;
        private Vector3 _oriRot;
        private GameObject _getWaterEffect;
        private GameObject _pourWaterEffect;
        private Transform _pourPoint;
        private Camera _sceneCamera;
        private GameObject _itemPre;
        /// <summary>
        /// The local height the water plane rises on each right answer.
        /// </summary>
        private float _waterPlaneUpFactor;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactersunsimiao.seg/prefab/item/舀水勺子.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            // If the load fails, _itemPre stays null and widgets are created without a ladle.
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // With SuppressCancellationThrow, a cancelled base load completes without throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _ladle = FindObjectInGame<Transform>("勺子");
            _ladleAnim = FindObjectInGame<Animator>("勺子/勺子");
            _waterPlane = FindObjectInGame<Transform>("新汉字-水桶/新汉字-水桶水001");
            _waterPoint = FindObjectInGame<Transform>("舀水点");
            _getWaterEffect = FindObjectInGame("勺子/勺子/舀水特效");
            _pourWaterEffect = FindObjectInGame("勺子/勺子/shaozi_00/倒水特效");
            _pourPoint = FindObjectInGame<Transform>("倒水点");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
           
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunSiMiao0202ItemWidget>(tran);
            // A ladle is instantiated under each item transform only when the prefab loaded.
            if (_itemPre!=null)
            {
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsSunSiMiao0202ItemWidget)Items[index]).SetItem(item.transform);
            }

        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _waterPlaneUpFactor = 0.0156166665f;
            // The scoop point's position is kept both as the ladle's resting place and as the end
            // point of each fly-in.
            _waterPosition = _waterPoint.position;
            _ladle.position = _waterPosition;
            _ladle.gameObject.SetActive(false);
            // Read after the ladle is placed, this becomes the rotation restored at the start of
            // every right answer.
            _oriRot = _ladle.eulerAngles;
            EffectManager.HideHolders(_pourWaterEffect.name, _pourWaterEffect);
        }

        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // Projects a UI-space position to the screen through the UI camera, then sets z to the
            // scene camera's z plus 10 and uses it as the depth for ScreenToWorldPoint.
            Vector3 posF = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            posF.z = _sceneCamera.transform.position.z + 10;
            return _sceneCamera.ScreenToWorldPoint(posF);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSunSiMiao0202ItemWidget)itemBase;
            item.SpecialHide();
            item.Ladle.gameObject.SetActive(false);
            _ladle.eulerAngles = _oriRot;
            _ladle.gameObject.SetActive(true);
            // With From(), the scale tweens from 1 to the ladle's current scale, and the position
            // tweens from the widget ladle's projected point to _waterPosition. The ladle
            // therefore appears to leave the UI and land at the water.
            _ladle.DOScale(1, 1).From().SetLink(_ladle.gameObject);
            _ladle.DORotate(new Vector3(-50, 0, 0), 1).SetLink(_ladle.gameObject);
            _ladle.DOMove(GetWorldPosition(item.Ladle.position), 1).From().SetLink(_ladle.gameObject).OnComplete(delegate 
            {
                EffectManager.PlayHolders(_getWaterEffect.name,_getWaterEffect);
                Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0202001.ogg", Token);
                _ladleAnim.SetTrigger("舀水");
                // After a 1.5 s scoop pause, the ladle takes 0.6 s to reach the pour point.
                _ladle.DOMove(_pourPoint.position, 0.6f).SetDelay(1.5f).SetLink(_ladle.gameObject).OnComplete(delegate () 
                {
                    EffectManager.HideHolders(_getWaterEffect.name, _getWaterEffect);
                    // Counted from arrival at the pour point: the pour effect shows from 0.4 s to
                    // 1.3 s, the water rises from 0.8 s to 2.5 s, and the ladle slides away from
                    // 2.7 s to 3.7 s.
                    _ladleAnim.SetTrigger("倒水");
                    AddTimeOut(delegate 
                    {
                        EffectManager.PlayHolders(_pourWaterEffect.name, _pourWaterEffect);
                    }, 0.4f);
                    _waterPlane.DOBlendableLocalMoveBy(Vector3.up * _waterPlaneUpFactor, 1.7f).SetDelay(0.8f).SetLink(_waterPlane.gameObject);
                    AddTimeOut(delegate 
                    {
                        EffectManager.HideHolders(_pourWaterEffect.name, _pourWaterEffect);
                    },1.3f);
                    _ladle.DOBlendableMoveBy(Vector3.right * 10, 1).SetDelay(2.7f).SetLink(_ladle.gameObject).OnComplete(delegate
                    {
                        _ladle.gameObject.SetActive(false);
                        // Resetting the position makes the next round's fly-in end at the scoop
                        // point again.
                        _ladle.position = _waterPosition;
                        base.OnAnswerRight(item);
                    });
                });
            });
        }
    }
}
