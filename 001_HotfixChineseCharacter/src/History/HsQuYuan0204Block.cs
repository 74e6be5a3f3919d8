/*
 * Knocks down a scarecrow with a thrown stone for each correct answer. A stone prefab copy sits
 * under every item, and one scene stone is reused for every throw. On a right answer the sound
 * plays at once and the stone flies in 0.5s toward the round's scarecrow. On impact an effect
 * plays and the scarecrow tilts toward a randomly chosen target rotation. Half a second later a
 * vanish effect plays, the scarecrow shrinks to zero, and the round advances before the base
 * handler runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using XPI;
    using static XPI.Res;

    public class HsQuYuan0204Block : HsGameBaseBlock
    {
        /// <summary>
        /// Path peak height, fraction of the way to the target for the peak, and camera depth at
        /// which the stone appears.
        /// </summary>
        private readonly float _high = 1.2f;
        private readonly float _scale = 0.8f;
        private readonly float _relativeDep = 10f;
        public const string NAME = "HsQuYuan0204Block";
        private GameObject _itemPre;
        private Vector3[] _paths = new Vector3[2];
        private Camera _sceneCamera;
        private Transform _stone;
        private Transform _boomEffect;
        private Transform _disEffect;
        private List<Transform> _parts = new List<Transform>();
        /// <summary>
        /// Reference transforms whose euler angles serve as possible fallen poses.
        /// </summary>
        private List<Transform> _deathRotation = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharacterquyuan_seg.prefab.item._shi_tou_prefab, Token);
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                this._itemPre = res.Result;
            }

            await base.Load();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0204ItemWidget>(tran);
            if (this._itemPre != null)
            {
                var itemTemp = Object.Instantiate(this._itemPre, tran);
                ((HsQuYuan0204ItemWidget)Items[index]).SetItem(itemTemp.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = FindObjectInGame<Camera>("Camera");
            // This single stone is moved and shown for each throw instead of one per scarecrow.
            this._stone = FindObjectInGame<Transform>("新汉字-石头 (4)");
            this._boomEffect = FindObjectInGame<Transform>("砸到特效");
            this._disEffect = FindObjectInGame<Transform>("消失特效");
            foreach (Transform tran in FindObjectInGame<Transform>("稻草人"))
            {
                this._parts.Add(tran);
            }

            foreach (Transform tran in FindObjectInGame<Transform>("死亡旋转"))
            {
                this._deathRotation.Add(tran);
            }
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            var middlePos = ((endPos.position - starPos) * this._scale) + starPos;
            this._paths[0] = middlePos + (Vector3.up * this._high);
            // The end point is lifted 1.5 so the stone strikes above the scarecrow's pivot; target
            // (5,0,0) from (0,0,0) gives peak (4,1.2,0) and end (5,1.5,0).
            this._paths[1] = endPos.position + new Vector3(0f, 1.5f, 0f);
            return this._paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsQuYuan0204ItemWidget)itemBase;
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            worldPos.z = this._sceneCamera.transform.position.z + this._relativeDep;
            var realPos = this._sceneCamera.ScreenToWorldPoint(worldPos);
            item.Effect.gameObject.SetActive(false);
            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0204001.ogg", Token);

            this.GetPath(realPos, this._parts[this._currentRoundCount]);
            this._stone.position = realPos;
            this._stone.gameObject.SetActive(true);
            // This timer hides the stone at 0.4s, 0.1s before its 0.5s flight ends.
            this.AddTimeOut(() =>
            {
                this._stone.gameObject.SetActive(false);
            }, 0.4f);

            this._stone.DOPath(this._paths, 0.5f, PathType.CatmullRom).SetLink(this._stone.gameObject).OnComplete(() =>
            {
                this._boomEffect.position = this._parts[this._currentRoundCount].position;
                App.Main.EffectManager.PlayHolders(this._boomEffect.name, this._boomEffect.gameObject);
                // The int overload of Random.Range excludes the upper bound, so any listed
                // rotation can be chosen; the tilt starts after 0.1s and lasts 0.5s.
                this._parts[this._currentRoundCount].DORotate(this._deathRotation[Random.Range(0, this._deathRotation.Count)].eulerAngles, 0.5f).SetDelay(0.1f).SetLink(this._parts[this._currentRoundCount].gameObject).OnComplete(() =>
                {
                    this.AddTimeOut(() =>
                    {
                        // The effect is set one unit along the scarecrow's up axis, measured after
                        // the tilt.
                        this._disEffect.position = this._parts[this._currentRoundCount].position + this._parts[this._currentRoundCount].up * 1f;
                        App.Main.EffectManager.PlayHolders(this._disEffect.name, this._disEffect.gameObject);
                        // Scaling to zero hides the scarecrow while its GameObject stays active.
                        this._parts[this._currentRoundCount].localScale = Vector3.zero;
                        this._currentRoundCount++;
                        // About 1.6s pass between the answer and this call: 0.5 flight, 0.1 delay,
                        // 0.5 tilt and 0.5 wait.
                        base.OnAnswerRight(item);
                    }, 0.5f);
                });
            });
        }
    }
}
