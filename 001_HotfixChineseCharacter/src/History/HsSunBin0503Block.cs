/*
 * Runs a magic-circle round: each right answer sends two effects from the tapped item to the next
 * two points of a water magic circle that Load instantiates, and each point lights as its effect
 * lands. _currentIndex steps through the points and grows by two per answer, so the circle needs
 * at least twice RoundCount points. Only the arrival of the second effect counts the round and
 * ends it. On the last round the finish effect plays, 小暑 scales in and the camera moves to cep
 * before the base handling runs.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 魔法阵造字题
    /// </summary>
    public class HsSunBin0503Block : HsGameBaseBlock
    {
	    public const string NAME = "HsSunBin0503Block";

	    private MagicCircleWidget _magicCircle;
	    private readonly HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.水魔法阵;
	    
	    private int _currentIndex;
	    
	    private Camera _sceneCamera;
	    private Transform _cameraEndPoint;
	    private Transform _xiaoShu;

        protected override void InitData()
        {
            base.InitData();
	        _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
	        // Two effects per answer; SetMove treats the last index as the one that ends the
	        // round.
	        _itemEffectNum = 2;
        }
        
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            
            // Returns if the block was destroyed during the load, so nothing is instantiated under
            // a torn-down view.
            if(Destroyed)
            {
                return;
            }
            
            if (res?.Result != null)
            {
                var magicCircle = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                magicCircle.transform.localScale = 1.35f * Vector3.one;
                magicCircle.transform.localPosition = new Vector3(6.4f, 0.13f, -2.51f);
                magicCircle.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(magicCircle.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
	    
	    #region Base
	    
	    protected override void FindGameObject()
	    {
		    base.FindGameObject();
		    _sceneCamera = FindObjectInGame<Camera>("Camera");
		    _cameraEndPoint = FindObjectInGame<Transform>("cep");
		    _xiaoShu = FindObjectInGame<Transform>("小暑");
	    }
	    
	    protected override void OnAnswerRight(HsGameItemBaseWidget item)
	    {
		    item.SpecialHide();

		    for (var i = 0; i < _itemEffectNum; i++)
		    {
			    _itemEffectTrans[i].position = item.transform.position;
			    // Each call gets the current point index; for example the second answer uses
			    // points 2 and 3.
			    SetMove(_itemEffectTrans[i],_currentIndex,i == _itemEffectNum - 1,()=>base.OnAnswerRight(item));
			    _currentIndex ++;
		    }
	    }
	    
	    private void SetMove(Transform effect, int index, bool isLast,Action action)
	    {
		    PlayMagicCircleItemEffectSound(_magicType);
		    effect.gameObject.SetActive(false);
		    effect.gameObject.SetActive(true);
		    // Target points are converted through OnSetPos with the scene camera before the
		    // one-second flight.
		    effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1f).SetLink(effect.gameObject).OnComplete(() =>
		    {
			    _magicCircle.PlayPoint(index);
			    if (isLast)
			    {
				    _currentRoundCount++;
				    // Final round: after 0.3 s the finish effect plays. 小暑 grows from scale 0 over
				    // 1.2 s, then its Show trigger fires and base handling follows 1.2 s later,
				    // while the camera moves to cep in 1 s.
				    if (_currentRoundCount == RoundCount)
				    {
					    AddTimeOut(() =>
					    {
						    _magicCircle.PlayFinishEffect();
						    _xiaoShu.gameObject.SetActive(true);
						    _xiaoShu.DOScale(0, 1.2f).From().SetLink(_xiaoShu.gameObject).OnComplete(() =>
						    {
							    _xiaoShu.GetComponentInChildren<Animator>().SetTrigger("Show");
							    AddTimeOut(() =>
							    {
								    action?.Invoke();
							    }, 1.2f);
						    });
						    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
						    
					    }, 0.3f);
					    return;
				    }

				    // Other rounds end 0.5 s after the last point lights.
				    AddTimeOut(() =>
				    {
					    action?.Invoke();
				    }, 0.5f);
			    }
		    });
	    }

	    #endregion
	    
    }
}
