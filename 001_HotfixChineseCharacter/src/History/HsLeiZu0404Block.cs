/*
 * Runs the fourth LeiZu level, in which correct answers first send a scissor to cut cloth over
 * three rounds and then send a brush to dye the finished garment. Load fetches the scissor and
 * brush prefabs, AddItemWidget clones both under every answer item, and FindGameObject gathers the
 * scene models plus the UI drop points for each tool. OnAnswerRight picks the cutting or brushing
 * step from the shared _index. That step moves the item's current tool to a drop point, plays the
 * animation, advances _index and only then calls the base answer handling.
 */
using PureMVC.Patterns.Facade;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.History;
using Hotfix.ChineseCharacter.Misc;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 嫘祖关卡4
    /// </summary>
    public class HsLeiZu0404Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLeiZu0404Block";
        /// <summary>
        /// Scissor prefab; stays null if loading fails, and then no tool clones are made.
        /// </summary>
        private GameObject _itemPre1;
        private GameObject _itemPre2;
        private MeshRenderer _cloths1;
        private Transform _cloths2;
        private Animator _brushAnim;
        /// <summary>
        /// Animator that plays the cut clips "cut_1", "cut_2" and so on, chosen by _animaIndex.
        /// </summary>
        private Animator _jDCAnim;
        private GameObject _jianDaoModel;
        private GameObject _shuaZiModel;
        /// <summary>
        /// Scissor drop points in child order, indexed directly by _index during cutting (0, 2 and
        /// 4).
        /// </summary>
        private Transform[] _jianDao;
        /// <summary>
        /// Brush drop points, indexed by _index - 6 once cutting has left _index at 6.
        /// </summary>
        private Transform[] _shuaZi;
        /// <summary>
        /// Shared step counter. Each cutting round adds 2 and each brushing round adds 1.
        /// </summary>
        int _index;
        int _animaIndex = 1;
        /// <summary>
        /// Current dye edge fed to the garment material's "_length" float. It starts at -1.05 and
        /// moves toward _endDelta.
        /// </summary>
        float _currentDelta = -1.05f;
        float _endDelta = 1.05f;
        MaterialPropertyBlock _materialBlock;
        float _delta;
        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
            this._uiProfile = UIs.FrmLeiZu0404;
        }

        protected override async UniTask Load()
        {
            var item1 = await AppCore.Res.LoadAsync<GameObject>("hscharacterleizu.seg/prefab/item/剪刀.prefab", Token);
            // Returns here if the block was destroyed while the load was awaited, so no fields are
            // set on a dead block.
            if (Destroyed) return;
            if (item1 != null && item1.Result != null)
            {
                this._itemPre1 = item1.Result;
            }

            var item2 = await AppCore.Res.LoadAsync<GameObject>("hscharacterleizu.seg/prefab/item/刷子.prefab", Token);
            if (Destroyed) return;
            if (item2 != null && item2.Result != null)
            {
                this._itemPre2 = item2.Result;
            }
            // Cancellation of the base load is swallowed instead of thrown out of this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._cloths1 = this.FindObjectInGame<MeshRenderer>("新汉字-嫘祖关卡4-成衣（-1.05~1.05）");
            this._cloths2 = this.FindObjectInGame<Transform>("新汉字-嫘祖关卡4-版型纸02");

            this._brushAnim = this.FindObjectInGame<Animator>("新汉字-嫘祖关卡4-版型纸02/汉字@刷子_互动_刷颜色");
            this._jDCAnim = this.FindObjectInGame<Animator>("汉字@剪刀_互动_裁剪布");
            this._jianDaoModel = FindObjectInGame("汉字@剪刀_互动_裁剪布/剪刀");
            this._shuaZiModel = FindObjectInGame("新汉字-嫘祖关卡4-版型纸02/汉字@刷子_互动_刷颜色 (1)");

            var jianDao = this.FindObjectInUI<Transform>("剪刀落点");
            this._jianDao = new Transform[jianDao.childCount];
            for (int i = 0; i < jianDao.childCount; i++)
            {
                this._jianDao[i] = jianDao.GetChild(i);
            }
            var shuaZi = this.FindObjectInUI<Transform>("刷子落点");
            this._shuaZi = new Transform[shuaZi.childCount];
            for (int i = 0; i < shuaZi.childCount; i++)
            {
                this._shuaZi[i] = shuaZi.GetChild(i);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsLeiZu0404ItemWidget>(tran);
            // Clones are made only when both prefabs loaded. Otherwise the widget keeps no current
            // tool, and ToolMove then runs its callback at once.
            if (this._itemPre1 != null && this._itemPre2 != null)
            {
                var item = GameObject.Instantiate(this._itemPre1, tran);
                var item2 = GameObject.Instantiate(this._itemPre2, tran);
                (Items[index] as HsLeiZu0404ItemWidget).SetItem(item.transform, item2.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            this._materialBlock = new MaterialPropertyBlock();
            // Splits the dye range into six equal steps: (1.05 - (-1.05)) / 6 = 0.35.
            this._delta = (this._endDelta - this._currentDelta) / 6;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLeiZu0404ItemWidget item = (HsLeiZu0404ItemWidget)itemBase;
            // Cutting covers _index values 0, 2 and 4. After the third cut _index is 6, so every
            // later answer goes to brushing.
            if (this._index < 5)
            {
                Success1(item);
            }
            else
            {
                Success2(item);
            }
        }

        /// <summary>
        /// The cutting step plays two cut clips per round and passes the answer to the base handler
        /// after 3 s.
        /// </summary>
        void Success1(HsLeiZu0404ItemWidget item)
        {
            void OnSuccess()
            {
                this._jianDaoModel.SetActive(true);
                Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0404001.ogg", this.Token, true);
                // Example: the second round starts with _animaIndex 3, plays cut_3, then cut_4 at
                // 1.5 s, and leaves _animaIndex at 5.
                this._jDCAnim.CrossFade("cut_" + this._animaIndex, 0.2f);
                this.AddTimeOut(
                    () =>
                    {
                        // This 1.5 s timeout runs before the 3 s one, so the _index == 5 check
                        // below sees the odd value reached after the third cut.
                        this._index++;
                        this._animaIndex++;
                        this._jDCAnim.CrossFade("cut_" + this._animaIndex, 0.2f);
                    },
                    1.5f);

                this.AddTimeOut(
                    () =>
                    {
                        // After the last cut, the garment and pattern paper appear, the scissor
                        // rig hides, and every item switches its tool to the brush.
                        if (this._index == 5)
                        {
                            this._cloths1.gameObject.SetActive(true);
                            this._cloths2.gameObject.SetActive(true);
                            this._jDCAnim.gameObject.SetActive(false);
                            for (int i = 0; i < Items.Length; i++)
                            {
                                ((HsLeiZu0404ItemWidget)Items[i]).Scissor.gameObject.SetActive(false);
                                ((HsLeiZu0404ItemWidget)Items[i]).SetCurrentTool(((HsLeiZu0404ItemWidget)Items[i]).Brush);
                            }
                        }
                        else
                        {
                            this._jianDaoModel.SetActive(false);
                        }

                        // Stops the cutting sound that was started in OnSuccess.
                        Audio.Sound.GetInfo("hscharacterleizu.seg/audio/sound/lzhd0404001.ogg")?.Stop(false, true);
                        this._index++;
                        this._animaIndex++;
                        this._currentRoundCount++;
                        base.OnAnswerRight(item);
                    },
                    3f);
            }
            item.ToolMove(this._jianDao[this._index], OnSuccess);
        }

        void Success2(HsLeiZu0404ItemWidget item)
        {
            // Each brushing round dyes one more 0.35 step of the garment, using the brush point
            // matching this round.
            item.ToolMove(this._shuaZi[this._index - 6], () =>
            {
                this._shuaZi[this._index - 6].gameObject.SetActive(true);
                this._shuaZi[this._index - 6].GetComponent<Animator>().SetTrigger("Play");
                // Keeps the starting edge in a local for the tween and advances _currentDelta to
                // the target. Example: on the first brush round the tween goes from -1.05 to
                // -0.70.
                var value = this._currentDelta;
                this._currentDelta += this._delta;
                DOTween.To(() => value, x =>
                {
                    value = x;
                    this._materialBlock.SetFloat("_length", value);
                    _cloths1.SetPropertyBlock(this._materialBlock);
                }, this._currentDelta, 1.5f).SetLink(_cloths1.gameObject).OnComplete(() =>
                {
                    // _index is still unchanged here, so the same drop point is ended and hidden.
                    this._shuaZi[this._index - 6].GetComponent<Animator>().SetTrigger("End");
                    this._shuaZi[this._index - 6].gameObject.SetActive(false);
                    this._index++;
                    this.AddTimeOut(() =>
                    {
                        _currentRoundCount++;
                        // On the last round an extra 0.5 s passes before the base handler. On
                        // other rounds the brush animation shifts 0.21 down for the next stroke.
                        if (_currentRoundCount >= RoundCount)
                        {
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        }
                        else
                        {
                            this._brushAnim.transform.position += new Vector3(0, -0.21f, 0);
                            base.OnAnswerRight(item);
                        }
                    }, 0.5f);
                });
            });
        }
    }
}
