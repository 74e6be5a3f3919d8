/*
 * Runs the glue-squeezing step: three glue tubes each show a word, and tapping the right one
 * squeezes glue onto the current sticker. LoadInfo builds the tubes from the prefab and, on TV,
 * registers them with the remote control. Start attaches a tap handler to each tube that passes
 * its index to the inherited CheckOption. RightOption plays the squeeze and schedules AddCount,
 * ErrorOption runs a hint, GlueMove slides the block out to swap words and back, and OnRemoved
 * undoes the TV registration.
 */
using UnityEngine;
using static Hotfix.Audio;
using App.Main;
using static XPI.Aud;
using DG.Tweening;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.InformationSave;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
	public class SqueezeGlueBlock : ApplyGlueBaseBlock
	{
		protected override void LoadInfo()
		{
			string prefabName = "recoversprite.seg/prefab/squeezeglue.prefab";
			GameObject opObj = LoadPrefab(prefabName, this._parentObj.transform);
			opObj.name = "挤胶水";
			this._thisTf = opObj.transform;

			int glueCount = 3;
			this._glueTf = new Transform[glueCount];
			this._glueHintTf = new Transform[glueCount];
			this._glueCollider = new BoxCollider[glueCount];
			this._glueAnimator = new Animator[glueCount];
			this._glueWordMats = new Material[glueCount];
			Transform glueTf = null;
			// Divided by 255 into Unity's 0–1 range, so 183 becomes about 0.718.
			Color glueColor = new Color(64f, 183f, 225f, 255f) / 255f;
			for (int i = 0; i < glueCount; i++)
			{
				glueTf = opObj.transform.GetChild(i);
				this._glueTf[i] = glueTf;
				// Unlike the tape variant, the collider is on the tube root and the hint node is
				// four levels down, so the prefab must keep that hierarchy.
				this._glueHintTf[i] = glueTf.GetChild(0).GetChild(1).GetChild(0).GetChild(0);
				this._glueCollider[i] = glueTf.GetComponent<BoxCollider>();
				this._glueAnimator[i] = glueTf.GetChild(0).GetComponent<Animator>();
				this._glueWordMats[i] = _glueAnimator[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[1];
				this._glueWordMats[i].SetColor("_Color", glueColor);
			}
			// Pairs each tube with its hint node as the remote-control anchor.
			AddBindTVConfig(opObj, _glueTf, _glueHintTf);

			// 重设镜头
			CameraInfo.Information setting = CameraInfoExtension.GetCameraInformation(_mainCamera.transform, "胶水&双面胶");
			_mainCamera.transform.eulerAngles = setting.eulerAngles;
			_mainCamera.transform.position = setting.position;
		}
		protected override void Start()
		{
			base.Start();
			// 胶水点击
			for (int i = 0; i < _glueTf.Length; i++)
			{
				// Copies the loop index so each closure keeps its own tube number instead of the
				// final loop value.
				int j = i;
				this._glueTf[i].OnClick(() =>
				{
					this.CheckOption(j);
				});
			}

			// 移动方块
			this._thisTf.DOLocalMoveZ(5.17f, 0.5f).SetEase(Ease.OutBack).SetLink(_parentObj);
			// 显示贴纸
			this._paperSpriteTfs[0].DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				if (!_recoverSpriteProxy.isHasSamePinYin)
				{
					SendNotification("recoverspritecmds_show_quest_board", _recoverSpriteProxy.GetCurrentWord());
				}
				this.BeginGuidance(false);
				this.ColliderSwitch(true);
				this.SetDefaultButton(_glueCollider[0].gameObject);
			}).SetLink(_parentObj);
		}
		protected override void ErrorOption(int optionIndex)
		{
			base.ErrorOption(optionIndex);
			Sound.Play("_com/audio/sound/sfxcgty01010.ogg", false);
			// After the hint the tube's collider is re-enabled, unless all colliders have been
			// switched off.
			DoHint(_glueHintTf[optionIndex], Vector3.up, () =>
			{
				if (!this._isAllColliderClose)
				{
					this._glueCollider[optionIndex].enabled = true;
				}
			});
		}
		protected override void RightOption(int optionIndex)
		{
			base.RightOption(optionIndex);

			// 挤压胶水
			Animator curAnimator = this._glueAnimator[optionIndex];
			curAnimator.Play("胶水_恢复精灵_挤压");
			// The 1.7 passed here matches the 1.7 s wait before AddCount below.
			this.ApplyGlue(_currentSpriteIndex, 0 , 1.7f);

			// 喷胶水的声音
			Sound.Play("recoversprite.seg/audio/sound/sfxcggg01093.ogg", false);
			// 刷新效果
			EffectManager.HideHolders("喷胶水效果", curAnimator.gameObject);
			EffectManager.ShowHolders("喷胶水效果", curAnimator.gameObject);
			GameObject newObj = this._paperSpriteTfs[_currentSpriteIndex].gameObject;
			EffectManager.HideHolders("喷胶水效果_反馈", newObj);
			EffectManager.ShowHolders("喷胶水效果_反馈", newObj);

			float delay = CheckNeedStreakOfCorrectAnswers(true);
			// Takes one second off a positive streak delay; a delay of 2 waits 2.7 s, and 0 waits
			// 1.7 s.
			if (delay > 0)
			{
				delay -= 1;
			}
			DOTween.Sequence().AppendInterval(1.7f + delay).AppendCallback(() =>
			{
				AddCount();
			}).SetLink(this._parentObj);
		}
		protected override void Finish()
		{
			base.Finish();
			this._thisTf.DOLocalMoveZ(-4, 0.5f).SetEase(Ease.InBack).SetLink(_parentObj);
		}
		protected override void GlueMove()
		{
			base.GlueMove();
			this.PlayMoveOutSound();
			// Two tweens share the timeline: out to z 0 over 0.3 s, where the words are swapped,
			// then back to 5.17 starting after 0.3 s.
			this._thisTf.DOLocalMoveZ(0, 0.3f).OnComplete(() =>
			{
				SetGlueWordTexture();
				PlayMoveInSound();
			}).SetLink(_parentObj);
			this._thisTf.DOLocalMoveZ(5.17f, 0.3f).SetDelay(0.3f).OnComplete(() =>
			{
				SetDefaultButton(this._glueCollider[0].gameObject);
			}).SetLink(_parentObj);
		}
		// 新手开始
		protected override void Guidance()
		{
			base.Guidance();
			PlayLoopVoice("recoversprite.seg/audio/voice/vgg02002.ogg", 5f);
		}
		// 给TV增加绑定关系
		private void AddBindTVConfig(GameObject bindMainObj, Transform[] buttonTfs, Transform[] buttonAnchors)
		{
			// Does nothing off TV, and RemoveTVConfig checks the same condition.
			if (ChineseCharacterUtility.IsTV())
			{
				RemoteControlItemConfig config = bindMainObj.AddComponent<RemoteControlItemConfig>();
				for (int i = 0; i < buttonTfs.Length; i++)
				{
					RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
					info.item = buttonTfs[i].gameObject;
					info.anchor = buttonAnchors[i].gameObject;
					config.configs.Add(info);
				}
				Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
			}
		}
		// 移除TV关系
		private void RemoveTVConfig()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
			}
		}
		protected override void OnRemoved()
		{
			base.OnRemoved();
			// The TV item config is removed after the base removal runs.
			this.RemoveTVConfig();
		}
	}
}
