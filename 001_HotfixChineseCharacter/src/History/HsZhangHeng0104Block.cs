/*
 * Runs a gong round in which each right answer flies the item's hammer copy to a fixed point under
 * the UI root. It then shows the scene hammer and runs HitTheGong, which drives the gong animator
 * and restarts the hit effect three times at rising speeds. Part way through, the callback
 * brightens the moon halo and advances the moon shader's _Transition by one step. After the last
 * round the camera moves and rotates to its end point before the base handler runs. Load fetches
 * the hammer prefab before base.Load, and AddItemWidget attaches a copy of it only if that load
 * produced one.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhangHeng0104Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private Animator _gongAnim;

        private GameObject _gongHammer;

        private GameObject _itemPre;

        private GameObject _moon;

        private Transform _hammerRootBone;
        private Transform _gongHammerEndPoint;

        private Material _haloMat;

        private Material _moonMat;

        /// <summary>
        /// Alpha added to the halo tint each round; one twelfth of the material's starting alpha.
        /// </summary>
        private float _haloFactor;

        /// <summary>
        /// Per-round change of the moon's _Transition value.
        /// </summary>
        private float _showMoonFactor;

        //月亮出来的参数
        private float _currentTransition;

        /// <summary>
        /// World position of the hammer bone, restored after each strike's slide-away so the next
        /// strike starts from the same place.
        /// </summary>
        private Vector3 _hammerOriPos;
        private readonly float _effectDelay;
        /// <summary>
        /// Waits inside HitTheGong; the callback fires after the first two waits, 1.9 + 1.5 = 3.4 s
        /// after the strike starts.
        /// </summary>
        private readonly float _firstTime = 1.9f;
        private readonly float _secondTime = 1.5f;
        private readonly float _thirdTime = 1.3f;
        private GameObject _hitEffect;
        private Animator _hitEffectAnim;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemPreTask = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterzhangheng.seg/prefab/item/锤.prefab", Token);
            // Skips storing the prefab if the block was destroyed during the await.
            if (Destroyed) return;
            if (itemPreTask is { Result: not null })
            {
                _itemPre = itemPreTask.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _gongAnim = FindObjectInGame<Animator>("汉字@锣_互动_敲锣");
            _gongHammer = FindObjectInGame("汉字@锣_互动_敲锣/新汉字-张衡关卡-锤");
            _moon = FindObjectInGame("新汉字-张衡关卡-月亮");
            _hammerRootBone = FindObjectInGame<Transform>("汉字@锣_互动_敲锣/Point_all/Point_chui");
            _hitEffect = FindObjectInGame("汉字@锣_互动_敲锣/新汉字-张衡关卡-锣/敲击特效");
            _hitEffectAnim = FindObjectInGame<Animator>("汉字@锣_互动_敲锣/新汉字-张衡关卡-锣/敲击特效/敲击特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Replaces the item slot with the hammer-aware widget, so OnAnswerRight can cast it
            // back.
            Items[index] = AddWidget<HsZhangHeng0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsZhangHeng0104ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The end point is created at runtime under the UI root; its world pose is the target
            // of the hammer flight.
            var go = new GameObject("锤Point");
            _gongHammerEndPoint = go.transform;
            _gongHammerEndPoint.SetParent(_uiProfile.uiObj.transform);
            _gongHammerEndPoint.localPosition = new Vector3(105.2f, -61.1f, 163);
            _gongHammerEndPoint.localEulerAngles = new Vector3(-15.847f, -7.736f, 116.759f);
            _gongHammerEndPoint.localScale = Vector3.one * 225.9f;

            // Renderer.material returns a per-renderer instance, so the fades below touch only
            // this moon.
            _haloMat = _moon.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material;
            // For example, a starting alpha of 0.6 gives 0.05 per round; the alpha is then zeroed
            // so the halo starts hidden.
            _haloFactor = _haloMat.GetColor("_TintColor").a / 12f;
            var color = _haloMat.GetColor("_TintColor");
            color.a = 0;
            _haloMat.SetColor("_TintColor", color);

            _moonMat = _moon.GetComponent<Renderer>().material;
            // Starting at 0, twelve steps of -1/12 bring _Transition to -1.
            _showMoonFactor = -1 / 12f;
            _currentTransition = 0;
            _moonMat.SetFloat("_Transition", _currentTransition);

            _hammerOriPos = _hammerRootBone.position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhangHeng0104ItemWidget)itemBase;
            // The hammer copy flies for 0.5 s, then the strike sound plays and the scene hammer is
            // shown.
            item.HammerMoveTo(_gongHammerEndPoint, _uiProfile.uiObj.transform, () =>
            {
                Audio.Sound.PlayAsync("hscharacterzhangheng.seg/audio/sound/zh0104001.ogg", Token);
                _gongHammer.gameObject.SetActive(true);
                AddCoroutine(HitTheGong(() =>
                {
                    // The target colour is computed from the current tint, so each round adds one
                    // _haloFactor on top of the last.
                    var tmpColor = _haloMat.GetColor("_TintColor");
                    tmpColor.a += _haloFactor;
                    DOTween.To(() => _haloMat.GetColor("_TintColor"), c => _haloMat.SetColor("_TintColor", c),
                            tmpColor, 0.3f).SetDelay(1f).SetLink(_moon.gameObject);
                    // The getter reads _currentTransition rather than the material, so the field
                    // must be advanced at 2.3 s; otherwise the next round would tween from the old
                    // value.
                    DOTween.To(() => _currentTransition, x => { _moonMat.SetFloat("_Transition", x); },
                            _currentTransition + _showMoonFactor, 0.3f).SetDelay(1f)
                        .SetLink(_moon.gameObject);
                    AddTimeOut(() =>
                    {
                        _currentTransition += _showMoonFactor;
                        // Pre-increment: with RoundCount 4, the fourth answer raises the counter
                        // to 4 and takes the camera path.
                        if (RoundCount == ++_currentRoundCount)
                        {
                            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                                .SetLink(_sceneCamera.gameObject);
                            // The base handler waits until the 1 s camera move completes.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                                .OnComplete(() => base.OnAnswerRight(item));
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }, 2.3f);
                }));
            });
        }

        private IEnumerator HitTheGong(System.Action callback)
        {
            // Enabling the animator with Speed 1 restarts the gong motion, and toggling the hit
            // effect off and on replays it.
            _gongAnim.enabled = true;
            _gongAnim.SetFloat("Speed", 1f);
            _hitEffect.SetActive(false);
            _hitEffect.SetActive(true);
            _hitEffectAnim.SetFloat("Speed", 0.8f);
            yield return Coro.Wait(_firstTime);
            _hitEffect.SetActive(false);
            _hitEffect.SetActive(true);
            _hitEffectAnim.SetFloat("Speed", 1f);
            yield return Coro.Wait(_secondTime);
            // Speed 0 freezes the gong animation for the third hit.
            _gongAnim.SetFloat("Speed", 0f);
            _hitEffect.SetActive(false);
            _hitEffect.SetActive(true);
            _hitEffectAnim.SetFloat("Speed", 1.2f);
            callback?.Invoke();
            yield return Coro.Wait(_thirdTime);
            // The animator is disabled so it no longer drives the hammer bone while the bone is
            // tweened.
            _gongAnim.enabled = false;
            // Slides the bone 10 world units along X, then hides the hammer and puts the bone back
            // at the saved position.
            _hammerRootBone.DOMoveX(10, 1f).SetRelative().SetLink(_hammerRootBone.gameObject)
                .OnComplete(() =>
                {
                    _gongHammer.gameObject.SetActive(false);
                    _hammerRootBone.position = _hammerOriPos;
                });
        }
    }
}
