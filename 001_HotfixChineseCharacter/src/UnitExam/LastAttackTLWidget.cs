/*
 * Builds the last-attack timeline scene, loading and dressing a character and its suit pieces, and
 * starts its music. Initialize resolves the proxies, the PlayableDirector and the named child
 * nodes, then starts InitRole without awaiting it. InitRole loads the role body for the current
 * suit, binds it to the timeline and textures it, and only then loads the helmet, suit and weapon
 * fragments for the next suit. StartPlay swaps the music and hides the fragments when the cloth
 * flag is false. Every asset load uses the widget Token, and any load that is canceled or returns
 * no asset is skipped.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class LastAttackTLWidget : BaseWidget
    {
        /// <summary>
        /// 战斗服碎片
        /// </summary>
        private Transform _suitFragments;
        /// <summary>
        /// Parent slot for the helmet fragment. If it is missing, the instantiated helmet stays
        /// unparented but is still reset and textured.
        /// </summary>
        private Transform _helmet;
        private Transform _suit;
        private Transform _weapon;

        /// <summary>
        /// Node that receives the instantiated role body; when it is not found the body is left
        /// without a parent.
        /// </summary>
        private Transform _roleBody;
        /// <summary>
        /// Timeline whose outputs are rebound to the freshly loaded body in SetTLDate.
        /// </summary>
        public PlayableDirector _playableDirector;

        private UnitExamProxy _unitExamProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;

        protected LastAttackTLWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The proxies supply the current and next suit ids, the cloth-obtained flag and the
            // combatsuit segment update check used by every loader below.
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _playableDirector = transform.GetComponent<PlayableDirector>();


            _roleBody = transform.Find("测试多宝");

            _suitFragments = transform.Find("战斗服碎片");
            if (_suitFragments.gameObject != null)
            {
                _helmet = _suitFragments.Find("头盔");
                _suit = _suitFragments.Find("衣服");
                _weapon = _suitFragments.Find("武器");
            }

            // Not awaited, so Initialize returns while assets are still loading, and StartPlay can
            // run before the body or fragments exist.
            InitRole().Forget();
        }
        private async UniTaskVoid InitRole()
        {
            // Runs in order: fragment loading starts only after the body and its textures are
            // done.
            await LoadRoleBody();
            await LoadSuitFragments();
        }
        public void StartPlay()
        {
            // Stops the current background music by notification before the fixed clip is played.
            AppCore.Facade.SendNotification("audioplaymanagercmds_stop_bgm");

            Audio.Sound.Play("unitexam.seg/audio/bgm/bgmcgboss01061.ogg");
            // Hides every fragment child when the flag is false, the same as LoadSuitFragments
            // does.
            if (!_unitExamProxy.isHasClothObtained)
            {
                for (int i = 0; i < _suitFragments.transform.childCount; i++)
                {
                    _suitFragments.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        private async UniTask LoadRoleBody()
        {
            // Example: CurrentSuitId "A_B" gives fileName "A"; an id without an underscore is used
            // whole.
            var fileName = RemoveAfterUnderscore(_unitExamProxy.CurrentSuitId);
            var path = $"unitexam.seg/prefab/rolesuit/{fileName}.prefab";
            // The prefab comes from the unitexam segment by default. It is read from the
            // combatsuit segment only when the suit id is not "日常" and that segment needs no
            // update.
            if (_unitExamProxy.CurrentSuitId.Equals("日常") == false && _segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit") == false)
            {
                path = $"combatsuit.seg/prefab/{fileName}.prefab";
            }
            IRes<GameObject> res = null;

            // SuppressCancellationThrow returns a (canceled, value) pair instead of throwing, so
            // Item1 true means the Token was canceled and nothing is spawned.
            var getValueResult = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask().SuppressCancellationThrow();
            bool result = getValueResult.Item1;
            res = getValueResult.Item2;
            if (!result && null != res.Result)
            {
                var body = UnityEngine.Object.Instantiate(res.Result);
                if (_roleBody != null)
                {
                    body.transform.SetParent(_roleBody);
                }
                // SetParent keeps the world position by default, so this reset is what puts the
                // body at the parent's origin with unit scale.
                body.transform.Reset();
                App.Main.GameObjectExtension.SetLayer(body, 8);
                // The timeline is bound before the texture loads are awaited, so the binding does
                // not wait on them.
                SetTLDate(body.transform);

                await LoadSuitTexture(_unitExamProxy.CurrentSuitId, body.transform);
                // A wing texture is loaded only for bodies whose file name contains "闪电".
                if (fileName.Contains("闪电"))
                {
                    await LoadSuitWing(_unitExamProxy.CurrentSuitId, body.transform);
                }
            }
        }
        /// <summary>
        /// Returns the text before the first underscore. "a_b_c" gives "a", and an input with no
        /// underscore, including an empty string, is returned unchanged.
        /// </summary>
        public string RemoveAfterUnderscore(string input)
        {
            int index = input.IndexOf('_');
            if (index != -1)
            {
                return input.Substring(0, index);
            }
            return input;
        }

        private async UniTask LoadSuitTexture(string suitId, Transform body)
        {
            // Suit ids without an underscore keep the prefab's own textures.
            if (suitId.Contains("_"))  //不是日常
            {
                // Textures exist only in the combatsuit segment, so nothing is loaded while that
                // segment still needs an update.
                if (_segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit") == false)  //是新资源时更新
                {
                    // The RoleSuits row's Color names the files. Example: suitId "A_B" with Color
                    // "C" gives "combatsuit.seg/texture/A_B/C.png" and ".../C_武器.png".
                    var table = Finder.Get<RoleSuits>(suitId);

                    var path = $"combatsuit.seg/texture/{suitId}/{table.Color}.png";
                    var path2 = $"combatsuit.seg/texture/{suitId}/{table.Color}_武器.png";

                    string[] paths = {
                        path,
                        path2,
                    };

                    // The textures load one after another. A canceled or missing texture is
                    // skipped, and the loop goes on to the next path.
                    foreach (var item in paths)
                    {
                        var getValueResult = await AppCore.Res.LoadAsync<Texture>(item, Token).AsUniTask().SuppressCancellationThrow();
                        bool result = getValueResult.Item1;
                        var data = getValueResult.Item2;
                        if (!result)
                        {
                            if (data?.Result != null && body != null)
                            {
                                // Only the second path, the "_武器" file, is applied as a weapon
                                // texture.
                                ApplyTextureToBody(body, data.Result, paths[1] == item);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A weapon texture goes to nodes whose name contains the marker. Any other texture goes to
        /// nodes whose name contains none of "Body", "MianZhao" or the marker.
        /// </summary>
        private void ApplyTextureToBody(Transform body, Texture texture, bool isWeaponTexture)
        {
            System.Action<string, Transform> children = (wuqi, childTransform) =>
            {
                if (isWeaponTexture
                    ? childTransform.gameObject.name.Contains(wuqi)
                    : (!childTransform.gameObject.name.Contains("Body")) && !childTransform.gameObject.name.Contains("MianZhao") && !childTransform.gameObject.name.Contains(wuqi))
                {
                    // Renderer.materials hands this renderer its own material instances, so every
                    // slot is retextured without changing the shared material assets.
                    var renderer = childTransform.GetComponent<Renderer>();
                    // 遍历所有材质球
                    for (int i = 0; i < renderer.materials.Length; i++)
                    {
                        renderer.materials[i].mainTexture = texture;
                    }
                }
            };

            if (body.childCount > 1)
            {
                // Children from index 1 on use the marker "WuQi"; child 0 is never textured.
                for (int i = 1; i < body.childCount; i++)
                {
                    Transform item = body.GetChild(i);
                    children?.Invoke("WuQi", item);
                }
            }
            else
            {
                // A body with one child or none is textured on its own renderer with the marker
                // "武器". The weapon fragment is renamed "武器" so it takes the weapon texture and
                // skips the main one.
                children?.Invoke("武器", body);
            }
        }
        private async UniTask LoadSuitWing(string suitId, Transform body)
        {
            if (suitId.Contains("_"))  //不是日常
            {
                if (_segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit") == false)
                {
                    var table = Finder.Get<RoleSuits>(suitId);
                    // Suits whose Color contains "初" get no wing texture.
                    if (!table.Color.Contains("初"))
                    {
                        var wingPath = $"combatsuit.seg/texture/{suitId}/{table.Color}_翅膀.png";
                        var getValueResult = await AppCore.Res.LoadAsync<Texture>(wingPath, Token).AsUniTask().SuppressCancellationThrow();
                        bool result = getValueResult.Item1;
                        var data = getValueResult.Item2;
                        if (!result)
                        {
                            if (data?.Result != null && body != null)
                            {
                                if (body.childCount > 1)
                                {
                                    for (int i = 1; i < body.childCount; i++)
                                    {
                                        Transform item = body.GetChild(i);
                                        // On multi-child bodies, each child from index 1 whose
                                        // name contains "ChiBang_" gets the wing texture on its
                                        // first material.
                                        if (item.gameObject.name.Contains("ChiBang_"))
                                        {
                                            item.GetComponent<Renderer>().materials[0].mainTexture = data?.Result;
                                        }
                                    }
                                }
                                else
                                {
                                    // On a body with one child or none, the wing texture goes to
                                    // the second material slot, and only if that slot exists.
                                    var renderer = body.GetComponent<Renderer>();
                                    if (renderer.materials.Length > 1)
                                    {
                                        renderer.materials[1].mainTexture = data?.Result;
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Goes over every output of the timeline asset and binds the streams named "多宝身体": an
        /// Animator output to the body's Animator, a GameObject output to the body itself. All
        /// other outputs keep their current bindings.
        /// </summary>
        private void SetTLDate(Transform body)
        {
            if (_playableDirector != null && _playableDirector.playableAsset != null)
            {
                var bindings = _playableDirector.playableAsset.outputs;

                foreach (var binding in bindings)
                {
                    // Animator类型的绑定
                    if (binding.outputTargetType == typeof(Animator) && binding.streamName == "多宝身体")
                    {
                        _playableDirector.SetGenericBinding(binding.sourceObject, body.GetComponent<Animator>());
                    }
                    // GameObject类型的绑定
                    else if (binding.outputTargetType == typeof(GameObject) && binding.streamName == "多宝身体")
                    {
                        _playableDirector.SetGenericBinding(binding.sourceObject, body.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// If the cloth flag is false, every fragment child is hidden. Otherwise helmet, suit and
        /// weapon prefabs for NextSuitId load in that order, each load awaited, while their
        /// textures start without awaiting and may finish after this method returns.
        /// </summary>
        private async UniTask LoadSuitFragments()
        {
            if (_unitExamProxy.isHasClothObtained == false)
            {
                for (int i = 0; i < _suitFragments.transform.childCount; i++)
                {
                    _suitFragments.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                {
                    var fileName = RemoveAfterUnderscore(_unitExamProxy.NextSuitId);
                    var path = $"unitexam.seg/prefab/suitfragments/helmet/{fileName}.prefab";
                    var getValueResult = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask().SuppressCancellationThrow();
                    bool result = getValueResult.Item1;
                    var data = getValueResult.Item2;
                    if (!result && null != data.Result)
                    {
                        var body = UnityEngine.Object.Instantiate(data.Result);
                        if (_helmet != null)
                        {
                            body.transform.SetParent(_helmet);
                        }
                        body.transform.Reset();
                        LoadSuitTexture(_unitExamProxy.NextSuitId, body.transform).Forget();
                    }
                }
                {
                    var fileName = RemoveAfterUnderscore(_unitExamProxy.NextSuitId);
                    var path = $"unitexam.seg/prefab/suitfragments/suit/{fileName}.prefab";
                    var getValueResult = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask().SuppressCancellationThrow();
                    bool result = getValueResult.Item1;
                    var data = getValueResult.Item2;
                    if (!result && null != data.Result)
                    {
                        var body = UnityEngine.Object.Instantiate(data.Result);
                        if (_suit != null)
                        {
                            body.transform.SetParent(_suit);
                        }
                        body.transform.Reset();
                        // For file names containing "狭者" or "勇士", the child "装备掉落光球包裹" is given
                        // the preset named "衣服(狭者,勇士)".
                        if (fileName.Contains("狭者") || fileName.Contains("勇士"))
                        {
                            var lz = body.transform.Find("装备掉落光球包裹");
                            if (lz.gameObject != null)
                            {
                                lz.GetComponent<App.Main.EffectIdentity>().UseTransformInfo("衣服(狭者,勇士)");
                            }
                        }

                        LoadSuitTexture(_unitExamProxy.NextSuitId, body.transform).Forget();
                        // A wing texture is also requested when NextSuitId contains "闪电".
                        if (_unitExamProxy.NextSuitId.Contains("闪电"))
                        {
                            LoadSuitWing(_unitExamProxy.NextSuitId, body.transform).Forget();
                        }
                    }
                }
                {
                    var fileName = RemoveAfterUnderscore(_unitExamProxy.NextSuitId);
                    var path = $"unitexam.seg/prefab/suitfragments/weapon/{fileName}.prefab";
                    var getValueResult = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask().SuppressCancellationThrow();
                    bool result = getValueResult.Item1;
                    var data = getValueResult.Item2;
                    if (!result && null != data.Result)
                    {
                        var body = UnityEngine.Object.Instantiate(data.Result);
                        if (_weapon != null)
                        {
                            body.transform.SetParent(_weapon);
                        }
                        body.transform.Reset();
                        // The rename makes ApplyTextureToBody match this node with the marker "武器"
                        // when the prefab has one child or none.
                        body.name = "武器";
                        LoadSuitTexture(_unitExamProxy.NextSuitId, body.transform).Forget();
                    }
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }

    public static class Extension
    {
        /// <summary>
        /// Sets the local position and rotation to zero and the local scale to one, so the
        /// transform lines up with its parent.
        /// </summary>
        public static void Reset(this Transform tf)
        {
            tf.localPosition = Vector3.zero;
            tf.localEulerAngles = Vector3.zero;
            tf.localScale = Vector3.one;
        }
    }
}
