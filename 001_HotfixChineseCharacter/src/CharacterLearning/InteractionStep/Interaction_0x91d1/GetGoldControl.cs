/*
 * Runs a claw-grab mini game. A tap on the target collider sends the claw to the tapped point, and
 * what the claw catches decides the outcome: gold flies into the basket, the battery plays a
 * shock, the bomb explodes, and an empty claw simply swings again. FindOutside must run before
 * OnStart, and OnStart before Init and ShowItems, because each uses fields the earlier one
 * assigns. Hit and miss streaks speed up or slow down the claw once few gold pieces remain.
 * Catching the last gold plays a basket showcase and then calls the finish callback, and when
 * ChineseCharacterUtility.IsTV() is true, remote buttons on the items stand in for taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
	public class GetGoldControl : BaseWidgetWithSObject
	{
		/// <summary>
		/// Expects FindOutside to have run already, because Boy and MachineAnim are assigned only
		/// there. The basket's original X scale is saved before the basket is collapsed, so GetGold
		/// can squash it relative to that size later.
		/// </summary>
		public void OnStart(AudioHintManagerWidget audioManage)
		{
			this.Boy.localScale = Vector3.zero;
			this._oriBasketScaleX = this.Basket.localScale.x;
			this.Basket.localScale = Vector3.zero;
			// The claw widget sits on the machine animator's object and looks up its own outside
			// objects under this widget's parent.
			this.claw = this.AddWidget<ClawControl>(this.MachineAnim.transform);
			this.claw.FindOutside(base.transform.parent);
			this.InitItemList();
			this._audioManage = audioManage;
			this._isTV = ChineseCharacterUtility.IsTV();
		}

		/// <summary>
		/// Builds one item widget per ItemArr entry and reads the four parallel arrays at the same
		/// index, so their order must match InitFinder: index 0 is the bomb, 1 is the battery and 2
		/// to 6 are gold. Each array holds seven entries because ItemArr has seven.
		/// </summary>
		public void InitItemList()
		{
			this.itemList = new List<GetMaterialItemBase>();
			float[] angles = new float[]
			{
				10f,
				21f,
				21f,
				44f,
				21f,
				44f,
				21f
			};
			Vector3[] offsets = new Vector3[]
			{
				Vector3.zero,
				new Vector3(-0.125f, -0.447f, -0.075f),
				new Vector3(-0.029f, -0.44f, -0.06f),
				new Vector3(-0.029f, -0.44f, -0.06f),
				new Vector3(-0.029f, -0.44f, -0.06f),
				new Vector3(-0.029f, -0.44f, -0.06f),
				new Vector3(-0.029f, -0.44f, -0.06f)
			};
			float[] durations = new float[]
			{
				1f,
				1.1f,
				0.8f,
				1.6f,
				0.8f,
				1.6f,
				0.8f
			};
			GetMaterialType[] types = new GetMaterialType[]
			{
				GetMaterialType.Bomb,
				GetMaterialType.Battery,
				GetMaterialType.Gold,
				GetMaterialType.Gold,
				GetMaterialType.Gold,
				GetMaterialType.Gold,
				GetMaterialType.Gold
			};
			for (int i = 0; i < this.ItemArr.Length; i++)
			{
				GetMaterialItemBase getMaterialItemBase = this.AddWidget<GetMaterialItemBase>(this.ItemArr[i].transform);
				getMaterialItemBase.Init(angles[i], offsets[i], durations[i], types[i]);
				this.itemList.Add(getMaterialItemBase);
			}
		}

		/// <summary>
		/// Reveals every item and recounts goldCount from the list, replacing the field's default
		/// of 7. With the five gold entries from InitItemList this gives 5, which GetGold then uses
		/// both as a countdown and as an index into GoldPonts.
		/// </summary>
		public void ShowItems()
		{
			this.goldCount = 0;
			for (int i = 0; i < this.itemList.Count; i++)
			{
				this.itemList[i].Show();
				if (this.itemList[i].type == GetMaterialType.Gold)
				{
					this.goldCount++;
				}
			}
		}

		/// <summary>
		/// Must follow OnStart, which creates claw and fills itemList. The claw is handed the same
		/// list object that OnGetItem later removes caught items from, and it reports catches
		/// through OnGetItem.
		/// </summary>
		public void Init(Action finish, Camera cam)
		{
			this.claw.InitClaw(new Action<GetMaterialItemBase>(this.OnGetItem), this.itemList);
			this.claw.isNeedGuide = this.isNeedGuide;
			this._cam = cam;
			this._finish = finish;
		}

		/// <summary>
		/// Moves the camera and grows the boy and basket over 0.3 s. After 0.4 s it starts the claw
		/// swinging and wires up input. All input hookup happens inside the delayed callback, so
		/// taps before then are ignored.
		/// </summary>
		public void StartInteraction()
		{
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", new object[]
			{
				this.CameraPoint,
				0.3f
			});
			this.Boy.DOScale(1f, 0.3f).SetLink(this.Boy.gameObject);
			this.Basket.DOScale(1f, 0.3f).SetLink(this.Basket.gameObject);
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				this.claw.StartMove();
				this.isWork = true;
				// On TV each item gets a drag handler whose press goes through OnDown, and those
				// handlers become the remote's selectable buttons.
				if (this._isTV)
				{
					this._orangeDragEvent3Ds = new List<DragEvent3D>();
					for (int i = 0; i < this.itemList.Count; i++)
					{
						DragEvent3D item = this.AddWidget<DragEvent3DWidget>(this.itemList[i].transform).SetDrag(this._cam, new Action<DragEvent3D>(this.OnDown), null, null);
						item.SetUpdatePositionState(false);
						this._orangeDragEvent3Ds.Add(item);
					}
					this.BindTVButtons();
				}
				base.gameObject.HandleUpdateEvent(new Action(this.OnUpdate));
				// When the hint fires, a guide is shown on every gold item still in the list.
				this._audioManage.SetHintCallback(delegate
				{
					for (int j = 0; j < this.itemList.Count; j++)
					{
						if (this.itemList[j].type == GetMaterialType.Gold)
						{
							this.claw.ShowGuide(this.itemList[j].Item.position);
						}
					}
				}, false);
				string text = "z_0x91d1.seg/audio/voice/vxzjin001.ogg";
				// The voice clip is started only to read its length for StartHint, and is then
				// stopped.
				IAudioPlaybackInfo audioPlaybackInfo = Audio.Sound.Play(text, false);
				this._audioManage.StartHint(text, audioPlaybackInfo.Length);
				audioPlaybackInfo.Stop(false, true);
				// Only the first gold item in the list is guided and made the default remote
				// selection.
				for (int k = 0; k < this.itemList.Count; k++)
				{
					if (this.itemList[k].type == GetMaterialType.Gold)
					{
						this.claw.ShowGuide(this.itemList[k].Item.position);
						this.SetDefaultButton(this.itemList[k].gameObject);
						break;
					}
				}
			}, 0.4f);
		}

		/// <summary>
		/// Turns a remote press on an item into a tap at that item's screen position, so TV input
		/// and touch share the raycast in OnTouch.
		/// </summary>
		private void OnDown(DragEvent3D obj)
		{
			this._downObj = obj.gameObject;
			this.OnTouch(this._cam.WorldToScreenPoint(obj.transform.position));
		}

		/// <summary>
		/// Registered as a per-frame update in StartInteraction. A tap begins on a left mouse press
		/// or on the first touch entering Began, and taps over UI are ignored.
		/// </summary>
		private void OnUpdate()
		{
			bool mouseButtonDown = Input.GetMouseButtonDown(0);
			bool touchBegan = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
			if (mouseButtonDown || touchBegan)
			{
				if (!ChineseCharacterUtility.IsPointerOverUIObject())
				{
					this.OnTouch(Input.mousePosition);
				}
			}
		}

		/// <summary>
		/// Only a ray of up to 50 units that hits an object named like Coll counts as a launch, and
		/// the hit point becomes the claw's target.
		/// </summary>
		private void OnTouch(Vector2 p)
		{
			// Remote buttons are removed first and rebound only on a miss, so a successful launch
			// leaves them unbound until the claw comes back.
			this.UnbindTVButton();
			if (this.isWork)
			{
				int hitIndex = -1;
				RaycastHit[] hits = Physics.RaycastAll(this._cam.ScreenPointToRay(p), 50f);
				for (int i = 0; i < hits.Length; i++)
				{
					if (hits[i].transform.name.Equals(this.Coll.name))
					{
						hitIndex = i;
						break;
					}
				}
				// A tap that misses the collider changes nothing except rebinding the remote
				// buttons. The hint keeps running because this early return skips StopHint.
				if (hitIndex < 0)
				{
					this.BindTVButtons();
					return;
				}
				else
				{
					// The first real launch turns off guidance for good, both here and in the
					// claw.
					if (this.isNeedGuide)
					{
						this.isNeedGuide = false;
						this.claw.isNeedGuide = false;
					}
					this.claw.HideGuide();
					this.claw.StopMove();
					// Disabling Coll and clearing isWork block further launches until an outcome
					// path turns both back on.
					this.Coll.enabled = false;
					this.claw.ReachOut(hits[hitIndex].point, new Action(this.OnReach));
					this.SetAnimTrigger("ReachOut");
					this.isWork = false;
					if (this._isTV)
					{
						RemoteControlManager.IsShowCursor = false;
					}
				}
			}
			// Also reached while the claw is busy, so any tap at that time still stops the audio
			// hint.
			this._audioManage.StopHint(false);
		}

		/// <summary>
		/// Called when the reach ends; pulls the claw back at once with OnBack as the return
		/// handler.
		/// </summary>
		private void OnReach()
		{
			this.claw.PullBack(new Action<GetMaterialItemBase>(this.OnBack), 0f);
			this.SetAnimTrigger("PullBack");
		}

		/// <summary>
		/// Settles a return trip. A gold catch raises the catch streak and clears the miss streak,
		/// while an empty claw, the battery and the bomb do the reverse. An empty claw and the bomb
		/// resume the claw here; GetGold and GetBattery resume it themselves, GetBattery only after
		/// its 1.5 s shock.
		/// </summary>
		private void OnBack(GetMaterialItemBase item)
		{
			if (item == null)
			{
				this.BindTVButtons();
				this._missCount++;
				this._getCount = 0;
				this.CheckSpeed();
				this.claw.StartMove();
				this.isWork = true;
				this.Coll.enabled = true;
				this.SetAnimTrigger("Idle");
				this._audioManage.StartHint(null, 0f);
			}
			else
			{
				this.claw.ResetClaw();
				GetMaterialType type = item.type;
				if (type != GetMaterialType.Bomb)
				{
					if (type != GetMaterialType.Gold)
					{
						if (type == GetMaterialType.Battery)
						{
							this._missCount++;
							this._getCount = 0;
							this.CheckSpeed();
							this.GetBattery(item);
						}
					}
					else
					{
						this._getCount++;
						this._missCount = 0;
						this.CheckSpeed();
						this.SetAnimTrigger("Idle");
						this.GetGold(item);
					}
				}
				else
				{
					this._missCount++;
					this._getCount = 0;
					this.CheckSpeed();
					this.SetAnimTrigger("Idle");
					this.claw.StartMove();
					this.isWork = true;
					this.Coll.enabled = true;
					this._audioManage.StartHint(null, 0f);
					if (this._isTV)
					{
						this.BindTVButtons();
						for (int i = 0; i < this.itemList.Count; i++)
						{
							if (this.itemList[i].type == GetMaterialType.Gold)
							{
								this.SetDefaultButton(this.itemList[i].gameObject);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Changes claw speed from the two streaks, but only once goldCount is at most
		/// levelUpCount. Two or more misses in a row slow the claw; otherwise two or more catches
		/// in a row level it up. A miss streak of 2 with more gold left does nothing and does not
		/// fall through to the catch check. Example with 5 gold and levelUpCount 3: the third catch
		/// in a row calls this while goldCount is still 3, because GetGold decrements afterwards,
		/// so LevelUp fires.
		/// </summary>
		private void CheckSpeed()
		{
			if (this._missCount >= 2)
			{
				if (this.goldCount <= this.levelUpCount)
				{
					this.claw.PlaySlow();
					return;
				}
			}
			else if (this._getCount >= 2 && this.goldCount <= this.levelUpCount)
			{
				this.claw.LevelUp();
			}
		}

		/// <summary>
		/// Called by the claw when it closes on an item. The item leaves itemList and the remote's
		/// button set at once, so it is never guided, offered again or hidden by the final cleanup.
		/// The full unbind runs before its handler is removed, so the remove notification still
		/// includes it.
		/// </summary>
		private void OnGetItem(GetMaterialItemBase item)
		{
			this.itemList.Remove(item);
			item.HideColl();
			this.UnbindTVButton();
			this.UnbindTVButton(item.gameObject);
			GetMaterialType type = item.type;
			// Gold and the battery are clamped and pulled back after 0.55 s using the item's own
			// clawDuration. The bomb is not clamped: it explodes, shakes the camera, and the claw
			// is pulled back at once.
			if (type != GetMaterialType.Bomb)
			{
				if (type != GetMaterialType.Gold)
				{
					if (type == GetMaterialType.Battery)
					{
						ChineseCharacterUtility.ChangeLayer(item.transform, 12);
						this.claw.ClampItem(item);
					}
				}
				else
				{
					AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character", Array.Empty<object>());
					item.Hit();
					ChineseCharacterUtility.ChangeLayer(item.transform, 12);
					this.claw.ClampItem(item);
				}
				ChineseCharacterUtility.Invoke(RefSObject, delegate
				{
					this.claw.PullBack(new Action<GetMaterialItemBase>(this.OnBack), item.clawDuration);
					this.SetAnimTrigger("PullBack");
				}, 0.55f);
				return;
			}
			this.BoomEff.SetActive(true);
			this.BoomEff.GetComponent<EffectHolder>().Show();
			item.Hide();
			this.claw.PullBack(new Action<GetMaterialItemBase>(this.OnBack), 0f);
			this.SetAnimTrigger("PullBack");
			Audio.Sound.Play("z_0x91d1.seg/audio/sound/sfxcgxzjin04303.ogg", false);
			AppCore.Facade.SendNotification("scenecameracmds_shack_camera", Array.Empty<object>());
		}

		/// <summary>
		/// Decrementing first turns goldCount into a free basket slot. With 5 gold, the first catch
		/// lands in GoldPonts[4] and the last in GoldPonts[0], so GoldPonts needs at least as many
		/// children as there are gold items.
		/// </summary>
		private void GetGold(GetMaterialItemBase item)
		{
			this.goldCount--;
			Vector3[] path = new Vector3[3];
			path[0] = item.Item.position;
			path[2] = this.GoldPonts[this.goldCount].position;
			// The middle control point sits 70% of the way along the line and 1.2 units higher,
			// which gives an arc: from (0,0,0) to (10,0,0) it is (7,1.2,0).
			path[1] = path[0] + (path[2] - path[0]) * 0.7f + Vector3.up * 1.2f;
			// Reparenting before the tween keeps the gold in its slot afterwards. DOPath moves the
			// world position, so the reparenting does not bend the arc.
			item.Item.SetParent(this.GoldPonts[this.goldCount]);
			ChineseCharacterUtility.ChangeLayer(item.transform, 13);
			Audio.Sound.Play("z_0x91d1.seg/audio/sound/sfxcgxzjin04304.ogg", false);
			ChineseCharacterUtility.Invoke(RefSObject, 0.45f, delegate
			{
				ChineseCharacterUtility.ChangeLayer(item.transform, 0);
			});
			item.Item.DOScale(Vector3.one, 0.5f).SetDelay(0.35f).SetEase(Ease.Linear).SetLink(item.Item.gameObject);
			item.Item.DOPath(path, 0.85f, PathType.CatmullRom, PathMode.Full3D, 10, default(Nullable<Color>)).SetEase(Ease.Linear).SetLink(item.Item.gameObject).OnComplete(delegate
			{
				// The basket squash runs only if this widget is still alive and active. It uses
				// the saved X scale for all three axes, so it treats the basket as uniformly
				// scaled: a scale of 1 squashes to (1.25, 0.9, 1) and then springs back.
				if (this.gameObject && this.gameObject.activeSelf)
				{
					DOTween.Sequence().SetLink(this.gameObject).Append(this.Basket.DOScale(new Vector3(this._oriBasketScaleX * 1.25f, this._oriBasketScaleX * 0.9f, this._oriBasketScaleX), 0.15f).SetEase(Ease.OutQuad).SetLink(this.Basket.gameObject)).Append(this.Basket.DOScale(new Vector3(this._oriBasketScaleX, this._oriBasketScaleX, this._oriBasketScaleX), 0.3f).SetEase(Ease.OutBack).SetLink(this.Basket.gameObject));
				}
			});
			// The last gold ends play. Input and remote buttons are removed and isWork stays
			// false; after 1.2 s the leftover items are hidden and the showcase coroutine starts.
			if (this.goldCount == 0)
			{
				ChineseCharacterUtility.Invoke(RefSObject, delegate
				{
					for (int i = 0; i < this.itemList.Count; i++)
					{
						this.itemList[i].Hide();
					}
					ChineseCharacterUtility.StartCor(RefSObject, this.ShowAndFinish());
				}, 1.2f);
				this.UnbindTVButton();
				if (null != this.gameObject)
				{
					this.gameObject.UnHandleUpdateEvent(new Action(this.OnUpdate));
					return;
				}
			}
			else
			{
				// When exactly levelUpCount gold remain, the claw gets one extra speed-up on top
				// of anything CheckSpeed did.
				if (this.goldCount == this.levelUpCount)
				{
					this.claw.LevelUp();
				}
				this.claw.StartMove();
				this.isWork = true;
				this.Coll.enabled = true;
				this._audioManage.StartHint(null, 0f);
				if (this._isTV)
				{
					this.BindTVButtons();
					for (int i = 0; i < this.itemList.Count; i++)
					{
						if (this.itemList[i].type == GetMaterialType.Gold)
						{
							this.SetDefaultButton(this.itemList[i].gameObject);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the claw idle for 1.5 s while the shock plays, then hides the battery and resumes
		/// the same way the other outcomes do.
		/// </summary>
		private void GetBattery(GetMaterialItemBase item)
		{
			this.SetAnimTrigger("Shock");
			this.GetShockEffect.SetActive(true);
			EffectHolder shockEffect = this.GetShockEffect.transform.GetChild(0).GetComponent<EffectHolder>();
			shockEffect.Show();
			Audio.Sound.Play("z_0x91d1.seg/audio/sound/sfxcgxzjin04306.ogg", false);
			ChineseCharacterUtility.Invoke(RefSObject, delegate
			{
				shockEffect.Hide();
				this.GetShockEffect.SetActive(false);
				this.SetAnimTrigger("Idle");
				item.Hide();
				this.claw.StartMove();
				this.isWork = true;
				this.Coll.enabled = true;
				this._audioManage.StartHint(null, 0f);
				if (this._isTV)
				{
					this.BindTVButtons();
					for (int i = 0; i < this.itemList.Count; i++)
					{
						if (this.itemList[i].type == GetMaterialType.Gold)
						{
							this.SetDefaultButton(this.itemList[i].gameObject);
							break;
						}
					}
				}
			}, 1.5f);
		}

		/// <summary>
		/// Both animators receive every trigger, so the boy and the machine stay in step.
		/// </summary>
		private void SetAnimTrigger(string name)
		{
			this.BoyAnim.SetTrigger(name);
			this.MachineAnim.SetTrigger(name);
		}

		/// <summary>
		/// Final showcase. Under a mask window the basket moves to its parent's origin and returns
		/// to unit scale, then the effect and voice play. After the voice length plus 0.3 s
		/// everything shrinks or closes, and _finish runs 0.5 s later.
		/// </summary>
		private IEnumerator ShowAndFinish()
		{
			AppCore.UI.Show(UIs.Wnd0x91d1Mask, Array.Empty<object>());
			ChineseCharacterUtility.ChangeLayer(this.claw.transform, 0);
			ChineseCharacterUtility.ChangeLayer(this.Basket, 13);
			this.Basket.DOLocalMove(Vector3.zero, 0.5f, false).SetLink(this.Basket.gameObject);
			this.Basket.DOScale(Vector3.one, 0.5f).SetLink(this.Basket.gameObject);
			yield return Coro.Wait(0.4f);
			Audio.Sound.Play("z_0x91d1.seg/audio/sound/sfxcgxzjin04305.ogg", false);
			yield return Coro.Wait(0.1f);
			this.ShowEffect.SetActive(true);
			EffectManager.ShowHolders(this.ShowEffect.name, this.ShowEffect);
			ChineseCharacterUtility.ChangeLayer(this.ShowEffect.transform, 13);
			yield return Coro.Wait(Audio.Voice.Play("z_0x91d1.seg/audio/voice/vxzjin002.ogg", false).Length + 0.3f);
			this.Basket.DOScale(0f, 0.3f).SetLink(this.Basket.gameObject);
			EffectManager.HideHolders(this.ShowEffect.name, this.ShowEffect);
			AppCore.UI.Close(UIs.Wnd0x91d1Mask);
			yield return Coro.Wait(0.5f);
			this._finish();
			yield break;
		}

		public void HideBoy()
		{
			this.Boy.gameObject.SetActive(false);
			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect", Array.Empty<object>());
		}

		/// <summary>
		/// Unbinds the remote buttons and stops the per-frame input check, so no tap reaches a
		/// disposed widget.
		/// </summary>
		protected override void OnDispose()
		{
			base.OnDispose();
			this.UnbindTVButton();
			if (null != base.gameObject)
			{
				base.gameObject.UnHandleUpdateEvent(new Action(this.OnUpdate));
			}
		}

		/// <summary>
		/// Does nothing off TV. Otherwise it sets _isBindTVButton so UnbindTVButton knows a removal
		/// is due, then registers every handler still in _orangeDragEvent3Ds.
		/// </summary>
		private void BindTVButtons()
		{
			if (!this._isTV)
			{
				return;
			}
			this._isBindTVButton = true;
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < this._orangeDragEvent3Ds.Count; i++)
			{
				list.Add(this._orangeDragEvent3Ds[i].gameObject);
			}
			AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", new object[]
			{
				TVRemoteProxy.DefaultManifestName,
				list.ToArray()
			});
		}

		/// <summary>
		/// Sends a removal only while buttons are bound, so repeated calls from OnTouch and
		/// OnGetItem don't send duplicate notifications. It also hides the cursor.
		/// </summary>
		private void UnbindTVButton()
		{
			if (!this._isTV)
			{
				return;
			}
			if (this._isBindTVButton)
			{
				this._isBindTVButton = false;
				List<GameObject> list = new List<GameObject>();
				for (int i = 0; i < this._orangeDragEvent3Ds.Count; i++)
				{
					list.Add(this._orangeDragEvent3Ds[i].gameObject);
				}
				AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", new object[]
				{
					TVRemoteProxy.DefaultManifestName,
					list.ToArray()
				});
				RemoteControlManager.IsShowCursor = false;
			}
		}

		/// <summary>
		/// Drops the first handler on the caught item from the local list only. No notification is
		/// sent here; the next BindTVButtons simply leaves that item out.
		/// </summary>
		private void UnbindTVButton(GameObject itemObj)
		{
			if (!this._isTV)
			{
				return;
			}
			for (int i = 0; i < this._orangeDragEvent3Ds.Count; i++)
			{
				if (this._orangeDragEvent3Ds[i].gameObject == itemObj)
				{
					this._orangeDragEvent3Ds.RemoveAt(i);
					break;
				}
			}
		}

		private void SetDefaultButton(GameObject itemObj)
		{
			if (this._isTV)
			{
				AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[]
				{
					TVRemoteProxy.DefaultManifestName,
					itemObj
				});
			}
		}

		public ClawControl claw;

		public List<GetMaterialItemBase> itemList = new List<GetMaterialItemBase>();

		/// <summary>
		/// Gold still to catch. ShowItems overwrites it, and GetGold counts it down and uses it to
		/// index GoldPonts.
		/// </summary>
		public int goldCount = 7;

		/// <summary>
		/// Remaining-gold threshold at or below which CheckSpeed reacts to streaks. GetGold also
		/// levels up when exactly this many remain.
		/// </summary>
		public int levelUpCount = 3;

		/// <summary>
		/// Copied to the claw in Init and cleared after the first launch.
		/// </summary>
		public bool isNeedGuide = true;

		/// <summary>
		/// Gates OnTouch; it is true only while the claw is swinging and ready to launch.
		/// </summary>
		public bool isWork;

		private Camera _cam;

		/// <summary>
		/// Consecutive empty, bomb or battery returns; a gold catch resets it.
		/// </summary>
		private int _missCount;

		/// <summary>
		/// Consecutive gold catches; any other outcome resets it.
		/// </summary>
		private int _getCount;

		private float _oriBasketScaleX;

		private Action _finish;

		private AudioHintManagerWidget _audioManage;

		public float guideDelay = 0.2f;

		private bool _isTV;

		private bool _isBindTVButton;

		/// <summary>
		/// Remote-button handlers for items not yet caught; created only on TV.
		/// </summary>
		private List<DragEvent3D> _orangeDragEvent3Ds;

		private GameObject _downObj;

		public Transform Boy { get; private set; }

		public Animator BoyAnim { get; private set; }

		public Animator MachineAnim { get; private set; }

		public Transform Basket { get; private set; }

		public Transform ShowPoint { get; private set; }

		public Transform CameraPoint { get; private set; }

		public GameObject GetShockEffect { get; private set; }

		public GameObject ShowEffect { get; private set; }

		public Collider Coll { get; private set; }

		public GameObject[] ItemArr { get; private set; }

		public GameObject BoomEff { get; private set; }

		public List<Transform> GoldPonts { get; private set; }

		protected GetGoldControl(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// Item order here must match the parallel arrays in InitItemList.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			this.Basket = BaseView.FindObject("展示点/篮子", base.transform).transform;
			this.ShowPoint = BaseView.FindObject("展示点", base.transform).transform;
			this.CameraPoint = BaseView.FindObject("相机点", base.transform).transform;
			this.ShowEffect = BaseView.FindObject("展示点/篮子/金子展示效果", base.transform);
			this.Coll = BaseView.FindObject("collider", base.transform).GetComponent<Collider>();
			this.BoomEff = BaseView.FindObject("材料/炸弹爆炸效果", base.transform);
			this.ItemArr = new GameObject[7];
			this.ItemArr[0] = BaseView.FindObject("材料/炸弹 (1)", base.transform);
			this.ItemArr[1] = BaseView.FindObject("材料/电池 (1)", base.transform);
			this.ItemArr[2] = BaseView.FindObject("材料/金子 (5)", base.transform);
			this.ItemArr[3] = BaseView.FindObject("材料/金子 (2)", base.transform);
			this.ItemArr[4] = BaseView.FindObject("材料/金子 (4)", base.transform);
			this.ItemArr[5] = BaseView.FindObject("材料/金子 (7)", base.transform);
			this.ItemArr[6] = BaseView.FindObject("材料/金子", base.transform);
			this.GoldPonts = new List<Transform>();
			// Basket slots are the children of this holder in sibling order, and GetGold fills
			// them from the last index down.
			Transform transform = BaseView.FindObject("金子点", this.Basket).transform;
			int childCount = transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				this.GoldPonts.Add(transform.GetChild(i));
			}
		}

		/// <summary>
		/// Resolves objects outside this widget's own hierarchy. It must run before OnStart, which
		/// uses Boy and MachineAnim.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			this.Boy = BaseView.FindObject("Boy", outParent).transform;
			this.BoyAnim = BaseView.FindObject("Boy", outParent).GetComponent<Animator>();
			this.MachineAnim = BaseView.FindObject("Boy/汉字新字教学@_汉字金机器_NOani_0", outParent).GetComponent<Animator>();
			this.GetShockEffect = BaseView.FindObject("Boy/电池与角色", outParent);
		}
	}
}
