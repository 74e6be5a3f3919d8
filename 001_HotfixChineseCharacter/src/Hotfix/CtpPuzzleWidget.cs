/*
 * Runs a bone puzzle. InitFinder randomly drops some bone spawn points and one target slot. It
 * then moves each remaining target's bone model onto the spawn point with the same index and adds
 * a trigger callback for each spawn point. When the car touches a bone, GetBone flies it into its
 * indexed slot, then shows a burst effect and plays a sound chosen by the placement count. On the
 * third placement it reveals the inner objects and starts WaitCor, which fades the crack effect,
 * dissolves the wall materials and hides the blocking parts. Entering the trigger switches to a
 * follow camera. Effects and materials load asynchronously.
 */
using Babybus.Uno;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpPuzzleWidget : ContraptionWidget
    {
        /// <summary>
        /// Spawn points left after random removal. Index i matches _colWidgets, _boneShineEffect,
        /// _boneShineAnim, _boneShineMesh and _targetTrans at index i.
        /// </summary>
        private List<Transform> _bones;
        private List<ColliderWidget> _colWidgets;
        private List<Transform> _targetTrans;
        /// <summary>
        /// Number of bones placed so far. It picks the placement sound, and reaching 3 opens the
        /// wall.
        /// </summary>
        private int _successNum;
        private GameObject _backGround;
        private List<GameObject> _innerObjs;
        private GameObject _targetTransParent;
        private GameObject _noWalkPart;
        private Transform _carTrans;
        private GameObject _cam;
        /// <summary>
        /// These four meshes are read from the first four targets before any removal. They shape
        /// the burst particles according to which bone model was placed.
        /// </summary>
        private Mesh _bone2Mesh;
        private Mesh _bone3Mesh;
        private Mesh _bone4Mesh;
        private Mesh _bone5Mesh;
        public const string AB = "vehicleworld/prefab/contraptions/ctppuzzle.prefab";
        private void GetBone(object obj, ColliderWidget colWidget)
        {
            // This uses Contains, not Equals, so any collider whose name includes "Car" picks up
            // the bone.
            if (((Collider)obj).name.Contains("Car"))
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902051.ogg");
                // Turning off the bone's collider stops the same bone from being picked up twice.
                colWidget.transform.GetComponent<Collider>().enabled = false;
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                int boneIndex = 0;
                Transform boneTrans = colWidget.transform;
                // Finds the index of the touched widget by a linear search. If nothing matches,
                // boneIndex stays 0.
                for (int i = 0; i < _colWidgets.Count; i++)
                {
                    if (colWidget == _colWidgets[i])
                    {
                        boneIndex = i;
                    }
                }
                _boneShineEffect[boneIndex].SetActive(false);
                _boneShineAnim[boneIndex].enabled = false;
                // Removes the glow that InstanceBoneShine applied. The bone gets back the first
                // background mesh's original material.
                _boneShineMesh[boneIndex].materials = new Material[1] { _oriMat };
                var oriBoneY = boneTrans.position.y;
                // Reparenting before the tweens lets the local rotate and local move aim at the
                // slot's zero local pose.
                boneTrans.SetParent(_targetTrans[boneIndex]);
                boneTrans.DOLocalRotate(Vector3.zero, 0.5f);
                var bonePosSeq = DOTween.Sequence();
                float targetDis = Vector3.Distance(boneTrans.position, _targetTrans[boneIndex].position);
                // Flight time grows with distance at 0.5 s per 13.8 units. For example, 27.6 units
                // takes 1 s.
                float moveToTargetTime = 0.5f * targetDis / 13.8f;
                bonePosSeq.Append(boneTrans.DOMoveY(oriBoneY + 1.5f, 0.5f).SetEase(Ease.OutBack)).AppendInterval(0.3f)
                    .Append(boneTrans.DOLocalMove(Vector3.zero, moveToTargetTime).SetEase(Ease.Linear)).Append(boneTrans.DOScale(1.2f, 0.06f).SetEase(Ease.Linear))
                    .Append(boneTrans.DOScale(1f, 0.06f).SetEase(Ease.Linear));
                // 0.86 s is the 0.5 s rise plus the 0.3 s pause plus the first 0.06 s scale pulse.
                // So the callback fires as the bone starts shrinking back from 1.2.
                bonePosSeq.InsertCallback(0.86f + moveToTargetTime, () =>
                {
                    // When the prefab has loaded, each placement creates its own effect instance.
                    // The earlier instance stays on its earlier bone.
                    if (_blingEffectRes != null)
                    {
                        _blingEffect = UnityEngine.Object.Instantiate(_blingEffectRes.Result, boneTrans);
                        _blingEffect.SetActive(false);
                    }
                    _blingEffect.transform.SetParent(boneTrans);
                    Utility.Reset(_blingEffect.transform);
                    // The name of the bone model picks which target mesh the particles emit.
                    switch (boneTrans.GetChild(0).name)
                    {
                        case "宝莎拉蒂-主场景-恐龙骨头2":
                            _blingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().mesh = _bone2Mesh;
                            break;
                        case "宝莎拉蒂-主场景-恐龙骨头3":
                            _blingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().mesh = _bone3Mesh;
                            break;
                        case "宝莎拉蒂-主场景-恐龙骨头4":
                            _blingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().mesh = _bone4Mesh;
                            break;
                        case "宝莎拉蒂-主场景-恐龙骨头5":
                            _blingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().mesh = _bone5Mesh;
                            break;
                        default:
                            break;
                    }
                    // Bones whose name contains "3" or "4" use the third pose stored on the
                    // effect's EffectIdentity. All others use the second.
                    if (boneTrans.name.Contains("3") || boneTrans.name.Contains("4"))
                    {
                        _blingEffect.transform.GetChild(1).localPosition = _blingEffect.transform.GetChild(1).GetComponent<App.Main.EffectIdentity>().transforms[2].localPosition;
                        _blingEffect.transform.GetChild(1).localScale = _blingEffect.transform.GetChild(1).GetComponent<App.Main.EffectIdentity>().transforms[2].localScale;
                    }
                    else
                    {
                        _blingEffect.transform.GetChild(1).localPosition = _blingEffect.transform.GetChild(1).GetComponent<App.Main.EffectIdentity>().transforms[1].localPosition;
                        _blingEffect.transform.GetChild(1).localScale = _blingEffect.transform.GetChild(1).GetComponent<App.Main.EffectIdentity>().transforms[1].localScale;
                    }
                    _blingEffect.SetActive(false);
                    // Counts 0, 1 and 2 each get their own sound. From 3 on, no placement sound
                    // plays.
                    switch (_successNum)
                    {
                        case 0:
                            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902052.ogg");
                            break;
                        case 1:
                            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902053.ogg");
                            break;
                        case 2:
                            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902054.ogg");
                            break;
                    }
                    _blingEffect.SetActive(true);
                    // Lifts the movement limit set when the bone was picked up.
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                    _successNum++;
                    // Only the exact third placement opens the wall, so later placements don't
                    // open it again.
                    if (_successNum == 3)
                    {
                        for (int i = 0; i < _innerObjs.Count; i++)
                        {
                            _innerObjs[i].gameObject.SetActive(true);
                        }
                        var mapArea = SGlobal.CurrentScene.GetArea("MapArea");
                        // The coroutine runs on the map area's runner, not on this widget.
                        mapArea.Coroutine.Add(mapArea, WaitCor());
                    }
                });
            }
        }
        /// <summary>
        /// 隐藏特效等物体
        /// </summary>
        private IEnumerator WaitCor()
        {
            // Waits 0.3 s, then hides the trigger so the puzzle stops reacting.
            yield return Coro.Wait(0.3f);
            _triggerObj.SetActive(false);
            // Collects the particle renderers under the second and third children of the crack
            // effect and fades their _TintColor to 0 over 0.3 s.
            var pts = Utility.GetChildrenTransforms(_effect.transform.GetChild(1), true);
            pts.AddRange(Utility.GetChildrenTransforms(_effect.transform.GetChild(2), true));
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].GetComponent<ParticleSystemRenderer>().materials[0].DOFade(0, "_TintColor", 0.3f).SetEase(Ease.Linear);
            }
            // The dissolve material is made once from the loaded asset and shared by every
            // collected renderer. That way one set of tweens dissolves the background and the
            // target models together.
            if (_matRes != null && _changeMat == null) _changeMat = new Material(_matRes.Result);
            for (int i = 0; i < _needChangeMatList.Count; i++)
            {
                _needChangeMatList[i].materials = new Material[] { _changeMat };
            }
            _dissolveList = new List<Tween>();
            // Starting values are _Dissolve 1, _Solfvalue 1 and grey tint alpha 1. All three tween
            // from time 0 over 0.7 s: _Dissolve to 0, _Solfvalue to 79.18 and alpha to 0.
            _changeMat.SetFloat("_Dissolve", 1);
            _changeMat.SetFloat("_Solfvalue", 1);
            _changeMat.SetColor("_TintColor", new Color(0.43f, 0.43f, 0.43f, 1));
            var seq = DOTween.Sequence();
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902055.ogg");
            seq.Append(_changeMat.DOFloat(0, "_Dissolve", 0.7f).SetEase(Ease.Linear))
                .Insert(0, _changeMat.DOFloat(79.18f, "_Solfvalue", 0.7f).SetEase(Ease.Linear))
                .Insert(0, _changeMat.DOColor(new Color(0.43f, 0.43f, 0.43f, 0), "_TintColor", 0.7f).SetEase(Ease.Linear));
            _dissolveList.Add(seq);
            // Waits out the 0.7 s dissolve before hiding the effect, the blocking part, the camera
            // and the background.
            yield return Coro.Wait(0.7f);
            _effect.SetActive(false);
            _noWalkPart.SetActive(false);
            _cam.SetActive(false);
            _backGround.SetActive(false);
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // Sets a 0.5 s camera blend. The puzzle camera then follows the entering transform at
            // a fixed local angle of (20, 180, 0).
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.5f);
            _cam.GetComponent<CinemachineVirtualCamera>().Follow = enterTrans.transform;
            _cam.transform.localEulerAngles = new Vector3(20, 180, 0);
            _cam.SetActive(true);
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            // The camera turns off only when the exit point has a greater world x than the
            // trigger. Leaving the other way keeps the puzzle camera on.
            if (exitTrans.position.x > _triggerObj.transform.position.x)
            {
                _cam.SetActive(false);
            }
        }

        private List<Tween> _dissolveList;
        private XPI.Res.IRes<Material> _matRes;
        private List<MeshRenderer> _needChangeMatList;
        private Material _changeMat;
        private XPI.Res.IRes<GameObject> _blingEffectRes;
        private GameObject _blingEffect;

        private async void PreLoadMat()
        {
            // The material is stored for WaitCor, which builds the shared dissolve material from
            // it.
            _matRes  = await _resProxy.mapResManager.LoadAsync<Material>("vehicleworld/material/map/山洞墙面溶解.mat");
        }

        private GameObject _effect;
        private async void PreLoadEffect()
        {
            // Stored for GetBone, which creates a burst effect from it at each placement.
            _blingEffectRes = await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/effect/骨头嵌入特效.prefab");
        }

        List<GameObject> _boneShineEffect;
        List<Animator> _boneShineAnim;
        Material _oriMat;
        List<MeshRenderer> _boneShineMesh;

        XPI.Res.IRes<Material> _boneMatRes;
        XPI.Res.IRes<GameObject> _boneEffectRes;
        /// <summary>
        /// Puts a glow effect instance under every bone and enables the Animator on the bone model.
        /// It then replaces each model's materials with the loaded glow material. GetBone undoes
        /// all three for a bone by index.
        /// </summary>
        private void InstanceBoneShine()
        {
            if (_boneEffectRes != null)
            {
                for (int i = 0; i < _bones.Count; i++)
                {
                    _boneShineEffect.Add(GameObject.Instantiate(_boneEffectRes.Result, _bones[i]));
                    var anim = _bones[i].GetChild(0).GetComponent<Animator>();
                    anim.enabled = true;
                    _boneShineAnim.Add(anim);
                }
            }
            if (_boneMatRes != null)
            {
                for (int i = 0; i < _bones.Count; i++)
                {
                    var mesh = _bones[i].GetChild(0).GetComponent<MeshRenderer>();
                    mesh.materials = new Material[1] { _boneMatRes.Result };
                    _boneShineMesh.Add(mesh);
                }
            }
            
        }
        private async void PreLoadBoneShine()
        {
            // The lists are created before the awaits. The two loads run in turn, and setup is
            // skipped if the widget was disposed or either load returned null.
            _boneShineEffect = new List<GameObject>();
            _boneShineAnim = new List<Animator>();
            _boneEffectRes = await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/effect/恐龙骨头.prefab");
            _boneMatRes = await _resProxy.mapResManager.LoadAsync<Material>("vehicleworld/material/map/eff_gutou.mat");
            if (!IsDisposed && _boneEffectRes != null && _boneMatRes != null)
            {
                InstanceBoneShine();
            }
        }

        protected CtpPuzzleWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _boneShineMesh = new List<MeshRenderer>();
            _needChangeMatList = new List<MeshRenderer>();
            _cam = BaseView.FindObject("CMV", transform);
            _backGround = BaseView.FindObject("BackGround", transform);
            var innerObjTrans = BaseView.FindObject("内部物件", transform).transform;
            int innerObjCount = innerObjTrans.childCount;
            _innerObjs = new List<GameObject>();
            for (int i = 0; i < innerObjCount; i++)
            {
                _innerObjs.Add(innerObjTrans.GetChild(i).gameObject);
            }
            // The first three background children, and every target model added below before
            // removal, receive the dissolve material later.
            _needChangeMatList.Add(_backGround.transform.GetChild(0).GetComponent<MeshRenderer>());
            _needChangeMatList.Add(_backGround.transform.GetChild(1).GetComponent<MeshRenderer>());
            _needChangeMatList.Add(_backGround.transform.GetChild(2).GetComponent<MeshRenderer>());
            _effect = App.Main.EffectManager.Load("vehicleworld/effect/山洞墙面裂缝特效.prefab", _backGround.transform).gameObject;
            _colWidgets = new List<ColliderWidget>();
            var bonePointTrans = BaseView.FindObject("骨头随机点", transform);
            _bones = Utility.GetChildrenTransforms(bonePointTrans.transform, true);
            // Two spawn points are dropped at random, so the bone positions differ between
            // instances.
            Utility.RandomRemove(_bones, 2);
            // This original material is put back on each bone when it is picked up.
            _oriMat = _needChangeMatList[0].materials[0];
            for (int i = 0; i < _bones.Count; i++)
            {
                var widget = this.AddWidget<ColliderWidget>(_bones[i].transform);
                widget.SetTriggerEventCallBack(GetBone, null);
                _colWidgets.Add(widget);
            }
            _targetTransParent = BaseView.FindObject("骨头目标", transform);
            _targetTrans = Utility.GetChildrenTransforms(_targetTransParent.transform, true);
            // The meshes are read in a fixed target order before removal, so all four stay
            // available for the particle switch.
            _bone2Mesh = _targetTrans[0].GetChild(0).gameObject.GetComponent<MeshFilter>().mesh;
            _bone3Mesh = _targetTrans[1].GetChild(0).gameObject.GetComponent<MeshFilter>().mesh;
            _bone4Mesh = _targetTrans[2].GetChild(0).gameObject.GetComponent<MeshFilter>().mesh;
            _bone5Mesh = _targetTrans[3].GetChild(0).gameObject.GetComponent<MeshFilter>().mesh;
            for (int i = 0; i < _targetTrans.Count; i++)
            {
                _needChangeMatList.Add(_targetTrans[i].GetChild(0).GetComponent<MeshRenderer>());
            }
            // One target slot is removed at random. Its model is already queued for the dissolve,
            // but no bone flies to it.
            Utility.RandomRemove(_targetTrans, 1);
            for (int i = 0; i < _targetTrans.Count; i++)
            {
                // Moves the model of each remaining target to the spawn point with the same index
                // and zeroes its local pose. This needs at least as many spawn points as remaining
                // targets.
                _targetTrans[i].GetChild(0).SetParent(_bones[i]);
                Utility.Reset(_bones[i].GetChild(0));
            }
            PreLoadBoneShine();
            _noWalkPart = BaseView.FindObject("NoWalkPart", transform);
            PreLoadMat();
            PreLoadEffect();
        }
    }
}
