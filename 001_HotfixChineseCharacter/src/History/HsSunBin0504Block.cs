/*
 * Runs a power-draw round: each right answer flies one effect from the tapped item to a point on
 * 小暑's ribcage. There 小暑 attacks and its attack effect restarts. After 1.4 s 小满 reacts with
 * AttackedOne, or with Dead on the final round, in which case the camera moves to CEP before the
 * base handling runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 吸取力量造字题
    /// </summary>
    public class HsSunBin0504Block : HsGameBaseBlock
    {
	    public const string NAME = "HsSunBin0504Block";

	    private Transform _cameraEndPoint;
	    private Animator _attackerAnima;
	    private Animator _victimAnima;
	    private Transform _attackEffect;
	    private Transform _effectEndPoint;
	    private Camera _sceneCamera;
	    
	    private Vector3 _effectEndPos;
	    
	    protected override void InitData()
	    {
		    base.InitData();
		    _itemEffectPath = "hscharactersunbin.seg/effect/汉字变魔法/汉字变魔法.prefab";
		    _itemEffectNum = 1;
	    }

	    protected override void InitGameData()
	    {
		    base.InitGameData();
		    // Needs FindGameObject to have set _effectEndPoint and _sceneCamera already; the
		    // target is worked out once and reused every round.
		    _effectEndPos = OnSetPos(_effectEndPoint.position, _sceneCamera);
	    }

	    protected override void OnAnswerRight(HsGameItemBaseWidget item)
	    {
		    _itemEffectTrans[0].transform.position = item.transform.position;
		    // SetActive(false) then true restarts the effect at the item's position.
		    _itemEffectTrans[0].gameObject.SetActive(false);
		    _itemEffectTrans[0].gameObject.SetActive(true);
		    _itemEffectTrans[0].DOMove(_effectEndPos, 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(()=>
		    {
			    _attackerAnima.SetTrigger("Attack");
			    _attackEffect.gameObject.SetActive(false);
			    _attackEffect.gameObject.SetActive(true);
			    AddTimeOut(() =>
			    {
				    // Counts the round here; >= also ends the game if the count passes RoundCount.
				    if (++_currentRoundCount >= RoundCount)
				    {
					    _victimAnima.SetTrigger("Dead");
					    AddTimeOut(() =>
					    {
						    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(()=> base.OnAnswerRight(item));
					    },0.5f);
					    return;
				    }
				    _victimAnima.SetTrigger("AttackedOne");
				    
				    AddTimeOut(() =>
				    {
					    // Non-final rounds end 0.5 s after the hit reaction.
					    base.OnAnswerRight(item);
				    },0.5f);
			    },1.4f);
		    });
	    }
	    
	    #region Base
	    protected override void FindGameObject()
	    {
		    base.FindGameObject();
		    _cameraEndPoint = FindObjectInGame<Transform>("CEP");
		    _attackerAnima = FindObjectInGame<Animator>("小暑/小暑_NOani_0 (1)");
		    _victimAnima = FindObjectInGame<Animator>("小满/小满_NOani_0 (1)");
		    _attackEffect = FindObjectInGame<Transform>("小暑/小暑_NOani_0 (1)/攻击特效");
		    _effectEndPoint = FindObjectInGame<Transform>("小暑/小暑_NOani_0 (1)/all_point/pelvis/Spine1/ribcage");
		    _sceneCamera = FindObjectInGame<Camera>("Camera");
	    }
	    #endregion
    }
}
