 /*
  * Runs a read-along tug-of-war step with three animated actors, a sprite, a randomly chosen
  * monster and a rope, which receive the same triggers for idle, success ("perfect") and failure
  * ("bad"). InitFinder locates the actors, the stun effect parents, the tail-effect route and the
  * page items. Init builds the audio clip list, picks the monster and resets every actor to idle.
  * PlayStart runs an intro coroutine whose handle Skip removes while shrinking all three actors
  * away.
  */
 using System;
using System.Collections;

using System.Collections.Generic;

using ILRuntime.Redstone;

using UnityEngine;

using DG.Tweening;

using System.Linq;

using static XPI.Aud;

using App.Main;

namespace Hotfix.ChineseCharacter
{     
    
	public class TugOfWarWidget : CharacterLearning.ReadStep.ReadInteractionBase			
	{
	public UnityEngine.Animator spriteAnim;

	/// <summary>
	/// Candidate monsters; InitFinder adds a single one, so RandomMonster always picks index 0.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.GameObject> monstersList;

	/// <summary>
	/// 随机其中一个怪兽放出来
	/// </summary>
	private GameObject _monsterRole;

	private Animator _monsterAnim;

	public UnityEngine.Animator ropeAnim;
	
	public const string AB = "readsteptugofwar.seg/prefab/tugofwar.prefab";
	
	/// <summary>
	/// Intro coroutine handle, kept so Skip can stop the callback from firing after the actors
	/// shrink.
	/// </summary>
	private ILRSCoroutine.CoroutineID _cor;
	
	
	public override void Init(UnityEngine.GameObject[] gotoShowSpriteEffectObjs)
	{
		// Sound clips fill the front of the array and voice clips follow at an offset equal to the
		// sound count; with 3 sounds and 2 voices, for example, they take indices 0 to 2 and 3 to
		// 4.
		_audioClips = new string[R.CharacterLearning.readsteptugofwar_seg.audio.sound.all.Length + R.CharacterLearning.readsteptugofwar_seg.audio.voice.all.Length];
		R.CharacterLearning.readsteptugofwar_seg.audio.sound.all.CopyTo(_audioClips, 0);
		R.CharacterLearning.readsteptugofwar_seg.audio.voice.all.CopyTo(_audioClips, R.CharacterLearning.readsteptugofwar_seg.audio.sound.all.Length);
		splitPoint = new int[1];
		showCommonTailEffect = true;
		singleCommonTailEffect = true;
		base.Init(gotoShowSpriteEffectObjs);
		// Must run before the triggers below, since it sets _monsterAnim.
		RandomMonster();
		_monsterAnim.SetTrigger("idle");
		spriteAnim.SetTrigger("idle");
		ropeAnim.SetTrigger("idle");
		// Stops stun effects that an earlier PlayBadFeedback may have left running on either
		// actor.
		EffectManager.StopHolders("通用眩晕效果", this._monsterRole);
			EffectManager.StopHolders("通用眩晕效果", this.spriteAnim.gameObject);
		// Both effect parents get the same local offset, each relative to its own parent.
		SpriteEffectParent.transform.localPosition = new Vector3(-2.24f,0.89f,-0.26f);
			MonsterEffectParent.transform.localPosition = new Vector3(-2.24f,0.89f,-0.26f);
	}

	/// <summary>
	/// 随机生成一只怪兽
	/// </summary>
	private void RandomMonster()
	{
		// Integer Random.Range excludes the upper bound, so the index lies in 0 to Count-1; an
		// empty list gives 0 and the indexing throws. The monster's Animator is read from its
		// first child.
		var index = UnityEngine.Random.Range(0, monstersList.Count);
		_monsterRole = monstersList[index];
		_monsterRole.SetActive(true);
		this._monsterAnim = _monsterRole.transform.GetChild(0).GetComponent<Animator>();
	}

	public override float AfterHidePanel()
	{
		// All three actors play the success animation together; 5 s is reported as the length, and
		// the success voice is left in _endVoiceKey.
		spriteAnim.SetTrigger("perfect");
		_monsterAnim.SetTrigger("perfect");
		ropeAnim.SetTrigger("perfect");
		var endTime = 5f;
		var ap =Audio.Sound.Play("readsteptugofwar.seg/audio/sound/sfxcgxzty148.ogg");
		_soundList.Add(ap);
		_endVoiceKey = "readsteptugofwar.seg/audio/voice/vxzty0704.ogg";
		return endTime;
	}

