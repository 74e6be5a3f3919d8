/*
 * Runs a round-based answer game in which each correct pick sends a stone from the UI into the 3D
 * scene, into a throwing machine, and along a path onto an animal. FindGameObject gathers the
 * scene objects. Load fetches a stone prefab before the base load, so AddItemWidget can put a copy
 * under each item. InitGameData records the path positions and the original stone transforms, so
 * every throw can reset them. OnAnswerRight chains tweens and timeouts, and hands control back to
 * the base class only when the throw, or on the last round the camera move, has finished.
 */
using System;
using Babybus.Evo.AssetToolkit;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0503Block";
        
        /// <summary>
        /// Delay in seconds after the machine starts before its animation is reset to the ready
        /// pose and the final-round camera move can begin.
        /// </summary>
        private readonly float _machineTime = 1.12f;
        /// <summary>
        /// Delay before the loaded stone leaves the machine. The animal's hit reaction is timed
        /// from this and _stoneThrowTime: 0.2 + 0.4 - 0.2 = 0.4 s.
        /// </summary>
        private readonly float _machineThrowTime = 0.2f;
        private readonly float _stoneThrowTime = 0.4f;
        /// <summary>
        /// World positions taken from the children of "path" in InitGameData and fed to DOPath as
        /// the stone's flight curve.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Camera _targetCamera;
        private Animator _machineAnim;
        private Animator _animalAnim;
        private Transform _stone;
        private Transform _stoneInMachine;
        private Transform[] _path;
        private Transform _cameraEndPoint;
        private GameObject _hitEffectObj;
        private Vector3 _oriStoneEuler;
        private Vector3 _oriStoneScale;
        private Vector3 _oriMachineStoneEuler;
        private Vector3 _oriMachineStoneScale;
        private Vector3 _oriMachineStonePos;
        /// <summary>
        /// Depth from the camera's near plane to the scene stone, so a stone brought in from screen
        /// space appears at the same depth.
        /// </summary>
        private float _distance;
        private GameObject _itemPre;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _machineAnim = FindObjectInGame<Animator>("汉字@新投石车_互动_砸石头 (1)");
            _animalAnim = FindObjectInGame<Animator>("壁水貐_NOani_0");
            _stone = FindObjectInGame<Transform>("石头");
            _stoneInMachine = FindObjectInGame<Transform>("汉字@新投石车_互动_砸石头 (1)/toushiji_new_00/toushiji_new_01/toushiji_new_02/toushiji_new_05/新汉字-石头 (1)");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndpOINT");
            // Taken from under the path root so its name and object can be passed to the effect
            // manager when the stone lands.
            _hitEffectObj = FindObjectInGame("path/3/击中特效");
            Transform pathRoot = FindObjectInGame<Transform>("path");
            _path = new Transform[pathRoot.childCount];
            for (int i = 0; i < pathRoot.childCount; i++)
            {
                _path[i] = pathRoot.GetChild(i);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab must be loaded before base.Load, because base loading creates the items
            // through AddItemWidget, which needs _itemPre. If the block is destroyed during the
            // await, the base load is skipped.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharactersimaguang.seg/prefab/item/石头.prefab", Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaGuang0503ItemWidget>(tran);
            // If the prefab failed to load, the widget is created without a stone and SetItem is
            // not called.
            if (_itemPre != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsSiMaGuang0503ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _path.Length; i++)
            {
                _paths[i] = _path[i].position;
            }

            _oriStoneEuler = _stone.eulerAngles;
            _oriStoneScale = _stone.localScale;
            _oriMachineStoneEuler = _stoneInMachine.localEulerAngles;
            _oriMachineStoneScale = _stoneInMachine.localScale;
            _oriMachineStonePos = _stoneInMachine.localPosition;
            // Projects the stone's offset onto the camera's forward axis and subtracts the near
            // clip distance. Example: a stone 10 units ahead with nearClipPlane 0.3 gives 9.7,
            // which is how far the near-plane ray origin is advanced in OnAnswerRight.
            _distance = Vector3.Dot(_stone.position - _targetCamera.transform.position, _targetCamera.transform.forward) -
                        _targetCamera.nearClipPlane;
            // Puts the machine clip at 40% of its length with the Speed parameter at 0.
            // OnAnswerRight sets Speed to 1 to run the throw, then restores this same pose.
            _machineAnim.Play("砸石头", 0, 0.4f);
            _machineAnim.SetFloat("Speed", 0);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsSiMaGuang0503ItemWidget item = (HsSiMaGuang0503ItemWidget)itemBase;
            // The counter goes up before any tween starts, so every later callback that compares
            // it with RoundCount can tell whether this is the last round.
            _currentRoundCount++;
            // Converts the UI stone's position to screen space with the UI camera, then casts a
            // ray from the scene camera at that pixel so the scene stone starts where the UI stone
            // was shown.
            _stone.position = AppCore.UI.UICamera.WorldToScreenPoint(item.Stone.position);
            _stone.position = _targetCamera.ScreenPointToRay(_stone.position).GetPoint(_distance);
            _stone.gameObject.SetActive(true);
            item.Stone.gameObject.SetActive(false);
            Audio.Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0503001.ogg", Token);
            _stone.DOScale(_stoneInMachine.lossyScale, 1).SetLink(_stone.gameObject);
            _stone.DORotate(_stoneInMachine.eulerAngles, 1, RotateMode.Fast).SetLink(_stone.gameObject);
            // The scale, rotation and position tweens all last 1 s. Only the move's completion
            // swaps the flying stone for the one inside the machine and restores the flying
            // stone's rotation and scale for the next round.
            _stone.DOMove(_stoneInMachine.position, 1).SetLink(_stone.gameObject).OnComplete((() =>
            {
                _stone.gameObject.SetActive(false);
                _stoneInMachine.gameObject.SetActive(true);
                _stone.eulerAngles = _oriStoneEuler;
                _stone.localScale = _oriStoneScale;
                _machineAnim.SetFloat("Speed", 1);
                //播音效
                // audio
                Audio.Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0503002.ogg", Token);

                AddTimeOut((() =>
                {
                    _machineAnim.Play("砸石头", 0, 0.4f);
                    _machineAnim.SetFloat("Speed", 0);
                    // On the last round the machine slides 0.5 s to the left. After a further 0.5
                    // s the camera moves to its end point, and only then is the base answer
                    // handling run.
                    if (_currentRoundCount == RoundCount)
                    {
                        _machineAnim.transform.DOMoveX(-1.5f, 0.5f).SetRelative().SetLink(_machineAnim.gameObject);
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                            .SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                }), _machineTime);
                AddTimeOut((() =>
                    {
                        _animalAnim.SetTrigger("Attacked");
                        if (_currentRoundCount == RoundCount)
                        {
                            _animalAnim.SetBool("Die", true);
                        }
                    }),
                    _machineThrowTime + _stoneThrowTime - 0.2f);
                // The spin and the CatmullRom path share the same delay and duration, so the stone
                // turns one full time over its 0.4 s flight.
                _stoneInMachine.DOLocalRotate(new Vector3(360, 0, 0), _stoneThrowTime, RotateMode.Fast)
                    .SetDelay(_machineThrowTime).SetRelative().SetLink(_stoneInMachine.gameObject);
                _stoneInMachine.DOPath(_paths, _stoneThrowTime, PathType.CatmullRom).SetDelay(_machineThrowTime)
                    .SetLink(_stoneInMachine.gameObject).OnComplete(() =>
                    {
                        App.Main.EffectManager.PlayHolders(_hitEffectObj.name, _hitEffectObj);
                        _stoneInMachine.gameObject.SetActive(false);
                        _stoneInMachine.localEulerAngles = _oriMachineStoneEuler;
                        _stoneInMachine.localScale = _oriMachineStoneScale;
                        _stoneInMachine.localPosition = _oriMachineStonePos;
                        // On the last round, base handling is left to the camera-move callback
                        // above. Otherwise this landing ends the round.
                        if (_currentRoundCount == RoundCount)
                        {
                            _animalAnim.transform.DOMoveY(0.2f, 0.8f).SetLink(_animalAnim.gameObject);
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
            }));
        }
    }
}
