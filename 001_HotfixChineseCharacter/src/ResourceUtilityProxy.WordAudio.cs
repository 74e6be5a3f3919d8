/*
 * Loads per-word media for the Chinese-character lessons: pronunciation audio, combined spelling
 * audio, hint images, description audio, supplementary-explanation audio and hand-drawn-animation
 * audio. Most methods look up the word's table row to get its lesson number, await the segment
 * catalog for that lesson, then load the asset by path through the given resource manager or
 * AppCore.Res. A load that completes but is not marked loaded yields null instead of an exception.
 * Overloads that take a CancellationToken pass it to both awaits; the others use the proxy's own
 * Token for the asset load.
 */
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
		public partial class ResourceUtilityProxy : BaseProxy
		{
				
				#region 加载资源
				/// <summary>
				/// The lesson number from the table row picks both the catalog and the asset path.
				/// The catalog load is awaited before LoadAsync starts, and a cancelled token ends
				/// the method with an exception before anything is returned.
				/// </summary>
				public async UniTask<AudioClip> GetWordAudio(string word, System.Threading.CancellationToken token, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);


						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset, token);

						// A null resManager falls back to the shared AppCore.Res manager.
						var     ret = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(this.GetWordAudioPath(word, wordData.Lesson), token);
						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordAudio]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}

				/// <summary>
				/// Unlike the token overload, this one skips the table lookup. It loads the shared
				/// pronunciation catalog, and builds the path from the word alone, without a lesson
				/// number.
				/// </summary>
				public async UniTask<AudioClip> GetWordAudio(string word, IResourceManager resManager = null)
				{
						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.pronunciation, ProjectID.WordAsset);


						var                           targetPath = GetWordAudioPath(word);
						IRes<UnityEngine.AudioClip>   ret;
						var                           mngr       = resManager ?? AppCore.Res;
						
						// The proxy's Token drives cancellation here, since the caller passes
						// none.
						ret = await mngr.LoadAsync<AudioClip>(targetPath, this.Token);

						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordAudio]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}

				/// <summary>
				/// 获取拼音与汉字字符串拼读音频资源
				/// </summary>
				/// <param name="word"></param>
				/// <param name="resManager"></param>
				/// <returns></returns>
				public async UniTask<AudioClip> GetWordCombineAudio(string word, string term, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset);

						var    ret = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(this.GetWordCombineTermAudioPath(word, term, wordData.Lesson), this.Token);
						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordAudio]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}
				/// <summary>
				/// 获取拼音与汉字字符串拼读音频资源
				/// </summary>
				/// <param name="word"></param>
				/// <param name="resManager"></param>
				/// <returns></returns>
				public async UniTask<AudioClip> GetWordCombineAudio(string word, string term, System.Threading.CancellationToken token, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset, token);

						var    ret = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(this.GetWordCombineTermAudioPath(word, term, wordData.Lesson), token);
						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordAudio]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}


				/// <summary>
				/// Loads the word's hint texture from its lesson segment, using the caller's token
				/// for both awaits.
				/// </summary>
				public async UniTask<Texture2D> GetWordImage(string word, System.Threading.CancellationToken token, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset, token);

						var     ret = await (resManager ?? AppCore.Res).LoadAsync<Texture2D>(this.GetWordHintTexturePath(word, wordData.Lesson), token);
						if (ret.IsLoaded)
						{
								var image = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordImage]: {image?.name}, word:{word}");
								return image;
						}
						return null;
				}

				public async UniTask<Texture2D> GetWordImage(string word, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						// SuppressCancellationThrow turns a cancelled catalog load into a
						// discarded result instead of an exception. The texture load below is
						// therefore still attempted and stops only if the proxy's Token is
						// cancelled.
						_ = await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset).SuppressCancellationThrow();


						var     targetPath = GetWordHintTexturePath(word, wordData.Lesson);
						IRes<UnityEngine.Texture2D>   ret;
						var     mngr       = resManager ?? AppCore.Res;
						
						ret = await mngr.LoadAsync<Texture2D>(targetPath, this.Token);

						if (ret.IsLoaded)
						{
								var image = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordImage]: {image?.name}, word:{word}");
								return image;
						}
						return null;
				}

				/// <summary>
				/// Loads the description audio from the word's lesson segment, using the same
				/// lookup and catalog-then-asset order.
				/// </summary>
				public async UniTask<AudioClip> GetWordDescriptionAudioByWord(string word, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset);


						var     targetPath = GetWordDescriptionAudioPath(word, wordData.Lesson);
						IRes<UnityEngine.AudioClip>   ret;
						var     mngr       = resManager ?? AppCore.Res;
						
						ret = await mngr.LoadAsync<AudioClip>(targetPath, this.Token);

						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordDescriptionAudioByWord]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}

				//补充解说
				public async UniTask<AudioClip> GetWordResemblanceAudio(string word, string sentence, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						// Loads the catalog named by the segment proxy's des value rather than a
						// per-lesson one.
						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.des, ProjectID.WordAsset);


						IRes<UnityEngine.AudioClip>   ret;
						var     mngr       = resManager ?? AppCore.Res;

						// Slashes in the word become hyphens so the word stays a single path
						// segment. For example, word "a/b" gives "audio/<des>/a-b.ogg".
						ret = await mngr.LoadAsync<AudioClip>(string.Format(@"audio/{0}/{1}.ogg", this._segmentProxy.des, word.Replace('/', '-')), this.Token);

						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[GetWordDescriptionAudioByWord]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}

				/// <summary>
				/// 获取补充解说
				/// </summary>
				public async UniTask<AudioClip> GetWordResemblanceAudioByWord(string word, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);

						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.Main);
						// The await above may finish after the proxy is destroyed, in which case
						// this returns null without loading.
						if (this.Destroyed) return null;

						// D3 pads the lesson number to three digits. For example, lesson 7 with
						// word W gives "lesson007.seg/audio/des/W_补充解说.ogg".
						var     	 targetPath = $@"lesson{wordData.Lesson:D3}.seg/audio/des/{word}_补充解说.ogg";
						IRes<UnityEngine.AudioClip>   ret;
						var     mngr       = resManager ?? AppCore.Res;

						ret = await mngr.LoadAsync<AudioClip>(targetPath, this.Token);

						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[补充解说]: {audioClip?.name}, word:{word}");
								return audioClip;
						}
						return null;
				}

				//手绘动画展示音频
				public async UniTask<AudioClip> GetWordHandDrawnAudio(string word, string handDrawnSentence, IResourceManager resManager = null)
				{
						WordLibrary wordData = this._tableDataProxy.GetWordData(word);
						await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.Main);
						// As in the supplementary-explanation loader, a proxy destroyed during the
						// catalog await gets null.
						if (this.Destroyed) return null;

						// handDrawnSentence is placed in the path unchanged, so any slash in it
						// adds folder levels under align.
						var     targetPath = $@"lesson{wordData.Lesson:D3}.seg/audio/align/{handDrawnSentence}.ogg";
						IRes<UnityEngine.AudioClip>   ret;
						var     mngr       = resManager ?? AppCore.Res;

						ret = await mngr.LoadAsync<AudioClip>(targetPath, this.Token);

						if (ret.IsLoaded)
						{
								var audioClip = ret.Result;
								if (Sys.Info.IsDebugBuild) Log.Info($"[手绘动画展示音频]: {audioClip?.name}, word:{word}，handDrawnSentence: {handDrawnSentence}");
								return audioClip;
						}
						return null;
				}
				#endregion
		}
}
