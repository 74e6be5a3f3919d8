/*
 * Runs a drawing round. Each right answer moves the item's model onto the _brush animator, which
 * plays, slides down and is then reset, while one picture quad is wiped in with a new texture
 * region. The two quads take turns: after the first step, each step swaps their positions and
 * draws on the other quad. The first step also hides _backGround once its wipe ends. _currentIndex
 * counts draws started and selects the timing, the start point and the texture region.
 */
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using static Hotfix.ChineseCharacter.History.HistoryRes;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0405Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0405Block";

        private Animator _brush;
        private GameObject _itemPre;

        private Vector3 _oriPos;
        private GameObject _backGround;
        private Transform[] _picture;
        private Transform _fixedPos;
        private Vector2[] _offsetValue;
        private Material[] _mat=new Material[2];

        /// <summary>
        /// The brush's vertical travel and the wipe duration for one draw, both set by
        /// SetTimeAndLength at each step.
        /// </summary>
        private float _slideLength;
        private float _totalTimer;
        /// <summary>
        /// Counts draws started so far; it indexes _offsetValue and decides which quad is drawn.
        /// </summary>
        private int _currentIndex=0;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmWangXiMeng0405;
        }

        protected async override UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>( $"{AB_HsCharacterWangXiMeng}/prefab/item/毛笔.prefab",Token);
            if (Destroyed) return;//防止异步触发
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
           await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _brush = FindObjectInUI<Animator>("毛笔/汉字@毛笔_互动_画图");
            _backGround= FindObjectInUI("卷轴/新汉字-王希孟关卡-图画1");
            _picture=new Transform[2];
            _picture[0] = FindObjectInUI<Transform>("卷轴/画图1");
            _picture[1] = FindObjectInUI<Transform>("卷轴/画图2");
            _fixedPos= FindObjectInUI<Transform>("下面的山");
            // Texture offsets for successive draws, stepping 0.25 across and moving down one row
            // every four entries.
            _offsetValue = new []
            {
                new Vector2(0,0.833f), new Vector2(0.25f,0.833f),new Vector2(0.5f,0.833f),new Vector2(0.75f,0.833f),
                new Vector2(0, 0.666f), new Vector2(0.25f, 0.666f), new Vector2(0.5f, 0.666f), new Vector2(0.75f, 0.666f),
                new Vector2(0, 0.5f), new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.75f, 0.5f)
            };
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiMeng0405ItemWidget>(tran);
            if (_itemPre!=null)
            {
                GameObject obj = Object.Instantiate(_itemPre, tran);
                (Items[index] as HsWangXiMeng0405ItemWidget).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _oriPos = _brush.transform.parent.position;

            for (int i = 0; i < _picture.Length; i++)
            {
                // Renderer.material gives this renderer its own material instance, so each quad's
                // _length is hidden separately; quad i starts on offset i.
                _mat[i] = _picture[i].GetComponent<Renderer>().material;
                _mat[i].SetFloat("_length",-250);
                _mat[i].SetTextureOffset("_MainTex", _offsetValue[i]);
            }

        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsWangXiMeng0405ItemWidget;
            // This must run before the tweens below, because on steps 0 and 4 it moves the brush
            // whose position they target.
            SetTimeAndLength();
            item.Effect.DORotate(_brush.transform.parent.eulerAngles,1).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_brush.transform.parent.position, 1).SetLink(item.Effect.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync($"{AB_HsCharacterWangXiMeng}/audio/sound/wxm0405001.ogg",Token);
                    item.Effect.gameObject.SetActive(false);
                    _brush.gameObject.SetActive(true);
                    _brush.SetTrigger("Play");
                    StartDraw();
                    // Two 0.75 s relative moves run back to back. With _slideLength at -300 the
                    // brush moves by (-100,-150) and then (200,-150), ending 100 right and 300
                    // down.
                    _brush.transform.parent.DOMove(new Vector3(-100, _slideLength / 2, 0), 0.75f).SetRelative()
                        .SetLink(_brush.gameObject);
                    _brush.transform.parent.DOMove(new Vector3(200, _slideLength / 2, 0), 0.75f).SetDelay(0.75f)
                        .SetLink(_brush.gameObject).SetRelative().OnComplete(() =>
                        {
                            _brush.SetTrigger("Idle");
                            _brush.gameObject.SetActive(false);
                            _brush.transform.parent.position= _oriPos;
                            base.OnAnswerRight(item);
                        });
                });
        }

        private void SetTimeAndLength()
        {
            _slideLength = -300;
            _totalTimer = 2.5f;
            // Steps 0 and 4 use a shorter 2 s wipe and a 180-unit slide, and they start from
            // _fixedPos.
            if (_currentIndex==0|| _currentIndex == 4)
            {
                _totalTimer = 2f;
                _slideLength = -180;
                _brush.transform.parent.position = _fixedPos.position;
            }
        }

        private void StartDraw()
        {
            if (_currentIndex==0)
            {
                // On the first draw only, the quads keep their layout and the background is hidden
                // once the wipe finishes.
                DrawProcess(0, ()=> _backGround.SetActive(false));
            }
            else if (_currentIndex % 2 == 1)
            {
                // ChangePos swaps both positions, so argument order makes no difference; odd steps
                // draw on quad 1 and even steps on quad 0.
                ChangePos(_picture[0],_picture[1]);
                DrawProcess(1);
            }
            else
            {
                ChangePos(_picture[1], _picture[0]);
                DrawProcess(0);
            }

            // The increment comes after DrawProcess because DrawProcess reads the current index
            // for the texture offset.
            _currentIndex++;
        }

        private void DrawProcess(int index,System.Action action=null)
        {
            // Resets the wipe and picks this step's region; for example, step 1 on quad 1 uses
            // offset (0.25, 0.833).
            _mat[index].SetFloat("_length", -250);
            _mat[index].SetTextureOffset("_MainTex", _offsetValue[_currentIndex]);
            float value = _mat[index].GetFloat("_length");
            // Tweens a local copy from -250 to 250 over _totalTimer and writes it into the
            // material on each update. The link kills the tween when the game prefab is destroyed.
            DOTween.To(() => value, x => value = x, 250, _totalTimer)
                .OnUpdate(() => { _mat[index].SetFloat("_length", value); }).OnComplete(()=>action?.Invoke()).SetLink(_view.GamePrefab);
        }

        private void ChangePos(Transform pos1,Transform pos2)
        {
            Vector3 pos = pos1.position;
            pos1.position = pos2.position;
            pos2.position = pos;
        }
    }

    public class HsWangXiMeng0405ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsWangXiMeng0405ItemWidget(Transform transform) : base(transform)
        {

        }

        private Vector3 _oriPos;
        private Vector3 _oriAngle;

        public void SetItem(Transform item)
        {
            Effect = item;
            // Forces a fixed local pose and a 1.4 scale on the new model, then records that pose
            // for ShowItem.
            item.localPosition = new Vector3(4.7f, 7.6f, -41.7f);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one*1.4f;

            _oriAngle = Effect.localEulerAngles;
            _oriPos = Effect.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // The model must be reactivated because OnAnswerRight deactivates it after its move.
            Effect.gameObject.SetActive(true);
            Effect.localEulerAngles = _oriAngle;
            Effect.localPosition = _oriPos;
            base.ShowItem();
        }
    }
}
