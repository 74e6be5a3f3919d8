  /*
   * Plays a hammer-and-walnut round on each correct answer. The UI hammer on the chosen item is
   * handed off to a world hammer at the same screen spot, which swings, splits the front walnut
   * and sends its kernel to the next slot. The next walnut is then moved into the hit position, or
   * after the last round the camera moves to an end point. _walnutList is a queue whose front is
   * always the current walnut. _posIndex picks the kernel slot, and _currentRoundCount is
   * incremented before the coroutine starts. Base OnAnswerRight runs only from the final tween
   * callback.
   */
  using System.Collections;
  using System.Collections.Generic;
  using Cysharp.Threading.Tasks;
  using DG.Tweening;
  using ILRuntime.Redstone;
  using UnityEngine;
  using static XPI.Res;
  using static Hotfix.Audio;
  using App.Main;
  
  namespace Hotfix.ChineseCharacter.History
  {
      public class HsSiMaGuang0103Block : HsGameBaseBlock
      {
          private GameObject _itemPre;
          public const string NAME = "HsSiMaGuang0103Block";
          private Camera _targetCamera;
          private Transform _cameraEndPoint;
          private Transform _hammer;
          private Transform _hitNutPos;
          private Transform _hitHammerPos;
          private Transform _hitShellOnePos;
          private Transform _hitShellTwoPos;
          private GameObject _hitEffectObj;
          private Transform[] _walnutRightPos;
          /// <summary>
          /// Filled in child order by FindGameObject and consumed from the front, one walnut per
          /// round.
          /// </summary>
          private readonly List<Walnut> _walnutList = new List<Walnut>();
          /// <summary>
          /// Height added to the midpoint of each two-point arc built by GetPath.
          /// </summary>
          private readonly float _high = 0.5f;
          private readonly float _scale = 0.5f;
          /// <summary>
          /// Shared two-point buffer, overwritten by every GetPath call.
          /// </summary>
          private Vector3[] _paths = new Vector3[2];
          private AnimationCurve _curve;
          private Vector3 _hammerPos;
          /// <summary>
          /// Depth from the camera's near plane to the hammer along camera forward, used as the
          /// distance along the screen ray in HitWalnut.
          /// </summary>
          private float _distance;
          private Vector3 _oriHammerEuler;
          private Vector3 _oriHammerScale;
          private Animator _hammerAnim;
          /// <summary>
          /// Next free kernel slot in _walnutRightPos, advanced once per hit.
          /// </summary>
          private int _posIndex;
          protected override void InitData()
          {
              base.InitData();
              _proxy.isLoadStayItemEffect = false;
          }
          protected override async UniTask Load()
          {
              // The prefab is loaded before the base load, and AddItemWidget attaches an instance
              // only if it arrived; the Destroyed check stops work on a block torn down during the
              // await.
              IRes<GameObject> itemPre =
                  await AppCore.Res.LoadAsync<GameObject>("hscharactersimaguang.seg/prefab/item/锤子.prefab", Token);
              if (Destroyed) return;
              if (itemPre != null && itemPre.Result != null)
                  _itemPre = itemPre.Result;
              // Cancellation of the base load is swallowed here instead of thrown.
              await base.Load().SuppressCancellationThrow();
          }
  
          protected override void AddItemWidget(int index, Transform tran)
          {
              Items[index] = AddWidget<HsSiMaGuang0103ItemWidget>(tran);
              if (_itemPre != null)
              {
                  // The instance becomes the item's hammer through the widget cast; without the
                  // prefab, Hammer stays unset.
                  GameObject item = Object.Instantiate(_itemPre, tran);
                  ((HsSiMaGuang0103ItemWidget)Items[index]).SetItem(item.transform);
              }
          }
          protected override void InitGameData()
          {
              base.InitGameData();
              if (AppCore.ComplexData != null)
              {
                  // Used as the ease of the shell rotations; when ComplexData is absent, the
                  // fallback is a flat curve at 0 over 0 to 1.
                  _curve = AppCore.ComplexData.GetCurve("敲击");
              }
              else
              {
                  _curve = AnimationCurve.Constant(0, 1, 0);
              }
              // The original rotation and scale are saved so HitWalnut can restore them after each
              // swing.
              _oriHammerEuler = _hammer.eulerAngles;
              _oriHammerScale = _hammer.localScale;
              _hammerAnim = _hammer.GetComponent<Animator>();
              // Example: hammer 10 units ahead along camera forward with a near plane at 0.3 gives
              // _distance 9.7.
              _distance = Vector3.Dot(_hammer.position - _targetCamera.transform.position,
                  _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
          }
          protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
          {
              itemBase.SpecialHide();
              // Incremented before the coroutine, so the check after the hit reads the count that
              // includes this answer.
              _currentRoundCount++;
              AddCoroutine(HitWalnut((HsSiMaGuang0103ItemWidget)itemBase));
          }
          /// <summary>
          /// Timeline: the hammer tweens for 1s, is triggered and waits 0.5s, the shells split over
          /// 0.3s within a 0.5s wait, then the kernel flies for 0.8s while the walnut slides 5
          /// units in x after a 0.3s delay.
          /// </summary>
          private IEnumerator HitWalnut(HsSiMaGuang0103ItemWidget item)
          {
              _hammerPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Hammer.position);
              // Converts the UI hammer's position to screen space with the UI camera, then back
              // out along the game camera ray, so the world hammer appears where the UI hammer
              // was.
              _hammer.position = _targetCamera.ScreenPointToRay(_hammerPos).GetPoint(_distance);
              _hammer.gameObject.SetActive(true);
              item.Hammer.gameObject.SetActive(false);
              _hammer.DOScale(_hitHammerPos.lossyScale, 1).SetLink(_hammer.gameObject);
              _hammer.DORotate(_hitHammerPos.eulerAngles, 1).SetLink(_hammer.gameObject);
              _hammer.DOMove(_hitHammerPos.position, 1).SetLink(_hammer.gameObject);
              yield return Coro.Wait(1);
              _hammerAnim.SetTrigger("Play");
              Sound.PlayAsync(
                  "hscharactersimaguang.seg/audio/sound/smg0103001.ogg",Token);
              yield return Coro.Wait(0.5f);
              Walnut walnut = _walnutList[0];
              EffectManager.PlayHolders(_hitEffectObj.name, _hitEffectObj);
              walnut.shellOne.DOMove(_hitShellOnePos.position, 0.3f).SetLink(walnut.shellOne.gameObject);
              walnut.shellOne.DORotate(_hitShellOnePos.eulerAngles, 0.3f).SetEase(_curve).SetLink(walnut.shellOne.gameObject);
              walnut.shellTwo.DOMove(_hitShellTwoPos.position, 0.3f).SetLink(walnut.shellTwo.gameObject);
              walnut.shellTwo.DORotate(_hitShellTwoPos.eulerAngles, 0.3f).SetEase( _curve).SetLink(walnut.shellTwo.gameObject);
              yield return Coro.Wait(0.5f);
              _hammer.gameObject.SetActive(false);
              // Only rotation and scale are reset; the position is set again at the start of the
              // next swing.
              _hammer.eulerAngles = _oriHammerEuler;
              _hammer.localScale = _oriHammerScale;
              GetPath(walnut.juglandis, _walnutRightPos[_posIndex].position);
              // SetParent keeps the world pose, so the path tween starts from where the kernel
              // sits inside the shell.
              walnut.juglandis.SetParent(_walnutRightPos[_posIndex]);
              walnut.juglandis.DORotate(_walnutRightPos[_posIndex].eulerAngles, 0.8f).SetLink(walnut.juglandis.gameObject);
              walnut.juglandis.DOScale(_walnutRightPos[_posIndex].lossyScale, 0.8f).SetLink(walnut.juglandis.gameObject);
              walnut.juglandis.DOPath(_paths, 0.8f).SetLink(walnut.juglandis.gameObject);
              walnut.walnutTran.DOMoveX(-5, 0.5f).SetRelative().SetDelay(0.3f).SetLink(walnut.walnutTran.gameObject);
              yield return Coro.Wait(0.8f);
              EffectManager.HideHolders(_hitEffectObj.name, _hitEffectObj);
              // Drops the hit walnut so index 0 is the next one; the list must hold at least
              // RoundCount walnuts, and _walnutRightPos at least as many slots.
              _walnutList.RemoveAt(0);
              _posIndex++;
              // More rounds remain, so the next walnut arcs into the hit spot before the base
              // handling continues.
              if (_currentRoundCount < RoundCount)
              {
                  walnut = _walnutList[0];
                  Sound.PlayAsync(
                      "hscharactersimaguang.seg/audio/sound/smg0103002.ogg",Token);
                  GetPath(walnut.walnutTran, _hitNutPos.position);
                  walnut.walnutTran.DOPath(_paths, 0.8f).SetLink(walnut.walnutTran.gameObject).OnComplete(() =>
                  {
                      base.OnAnswerRight(item);
                  });
              }
              else
              {
                  _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f).SetLink(_targetCamera.gameObject);
                  _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject)
                      .OnComplete(() =>
                      {
                          base.OnAnswerRight(item);
                      });
              }
          }
          /// <summary>
          /// DOPath starts from the object's current position, so the buffer holds only a raised
          /// midpoint and the end. Example: start (0,0,0), end (2,0,0) with _scale 0.5 and _high
          /// 0.5 gives (1,0.5,0) then (2,0,0).
          /// </summary>
          private Vector3[] GetPath(Transform starPos, Vector3 endPos)
          {
              Vector3 middle = (endPos -starPos.position) * _scale + starPos.position;
              _paths[0] = middle + Vector3.up * _high;
              _paths[1] = endPos;
              return _paths;
          }
          protected override void FindGameObject()
          {
              base.FindGameObject();
              _targetCamera = FindObjectInGame<Camera>("Camera");
              _cameraEndPoint = FindObjectInGame<Transform>("cep");
              _hammer = FindObjectInGame<Transform>("锤子");
              _hitNutPos = FindObjectInGame<Transform>("核桃被敲击位置");
              _hitHammerPos = FindObjectInGame<Transform>("锤子敲击位置");
              _hitShellOnePos = FindObjectInGame<Transform>("核桃被敲击位置/核桃壳1位置");
              _hitShellTwoPos = FindObjectInGame<Transform>("核桃被敲击位置/核桃壳2位置");
              _hitEffectObj = FindObjectInGame("锤子敲核桃特效");
              Transform hase = FindObjectInGame<Transform>("道具/核桃");
              // Each walnut child must contain both shell children and, under the second shell,
              // the kernel; a missing name leaves a null that the tweens later use.
              for (int i = 0; i < hase.childCount; i++)
              {
                  Walnut walnut = new Walnut();
                  walnut.walnutTran = hase.GetChild(i);
                  walnut.shellOne = walnut.walnutTran.Find("新汉字-司马光关卡-核桃壳1");
                  walnut.shellTwo = walnut.walnutTran.Find("新汉字-司马光关卡-核桃壳2");
                  walnut.juglandis = walnut.shellTwo.Find("新汉字-司马光关卡-核桃肉");
                  _walnutList.Add(walnut);
              }
              Transform hase1 = FindObjectInGame<Transform>("道具/核桃仁");
              _walnutRightPos = new Transform[hase1.childCount];
              for (int i = 0; i < hase1.childCount; i++)
              {
                  _walnutRightPos[i] = hase1.GetChild(i);
              }
          }
          /// <summary>
          /// A struct, but its fields are Transform references, so copies taken from the list still
          /// move the same scene objects.
          /// </summary>
          private struct Walnut
          {
              public Transform walnutTran;
              public Transform shellOne;
              public Transform shellTwo;
              public Transform juglandis;
          }
      }
  }