	public override float PlayBadFeedback()
	{
		spriteAnim.SetTrigger("bad");
		_monsterAnim.SetTrigger("bad");
		ropeAnim.SetTrigger("bad");
		// Only the sprite gets the stun effect, 3.4 s into the 5 s failure feedback.
		ChineseCharacterUtility.Invoke(RefSObject, () =>
		{
			EffectManager.ShowHolders("通用眩晕效果", SpriteEffectParent);
		}, 3.4f);
		var ap = Audio.Sound.Play("readsteptugofwar.seg/audio/sound/sfxcgxzty149.ogg");
		_soundList.Add(ap);
		_endVoiceKey = "readsteptugofwar.seg/audio/voice/vxzty0705.ogg";
		return 5f;
	}

	public override void Skip()
	{
		base.Skip();
		// Each actor scales to zero linearly in 0.3 s; SetLink kills the tween if the object is
		// destroyed first.
		spriteAnim.transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(spriteAnim.gameObject);
		ropeAnim.transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(ropeAnim.gameObject);
		_monsterRole.transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(_monsterRole.gameObject);
		ChineseCharacterUtility.RemoveCor(_cor);
	}		

	public override void PlayStart(Action cb)		
	{
		base.PlayStart(cb);
			_cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
	}
		
	/// <summary>
	/// Timing: 1 s of idle, talk for the voice clip's length, then 0.3 s of idle before the
	/// callback.
	/// </summary>
	private IEnumerator StartCor(Action callBack)
	{
		//休眠一秒，切换到对话状态，
		spriteAnim.SetTrigger("idle");
		yield return Coro.Wait(1);
		spriteAnim.SetTrigger("talk");
		yield return Coro.Wait(Audio.Voice.Play("readsteptugofwar.seg/audio/voice/vxzty0701.ogg", false).Length);
		spriteAnim.SetTrigger("idle");
		yield return Coro.Wait(0.3f);
		callBack?.Invoke();
	}
	
		public UnityEngine.GameObject SpriteEffectParent { get; private set; }
		public UnityEngine.GameObject MonsterEffectParent { get; private set; }
		
	
	protected TugOfWarWidget(Transform trans) : base(trans) 
	{
	}		


	protected override void InitFinder()
		{
			base.InitFinder();
			spriteAnim = BaseView.FindObject("书页内容/午马/汉字新字教学@午马_NOani_0", transform).GetComponent<Animator>();
			ropeAnim = BaseView.FindObject("书页内容/Rope/汉字新字教学@绳子_NOani_0", transform).GetComponent<Animator>();
			monstersList = new List<GameObject>();
			monstersList.Add(BaseView.FindObject("书页内容/怪兽", transform));
			tailMoveLastPoint = new Transform[1];
			tailMoveLastPoint[0] =BaseView.FindObject("书页内容/午马/tailLastPoint",transform).transform;
			SpriteEffectParent = BaseView.FindObject("通用眩晕效果", this.spriteAnim.transform);
			// The monster's stun parent is looked up under the only list entry, so it matches the
			// monster that RandomMonster picks.
			MonsterEffectParent = BaseView.FindObject("汉字新字教学@小怪兽_NOani_0/通用眩晕效果", monstersList[0].transform);
			// The first four children of the "path" node form the tail-effect route, which ends at
			// the sprite's tailLastPoint.
			tailEffectMovePath = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
			}
			
			pageItem = BaseView.FindObject("书页内容", transform);
			infoDic = new Dictionary<int, CharacterLearning.PageItemInfo>();
			for (int i = 0; i < pageItem.transform.childCount; i++)
			{
				// Each page child scales in centred, 0.05 s later per index; unlike PlayJetWidget,
				// no sizeRange is given.
				infoDic.Add(i, new CharacterLearning.PageItemInfo
				{
					side = CharacterLearning.PageItemSide.中间,
					showType = CharacterLearning.PageItemShowType.缩放,
					showDelay = i * 0.05f,
				});
			}

			farCameraPoint = BaseView.FindObject("远机位", transform).transform;
		}
		}
}
