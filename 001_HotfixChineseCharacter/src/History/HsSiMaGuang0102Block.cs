  /*
   * Runs a round-based block in which each correct answer sends a single effect instance from the
   * chosen item to the next world part, then carries that part along a curved path into an
   * animated bag. FindGameObject must fill _bagAnima, _parts and the anchor transforms before
   * InitGameData, because LoadBag and every tween read them. _currentRoundCount is both the index
   * into _parts and the finish test. Base OnAnswerRight runs only when the last tween of a round
   * completes. After the final round, the bag first moves to a display pose and shakes.
   */
  using System.Collections.Generic;
  using Cysharp.Threading.Tasks;
  using DG.Tweening;
  using UnityEngine;
  using static XPI.Res;
  
  namespace Hotfix.ChineseCharacter.History
  {
      public class HsSiMaGuang0102Block : HsGameBaseBlock
      {
          /// <summary>
          /// Single pooled effect taken from _itemEffectTrans[0]; it is reused and re-positioned
          /// every round rather than spawned per answer.
          /// </summary>
          private Transform _itemEffect;
          private Vector3 _moveEnd;
          public const string NAME = "HsSiMaGuang0102Block";
          /// <summary>
          /// Fraction of the start-to-end distance at which GetPath places its middle control
          /// point.
          /// </summary>
          private readonly float _scale = 0.75f;
          private readonly float _offestY = 2.5f;
          private readonly float _offestZ = 2f;
          private Camera _targetCamera;
          private Transform _downTran;
          private Transform _bagShowTran;
          private Animator _bagAnima;
          private Transform[] _parts;
          /// <summary>
          /// Reused three-point buffer for DOPath, overwritten by each GetPath call.
          /// </summary>
          private Vector3[] _paths = new Vector3[3];
  
          protected override void InitData()
          {
              base.InitData();
              _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
              // Requests exactly one effect instance, which is why InitGameData reads only index
              // 0.
              _itemEffectNum = 1;
          }
          protected override void InitGameData()
          {
              base.InitGameData();
              _itemEffect = _itemEffectTrans[0];
              LoadBag();
          }
  
          /// <summary>
          /// async void, so load errors are not awaited by callers; the Destroyed check after the
          /// await stops a block torn down mid-load from touching its animator.
          /// </summary>
          private async void LoadBag()
          {
              IRes<RuntimeAnimatorController> ctrl = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                  "historystory.seg/animator/背包.controller",  Token);
              if (Destroyed) return;
              // On a failed load the animator keeps whatever controller it already had.
              if (ctrl != null)
              {
                  AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(ctrl.Result);
                  _bagAnima.runtimeAnimatorController = animatorOverrideController;
              }
          }
          protected override void InitItems(List<string> words)
          {
              // Places the parents of the first four items at fixed x offsets before the base
              // setup runs, so Items needs at least four entries.
              Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
              Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
              Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
              Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
              base.InitItems(words);
          }
          protected override void PlayRightSound()
          {
              base.PlayRightSound();
              _itemEffect.gameObject.SetActive(false);
              PlayItemEffectRightSound();
              _bagAnima.SetTrigger("Open");
              PlayOpenBagSound();
          }
          /// <summary>
          /// Timeline per round: the effect flies for 1s; then the part grows from 1s to 1.7s,
          /// travels its path from 0.5s to 1.7s, and the bag gets "Put" at 1.3s.
          /// </summary>
          protected override void OnAnswerRight(HsGameItemBaseWidget item)
          {
              item.SpecialHide();
              // The target is computed from the part for the current round before any counter
              // change.
              _moveEnd = OnSetPos(_parts[_currentRoundCount].position, _targetCamera);
              PlayItemColorEffectFlySound();
              _itemEffect.position = item.transform.position;
              _itemEffect.gameObject.SetActive(true);
              _itemEffect.DOMove(_moveEnd, 1).SetLink(_itemEffect.gameObject).OnComplete(delegate
              {
                  AddTimeOut(() =>
                  {
                      _bagAnima.SetTrigger("Put");
                      PlayPutBagSound();
                  }, 1.3f);
                  // Captured in a local so the path callback still refers to this round's part
                  // after _currentRoundCount is incremented below.
                  Transform part = _parts[_currentRoundCount];
                  GetPath(part.position, _downTran.position);
                  part.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1).SetLink(part.gameObject);
                  part.DOPath(_paths, 1.2f, PathType.CatmullRom).SetDelay(0.5f).SetLink(part.gameObject).OnComplete(
                      delegate
                      {
                          // Zero scale hides the part; parenting it to the bag makes it follow
                          // later bag tweens.
                          part.localScale = Vector3.zero;
                          part.SetParent(_bagAnima.transform);
                          _currentRoundCount++;
                          // The counter increments only after the path completes, so a second
                          // answer during the animation would still index the same part.
                          if (_currentRoundCount == RoundCount)
                          {
                              AddTimeOut(() =>
                              {
                                  _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                                  _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                                  _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject).OnComplete(()=>
                                  {
                                      _bagAnima.SetTrigger("Shake");
                                      base.OnAnswerRight(item);
                                  });
                              }, 1.6f);
                          }
                          else
                          {
                              base.OnAnswerRight(item);
                          }
                      });
              });
          }
          /// <summary>
          /// Example: start (0,0,0), end (4,0,0), _scale 0.75 gives middle (3,0,0), which is then
          /// raised 2.5 along _downTran.up and pushed 2 along its forward. The CatmullRom path
          /// passes through all three points, arcing over the bag opening.
          /// </summary>
          private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
          {
              Vector3 middle = (endPos - starPos) * _scale + starPos;
              _paths[0] = starPos;
              _paths[1] = middle + _downTran.up * _offestY + _downTran.forward * _offestZ;
              _paths[2] = endPos;
              return _paths;
          }
          protected override void FindGameObject()
          {
              base.FindGameObject();
              _targetCamera = FindObjectInGame<Camera>("Camera");
              _downTran = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
              _bagShowTran = FindObjectInGame<Transform>("Camera/背包展示 (1)");
              _bagAnima = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
              Transform hase = FindObjectInGame<Transform>("核桃");
              // Parts are indexed in child order, so the child count must be at least RoundCount.
              _parts = new Transform[hase.childCount];
              for (int i = 0; i < hase.childCount; i++)
              {
                  _parts[i] = hase.GetChild(i);
              }
          }
      }
  }
