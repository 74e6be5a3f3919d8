/*
 * Runs a level in which each answer item is bound to one of the props under "道具". Each prop has an
 * obstacle that slides aside when the answer is right, and a pheasant appears at the prop and
 * grows along a curve, then runs. In normal rounds it vanishes in a transform effect while the
 * obstacle slides back. On the last round the camera rotates and follows it instead.
 * FindGameObject gathers the props, and InitGameData computes the camera offset. InitItems binds
 * the props to the item widgets, which AddItemWidget makes HsBoLe0103ItemWidget so that the casts
 * below hold.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0103Block";

        private Camera _targetCamera;

        private Transform _chickenTran;

        private Transform _cameraEndPoint;

        private Transform _itemAll;

        private GameObject _hideEffect;

        private Animator _chickenAnimator;

        private AnimationCurve _showCurve;

        private Vector3 _offsetPos;

        private readonly System.Collections.Generic.List<Transform> _currentItems = new System.Collections.Generic.List<Transform>();

        private readonly float _barrierMoveDistance = 2f;

        private readonly System.Collections.Generic.List<Transform> _itemList = new System.Collections.Generic.List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items get the subclass so that InitItems and OnAnswerRight can cast them to read the
            // obstacle and positions.
            this.Items[index] = this.AddWidget<HsBoLe0103ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                // The growth curve is read by name from ComplexData. When there is no ComplexData,
                // a flat curve at 0 is used instead.
                this._showCurve = AppCore.ComplexData.GetCurve("曹冲_关卡4-3");
            }
            else
            {
                this._showCurve = AnimationCurve.Constant(0f, 1f, 0f);
            }
            // This offset keeps the end framing when the pheasant has moved. With the end point at
            // (0,5,-10) and the pheasant at the origin, the offset is (0,5,-10). If the pheasant
            // is later at (3,0,2), the camera goes to (3,5,-8).
            this._offsetPos = this._cameraEndPoint.position - this._chickenTran.position;
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            this._currentItems.Clear();
            // After OutOfOrder, only the first four props are used. The loop below needs at least
            // four children under "道具".
            this._itemList.OutOfOrder<Transform>();
            for (int i = 0; i < 4; i++)
            {
                this._currentItems.Add(this._itemList[i]);
            }
            // Items are indexed into _currentItems, so no more than four items can be bound.
            for (int j = 0; j < this.Items.Length; j++)
            {
                HsBoLe0103ItemWidget hsBoLe0103ItemWidget = (HsBoLe0103ItemWidget)this.Items[j];
                hsBoLe0103ItemWidget.SetItem(this._currentItems[j]);
                // Each item widget is placed on screen over its prop's "pos" child, mapped through
                // the target camera.
                hsBoLe0103ItemWidget.transform.position = this.OnSetPos(hsBoLe0103ItemWidget.Item3dPos.position, this._targetCamera);
            }
            // Props are bound before the base class fills in the words.
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBoLe0103ItemWidget item = (HsBoLe0103ItemWidget)itemBase;
            item.SpecialHide();
            // The count is raised first, so the check after the growth sees this answer.
            this._currentRoundCount++;
            this._chickenTran.position = item.ChickenPosTran.position;
            this._chickenTran.gameObject.SetActive(true);
            Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0103001.ogg", this.Token);
            // The obstacle moves +2 on x relative to where it is. The -2 move later brings it back
            // to its start.
            item.Obstacle.DOMoveX(this._barrierMoveDistance, 0.5f, false).SetRelative(true).SetLink(item.Obstacle.gameObject);
            Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0103002.ogg", this.Token);
            this._chickenTran.DOScale(1.5f, 0.5f).SetEase(this._showCurve).SetLink(this._chickenTran.gameObject)
                .OnComplete(delegate ()
                {
                    this._chickenAnimator.SetTrigger("Run");
                    if (this._currentRoundCount == this.RoundCount)
                    {
                        // On the final round, the rotation and the move both take 1.2s. The base
                        // class runs when the move ends, and the pheasant stays visible.
                        this._targetCamera.transform.DORotate(this._cameraEndPoint.eulerAngles, 1.2f, RotateMode.Fast).SetLink(this._targetCamera.gameObject);
                        this._targetCamera.transform.DOMove(this._chickenTran.transform.position + this._offsetPos, 1.2f, false).SetLink(this._targetCamera.gameObject).OnComplete(delegate ()
                        {
                            this._chickenAnimator.SetTrigger("累趴");
                            base.OnAnswerRight(item);
                        });
                        return;
                    }
                    // One second after the run starts, the effect plays at the pheasant. The
                    // pheasant is then reset to zero scale and hidden, so it grows from zero next
                    // time. The obstacle slides back after a further 1s delay, and the base class
                    // runs when it arrives.
                    this.AddTimeOut(delegate ()
                    {
                        // The effect holder is hidden and then played again, so it restarts at the
                        // new position.
                        EffectManager.HideHolders(this._hideEffect.name, this._hideEffect);
                        this._hideEffect.transform.position = this._chickenTran.position;
                        EffectManager.PlayHolders(this._hideEffect.name, this._hideEffect);
                        this._chickenTran.localScale = Vector3.zero;
                        this._chickenTran.gameObject.SetActive(false);
                        Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0103003.ogg", this.Token);
                        item.Obstacle.DOMoveX(-this._barrierMoveDistance, 0.5f, false).SetDelay(1f).SetRelative(true).SetLink(item.Obstacle.gameObject)
                    .OnStart(delegate ()
                    {
                        Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0103001.ogg", this.Token);
                    })
                    .OnComplete(delegate ()
                    {
                        base.OnAnswerRight(item);
                    });
                    }, 1f);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._targetCamera = base.FindObjectInGame<Camera>("Camera");
            this._chickenTran = base.FindObjectInGame<Transform>("野鸡");
            this._cameraEndPoint = base.FindObjectInGame<Transform>("CameraEndPoint");
            this._itemAll = base.FindObjectInGame<Transform>("道具");
            this._hideEffect = base.FindObjectInGame("通用变身效果01_场景层");
            this._chickenAnimator = this._chickenTran.GetComponent<Animator>();
            // Every child of "道具" becomes a candidate prop for InitItems.
            for (int i = 0; i < this._itemAll.childCount; i++)
            {
                this._itemList.Add(this._itemAll.GetChild(i));
            }
        }
    }
}
