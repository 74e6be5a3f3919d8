/*
 * Builds a fire magic circle inside the game prefab and, on each right answer, sends two effect
 * objects to successive points on it. Load waits for the base load, then loads and places the
 * circle prefab and wraps it as a MagicCircleWidget, which SetMove later needs for its Points and
 * effects. Only the second effect's arrival advances the round. The final round adds a finish
 * effect, a camera move and a scaled, animated end figure before base handling.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0502Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// Next circle point to target; it grows by _itemEffectNum per right answer and is not
        /// reset here.
        /// </summary>
        private int _currentIndex;
        public const string NAME = "HsFengHuang0502Block";
        private Camera _sceneCamera;
        private Transform _endShowTrans;
        private Transform _cameraEnd;
        
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _endShowTrans = FindObjectInGame<Transform>("大暑_NOani_0");
            _cameraEnd = FindObjectInGame<Transform>("CameraEndPoint");
        }
        
        protected override async UniTask Load()
        {
            // Base cancellation is swallowed here, so the circle load still runs and is checked
            // through Token and Destroyed.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may be torn down during the await; in that case nothing is instantiated.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    GameObject magic_circle = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                    magic_circle.transform.localScale = Vector3.one*1.35f;
                    magic_circle.transform.localPosition = new Vector3(0, 0.01f, 2.9f);
                    magic_circle.transform.localEulerAngles= Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(magic_circle.transform);
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // With two effects and _currentIndex at 0, the first answer targets points 0 and 1,
            // and the second targets points 2 and 3.
            for (var i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // The index is passed by value before incrementing, so each tween keeps its own
                // point.
                SetMove(_itemEffectTrans[i], _currentIndex, i==_itemEffectNum-1,()=>base.OnAnswerRight(item));
                _currentIndex++;
            }
           
        }

        private void SetMove(Transform effect, int index, bool isLast,System.Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera),1f)
                .SetLink(effect.gameObject).OnComplete((() =>
                {
                    _magicCircle.PlayPoint(index);
                    // Both flights last 1 second; only the last one counts the round and calls
                    // base handling.
                    if (isLast)
                    {
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _magicCircle.PlayFinishEffect();
                            _sceneCamera.transform.DOMove(_cameraEnd.position, 1.5f).
                                SetLink(_sceneCamera.gameObject);
                            _endShowTrans.DOScale(2.8f, 1f)
                                .SetLink(_endShowTrans.gameObject).OnComplete(() =>
                                {
                                    _endShowTrans.GetComponent<Animator>().SetTrigger("召唤舞蹈");
                                    // Base handling is delayed by AddTimeOut with 2 so the
                                    // triggered animation can play.
                                    AddTimeOut(()=>action?.Invoke(),2);
                                });      
                        }
                        else
                        {
                            action?.Invoke();
                        }
                        
                    }
                }));
        }
    }
}
