/*
 * Runs the double-sided tape step: three glue holders each show a word, and the player drags one
 * down to peel off a strip of tape that is carried onto the current sticker. LoadInfo builds the
 * holders and the single loose tape object from the prefab. Start wires drag events to each
 * holder's hint node and slides the block in, and SetGlueWordTexture spreads the round's words
 * over the holders. A downward drag first scrubs the holder's turn animation, and past 60 pixels
 * it switches to moving the tape over the mat. On release the holder index goes to the inherited
 * CheckOption, while _isDragPaper and _paperTf are shared by every attempt.
 */
using System;
using System.Linq;
using UnityEngine;
using static Hotfix.Audio;
using App.Main;
using DG.Tweening;
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
namespace Hotfix.ChineseCharacter.RecoverSprite
{
	public class PasteGlueBlock : ApplyGlueBaseBlock
	{
		// 拖动胶水偏移量
		private Vector3 _dragOffset;
		// 双面胶父物体
		private Transform _paperTf;
		// 双面胶教程节点
		private Transform _paperHintTf;
		// 双面胶动画器
		private Animator _paperAnimator;
		// 双面胶材质
		private Material _paperMat;
		// 胶水的双面胶材质
		private Material[] _gluePaperMats;
		// 鼠标按下位置
		private Vector3 _downPos;
		// 是否检测拖动双面胶
		private bool _isDragPaper;
		// 摄像机射线
		private Ray _ray;
		// 当前教程节点
		private Transform _curHintTf;
		// 上一个胶水碰撞器
		private BoxCollider _curGlueCollider;
		protected override void LoadInfo()
		{
			// 初始化
			_dragOffset = Vector3.zero;
			// Offsets the tape by -2 on z from the mat hit point while it follows the pointer, so
			// it sits off the mat surface.
			_dragOffset.z = -2;
			string prefabName = "recoversprite.seg/prefab/pasteglue.prefab";
			Transform opTf = LoadPrefab(prefabName, this._parentObj.transform).transform;
			opTf.name = "贴双面胶";
			this._thisTf = opTf;

			// 获取胶水和双面胶父物体
			int glueCount = 3;
			this._glueTf = new Transform[glueCount];
			this._glueHintTf = new Transform[glueCount];
			this._glueCollider = new BoxCollider[glueCount];
			this._glueAnimator = new Animator[glueCount];
			this._glueWordMats = new Material[glueCount];
			this._gluePaperMats = new Material[glueCount];
			Transform glueTf = null;
			// Channels are given on a 0–255 scale and divided by 255, so 173 becomes about 0.678;
			// the same tint goes on the word, holder tape and loose tape materials.
			Color glueColor = new Color(173f, 132f, 124f, 255f) / 255f;
			for (int i = 0; i < glueCount; i++)
			{
				// Holders must be the first three children of the prefab's first child; each hint
				// child holds the BoxCollider used as drag target, and its first child holds the
				// Animator.
				glueTf = opTf.GetChild(0).GetChild(i);
				this._glueTf[i] = glueTf;
				this._glueHintTf[i] = glueTf.GetChild(0);
				this._glueCollider[i] = _glueHintTf[i].GetComponent<BoxCollider>();
				this._glueAnimator[i] = _glueHintTf[i].GetChild(0).GetComponent<Animator>();
				// Reading Renderer.materials returns per-renderer instances, so retexturing one
				// holder does not change the others.
				this._glueWordMats[i] = _glueAnimator[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[1];
				this._glueWordMats[i].SetColor("_Color", glueColor);
				// Queue 2999 sits just below Unity's 3000 transparent queue, while the tape
				// materials use 3001, so the tape draws after this part.
				_glueAnimator[i].transform.GetChild(2).GetComponent<SkinnedMeshRenderer>().material.renderQueue = 2999;
				this._gluePaperMats[i] = _glueAnimator[i].transform.GetChild(3).GetComponent<SkinnedMeshRenderer>().materials[0];
				this._gluePaperMats[i].SetColor("_Color", glueColor);
				this._gluePaperMats[i].renderQueue = 3001;
			}

			// 获取双面胶
			this._paperTf = opTf.GetChild(1);
			// The tape starts hidden and is only shown during a drag, a hint or a correct answer.
			this._paperHintTf = _paperTf.GetChild(0).GetChild(0).GetChild(0);
			this._paperTf.gameObject.SetActive(false);
			this._paperAnimator = _paperTf.GetComponent<Animator>();
			this._paperMat = _paperTf.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[0];
			this._paperMat.SetColor("_Color", glueColor);
			// Shows a 0.45 by 0.9 region of the word texture, starting at (0.28, 0.08), on the
			// loose tape strip.
			this._paperMat.SetTextureScale("_MainTex", new Vector2(0.45f, 0.9f));
			this._paperMat.SetTextureOffset("_MainTex", new Vector2(0.28f, 0.08f));
			this._paperMat.renderQueue = 3001;

			// 重设镜头
			CameraInfo.Information setting = CameraInfoExtension.GetCameraInformation(_mainCamera.transform, "胶水&双面胶");
			_mainCamera.transform.eulerAngles = setting.eulerAngles;
			_mainCamera.transform.position = setting.position;
		}
		protected override void Start()
		{
			base.Start();
			this._carpetTf.GetChild(0).gameObject.SetActive(true);
			for (int i = 0; i < _glueHintTf.Length; i++)
			{
				// Drags are attached to the hint nodes, so GetDragObjectIndex must compare against
				// _glueHintTf, not _glueTf.
				DragEvent3D dragEvent3D = _glueHintTf[i].OnDrag3D(_mainCamera, OnDragDown, OnDrag, OnDragUp);
				dragEvent3D.SetPositionLimit(50, 50, 50, 50);
				dragEvent3D.SetBannerLimitAreaScale(1f);
				dragEvent3D.SetUpdatePositionState(false);
				dragEvent3D.OnOffset(dragEvent => 
				{
					// Integer arithmetic: at 1920 by 1080 the offset is (-50, 50), while at 2560
					// wide -50*2560/1920 truncates to -66.
					dragEvent.SetOffset(new Vector2(-50 * Screen.width / 1920, 50 * Screen.height / 1080));
				});
			}

			// 移动方块
			this._thisTf.DOLocalMoveY(2.5f, 0.5f).SetEase(Ease.OutBack).SetLink(_parentObj);
			// 显示贴纸
			this._paperSpriteTfs[0].DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				// The quest board is only sent when the proxy reports no word with the same
				// pinyin.
				if (!_recoverSpriteProxy.isHasSamePinYin)
				{
					SendNotification("recoverspritecmds_show_quest_board", _recoverSpriteProxy.GetCurrentWord());
				}
				this.BeginGuidance(false);
				this.ColliderSwitch(true);
				this.SetDefaultButton(_glueCollider[0].gameObject);
			}).SetLink(_parentObj);
		}
		protected override void SetGlueWordTexture()
		{
			// 获取干扰项索引
			int[] othersIndex = GetErrorWordIndex(_levelWords[_count]);
			// 获取文字数量
			int optionCount = _allWords.Length;
			// 获取正确项
			_rightOptionIndex = UnityEngine.Random.Range(0, 3);
			// 获取单词索引
			int wordIndex = GetWordIndex(_levelWords[_count]);
			// 正确项设置文字
			_glueWordMats[_rightOptionIndex].SetTexture("_MainTex", _glueWordTextures[wordIndex]);
			// Holder word and holder tape get the same texture; it is later copied onto the loose
			// tape in OnDrag and RightOption.
			_gluePaperMats[_rightOptionIndex].SetTexture("_MainTex", _glueWordTextures[wordIndex]);
			// Fills the two other slots. For example, with right slot 1 and three words, slot 0
			// gets othersIndex[0] and slot 2 gets othersIndex[1]; with two words, slot 2 gets the
			// alternative texture instead.
			switch (_rightOptionIndex)
			{
				case 0:
					if (optionCount > 2)
					{
						// 第0个交换0、2
						_glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_glueWordMats[2].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
						_gluePaperMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[2].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
					}
					else
					{
						// 第0个交换2
						_glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_glueWordMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
						_gluePaperMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
					}
					break;
				case 1:
					if (optionCount > 2)
					{
						// 第1个交换1、2
						_glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_glueWordMats[2].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
						_gluePaperMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[2].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
					}
					else
					{
						// 第1个交换2
						_glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_glueWordMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
						_gluePaperMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
					}
					break;
				case 2:
					if (optionCount > 2)
					{
						// 第2个交换0、1
						_glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
						_gluePaperMats[1].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[1]]);
					}
					else
					{
						// 第2个交换1
						_glueWordMats[1].SetTexture("_MainTex", _alternativesGlueWordTexture);
						_glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
						_gluePaperMats[1].SetTexture("_MainTex", _alternativesGlueWordTexture);
						_gluePaperMats[0].SetTexture("_MainTex", _glueWordTextures[othersIndex[0]]);
					}
					break;
			}
			SetDefaultButton(_glueCollider[0].gameObject);
		}
		protected override void OnDragDown(DragEvent3D dragEvent3D)
		{
			base.OnDragDown(dragEvent3D);
			// Hides any tape left showing by a hint so each drag starts from the holder.
			this._paperTf.gameObject.SetActive(false);
			this._downPos = Input.mousePosition;
		}
		protected override void OnDrag(DragEvent3D dragEvent3D)
		{
			// Offset is in screen pixels since the press; dragging down makes y negative.
			Vector3 offset = Input.mousePosition - _downPos;
			int dragObjIndex = GetDragObjectIndex(dragEvent3D.transform);
			if (_isDragPaper)
			{
				// 双面胶跟随鼠标
				_ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
				// The buffer holds one hit, and the tape only moves when that hit's collider name
				// contains the mat name; otherwise it stays where it was.
				int hitCount = Physics.RaycastNonAlloc(_ray, _hits, 50);
				if (hitCount > 0 && _hits[0].collider.name.Contains("垫子"))
				{
					this._paperTf.position = _hits[0].point + _dragOffset;
				}
			}
			else if (offset.y < 0)
			{
				// 不是拖动双面胶的情况
				if (offset.magnitude > 60)
				{
					// Set first so every later OnDrag call in this gesture takes the follow branch
					// until OnDragUp clears it.
					_isDragPaper = true;
					// 拖动胶水距离超60，开启拖动双面胶状态
					Vector3 rot = Vector3.zero;
					rot.x = -40;
					this._paperTf.gameObject.SetActive(true);
					this._paperTf.localEulerAngles = rot;
					this._paperMat.SetTexture("_MainTex", _gluePaperMats[dragObjIndex].GetTexture("_MainTex"));
					this._glueAnimator[dragObjIndex].Play("双面胶_恢复精灵_转动", 0, 0);
					Sound.Play("recoversprite.seg/audio/sound/sfxcggg01007.ogg", false);
					GameObject perObj = _glueTf[dragObjIndex].gameObject;
					EffectManager.HideHolders("双面胶刷新效果", perObj);
					EffectManager.ShowHolders("双面胶刷新效果", perObj);
					Sound.Play("recoversprite.seg/audio/sound/sfxcggg01009.ogg", false);
					// 调整胶水
					rot.x = 78.75f;
					this._glueTf[dragObjIndex].DORotate(rot, 0.35f).OnComplete(() =>
					{
						rot.x = 11.25f;
						this._glueTf[dragObjIndex].localEulerAngles = rot;
					}).SetLink(_parentObj);
					// 调整双面胶位置
					Vector3 glueTfPos = this._glueTf[dragObjIndex].position;
					// Fixed offset from the holder to where the tape appears to peel out;
					// RightOption uses the same offsets.
					glueTfPos.x += 0.02f;
					glueTfPos.y -= 0.56f;
					glueTfPos.z -= 2.817f;
					this._paperTf.position = glueTfPos;
				}
				else if (offset.magnitude > 0)
				{
					// 拖动胶水距离还没到60，继续随距离转动
					this._glueAnimator[dragObjIndex].Play("双面胶_恢复精灵_转动", 0, offset.magnitude / 60);
                    // Scrubs both animation and tilt with distance; at 30 pixels the animation is
                    // at 0.5 and the tilt is (1 - 0.5) * 11.25 = 5.625 degrees, reaching 0 at 60.
                    this._glueTf[dragObjIndex].localEulerAngles = new Vector3((1 - offset.magnitude / 60) * (90 - 78.75f), 0, 0);
				}
			}
		}
		protected override void OnDragUp(DragEvent3D dragEvent3D)
		{
			// The flag is cleared only after CheckOption, so RightOption and ErrorOption can still
			// read whether the tape was being dragged.
			CheckOption(GetDragObjectIndex(dragEvent3D.transform));
			this._isDragPaper = false;
		}
		protected override void ErrorOption(int optionIndex)
		{
			base.ErrorOption(optionIndex);
			// Axis handed to DoHint: forward for a holder hint, up when the tape hint is used
			// instead.
			Vector3 rot = Vector3.forward;
			_glueAnimator[optionIndex].Play("双面胶_恢复精灵_转动", 0, 0);
			Transform curHintTf = this._glueHintTf[optionIndex];
			if (_paperTf.gameObject.activeSelf)
			{
				// 关闭双面胶动画
				this._paperAnimator.enabled = false;
				curHintTf = this._paperHintTf;
				rot = Vector3.up;
			}
			this.StopHint();
			this._curHintTf = curHintTf;
			// Re-enables the collider of the previous wrong holder before tracking this one, so an
			// earlier error does not leave it disabled.
			if (_curGlueCollider != null)
			{
				_curGlueCollider.enabled = true;
			}
			this._curGlueCollider = _glueCollider[optionIndex];
			DoHint(curHintTf, rot, () =>
			{
				// Keeps the tape visible if a new drag has already started when the hint ends.
				if (!_isDragPaper)
				{
					_paperTf.gameObject.SetActive(false);
				}
				this._paperAnimator.enabled = true;
				if (!_isAllColliderClose)
				{
					this._glueCollider[optionIndex].enabled = true;
				}
			});
		}
		/// <summary>
		/// Kills the running hint and resets the last hint node's rotation: the tape hint returns
		/// to zero and holder hints to 180 degrees on y.
		/// </summary>
		private void StopHint()
		{
			if (_hintTween != null)
			{
				_hintTween.Kill();
			}
			if (_curHintTf != null)
			{
				_curHintTf.DOKill();
				Vector3 rot = Vector3.zero;
				if(_curHintTf != _paperHintTf)
				{
					rot.y = 180;
				}
				_curHintTf.localEulerAngles = rot;
			}
			_isPlayHintSound = false;
		}
		protected override void RightOption(int optionIndex)
		{
			base.RightOption(optionIndex);
			this.StopHint();

			// 停止滴答声
			XPI.Aud.IAudioPlaybackInfo clockPlaybackInfo = Audio.Sound.GetInfo("_com/audio/sound/sfxcgty01010.ogg");
			// Stops the ticking sound only if playback info is returned for it.
			if (clockPlaybackInfo != null)
			{
				clockPlaybackInfo.Stop(false, true);
			}

			// 胶水转动
			this._glueAnimator[optionIndex].Play("双面胶_恢复精灵_转动", 0, 0);
			this._paperTf.gameObject.SetActive(true);
			this._paperMat.SetTexture("_MainTex", _gluePaperMats[optionIndex].GetTexture("_MainTex"));
			
			Vector3 toMovePos;
			// When the tape was not dragged out, it is placed at the holder's peel point before
			// flying to the sticker.
			if (!_isDragPaper)
			{
				GameObject perObj = _glueTf[optionIndex].gameObject;
				EffectManager.HideHolders("双面胶刷新效果", perObj);
				EffectManager.ShowHolders("双面胶刷新效果", perObj);
				Sound.Play("recoversprite.seg/audio/sound/sfxcggg01009.ogg", false);
				toMovePos = _glueTf[optionIndex].position;
				toMovePos.x += 0.02f;
				toMovePos.y -= 0.56f;
				toMovePos.z -= 2.817f;
				_paperTf.position = toMovePos;
			}
			// Target is the current sticker, moved 1.55 on -z.
			toMovePos = _paperSpriteTfs[_currentSpriteIndex].position;
			toMovePos.z -= 1.55f;
			// 贴双面胶
			DOTween.Sequence().Append(_paperTf.DOMove(toMovePos, 0.3f)).AppendCallback(() =>
			{
				Sound.Play("recoversprite.seg/audio/sound/sfxcggg01008.ogg", false);
				EffectManager.HideHolders("双面胶贴上效果", _paperTf.gameObject);
				EffectManager.ShowHolders("双面胶贴上效果", _paperTf.gameObject);
				// The tape is parented to the sticker while the tear animation plays; after one
				// more second it is hidden and returned under _thisTf for reuse.
				this._paperTf.SetParent(_paperSpriteTfs[_currentSpriteIndex]);
				this._paperAnimator.enabled = true;
				this._paperAnimator.Play("双面胶_恢复精灵_撕开");
				// 贴完双面胶
				float delay = CheckNeedStreakOfCorrectAnswers(true);
				// Advances the round 1 + delay seconds after the tape lands; with no streak delay
				// that is 1 s.
				DOVirtual.DelayedCall(1 + delay, () =>
				{
					AddCount();
				}).SetLink(_parentObj);
			}).AppendInterval(1f).AppendCallback(() => 
			{
				EffectManager.HideHolders("双面胶贴上效果", _paperTf.gameObject);
				_paperTf.gameObject.SetActive(false);
				this._paperTf.SetParent(_thisTf);
			}).SetLink(_parentObj);
		}
		protected override void GlueMove()
		{
			base.GlueMove();
			// New words are applied after the inherited move step.
			this.SetGlueWordTexture();
		}
		protected override void Finish()
		{
			base.Finish();
			this._thisTf.DOLocalMoveY(10, 0.5f).SetEase(Ease.InBack).SetLink(_parentObj);
		}
		// 获取拖动物体索引
		private int GetDragObjectIndex(Transform tf)
		{
			for (int i = 0; i < _glueHintTf.Length; i++)
			{
				if (_glueHintTf[i] == tf)
				{
					return i;
				}
			}
			// An unknown transform falls back to index 0.
			return 0;
		}
		// 新手开始
		protected override void Guidance()
		{
			base.Guidance();
			PlayLoopVoice("recoversprite.seg/audio/voice/vgg02003.ogg", 5f);
		}
		// 检测射线集合
		private RaycastHit[] _hits = new RaycastHit[1];
	}
}
