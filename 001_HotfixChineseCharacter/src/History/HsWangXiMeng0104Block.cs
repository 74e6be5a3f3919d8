/*
 * Runs a drawing game in which each right answer flies that item's copy of a loaded prefab onto
 * the brush holder, plays the brush animation and reveals one texture tile. The tile is revealed
 * by tweening the material float "_length" from -250 to 250. Two picture renderers take turns:
 * they swap positions every round after round 0, so the picture being drawn always sits at picture
 * 0's starting spot. _currentRoundCount picks the tile, the slide and the duration.
 * SetTimeAndLength must read it before StartDraw increments it, and base.OnAnswerRight runs only
 * after the brush slide ends.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using static XPI.Res;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0104Block";

        private Animator _brush;

        private GameObject _backGround;
        private Transform[] _picture;
        private Transform[] _fixedPos;
        /// <summary>
        /// One material slot for each of the two renderers in _picture.
        /// </summary>
        private Material[] _mat = new Material[2];
        /// <summary>
        /// Texture offsets indexed by round number (0 to 11), laid out as four columns (u 0, 0.25,
        /// 0.5, 0.75) by three rows (v 0.333, 0.166, 0).
        /// </summary>
        Vector2[] _offsetValue;

        private Vector3 _oriPos;
        private float _slideLength;

        private float _totalTimer;

        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Misc.UIs.FrmWangXiMeng0104;
        }

        protected override async UniTask Load()
        {
            // If the block is destroyed during the await, it returns before touching any state; a
            // failed load leaves _itemPre null, and items then get no copy.
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterwangximeng.seg/prefab/item/毛笔.prefab", Token, default(ReleasePolicy));
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
                _itemPre = res.Result;
            // Cancellation of the base load is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiMeng0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each item gets its own instance under its transform, which SetItem then places
                // and records.
                GameObject obj = GameObject.Instantiate(_itemPre, tran);
                ((HsWangXiMeng0104ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        /// <summary>
        /// 节点绑定
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _brush = FindObjectInUI<Animator>("毛笔/汉字@毛笔_互动_画图");
            _backGround = FindObjectInUI("卷轴/新汉字-王希孟关卡-图画1");
            _picture = new Transform[2];
            _picture[0] = FindObjectInUI<Transform>("卷轴/画图1");
            _picture[1] = FindObjectInUI<Transform>("卷轴/画图2");
            _fixedPos = new Transform[2];
            _fixedPos[0] = FindObjectInUI<Transform>("草地");
            _fixedPos[1] = FindObjectInUI<Transform>("太阳");
            _offsetValue = new Vector2[12]
            {
                new Vector2(0, 0.333f),
                new Vector2(0.25f,0.333f),
                new Vector2(0.5f, 0.333f),
                new Vector2(0.75f, 0.333f),
                new Vector2(0, 0.166f),
                new Vector2(0.25f,0.166f),
                new Vector2(0.5f, 0.166f),
                new Vector2(0.75f, 0.166f),
                new Vector2(0, 0f),
                new Vector2(0.25f,0f),
                new Vector2(0.5f, 0f),
                new Vector2(0.75f, 0f),
            };
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // World position of the brush holder, restored after every stroke because
            // SetTimeAndLength may move the holder first.
            _oriPos = _brush.transform.parent.position;
            for (int i = 0; i < _picture.Length; i++)
            {
                // Renderer.material gives each renderer its own material instance, so changing
                // "_length" on one picture leaves the other alone.
                _mat[i] = _picture[i].GetComponent<Renderer>().material;
                // Both pictures start at the tween's starting value and show tiles 0 and 1.
                _mat[i].SetFloat("_length", -250);
                _mat[i].SetTextureOffset("_MainTex", _offsetValue[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWangXiMeng0104ItemWidget item = (HsWangXiMeng0104ItemWidget)itemBase;
            SetTimeAndLength();
            // The item turns and flies to the brush holder over one second; SetLink kills the
            // tweens if the item's object is destroyed.
            item.Effect.DORotate(_brush.transform.parent.eulerAngles, 1, RotateMode.Fast).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_brush.transform.parent.position, 1).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharacterwangximeng.seg/audio/sound/wxm0104001.ogg", Token, false);
                item.Effect.gameObject.SetActive(false);
                _brush.gameObject.SetActive(true);
                _brush.SetTrigger("Play");
                StartDraw();
                // The holder slides relatively along Y by _slideLength in 1.5 s; the reveal tween
                // runs on its own for _totalTimer, so it can still be running when
                // base.OnAnswerRight is called.
                _brush.transform.parent.DOMoveY(_slideLength, 1.5f).SetRelative().OnComplete(() => 
                {
                    _brush.SetTrigger("Idle");
                    _brush.gameObject.SetActive(false);
                    _brush.transform.parent.position = _oriPos;
                    base.OnAnswerRight(item);
                }).SetLink(_brush.gameObject);
            });
        }

        /// <summary>
        /// Defaults are a -300 slide and a 2.5 s reveal. For example, in round 3 the holder jumps
        /// to _fixedPos[0], slides -100 and reveals over 2 s; in round 4 it jumps to _fixedPos[1],
        /// slides -150 and reveals over 5 s.
        /// </summary>
        private void SetTimeAndLength()
        {
            _slideLength = -300;
            _totalTimer = 2.5f;
            // The counter has not yet been incremented here, so it names the round being answered.
            if (_currentRoundCount == 3 || _currentRoundCount == 9)
            {
                _totalTimer = 2;
                _slideLength = -100;
                _brush.transform.parent.position = _fixedPos[0].position;
            }
            else if (_currentRoundCount == 4 || _currentRoundCount == 11)
            {
                _totalTimer = 5f;
                _slideLength = -150;
                _brush.transform.parent.position = _fixedPos[1].position;
            }
        }

        private void StartDraw()
        {
            if (_currentRoundCount == 0)
            {
                // Round 0 draws picture 0 where it stands and hides the background once the reveal
                // completes.
                DrawProcess(0, () => _backGround.SetActive(false));
            }
            else if (_currentRoundCount % 2 == 1)
            {
                // Round 1: the swap puts picture 1 at picture 0's spot, and picture 1 is drawn
                // with tile 1. Round 2 swaps back and draws picture 0 with tile 2.
                ChangePos(_picture[0], _picture[1]);
                DrawProcess(1);
            }
            else
            {
                ChangePos(_picture[1], _picture[0]);
                DrawProcess(0);
            }
            // Incremented only after DrawProcess has read the tile offset for this round.
            _currentRoundCount++;
        }

        private void DrawProcess(int index, System.Action action = null)
        {
            // "_length" is reset to -250 and read back as the tween's start value, so a picture
            // drawn before starts again from the beginning.
            _mat[index].SetFloat("_length", -250);
            _mat[index].SetTextureOffset("_MainTex", _offsetValue[_currentRoundCount]);
            float value = _mat[index].GetFloat("_length");
            // The local value is captured by the closures; each update writes it into the shader
            // until it reaches 250. The tween is linked to the game prefab.
            DOTween.To(() => value, x => value = x, 250, _totalTimer).OnUpdate(() =>
            {
                _mat[index].SetFloat("_length", value);
            }).OnComplete(() => action?.Invoke()).SetLink(_view.GamePrefab);
        }

        private void ChangePos(Transform pos1, Transform pos2)
        {
            // Swaps the world positions of the two transforms.
            Vector3 temp = pos1.position;
            pos1.position = pos2.position;
            pos2.position = temp;
        }
    }
}
