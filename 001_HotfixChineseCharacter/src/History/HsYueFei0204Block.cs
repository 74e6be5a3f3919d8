/*
 * Loads a brush prefab and puts a copy on each answer item, then stages a brush animation on the
 * character parts as rounds are answered. The character and the brush animator are moved under the
 * UI object with fixed local poses. On a right answer the item's brush copy flies to the current
 * round's part, the scene brush plays, the part appears, and after a delay the round advances and
 * base right-answer handling runs.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 岳飞
/// </summary>
namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0204Block : HsGameBaseBlock
    {
        private Animator _brushAnim;
        private Transform _yuefei;
        private Transform[] _parts;

        private GameObject _itemPre;
        
        public const string NAME = "HsYueFei0204Block";
        
        /// <summary>
        /// Scaled by the UI root's x scale and added to the current part's world position to place
        /// the brush, so with a root scale of 0.01 the world offset is (1.92, -0.55, -1.5).
        /// </summary>
        private Vector3 _offset = new Vector3(192f, -55f, -150f);

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var go = await AppCore.Res.LoadAsync<GameObject>("hscharacteryuefei.seg/prefab/item/毛笔.prefab", Token);
            
            // Stops when the block was destroyed during the await, leaving fields and the base
            // load untouched.
            if (Destroyed) return;

            // If the load fails, _itemPre stays null and AddItemWidget adds no brush copy to the
            // items.
            if (go != null && go.Result != null)
            {
                _itemPre = go.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _brushAnim = FindObjectInGame<Animator>("汉字@毛笔_互动_画图");
            _yuefei = FindObjectInGame<Transform>("岳飞");
            var parts = FindObjectInGame<Transform>("岳飞/字");
            // Children keep their hierarchy order, and OnAnswerRight indexes this array by
            // _currentRoundCount, so there must be at least as many children as rounds.
            _parts = new Transform[parts.childCount];
            for (var i = 0; i < parts.childCount; i++)
            {
                _parts[i] = parts.GetChild(i);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _yuefei.SetParent(_uiProfile.uiObj.transform);
            _yuefei.localPosition = new Vector3(-15f, -735f, 962f);
            _yuefei.localEulerAngles = Vector3.zero;
            _yuefei.localScale = Vector3.one * 1700f;
            
            _brushAnim.transform.SetParent(_uiProfile.uiObj.transform);
            _brushAnim.transform.localPosition = new Vector3(83f, 32f, 775f);
            _brushAnim.transform.localEulerAngles = new Vector3(114f, 139f, -48f);
            _brushAnim.transform.localScale = new Vector3(500f, 500f, -500f);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // OnAnswerRight casts every answered item to this widget type, so each item must be
            // created here.
            Items[index] = AddWidget<HsYueFei0204ItemWidget>(tran);
            if (_itemPre != null)
            {
                var obj = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsYueFei0204ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsYueFei0204ItemWidget)itemBase;
            item.SpecialHide();
            // Places the scene brush beside the part for the current round before the flying copy
            // is tweened to it.
            _brushAnim.transform.position = _parts[_currentRoundCount].position + _offset * AppCore.UI.UIRoot.transform.localScale.x;
            // Divides the brush's world scale by the UI root scale to get the target scale, so the
            // flying copy ends up matching the scene brush.
            item.Effect.DOScale(_brushAnim.transform.lossyScale / AppCore.UI.UIRoot.transform.localScale.x, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DORotate(_brushAnim.transform.eulerAngles, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_brushAnim.transform.position, 1f).SetLink(item.Effect.gameObject).OnComplete(()=> 
            {
                item.Effect.gameObject.SetActive(false);
                _brushAnim.gameObject.SetActive(true);
                _brushAnim.SetTrigger("Play");
                Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0204001.ogg", Token);

                // The part appears 0.3 s into the brush animation, before the 1 s callback
                // increments the round, so it reveals the current part.
                AddTimeOut(()=>
                {
                    _parts[_currentRoundCount].gameObject.SetActive(true);
                }, 0.3f);
                
                AddTimeOut(()=> 
                {
                    _brushAnim.SetTrigger("Idle");
                    _brushAnim.gameObject.SetActive(false);
                    // Incremented before base.OnAnswerRight, so the base handling already sees the
                    // next round's index.
                    _currentRoundCount++;
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }
    }
}
