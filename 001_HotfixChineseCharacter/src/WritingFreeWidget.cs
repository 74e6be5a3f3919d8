/*
 * Runs a free-writing exercise in which the child writes a character one stroke at a time on
 * generated paper objects, while an animated guide finger and a pen hint show the path. InitFinder
 * and Initialize locate the scene objects, create the pen widget and set up two temporary render
 * textures. LoadOtherData loads the per-stroke free-write data. InitReadyForWriting then builds
 * one paper per stroke, and InitNextStroke and CompleteAStroke step _currentStroke through those
 * papers until the word finishes. The paper colour must be set through InitFreeWrite or
 * SetWriteUseParamer before InitReadyForWriting, because PreparePaper uses _curUsePaper.
 * SaveWordTexMethod captures the finished word through both cameras.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using Hotfix.ChineseCharacter.Data;
using System;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// FreeWriteWidget 大班及点读的自由书写
	/// </summary>
	public class WritingFreeWidget : WritingBaseWidget
	{
		/// <summary>
		/// 画布预制体
		/// </summary>
		public GameObject PaperPrefab { get; private set; }
		/// <summary>
		/// 书写汉字的主摄像机
		/// </summary>
		public Camera RenderCam { get; private set; }
		/// <summary>
		/// 输出汉字书写过程结果的摄像机
		/// </summary>
		public Camera ResultCamera { get; private set; }

		/// <summary>
		/// 书写指导手指
		/// </summary>
		public RectTransform GuideFinger { get; private set; }

		/// <summary>
		/// 保存的四边形
		/// </summary>
		public GameObject SaveQuad { get; private set; }

		/// <summary>
		/// 保存的材质球
		/// </summary>
		public Material SaveTextureMat { get; private set; }

		// 引导手指的滑动速度
		private float _guideFingerDragSpeed = 200;

		//贴图大小
		private int _size = 128;
		//保存纹理时使用的层
		private const int SaveTexLayer = 2;
		//保存完成后恢复的层
		private const int UILayer = 5;
		//记录存储用户保存用户数据
		private StorageBabyInfoProxy _storageBabyInfoProxy;
		/// <summary>
		/// 自由书写汉字的数据
		/// </summary>
		private FreeWriteWordData _freeWriteWordData;

		//当前使用的纸张
		private Texture _curUsePaper;
		/// <summary>
		/// One paper widget per stroke, in stroke order; InitNextStroke and ShowTipFinger look them
		/// up by _currentStroke.
		/// </summary>
		private List<WritingFPaperWidget> _createdPapers;
		private WritingFPenWidget _fPenWidget;
		private Sprite _fPenSprite;
		/// <summary>
		/// Tints the saved quad in SaveWordTex; set only by SetWriteUseParamer.
		/// </summary>
		private Color _fPenColor;
		//主相机
		private RenderTexture _rt;
		//结果相机
		private RenderTexture _resultRT;
		//记录当前是否书写完成
		public bool IsWritingComplete { get; set; }
		public const string AB = "_segment#writing/prefab/writingfree.prefab";
		private SaveWriteWordTex _saveWriteWordTex;

		protected WritingFreeWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			PaperPrefab = BaseView.FindObject("画布", Character.transform);
			ResultCamera = BaseView.FindObject("ResultCamera", Character.transform).GetComponent<Camera>();
			RenderCam = BaseView.FindObject("RenderCam", Character.transform).GetComponent<Camera>();
			GuideFinger = GuideParent.transform.GetChild(0).GetComponent<RectTransform>();
			// The result camera's first child must be the quad; Renderer.material gives that
			// renderer its own material instance, so the texture and colour set later affect only
			// this quad.
			SaveQuad = ResultCamera.transform.GetChild(0).gameObject;
			SaveTextureMat = SaveQuad.GetComponent<Renderer>().material;
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Unsubscribed again in OnDispose; on resume the handler re-arms the current stroke.
			gameObject.HandleApplicationPauseEvent(OnApplicationPause);

			_storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
			_fPenWidget = AddWidget<WritingFPenWidget>(Pen.transform);
			GuideParent.GetComponent<Canvas>().sortingLayerName = "Window Layer";
			LoadAndSetSaveTex();
		}
		/// <summary>
		/// 当组件结束的时候，调用
		/// </summary>
		protected override void OnDispose()
		{
			// Cameras are detached before their temporary textures go back to the pool, so neither
			// renders into a released texture.
			if (ResultCamera.targetTexture != null)
			{
				ResultCamera.targetTexture = null;
			}
			if (RenderCam.targetTexture != null)
			{
				RenderCam.targetTexture = null;
			}
			if (_rt != null)
			{
				RenderTexture.ReleaseTemporary(_rt);
				_rt = null;
			}
			if (_resultRT != null)
			{
				RenderTexture.ReleaseTemporary(_resultRT);
				_resultRT = null;
			}
			base.OnDispose();
			gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
		}

		#region 保存图片相关

		void LoadAndSetSaveTex()
		{
			//初始状态关闭相机
			RenderCam.enabled = false;
			// Both cameras stay off until a save runs; SaveWordTex switches them on only for the
			// capture.
			ResultCamera.enabled = false;

			//创建临时的RenderTexture
			_rt = RenderTexture.GetTemporary(_size, _size, 24, RenderTextureFormat.ARGB32);
			// Two 128x128 ARGB32 textures with a 24-bit depth buffer, taken from the temporary
			// pool and returned in OnDispose.
			_resultRT = RenderTexture.GetTemporary(_size, _size, 24, RenderTextureFormat.ARGB32);
			_rt.name = "writingFree_rt";
			_resultRT.name = "writingFree_resultRT";

			//设置主摄像机输出
			RenderCam.targetTexture = _rt;
			ResultCamera.targetTexture = _resultRT;

			if (_saveWriteWordTex == null)
			{
				_saveWriteWordTex = new SaveWriteWordTex();
			}
		}

		/// <summary>
		/// 存储汉字书写纹理方法
		/// </summary>
		public void SaveWordTexMethod()
		{
			ChineseCharacterUtility.StartCor(RefSObject, SaveWordTex());
		}
		/// <summary>
		/// Capture runs in timed steps: RenderCam draws the word into _rt; after 0.05 s the result
		/// camera draws the quad showing _rt tinted with the pen colour into _resultRT; that
		/// texture is saved; after 0.1 s the word's layer and the UI camera's mask are restored.
		/// </summary>
		IEnumerator SaveWordTex()
		{
			RenderCam.enabled = true;
			// Sets bit 2 (value 4) in the UI camera's mask so the word stays visible while it is
			// moved to layer 2.
			AppCore.UI.UICamera.cullingMask |= 1 << SaveTexLayer;
			ChineseCharacterUtility.ChangeLayer(_word.transform, SaveTexLayer);

			yield return Coro.Wait(0.05f);
			//显示结果相机
			ResultCamera.enabled = true;
			SaveQuad.gameObject.SetActive(true);
			SaveTextureMat.SetTexture("_MainTex", RenderCam.targetTexture);
			SaveTextureMat.SetColor("_Color", _fPenColor);
			yield return Coro.Wait(0.05f);
			//调用存储接口
			_saveWriteWordTex.SaveWordTexture(_character, ResultCamera.targetTexture, _storageBabyInfoProxy.BabyId.ToString());

			yield return Coro.Wait(0.1f);
			ChineseCharacterUtility.ChangeLayer(_word.transform, UILayer);
			// Clears only bit 2, leaving the rest of the mask as it was.
			AppCore.UI.UICamera.cullingMask &= ~(1 << SaveTexLayer);
			RenderCam.enabled = false;
		}
		#endregion


		protected override UniTask LoadOtherData()
		{
			return SetOtherTaskResult();
		}

		protected async UniTask SetOtherTaskResult()
		{
			if (_resourceUtility == null)
			{
				_resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
			}

			if (_gameProxy == null)
			{
				_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			}
			FreeWriteWordData charOtherTask;
			// Stroke courses load their free-write data through a separate loader.
			if (_gameProxy.isStrokeCourse)
			{
				// SuppressCancellationThrow turns cancellation into a tuple instead of an
				// exception, so on cancel Result is the default and _freeWriteWordData can end up
				// null.
				charOtherTask = (await _resourceUtility.LoadCcourseFreeWriteWordUseData(_character).SuppressCancellationThrow()).Result;
			}
			else
			{
				charOtherTask = (await _resourceUtility.LoadFreeWriteWordUseData(_character).SuppressCancellationThrow()).Result;
			}

			// The widget may be disposed during the await; the result is then dropped.
			if (IsDisposed)
			{
				return;
			}
			_freeWriteWordData = charOtherTask;

		}

		/// <summary>
		/// 存储字带有的参数数据
		/// </summary>
		/// <param name="penMat">画笔的材质球</param>
		/// <param name="tex">画笔的贴图</param>
		/// <param name="color">画布的颜色</param>
		public void InitFreeWrite(Material penMat, Texture2D tex, Color color)
		{
			_fPenWidget.InitPen(penMat, tex);
			SetPaperTexture(color);
		}

		/// <summary>
		/// 存储字带有的参数数据
		/// </summary>
		/// <param name="fPenColor">画笔的颜色</param>
		/// <param name="fPensprite">画笔的图片</param>
		public void SetWriteUseParamer(Color fPenColor, Sprite fPensprite)
		{
			_fPenColor = fPenColor;
			if (fPensprite != null)
			{
				_fPenSprite = fPensprite;
			}
			// The pen's tip hint is enabled only when guidance is not needed.
			_fPenWidget.isNeedTipPen = !_isNeedGuide;
			SetPaperTexture(fPenColor);
		}

		public void SetPaperTexture(Color color)
		{
			// Builds a new 64x64 texture filled with the single colour and keeps it as the paper
			// for the next PreparePaper.
			int size = 64;
			Texture2D copyTex = new Texture2D(size, size);
			for (int i = 0; i < size; i++)
			{
				for (int j = 0; j < size; j++)
				{
					copyTex.SetPixel(i, j, color);
				}
			}
			copyTex.Apply();
			_curUsePaper = copyTex;
		}

		protected override void InitReadyForWriting()
		{
			base.InitReadyForWriting();
			PreparePaper(_curUsePaper);
			HideTipFinger();

			_fPenWidget.SetHidePenCallBack((v1, v2) =>
			{
				AppCore.Facade.SendNotification("writingcharactercmds_free_writing_hide_pen", new object[] { v1, v2 });
			});

			_fPenWidget.InitPenImage(_fPenSprite);
		}


		/// <summary>
		/// 生成汉字的纸张模型
		/// </summary>
		private void PreparePaper(Texture texture)
		{
			// On later calls every existing paper is destroyed first, so the list is empty and
			// needCreate equals the stroke count; for example, 5 strokes create 5 papers.
			if (_createdPapers == null)
			{
				_createdPapers = new List<WritingFPaperWidget>();
			}
			else
			{
				DestroyPapers();
			}

			int needCreate = _word.strokes.Length - _createdPapers.Count;
			if (needCreate > 0)
			{
				for (int i = 0; i < needCreate; i++)
				{
					GameObject regularFontLetter = UnityEngine.Object.Instantiate(PaperPrefab, Character.transform);
					regularFontLetter.name = $"{_character}笔画{i}";
					regularFontLetter.transform.localEulerAngles = PaperPrefab.transform.localEulerAngles;
					regularFontLetter.transform.localScale = PaperPrefab.transform.localScale;
					regularFontLetter.SetActive(false);

					var _fPaperWidget = AddWidget<WritingFPaperWidget>(regularFontLetter.transform);
					_createdPapers.Add(_fPaperWidget);
				}
			}

			for (int i = 0; i < _createdPapers.Count; i++)
			{
				_createdPapers[i].gameObject.SetActive(false);
				// Each paper gets its own depth, z = i + 1, so stroke 0 sits at z = 1, stroke 1 at
				// z = 2, and so on.
				_createdPapers[i].transform.localPosition = new Vector3(0, 0, i + 1);
				_createdPapers[i].SetParemera(texture, i, _character);
			}
		}

		/// <summary>
		/// 初始化下一笔的状态
		/// </summary>
		public override void InitNextStroke()
		{
			// Ends silently when there is no word or every stroke is done.
			if ((_word == null) || (_word.strokes == null) || _currentStroke >= _word.strokes.Length)
			{
				return;
			}
			// Stroke points come from _wordStrokeData and are converted from the word's local
			// space to world space, so the pen, finger and paper share the same coordinates.
			WordStroke.Stroke wordStrokeData = _wordStrokeData.strokes[_currentStroke];

			Vector3[] pathPoints = new Vector3[wordStrokeData.points.Length];
			for (int i = 0; i < pathPoints.Length; i++)
			{
				pathPoints[i] = _word.transform.TransformPoint(wordStrokeData.points[i]);
			}
			float pathLength = 0.0f;
			GetStrokePrograss(pathPoints, out pathLength);

			_fPenWidget.Init(pathPoints, pathLength);
			// The pen is shown only for the first stroke.
			_fPenWidget.ShowPen(_currentStroke == 0);
			ShowTipFinger(pathPoints, pathLength);

			// Requires _freeWriteWordData to be loaded with at least as many stroke entries as
			// _word.strokes.
			_createdPapers[_currentStroke].Init(pathPoints, pathLength, _freeWriteWordData.wordStrokeDatas[_currentStroke], this, _fPenWidget);
			_createdPapers[_currentStroke].SetDragCallBack(() =>
			{
				_fPenWidget.OnBeginDragPen();
				HideTipFinger();
				OnDragStart(_currentStroke);
			}, _fPenWidget.OnDragPen, _fPenWidget.OnEndDragPen);
			// A correct stroke advances through CompleteAStroke; a wrong one calls InitNextStroke
			// without incrementing, which re-arms the same stroke.
			_createdPapers[_currentStroke].SetCompleteAStrokeCallback((isRight) =>
			{
				IsWritingComplete = true;
				if (isRight)
				{
					WriteSuccess();
					CompleteAStroke();
				}
				else
				{
					WriteFail();
					InitNextStroke();
				}
			});
			// Reset so the guide finger's OnStart may show the finger again for this stroke.
			IsWritingComplete = false;
		}

		/// <summary>
		/// 完成一笔, 开始下一笔
		/// </summary>
		public override void CompleteAStroke()
		{
			// With 3 strokes, finishing stroke index 2 makes _currentStroke 3, so the else branch
			// stops the pen animations and finishes the word.
			++_currentStroke;
			if (_currentStroke < _word.strokes.Length)
			{
				InitNextStroke();
			}
			else
			{
				_fPenWidget.PenSpriteTfKill();
				_fPenWidget.CancelTipDrag();
				WriteWordFinish();
			}
		}

		//引导的方法
		public void ShowTipFinger(Vector3[] pathPoints, float pathLength, float delay = 0)
		{
			if (_isDisable)
			{
				return;
			}
			// At 200 units per second a 400-unit path takes 2 s. Paths under 50 use 70 instead, so
			// a 35-unit path takes 0.5 s rather than 0.175 s.
			float dragTipDuration = pathLength / _guideFingerDragSpeed;
			if (pathLength < 50)
			{
				dragTipDuration = pathLength / 70;
			}

			if (_fPenWidget != null)
			{
				_fPenWidget.PenSpriteTip(dragTipDuration, delay);
			}
			GuideFinger.position = pathPoints[0];
			// Killing the previous tween keeps only one guide loop running.
			GuideFinger.DOKill();

			GuideFinger.DOPath(
				pathPoints,
				dragTipDuration,
				PathType.Linear, PathMode.Full3D,
				10, null).SetEase(Ease.Linear).SetLink(GuideFinger.gameObject).SetDelay(delay).OnStart(() =>
				{
					if (_isDisable)
					{
						return;
					}
					if (_currentStroke < _createdPapers.Count)
					{
						if (!_createdPapers[_currentStroke].Writing && !IsWritingComplete)
						{
							GuideFinger.gameObject.SetActive(true);
						}
					}
				}).OnComplete(() =>
				{
					GuideFinger.gameObject.SetActive(false);
					ShowTipFinger(pathPoints, pathLength, 0.3f);
				});
		}
		//隐藏手指
		public void HideTipFinger()
		{
			GuideFinger.DOKill();
			GuideFinger.gameObject.SetActive(false);
		}

		/// <summary>
		/// 删除已经创建的纸张
		/// </summary>
		public void DestroyPapers()
		{
			if (_createdPapers.Count > 0)
			{
				// Each paper releases its texture before its GameObject is destroyed.
				for (int i = _createdPapers.Count - 1; i >= 0; i--)
				{
					_createdPapers[i].ReleasePaperTexture();
					UnityEngine.Object.Destroy(_createdPapers[i].gameObject);
				}
			}
			_createdPapers.Clear();
		}

		public override void OnDisableWriting()
		{
			base.OnDisableWriting();
			HideTipFinger();
			if (_fPenWidget != null)
			{
				_fPenWidget.PenSpriteTfKill();
			}

		}

		private void OnApplicationPause(object pauseStatus)
		{
			// A false status means the app has come back to the foreground.
			if (!(bool)pauseStatus)
			{
				//重新回到前台时，将笔画重新初始化
				if (_word != null && _currentStroke < _word.strokes.Length)
				{
					InitNextStroke();
				}
			}
		}
	}
}
