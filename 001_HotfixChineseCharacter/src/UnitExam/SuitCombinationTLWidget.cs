/*
 * Builds and plays the suit-change timeline for a unit exam. Initialize fetches the exam and
 * segment-download proxies, caches the PlayableDirector and the anchor transforms, and then starts
 * async loads of two role bodies (current suit, then next suit) and of the next suit's helmet,
 * suit and weapon fragments. Each loaded prefab is instantiated under its anchor, bound to a named
 * timeline track, and textured from the "combatsuit" segment when that segment needs no update.
 * StartPlay schedules a voice line and a back-to-map notification, and OnDispose kills both
 * pending tweens.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using System;
using UnityEngine.UI;
using Hotfix.Table;
using Cysharp.Threading.Tasks;
using UnityEngine.Playables;
using static XPI.Sys;
using static XPI.Res;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Download;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class SuitCombinationTLWidget : BaseWidget
    {
        private Transform _suitFragments;
        private Transform _helmet, _suit, _weapon;
        /// <summary>
        /// Public, but Initialize overwrites it with the PlayableDirector found on this widget's
        /// own transform.
        /// </summary>
        public PlayableDirector _playableDirector;
        private UnitExamProxy _unitExamProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        private Transform _roleBody;
        private Transform _nextRoleBody;
        /// <summary>
        /// Both tweens are kept so that StartPlay and OnDispose can kill delayed calls that are
        /// still pending.
        /// </summary>
        private Tween _finishTween;
        private Tween _delayTween;

        protected SuitCombinationTLWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Both proxies are read by every load method below, so they must be set before
            // LoadRoleBody and LoadSuitFragments start.
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _playableDirector = transform.GetComponent<PlayableDirector>();
            _playableDirector.stopped += FinishTimeLine;
            // Transform.Find returns null when no child has that name; the load methods only
            // reparent under an anchor that is non-null.
            _roleBody = transform.Find("测试多宝");
            _suitFragments = transform.Find("战斗服碎片");

            if (_suitFragments.gameObject != null)
            {
                _helmet = _suitFragments.Find("头盔");
                _suit = _suitFragments.Find("衣服");
                _weapon = _suitFragments.Find("武器");
            }

            // Neither UniTask is awaited, so Initialize returns before any prefab exists, and the
            // track bindings and textures arrive later as each load completes.
            LoadRoleBody();
            LoadSuitFragments();
        }

        public void StartPlay()
        {
            // Killing the old tweens first means a repeated StartPlay restarts both timers instead
            // of queuing duplicate calls.
            _finishTween?.Kill();
            _delayTween?.Kill();
            // SetLink ties each tween to this widget's GameObject, so DOTween kills it if that
            // object is destroyed before it fires.
            _delayTween = DOVirtual.DelayedCall(5f, () =>
            {
                // The clip name comes from the SoundID of the RoleSuits row for the next suit.
                Audio.Voice.Play("unitexam.seg/audio/voice/" + Finder.Get<RoleSuits>(_unitExamProxy.NextSuitId).SoundID + ".ogg", false);
            }).SetLink(gameObject);

            _finishTween = DOVirtual.DelayedCall(7.3f, () =>
                {
                    AppCore.Facade.SendNotification("unitexamcmds_back_map");
                }
            ).SetLink(gameObject);
        }

        private async UniTask LoadRoleBody()
        {
            // Sequential: body 2 starts loading only after body 1, including its textures, has
            // finished.
            await LoadRoleBody1();
            await LoadRoleBody2();
        }

        private async UniTask LoadRoleBody1()
        {
            // Keeps only the text before the first underscore, e.g. "A_2" becomes "A", and that
            // trimmed id names the prefab.
            var currentSuitIdNoUnderline = RemoveAfterUnderscore(_unitExamProxy.CurrentSuitId);
            var bodyPath = $"unitexam.seg/prefab/rolesuit/{currentSuitIdNoUnderline}.prefab";
            // The body comes from the unitexam segment by default; it switches to the combatsuit
            // segment only when the suit is not "日常" and that segment needs no update.
            if (!_unitExamProxy.CurrentSuitId.Equals("日常") && !_segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit", false))
            {
                bodyPath = $"combatsuit.seg/prefab/{currentSuitIdNoUnderline}.prefab";
            }

            IRes<GameObject> create = null;
            bool isError = false;
            (isError, create) = await AppCore.Res.LoadAsync<GameObject>(bodyPath, Token).AsUniTask(true).SuppressCancellationThrow();
            if (!isError && null != create.Result)
            {
                GameObject createInstantiate = GameObject.Instantiate(create.Result);
                if (_roleBody != null)
                {
                    createInstantiate.transform.SetParent(_roleBody);
                }

                createInstantiate.transform.Reset();
                GameObjectExtension.SetLayer(createInstantiate, 8);
                // Binds this body to the timeline track named "多宝身体1"; the second body uses
                // "多宝身体2".
                SetTLDate("多宝身体1", createInstantiate.transform);
                // The full suit id, underscore included, is passed because LoadSuitTexture does
                // nothing for ids without "_".
                await LoadSuitTexture(_unitExamProxy.CurrentSuitId, createInstantiate.transform);
                if (currentSuitIdNoUnderline.Contains("闪电"))
                {
                    await LoadSuitWing(_unitExamProxy.CurrentSuitId, createInstantiate.transform);
                }
            }
        }

        private async UniTask LoadRoleBody2()
        {
            // Outside the editor, the second body is skipped entirely while the combatsuit segment
            // still needs an update.
            if (!XPI.Sys.Info.IsEditor && _segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit", false))
            {
                return;
            }

            IRes<GameObject> create = null;
            bool isError = false;
            var nextSuitIdNoUnderline = RemoveAfterUnderscore(_unitExamProxy.NextSuitId);
            (isError, create) = await AppCore.Res.LoadAsync<GameObject>($"combatsuit.seg/prefab/{nextSuitIdNoUnderline}.prefab", Token)
                .AsUniTask(true).SuppressCancellationThrow();
            if (!isError && null != create.Result)
            {
                GameObject createInstantiate = GameObject.Instantiate(create.Result);
                if (_roleBody != null)
                {
                    createInstantiate.transform.SetParent(_roleBody);
                }

                createInstantiate.transform.Reset();
                SetTLDate("多宝身体2", createInstantiate.transform);
                await LoadSuitTexture(_unitExamProxy.NextSuitId, createInstantiate.transform);
                if (nextSuitIdNoUnderline.Contains("闪电"))
                {
                    await LoadSuitWing(_unitExamProxy.NextSuitId, createInstantiate.transform);
                }
            }
        }

        private async UniTask LoadSuitWing(string suitId, Transform body)
        {
            var roleSuit = Finder.Get<RoleSuits>(suitId);
            // A Color containing "_初" has no wing texture, so nothing is loaded.
            if (roleSuit.Color.Contains("_初"))
            {
                return;
            }

            // For example, suit id "X_1" with Color "C" gives
            // "combatsuit.seg/texture/X_1/C_翅膀.png".
            string path = "combatsuit.seg/texture/" + suitId + "/" + roleSuit.Color + "_翅膀.png";
            var r = await AppCore.Res.LoadAsync<Texture>(path, Token).AsUniTask(true).SuppressCancellationThrow();

            if (!r.IsCanceled && null != r.Result?.Result && null != body)
            {
                // With several children, child 0 is skipped and each later child whose name
                // contains "ChiBang_" gets the texture in material slot 0; with one child or none,
                // the body's own renderer gets it in slot 1, if that slot exists.
                if (body.childCount > 1)
                {
                    for (int i = 1; i < body.childCount; i++)
                    {
                        var child = body.GetChild(i);
                        if (child.gameObject.name.Contains("ChiBang_"))
                        {
                            child.GetComponent<Renderer>().materials[0].mainTexture = r.Result.Result;
                            XPI.Log.Info("战斗服翅膀" + path + r.Result?.Result.name);
                        }
                    }
                }
                else
                {
                    Renderer renderer = body.GetComponent<Renderer>();
                    if (renderer.materials.Length > 1)
                    {
                        renderer.materials[1].mainTexture = r.Result.Result;
                    }
                }
            }
        }

        /// <summary>
        /// "A_B_C" returns "A", and an input without an underscore, including an empty string, is
        /// returned unchanged.
        /// </summary>
        public string RemoveAfterUnderscore(string input)
        {
            int underscoreIndex = input.IndexOf('_');

            if (underscoreIndex != -1)
            {
                return input.Substring(0, underscoreIndex);
            }

            return input;
        }

        /// <summary>
        /// Every output whose stream name matches is bound: Animator tracks get the body's
        /// Animator, GameObject tracks get the GameObject itself. Nothing is bound when the
        /// director or its asset is missing.
        /// </summary>
        private void SetTLDate(string tractName, Transform body)
        {
            if (this._playableDirector != null && this._playableDirector.playableAsset != null)
            {
                foreach (var playableBinding in this._playableDirector.playableAsset.outputs)
                {
                    if (playableBinding.outputTargetType == typeof(Animator) && playableBinding.streamName == tractName)
                    {
                        this._playableDirector.SetGenericBinding(playableBinding.sourceObject, body.GetComponent<Animator>());
                    }
                    else if (playableBinding.outputTargetType == typeof(GameObject) && playableBinding.streamName == tractName)
                    {
                        this._playableDirector.SetGenericBinding(playableBinding.sourceObject, body.gameObject);
                    }
                }
            }
        }

        private async UniTask LoadSuitFragments()
        {
            // Without an obtained cloth, the fragment group is hidden and no fragment prefab is
            // loaded.
            if (!_unitExamProxy.isHasClothObtained)
            {
                _suitFragments.gameObject.SetActive(false);
                return;
            }

            var nextSuitIdNoUnderline = RemoveAfterUnderscore(_unitExamProxy.NextSuitId);

            // These loads do not use SuppressCancellationThrow, so a cancelled Token surfaces as
            // an exception and ends the method before the later fragments load.
            var helmet = await AppCore.Res.LoadAsync<GameObject>($"unitexam.seg/prefab/suitfragments/helmet/{nextSuitIdNoUnderline}.prefab", Token);
            if (null != helmet.Result)
            {
                var helmetInstantiate = GameObject.Instantiate(helmet.Result);
                if (_helmet != null)
                {
                    helmetInstantiate.transform.SetParent(_helmet);
                }

                helmetInstantiate.transform.Reset();
                // The texture load is started without awaiting, so the next fragment prefab begins
                // loading at once.
                LoadSuitTexture(_unitExamProxy.NextSuitId, helmetInstantiate.transform).Forget();
            }

            var suit = await AppCore.Res.LoadAsync<GameObject>($"unitexam.seg/prefab/suitfragments/suit/{nextSuitIdNoUnderline}.prefab", Token);
            if (null != suit.Result)
            {
                var suitInstantiate = GameObject.Instantiate(suit.Result);
                if (_suit != null)
                {
                    suitInstantiate.transform.SetParent(_suit);
                }

                suitInstantiate.transform.Reset();
                // For ids containing "狭者" or "勇士", the effect wrapper under the suit anchor
                // switches to the transform info named "衣服(狭者,勇士)".
                if (nextSuitIdNoUnderline.Contains("狭者") || nextSuitIdNoUnderline.Contains("勇士"))
                {
                    Transform targetChild = _suit.transform.Find("装备掉落光球包裹");
                    if (targetChild.gameObject != null)
                    {
                        targetChild.GetComponent<EffectIdentity>().UseTransformInfo("衣服(狭者,勇士)");
                    }
                }

                LoadSuitTexture(_unitExamProxy.NextSuitId, suitInstantiate.transform).Forget();
                if (_unitExamProxy.NextSuitId.Contains("闪电"))
                {
                    LoadSuitWing(_unitExamProxy.NextSuitId, suitInstantiate.transform).Forget();
                }
            }

            var weapon = await AppCore.Res.LoadAsync<GameObject>($"unitexam.seg/prefab/suitfragments/weapon/{nextSuitIdNoUnderline}.prefab", Token);
            if (null != weapon.Result)
            {
                var weaponInstantiate = GameObject.Instantiate(weapon.Result);
                if (_weapon != null)
                {
                    weaponInstantiate.transform.SetParent(_weapon);
                }

                weaponInstantiate.transform.Reset();
                // Naming the root "武器" means that, when it has at most one child,
                // ApplyTextureToBody gives it only the "_武器" texture and skips it for the base
                // texture.
                weaponInstantiate.name = "武器";
                LoadSuitTexture(_unitExamProxy.NextSuitId, weaponInstantiate.transform).Forget();
            }
        }

        private async UniTask LoadSuitTexture(string suitId, Transform body)
        {
            // Textures are loaded only for ids that contain "_" and only while the combatsuit
            // segment needs no update.
            if (suitId.Contains("_") && !_segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit", false))
            {
                // Both paths use the same RoleSuits Color: the base texture "Color.png", then the
                // weapon texture "Color_武器.png".
                string[] paths = new[]
                    {
                        "combatsuit.seg/texture/" + suitId + "/" + Finder.Get<RoleSuits>(suitId).Color + ".png",
                        "combatsuit.seg/texture/" + suitId + "/" + Finder.Get<RoleSuits>(suitId).Color + "_武器.png"
                    }
                ;

                foreach (string path in paths)
                {
                    var r = await AppCore.Res.LoadAsync<Texture>(path, Token).AsUniTask(true).SuppressCancellationThrow();

                    if (!r.IsCanceled && null != r.Result?.Result && null != body)
                    {
                        // isWeaponTexture is true only for the second path, the one ending in
                        // "_武器.png".
                        ApplyTextureToBody(body, r.Result.Result, path == paths[1]);
                    }
                }
            }
        }

        private void ApplyTextureToBody(Transform body, Texture texture, bool isWeaponTexture)
        {
            Action<string, Transform> applyTextureRecursively = (wuqi, childTransform) =>
            {
                // Because && binds tighter than ||, this reads: a weapon texture goes to objects
                // whose name contains the marker; a base texture goes to objects whose name
                // contains none of "Body", "MianZhao" or the marker.
                if (isWeaponTexture && childTransform.gameObject.name.Contains(wuqi) || !isWeaponTexture && !childTransform.gameObject.name.Contains("Body") && !childTransform.gameObject.name.Contains("MianZhao") && !childTransform.gameObject.name.Contains(wuqi))
                {
                    childTransform.GetComponent<Renderer>().materials[0].mainTexture = texture;
                }
            };

            // A body with several children has child 0 skipped and uses the marker "WuQi"; a body
            // with one child or none is tested itself, using the marker "武器".
            if (body.childCount > 1) // 多个body
            {
                for (int i = 1; i < body.childCount; i++)
                {
                    Transform child = body.GetChild(i);
                    applyTextureRecursively("WuQi", child);
                }
            }
            else
            {
                applyTextureRecursively("武器", body);
            }
        }


        private void FinishTimeLine(PlayableDirector director)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Killing both tweens keeps the voice line and the back-to-map notification from
            // firing after the widget is disposed.
            _finishTween?.Kill();
            _delayTween?.Kill();
        }
    }
}
