using System.Collections.Generic;
using System.IO;
using System.Text;
using Cysharp.Threading.Tasks;
using Hotfix;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class TableReaderTests
    {
        /// <summary>A sheet in the reader's layout: row count, column count, each cell as a length and UTF-8 bytes.</summary>
        internal static byte[] SheetBytes(int columns, params string[][] rows)
        {
            var bytes = new List<byte>();
            bytes.AddRange(System.BitConverter.GetBytes(rows.Length));
            bytes.AddRange(System.BitConverter.GetBytes(columns));
            foreach (var row in rows)
            {
                foreach (var cell in row)
                {
                    var text = Encoding.UTF8.GetBytes(cell);
                    bytes.AddRange(System.BitConverter.GetBytes((ushort)text.Length));
                    bytes.AddRange(text);
                }
            }
            return bytes.ToArray();
        }

        [Fact]
        public void RowsAreFoundByTheirFirstCellAndBuiltWithTheirValues()
        {
            var sheet = new Sheet<TransitionalData>();
            sheet.Append(SheetBytes(3, new[] { "7", "一|二", "三" }, new[] { "9", "", "" }));

            Assert.Equal(2, sheet.RowCount);
            Assert.Equal(new[] { "一", "二" }, sheet.Get(7).OlderWords);
            Assert.Same(sheet.Get(7), sheet.Get("7"));
            Assert.Empty(sheet.Get(9).NewWords);
            Assert.Null(sheet.Get(8));
            Assert.Null(sheet.Get("007"));
        }

        [Fact]
        public void ARowWithoutANumericKeyIsNumberedByItsPlace()
        {
            var sheet = new Sheet<TransitionalWordData>();
            sheet.Append(SheetBytes(2, new[] { "一", "1" }, new[] { "人", "2" }));

            Assert.Equal(2, sheet.Get("人").Lesson);
            Assert.Same(sheet.Get("人"), sheet.Get(1));
        }

        /// <summary>A sheet whose first column holds a number and then a word: the word's row is
        /// numbered by its place, 1, which the number already holds.</summary>
        [Fact]
        public void ASheetMixingNumberAndWordKeysLoadsEveryRow()
        {
            var sheet = new Sheet<TransitionalWordData>();
            sheet.Append(SheetBytes(2, new[] { "1", "3" }, new[] { "人", "2" }));

            Assert.Equal(3, sheet.Get(1).Lesson);
            Assert.Equal(2, sheet.Get("人").Lesson);
        }

        [Fact]
        public void ARowOfAnotherWidthIsNotBuilt()
        {
            var sheet = new Sheet<TransitionalWordData>();
            sheet.Append(SheetBytes(3, new[] { "一", "1", "x" }));

            Assert.Equal(1, sheet.RowCount);
            Assert.Null(sheet.Get("一"));
        }

        [Fact]
        public void ASheetShorterThanItsHeaderIsRefused()
        {
            Assert.False(Finder.Append<StageLineInfo>(new byte[4]));
        }
    }

    public class AgeReadingRuleTests
    {
        /// <summary>The server writes a poem's verse times with a dot; a device whose language
        /// writes decimals with a comma reads them the same.</summary>
        [Fact]
        public void PoemVerseTimesAreReadWithADotOnACommaLocaleDevice()
        {
            var json = "{\"title\":\"静夜思\",\"verses\":[\"床前明月光，\",\"疑是地上霜。\"],"
                       + "\"versePinyins\":[\"chuáng/qián/míng/yuè/guāng\",\"yí/shì/dì/shàng/shuāng\"],"
                       + "\"verseTimes\":[\"0.5/6.25\",\"3.75\"]}";
            var before = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                var poem = (Hotfix.ChineseCharacter.AgeReading.ArPoemData)Babybus.Uno.BBJson.Deserialize(json)
                    .To(typeof(Hotfix.ChineseCharacter.AgeReading.ArPoemData));
                var play = new Hotfix.ChineseCharacter.AgeReading.ArPoemPlayData(poem);

                Assert.Equal(new[] { 0.5f, 3.75f, 6.25f }, play.lyrics.ConvertAll(l => l.time));
                Assert.Equal(new[] { 0, 1, 0 }, play.lyrics.ConvertAll(l => l.verseIndex));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = before;
            }
        }
    }

    public class BabyInfoRuleTests
    {
        /// <summary>An account without babies yet gets an empty baby list; on the next start the
        /// cached baby is none, and the login goes on to ask the native layer.</summary>
        [Fact]
        public void WithAnEmptyCachedBabyListTheLastBabyIsNone()
        {
            Domain.Start();
            var gameProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>(Hotfix.ChineseCharacter.GameProxy.NAME);
            var cache = AppCore.DataSave.TValue(typeof(Hotfix.ChineseCharacter.BabyInfoResult));
            var wasCached = AppCore.DataSave.Has("LastBabyInfo");
            var cached = cache["LastBabyInfo"];
            var current = gameProxy.BabyInfo;
            try
            {
                gameProxy.SetBabyInfo(new Hotfix.ChineseCharacter.BabyInfoResult(
                    Babybus.Uno.BBJson.Deserialize("{\"babyInfoList\":[]}")));

                Assert.Null(gameProxy.GetLastBabyInfo());
            }
            finally
            {
                gameProxy.SetBabyInfo(current);
                if (wasCached)
                {
                    cache["LastBabyInfo"] = cached;
                }
                else
                {
                    AppCore.DataSave.Delete("LastBabyInfo");
                }
            }
        }

        /// <summary>The native layer's baby list may carry only a status; status 1 with data is
        /// got, as a result code 0 is.</summary>
        [Fact]
        public void ABabyListWithOnlyAStatusIsGot()
        {
            var info = new Hotfix.ChineseCharacter.GetHanZiBabyInfo(
                Babybus.Uno.BBJson.Deserialize("{\"status\":\"1\",\"data\":{\"babyInfoList\":[]}}"));

            Assert.True(info.IsGetSuccess());
        }
    }

    public class SceneSwitchTests
    {
        [Fact]
        public void AnUnknownKeyDoesNotOpen()
        {
            Domain.Start();
            var active = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            var log = Domain.Logged(() => Assert.False(Host.Program.OpenScene("nowhere.seg/nowhere.unity")));
            Assert.Contains("no scene is registered under this key", log);
            Assert.Equal(active, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>The save region is encrypted with a key salted by the device's shared
        /// preferences; the next start reads what the last one saved.</summary>
        [Fact]
        public void TheNextStartReadsTheSavedRegion()
        {
            var data = Path.Combine(Path.GetTempPath(), "scene-tests", Path.GetRandomFileName());
            var first = SceneTests.RunHost("arcard.seg/arcard.unity", data);
            var second = SceneTests.RunHost("arcard.seg/arcard.unity", data);

            Assert.Equal(0, first.exitCode);
            Assert.Contains("---保存regin---", first.log);
            Assert.DoesNotContain("could not be read", second.log);
        }
    }

    public class LearningSettingRuleTests
    {
        /// <summary>The settings panel, opened once the verification passed, closes on its close
        /// button and the lesson goes on.</summary>
        [Fact]
        public void TheCloseButtonClosesTheSettingPanelAndResumesTheLesson()
        {
            Domain.Start();
            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.FrmLearningSetting);
            Host.Program.RunFrames(5);
            try
            {
                Assert.True(Host.Program.Click("UI_Root/Container/GuideLayer/ui_frm_learningsetting(Clone)/SafeArea/_SettingBtn"));
                Host.Program.RunFrames(15);
                // What the verification window sends when it is passed.
                AppCore.Facade.SendNotification("learningsettingcmds_open_setting");
                Assert.Equal(0f, Time.timeScale);

                Assert.True(Host.Program.Click("UI_Root/Container/GuideLayer/ui_frm_learningsetting(Clone)/SettingWindow/关闭"));
                Host.Program.RunFrames(5);

                Assert.Equal(1f, Time.timeScale);
            }
            finally
            {
                Time.timeScale = 1f;
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndVerification);
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.FrmLearningSetting);
            }
        }
    }

    public class CharacterUsingRuleTests
    {
        /// <summary>The player as the maze's block builds it: 多宝 carries the agent and the two animators.</summary>
        static CharacterUsingPlayerControl NewPlayer()
        {
            var root = new GameObject("Duo_bao");
            var duoBao = new GameObject("多宝");
            duoBao.transform.SetParent(root.transform);
            duoBao.AddComponent<NavMeshAgent>();
            var body = new GameObject("汉字@新多宝_日常服_NOani_0");
            body.transform.SetParent(duoBao.transform);
            body.AddComponent<Animator>();
            var cloth = new GameObject("汉字@新多宝_NOani_0");
            cloth.transform.SetParent(body.transform);
            cloth.AddComponent<Animator>();
            var owner = new BaseWidget(new GameObject("CharacterUsingManager").transform);
            return owner.AddWidget<CharacterUsingPlayerControl>(root.transform);
        }

        /// <summary>The agent reaches the end point; the scripted walk ends and the ending task completes.</summary>
        [Fact]
        public void TheWalkToTheEndingFinishesWhenTheAgentArrives()
        {
            Domain.Start();
            var player = NewPlayer();
            player.StartUpdate();
            var arrived = new UniTaskCompletionSource<bool>();

            player.GotoEnding(new Vector3(2f, 0f, 3f), arrived);
            Host.Program.RunFrames(5);

            Assert.Equal(UniTaskStatus.Succeeded, arrived.Task.Status);
            Assert.False(player.gameObject.activeSelf);
        }
    }

    public class ElfStakeGameTests
    {
        /// <summary>The idle hint that falls due once every elf has left the unplaced list (the
        /// last one still flying to its stake) finds no elf to make jump, and passes.</summary>
        [Fact]
        public void AnIdleHintWithEveryElfPlacedPasses()
        {
            Domain.Start();
            var step = new BaseWidget(new GameObject("互动").transform);
            var game = step.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60.NiGameManagerWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("NiGameManager")).transform);
            game.isfirstTip = false;

            var uncaught = Host.Program.CountUncaught();
            var log = Domain.Logged(() => game.InvokeDragTip(0f), 5);
            Assert.Equal(uncaught, Host.Program.CountUncaught());
            Assert.DoesNotContain("[Exception]", log);
        }
    }

    public class StampHandRuleTests
    {
        /// <summary>A second tap on the confirm button while the hand tree is already being shown
        /// neither shows it again nor finishes the step twice.</summary>
        [Fact]
        public void TheTreeShowFinishesTheStepOnce()
        {
            Domain.Start();
            var stampLeaf = new GameObject("StampLeaf");
            foreach (var name in new[] { "互动镜头", "展示镜头", "[实时相机投影]" })
            {
                new GameObject(name).transform.SetParent(stampLeaf.transform);
            }
            var page = new GameObject("Page");
            var drawing = new GameObject("图纸");
            drawing.transform.SetParent(new GameObject("PageItems").transform);
            drawing.transform.parent.SetParent(page.transform);
            foreach (var name in new[] { "图纸内容", "手掌树展示点", "非字展示特效" })
            {
                new GameObject(name).transform.SetParent(drawing.transform);
            }
            var camera = Object.Instantiate(GameObject.CreatePlaceholderAsset("Main Camera"));
            var owner = new BaseWidget(page.transform);
            var cameraProxy = new SceneCameraProxy();
            cameraProxy.SetCameraParemer(owner.AddWidget<MainCameraWidget>(camera.transform));
            AppCore.Facade.RegisterSceneProxy(cameraProxy);
            try
            {
                var control = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e.StampHandControl>(stampLeaf.transform);
                var finished = 0;
                control.Init(null, () => finished++);
                control.FindOutside(page.transform);

                control.OnClickConfirm();
                control.OnClickConfirm();
                Host.Program.RunFrames(90);

                Assert.Equal(1, finished);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(SceneCameraProxy.NAME);
                Object.Destroy(page);
                Object.Destroy(stampLeaf);
                Object.Destroy(camera);
            }
        }
    }

    public class SunsetShootRuleTests
    {
        /// <summary>When the clouds are all changed, the round's end hides every cloud in flight
        /// (ShootItemGenerator.HideAll); a cloud from the pool has no hide effect of its own.</summary>
        [Fact]
        public void ACloudFromThePoolHides()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("ShootItemGenerator").transform);
            var pool = owner.AddWidget<ItemPoolWidget>(Object.Instantiate(Resources.Load<GameObject>("白云池")).transform);
            var cloud = pool.GetItemByType<CloudControl>();

            cloud.Hide();

            Assert.False(cloud.CloudAnim.gameObject.activeSelf);
        }
    }

    public class EatFoodRuleTests
    {
        /// <summary>When the character is written, each bucket of the eating game flies to the
        /// mascot's mouth (EatItemForWriteBase.EatBowlFood); a bucket has no shadow of its own.</summary>
        [Fact]
        public void ABucketFliesToTheMouth()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("BowlsManager").transform);
            var bucket = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.WriteStep.BowlForWrite>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("桶")).transform);

            bucket.FlyToPos(new Vector3(1f, 2f, 3f), 0.35f);
            Host.Program.RunFrames(15);

            Assert.Equal(new Vector3(1f, 2f, 3f), bucket.transform.position);
        }
    }

    public class SpringSeedRuleTests
    {
        /// <summary>A seed picked up and let go before it touched any hole goes back where it lay,
        /// as the remote's move and a finger drag both end in OnUp.</summary>
        [Fact]
        public void ASeedLetGoBeforeTouchingAHoleGoesBack()
        {
            Domain.Start();
            var flower = new GameObject("花");
            var seedObject = new GameObject("种子", typeof(BoxCollider));
            seedObject.transform.SetParent(flower.transform);
            seedObject.transform.localPosition = new Vector3(1f, 2f, 0f);
            var camera = Object.Instantiate(GameObject.CreatePlaceholderAsset("Main Camera"));
            var owner = new BaseWidget(flower.transform);
            var cameraProxy = new SceneCameraProxy();
            cameraProxy.SetCameraParemer(owner.AddWidget<MainCameraWidget>(camera.transform));
            AppCore.Facade.RegisterSceneProxy(cameraProxy);
            AppCore.Facade.RegisterSceneProxy(new Interaction_0x6625_Proxy());
            try
            {
                var seed = owner.AddWidget<SeedController_034>(seedObject.transform);
                seed.Init(null, null, null);
                seed.OnDown(null);
                seed.OnUp(null);

                Assert.Same(flower.transform, seedObject.transform.parent);
                Assert.Equal(new Vector3(1f, 2f, 0f), seedObject.transform.localPosition);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Interaction_0x6625_Proxy.NAME);
                AppCore.Facade.RemoveProxy(SceneCameraProxy.NAME);
                Object.Destroy(flower);
                Object.Destroy(camera);
            }
        }
    }

    public class SheepHairRuleTests
    {
        /// <summary>With no tuft up, the hint takes tuft 3; one still shrinking away is finished
        /// first, and the hint tuft then stands on the hint point, not back under the generator.</summary>
        [Fact]
        public void AHintTuftStillHidingStandsOnTheHintPoint()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("CutSheepHair").transform);
            var generator = owner.AddWidget<SheepHairGenerator>(new GameObject("[羊毛生成器]").transform);
            var points = new Transform[6];
            var hairs = new SheepHair[6];
            for (int i = 0; i < 6; i++)
            {
                points[i] = new GameObject("p" + i).transform;
                var hair = new GameObject("羊毛" + i);
                new GameObject("c" + i, typeof(BoxCollider)).transform.SetParent(hair.transform);
                hair.transform.SetParent(generator.transform);
                hairs[i] = owner.AddWidget<SheepHair>(hair.transform);
            }
            generator.InitTrans(points, hairs);
            Host.Program.RunFrames(2);
            hairs[3].Show();
            Host.Program.RunFrames(20);
            hairs[3].Hide();
            Host.Program.RunFrames(1);

            generator.ShowGuideHair();

            Assert.Same(points[5], hairs[3].transform.parent);
        }
    }

    public class OldVersionDataRuleTests
    {
        /// <summary>An old save file that cannot be decoded is left in place, and the conversion
        /// still goes on to its end.</summary>
        [Fact]
        public void AnUnreadableOldSaveFileDoesNotStopTheConversion()
        {
            Domain.Start();
            var folder = Path.Combine(Application.persistentDataPath, "savedatas");
            var file = Path.Combine(folder, "guest_commonData");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            try
            {
                var log = Domain.Logged(() => AppCore.Facade.SendNotification("appcmd_corvert_old_version_data", new object[0]));

                Assert.Contains("游客转换拆字表版本数据", log);
                Assert.True(File.Exists(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    public class HolidayEntranceRuleTests
    {
        /// <summary>A tap on the countdown building without moving the finger (a press and a
        /// release, no drag) shakes its day bubble.</summary>
        [Fact]
        public void AStationaryTapOnTheBuildingShakesItsDayBubble()
        {
            Domain.Start();
            var entranceObject = new GameObject("节日入口");
            var building = new GameObject("入口建筑", typeof(BoxCollider));
            var bubble = new GameObject("天数浮想窗");
            bubble.transform.SetParent(building.transform);
            new GameObject("天数Text (TMP)", typeof(TMPro.TextMeshPro)).transform.SetParent(bubble.transform);
            new GameObject("建筑").transform.SetParent(building.transform);
            var mainLandProxy = new Hotfix.ChineseCharacter.Homeland.HlMainLandProxy { bossAttackType = Hotfix.ChineseCharacter.BossAttackType.boss进攻 };
            AppCore.Facade.RegisterSceneProxy(mainLandProxy);
            try
            {
                var owner = new BaseWidget(new GameObject("HlLandHolidayBlock").transform);
                var entrance = owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlHolidayEntranceBase>(entranceObject.transform);
                entrance.InitEntrance(3, false, false, Hotfix.ChineseCharacter.HolidayType.游泳比赛, building, new GameObject("折叠入口"));
                entrance.AddInteractive();

                var tap = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                UnityEngine.EventSystems.ExecuteEvents.Execute(building, tap, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
                UnityEngine.EventSystems.ExecuteEvents.Execute(building, tap, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
                Host.Program.RunFrames(10);

                Assert.NotEqual(Quaternion.identity, bubble.transform.localRotation);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.Homeland.HlMainLandProxy.NAME);
                Object.Destroy(entranceObject);
                Object.Destroy(building);
            }
        }
    }

    public class HouseSubTitleRuleTests
    {
        /// <summary>A subtitle shown again for the same long name, after its first showing hid
        /// itself, gets the same background width both times.</summary>
        [Fact]
        public void AReusedSubtitleKeepsTheWidthOfItsName()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("HlHouseSubTitle").transform);
            var main = owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlHouseSubTitleMainWidget>(new GameObject("字幕提示栏").transform);
            try
            {
                main.ShowToolPop("客厅电视机遥控", Vector3.zero, false);
                var background = main.transform.GetChild(0).Find("浮想框");
                var width = background.localScale.x;
                Host.Program.RunFrames(60);

                main.ShowToolPop("客厅电视机遥控", Vector3.zero, false);

                Assert.Equal(1, main.transform.childCount);
                Assert.Equal(width, background.localScale.x, 3);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(main.gameObject);
            }
        }
    }

    public class SwimmingSettlementRuleTests
    {
        /// <summary>A race started again (ReStartGame resets the answers) that ends before any
        /// word was answered rewards no flowers.</summary>
        [Fact]
        public void ARestartedRaceWithNoAnswersRewardsNoFlowers()
        {
            Domain.Start();
            var gameProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>(Hotfix.ChineseCharacter.GameProxy.NAME);
            var swimming = new Hotfix.ChineseCharacter.Homeland.HlSwimmingGameProxy();
            var flowers = gameProxy.HlGetFlowerCount();

            swimming.ResetAnswerData();
            var settlement = swimming.GetCurrentSettlementData();

            Assert.Equal(0, settlement.flowerSum);
            Assert.Equal(flowers, gameProxy.HlGetFlowerCount());
        }
    }

    public class HomelandCommonRuleTests
    {
        /// <summary>Clearing the selected child's data starts its boss-attack record afresh; the
        /// next update does not write the cleared record back.</summary>
        [Fact]
        public void ClearingTheSelectedChildStartsItsBossAttackAfresh()
        {
            Domain.Start();
            var proxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.HomelandCommonProxy>(Hotfix.ChineseCharacter.HomelandCommonProxy.NAME);
            var babyId = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>(Hotfix.ChineseCharacter.GameProxy.NAME).ChooseBabyId;
            proxy.UpdateKillEnemy(2);
            try
            {
                proxy.HomelandClearBabyData(babyId);
                proxy.UpdateKillEnemy(1);

                Assert.Equal(1, proxy.HlCommonLocalData.bossAttackData.killEnemy);
            }
            finally
            {
                proxy.HomelandClearBabyData(babyId);
            }
        }
    }

    public class DIYWorkshopTokenRuleTests
    {
        /// <summary>Crafting items each keep a token of the workshop by the index it handed out;
        /// once an earlier item has let its token go, a later item's index still cancels its own
        /// wait and no other.</summary>
        [Fact]
        public void ATokenLetGoAfterAnEarlierOneIsItsOwn()
        {
            Domain.Start();
            var proxy = new Hotfix.VehicleWorld.DIYWorkshopProxy();
            var (_, firstNum) = proxy.AddCancellationTokenSource();
            var (second, secondNum) = proxy.AddCancellationTokenSource();
            var (third, _) = proxy.AddCancellationTokenSource();
            var secondToken = second.Token;
            var thirdToken = third.Token;

            proxy.TokenDispose(firstNum);
            proxy.TokenDispose(secondNum);

            Assert.True(secondToken.IsCancellationRequested);
            Assert.False(thirdToken.IsCancellationRequested);
        }
    }

    public class SignalManRuleTests
    {
        /// <summary>A listener that stops listening when a signal reaches it does not keep the
        /// listener after it from hearing that same signal.</summary>
        [Fact]
        public void TheNextListenerHearsTheSignalWhenTheOneBeforeItLeaves()
        {
            Domain.Start();
            var signals = new ILRuntime.Redstone.SignalMan();
            var first = new object();
            var heard = new List<string>();
            signals.Detect<ILRuntime.Redstone.Signal>(first, () =>
            {
                heard.Add("first");
                signals.Remove<ILRuntime.Redstone.Signal>(first);
            });
            signals.Detect<ILRuntime.Redstone.Signal>(new object(), () => heard.Add("second"));

            signals.Activate(new ILRuntime.Redstone.Signal());

            Assert.Equal(new[] { "first", "second" }, heard);
        }
    }

    public class SEntityRuleTests
    {
        /// <summary>An entity whose frame updates are cancelled and then allowed again is still one
        /// of its area's entities.</summary>
        [Fact]
        public void AnEntityResumedAfterCancellingStaysInItsArea()
        {
            Domain.Start();
            var entity = ILRuntime.Redstone.SGlobal.CurrentScene.AddEntity();
            var area = entity.ParentArea;
            try
            {
                entity.EnableUpdate();
                entity.CancelUpdate = true;
                entity.CancelUpdate = false;

                Assert.Contains(entity, area.Entities);
            }
            finally
            {
                entity.Dispose();
            }
        }
    }

    public class PlayDataRuleTests
    {
        /// <summary>Clearing the selected child's learning reports removes them for good; the
        /// next report saved for that child does not bring the cleared ones back.</summary>
        [Fact]
        public void ClearingTheSelectedChildDropsItsStoredReports()
        {
            Domain.Start();
            var proxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.PlayDataProxy>(Hotfix.ChineseCharacter.PlayDataProxy.NAME);
            var babyId = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>(Hotfix.ChineseCharacter.GameProxy.NAME).ChooseBabyId;
            proxy.AddPlayData(new Hotfix.ChineseCharacter.CoursePlayData { Chapter = 1, CourseNo = 1, CourseType = 1, LearnTimestamp = 1 }, false);
            try
            {
                proxy.ClearBabyData(babyId);
                proxy.AddPlayData(new Hotfix.ChineseCharacter.CoursePlayData { Chapter = 1, CourseNo = 2, CourseType = 1, LearnTimestamp = 1 }, false);

                Assert.Equal(new[] { 2 }, proxy.Datas.Datas.ConvertAll(d => d.CourseNo));
            }
            finally
            {
                proxy.ClearBabyData(babyId);
            }
        }
    }

    public class PlayerInputRuleTests
    {
        /// <summary>Up is pressed, then down (which overrides it); letting up go while down is
        /// still held does not report every direction key released.</summary>
        [Fact]
        public void ReleasingAnOverriddenKeyWhileItsOppositeIsHeldKeepsMoving()
        {
            Domain.Start();
            var proxy = new Hotfix.ChineseCharacter.PlayerInputProxy();
            AppCore.Facade.RegisterSceneProxy(proxy);
            try
            {
                proxy.OnUpStarted();
                proxy.OnDownStarted();

                Assert.False(proxy.OnUpCanceled());
                Assert.True(proxy.CheckHoldKey());
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.PlayerInputProxy.NAME);
            }
        }
    }

    public class ShareConfigRuleTests
    {
        /// <summary>A share entry from the server that names no share picture still reads the
        /// fields that follow it, so its picture type and link are kept.</summary>
        [Fact]
        public void AShareEntryWithoutAPictureStillReadsItsOtherFields()
        {
            var json = Babybus.Uno.BBJson.Deserialize("{\"shareModule\":\"奖状\",\"pictureType\":2,\"h5LinkUrl\":\"https://share.example/a\"}");

            var config = new Hotfix.ChineseCharacter.ShareConfig(json);

            Assert.Equal(2, config.PictureType);
            Assert.Equal("https://share.example/a", config.H5LinkUrl);
        }
    }

    public class BridgeCrossingStoneRuleTests
    {
        /// <summary>Pausing the app while no stone is held reports no drop and no release, so
        /// no answer is checked for a stone nobody moved.</summary>
        [Fact]
        public void APauseWithNoStoneHeldReportsNoDrop()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("BridgeCrossing").transform);
            var stoneObject = new GameObject("石头");
            new GameObject("石桥").transform.SetParent(stoneObject.transform);
            new GameObject("Text", typeof(TMPro.TextMeshPro)).transform.SetParent(stoneObject.transform);
            var stone = owner.AddWidget<Hotfix.ChineseCharacter.SpriteTrain.TBridgeCrossingStoneWidget>(stoneObject.transform);
            var reports = 0;
            try
            {
                stone.Init(0, new GameObject("拖拽").transform, new GameObject("Camera", typeof(Camera)).GetComponent<Camera>());
                stone.SetCallback(() => reports++, _ => reports++, (_, _, _) => { });
                stone.UpdateData("大", 0, true);
                stone.SetStoneCanClick(true);

                stone.OnApplicationPause(true);

                Assert.Equal(0, reports);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(stoneObject);
            }
        }
    }

    public class StoryMapCharacterRuleTests
    {
        /// <summary>The hero walks again before the first walk ended (a new move replaces a running
        /// one), then stops: no footstep loop goes on sounding.</summary>
        [Fact]
        public void AStoppedWalkLeavesNoFootstepLoopPlaying()
        {
            Domain.Start();
            var root = new GameObject("StoryMapCharacter");
            var face = new GameObject("汉字@新多宝_NOani_0");
            face.transform.SetParent(root.transform);
            new GameObject("HeadOBJ").transform.SetParent(face.transform);
            new GameObject("汉字@新多宝_日常服_NOani_0").transform.SetParent(root.transform);
            var owner = new BaseWidget(new GameObject("StoryMapManageBlock").transform);
            try
            {
                var character = owner.AddWidget<Hotfix.ChineseCharacter.StoryMap.StoryMapCharacterWidget>(root.transform);
                character.Walk();
                character.Walk();
                character.StopWalk();
                Host.Program.RunFrames(2);

                Assert.DoesNotContain(Audio.Sound.AudioList, p => p.Key == "_com#storymap/audio/sound/sfxcgdt01002.ogg" && p.IsPlaying);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(root);
            }
        }
    }

    public class StorageCommonDataRuleTests
    {
        /// <summary>A newer learning checkpoint is progress the server has not got yet: when it is
        /// the only change, it is still counted as new data and sent.</summary>
        [Fact]
        public void ANewerCheckpointAloneIsSent()
        {
            Domain.Start();
            var proxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.StorageCommonDataProxy>(Hotfix.ChineseCharacter.StorageCommonDataProxy.NAME);
            var data = proxy.CommonData;
            var (lesson, checkpoint, compare) = (data.currentLessonID, data.currentLearnCheckpoint, data.compareLessonID);
            try
            {
                proxy.SetLessonId(lesson + 3, false);
                proxy.SetCompareLessonId(compare + 3, false);
                proxy.RestTemp();

                proxy.SetOldCurrentCheckpoint(data.currentLearnCheckpoint + 1);

                Assert.True(proxy.CheckIsSend());
                Assert.Equal(checkpoint + 1, proxy.GetTempDic()?["currentLearnCheckpoint"]);
            }
            finally
            {
                (data.currentLessonID, data.currentLearnCheckpoint, data.compareLessonID) = (lesson, checkpoint, compare);
                proxy.RestTemp();
                proxy.Save();
            }
        }
    }

    public class StorageKeyRuleTests
    {
        /// <summary>Clearing the reading scores clears the stored ones too, even when they were
        /// never read since the start; they do not come back on the next read.</summary>
        [Fact]
        public void ClearedReadingScoresStayClearedWhenNotReadBefore()
        {
            Domain.Start();
            var scores = AppCore.DataSave.TDictValue<int>();
            var wasStored = AppCore.DataSave.Has("WordReadScore");
            var stored = scores["WordReadScore"];
            try
            {
                scores["WordReadScore"] = new Dictionary<string, int> { { "人", 90 } };

                new Hotfix.ChineseCharacter.StroageKeyProxy().ClearWordReadScore();

                Assert.Empty(new Hotfix.ChineseCharacter.StroageKeyProxy().WordReadScore);
            }
            finally
            {
                if (wasStored)
                {
                    scores["WordReadScore"] = stored;
                }
                else
                {
                    AppCore.DataSave.Delete("WordReadScore");
                }
            }
        }
    }

    public class AutoQuestionRuleTests
    {
        /// <summary>A self-chosen review with one question type for which no training game may be
        /// drawn starts with no items: the draw does not fail and the start goes on.</summary>
        [Fact]
        public void OneQuestionTypeWithNoGameToDrawStillStarts()
        {
            Domain.Start();
            var panelObject = Object.Instantiate(GameObject.CreatePlaceholderAsset("自选复习"));
            var typeButton = panelObject.transform.Find("按钮区/听音辨字");
            var owner = new BaseWidget(new GameObject("TrainModule").transform);
            var panel = owner.AddWidget<Hotfix.ChineseCharacter.TrainModule.AutoQuestionPanelWidget>(panelObject.transform);
            var trainingProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.TrainingProxy>("TrainingProxy");
            AppCore.Facade.RegisterSceneProxy(new Hotfix.ChineseCharacter.TrainModule.TrainAutoProxy());
            try
            {
                panel.downloadObj.SetActive(false);
                typeButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.Empty(trainingProxy.GetTrainingItemByPlayTypeAndCount(Hotfix.ChineseCharacter.PlayType.Listen, 5));

                var uncaught = Host.Program.CountUncaught();
                var log = Domain.Logged(() => panelObject.transform.Find("开始练习").GetComponent<UnityEngine.UI.Button>().onClick.Invoke());

                Assert.Equal(uncaught, Host.Program.CountUncaught());
                Assert.DoesNotContain("[Exception]", log);
                Assert.NotNull(trainingProxy.autoData);
                Assert.Empty(trainingProxy.autoData.autoTrainingItems);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.TrainModule.TrainAutoProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(panelObject);
            }
        }
    }

    public class UnitExamSoldierBarRuleTests
    {
        /// <summary>Once the fight is set up, a hit on the soldier takes a heart off its health
        /// bar.</summary>
        [Fact]
        public void AHitOnTheSoldierTakesAHeartOffItsHealthBar()
        {
            Domain.Start();
            var exam = new Hotfix.ChineseCharacter.UnitExam.UnitExamProxy();
            AppCore.Facade.RegisterSceneProxy(exam);
            var camera = Object.Instantiate(GameObject.CreatePlaceholderAsset("Main Camera"));
            var soldier = new GameObject("Soldier");
            exam.SetMainCam(camera.GetComponent<Camera>());
            exam.InitBlood();
            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndUnitExamSoldier);
            Host.Program.RunFrames(5);
            try
            {
                AppCore.Facade.SendNotification("examsoldierpartcmds_init_soldier_blood_ui", soldier.transform);
                AppCore.Facade.SendNotification("examsoldierpartcmds_hit_soldier_blood_ui", 1);
                Host.Program.RunFrames(30);

                var fill = Hotfix.ChineseCharacter.Main.UIs.WndUnitExamSoldier.uiObj.transform.Find("Mask/Progress");
                Assert.True(fill.GetComponent<RectTransform>().anchoredPosition.x < 0f);
            }
            finally
            {
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndUnitExamSoldier);
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.UnitExam.UnitExamProxy.NAME);
                Object.Destroy(soldier);
                Object.Destroy(camera);
            }
        }
    }

    public class IceCreamMechineRuleTests
    {
        /// <summary>On a first visit, the first question's options show the click guide on the
        /// right answer, and the visit is remembered.</summary>
        [Fact]
        public void TheFirstQuestionShowsTheClickGuideOnAFirstVisit()
        {
            Domain.Start();
            AppCore.DataSave.BoolValue["alreadyEnter"] = false;
            try
            {
                Domain.Open("unittestingicecreammechine.seg/unittestingicecreammechine.unity");
                Host.Program.RunFrames(300);

                Assert.True(Hotfix.ChineseCharacter.Main.UIs.WndGuide.uiObj.transform.Find("ClickGuideFinger").gameObject.activeSelf);
                Assert.True(AppCore.DataSave.BoolValue["alreadyEnter"]);
            }
            finally
            {
                Domain.Open("trainmodule.seg/trainmodule.unity");
            }
        }
    }

    public class UnderSeaFishRuleTests
    {
        /// <summary>A fish that swam away at triple speed and was reset swims its next round at
        /// its own speed.</summary>
        [Fact]
        public void AResetFishSwimsAtItsOwnSpeedAgain()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("UtUfFishBlock").transform);
            var fishObject = Object.Instantiate(GameObject.CreatePlaceholderAsset("小丑鱼"));
            var target = new GameObject("目标点");
            var fish = owner.AddWidget<Hotfix.ChineseCharacter.UnitTesting.UtUfClownFishWidget>(fishObject.transform);
            try
            {
                var agent = fishObject.GetComponent<NavMeshAgent>();
                var (speed, angularSpeed) = (agent.speed, agent.angularSpeed);

                fish.SetTarget(target.transform, 3f);
                fish.ResetFish(true);
                fish.SetTarget(target.transform, 1f);

                Assert.Equal(speed, agent.speed);
                Assert.Equal(angularSpeed, agent.angularSpeed);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(fishObject);
                Object.Destroy(fish.fish.gameObject);
                Object.Destroy(target);
            }
        }
    }

    public class WordTableFinishRuleTests
    {
        /// <summary>A lesson's practice game ends through the word table's finish, with no
        /// word-table practice set up: the session is over and no further game is looked for.</summary>
        [Fact]
        public void FinishingWithNoWordTablePracticeSetUpEndsTheSession()
        {
            Domain.Start();
            var proxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.WordTableCommonProxy>(Hotfix.ChineseCharacter.WordTableCommonProxy.NAME);
            proxy.ResetData(false);
            try
            {
                Assert.True(proxy.WordTableFinishExercise());
            }
            finally
            {
                proxy.ResetData(false);
            }
        }
    }

    public class WritingCPaperRuleTests
    {
        /// <summary>On a stroke whose last guide point may be skipped, a trace that misses that
        /// point and passes the other three out of order is refused.</summary>
        [Fact]
        public void AStrokeMissingItsSkippableEndIsStillCheckedForOrder()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("WritingCombine").transform);
            var paper = owner.AddWidget<Hotfix.ChineseCharacter.WritingCPaperWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Paper")).transform);
            var data = new Hotfix.ChineseCharacter.Data.FreeWriteWordData.WordStrokeData
            {
                pointOffsetDistance = new[] { 30f, 30f, 30f, 30f }, isIgnoreLastPoint = true, minRate = 0.5f, maxRate = 1.5f
            };
            try
            {
                paper.Init(new[] { new Vector3(0f, 0f, 0f), new Vector3(100f, 100f, 0f), new Vector3(200f, 0f, 0f), new Vector3(300f, 0f, 0f) },
                    400f, data, null, null);
                // Along the bottom to the third guide point, then back up to the second.
                var trace = new List<Vector3>
                {
                    new Vector3(0f, 0f, 0f), new Vector3(100f, 0f, 0f), new Vector3(200f, 0f, 0f),
                    new Vector3(150f, 50f, 0f), new Vector3(100f, 100f, 0f)
                };

                Assert.False(paper.IsWriteTrue(trace, new List<Vector2>()));
            }
            finally
            {
                Object.Destroy(owner.gameObject);
            }
        }
    }

    public class WritingCPenRuleTests
    {
        /// <summary>A drag taken up again on the pen, on the stroke's second segment, goes on from
        /// where the pen stopped.</summary>
        [Fact]
        public void ADragTakenUpAgainGoesOnFromThePen()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("WritingCombine").transform);
            var pen = owner.AddWidget<Hotfix.ChineseCharacter.WritingCPenWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Pen")).transform);
            var stroke = owner.AddWidget<Hotfix.ChineseCharacter.WritingStrokeWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Stroke")).transform);
            pen.isAutoTipPen = false;
            pen.SetPenParameter(new Material((Shader)null), new Material((Shader)null), new Texture2D(4, 4), null);
            pen.SetDragCallback(null, null, (complete, fail) => { });
            try
            {
                pen.Init(new[] { Vector3.zero, new Vector3(300f, 0f, 0f), new Vector3(600f, 0f, 0f) }, 600f, new[] { 0f, 0.5f, 1f }, stroke);
                Host.Program.RunFrames(15);
                var start = new UnityEngine.EventSystems.PointerEventData(null) { position = Vector2.zero };
                var stop = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(360f, 0f), delta = new Vector2(10f, 0f) };
                pen.OnPointerDown(start);
                pen.PenOnBeginDrag(start);
                pen.PenOnDrag(stop);
                pen.PenOnEndDrag(stop);
                pen.OnPointerUp(stop);
                Assert.Equal(0.6f, pen.currentProgress, 3);

                var again = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(360f, 0f) };
                pen.OnPointerDown(again);
                pen.PenOnBeginDrag(again);

                Assert.Equal(0.6f, pen.currentProgress, 3);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
            }
        }
    }

    public class WritingGpenRuleTests
    {
        /// <summary>A swipe too fast to count on a short stroke fails the stroke; it is not
        /// written to the end and reported as done.</summary>
        [Fact]
        public void ATooFastSwipeOnAShortStrokeFails()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("WritingGeneral").transform);
            var pen = owner.AddWidget<Hotfix.ChineseCharacter.WritingGpenWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Pen")).transform);
            var stroke = owner.AddWidget<Hotfix.ChineseCharacter.WritingStrokeWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Stroke")).transform);
            var ends = new List<(bool complete, bool fail)>();
            pen.isAutoTipPen = false;
            pen.SetDragEndCallback((complete, fail) => ends.Add((complete, fail)));
            try
            {
                pen.Init(new[] { Vector3.zero, new Vector3(80f, 0f, 0f) }, 80f, new[] { 0f, 1f }, stroke);
                Host.Program.RunFrames(15);
                pen.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = Vector2.zero });
                var swipe = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(40f, 0f), delta = new Vector2(1500f, 0f) };
                pen.PenOnBeginDrag(swipe);
                pen.PenOnEndDrag(swipe);
                Host.Program.RunFrames(60);

                Assert.Equal(new[] { (false, true) }, ends);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
            }
        }
    }

    public class ArReadingPanelTests
    {
        /// <summary>A book with two keywords, then one with one, then one with none: each box
        /// without a keyword of the book shown is hidden.</summary>
        [Fact]
        public void KeywordBoxesOfAnEarlierBookAreHidden()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("BookFirstPanel").transform);
            var panel = owner.AddWidget<Hotfix.ChineseCharacter.AgeReading.ArBookLeftPanelWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("LeftPanel")).transform);
            var audio = new Hotfix.ChineseCharacter.AlbumAudioData(null) { audioName = "小云", coverUrl = "" };
            var first = panel.transform.Find("介绍/关键字区块/田字格1").gameObject;
            var second = panel.transform.Find("介绍/关键字区块/田字格2").gameObject;
            try
            {
                panel.UpdatePanel("album", "1", "", audio, "云、小云、小朋友");
                Assert.True(first.activeSelf && second.activeSelf);

                panel.UpdatePanel("album", "2", "", audio, "云、白云");
                Assert.True(first.activeSelf);
                Assert.False(second.activeSelf);

                panel.UpdatePanel("album", "3", "", audio, "云");
                Assert.False(first.activeSelf);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
            }
        }
    }

    public class CrankTurnFinishTests
    {
        /// <summary>The drag that brings the crank past three full turns starts the finish, so
        /// letting go right after it still ends the game.</summary>
        [Fact]
        public void TheTurnThatCompletesTheCrankFinishesTheGame()
        {
            Domain.Start();
            var step = Object.Instantiate(GameObject.CreatePlaceholderAsset("Interaction_0x5347"));
            var owner = new BaseWidget(step.transform);
            var finished = 0;
            AppCore.Facade.RegisterSceneProxy(new CharacterEffectProxy());
            try
            {
                var game = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347.GameControl>(
                    step.transform.Find("Sheng_qi"));
                game.Init("一", () => finished++);
                game.StartGame(null);
                Host.Program.RunFrames(60);
                var crank = game.RotateUI.GetComponent<Babybus.Evo.Gestures.DragEvent3D>();
                UnityEngine.EventSystems.PointerEventData At(float x, float y) => new UnityEngine.EventSystems.PointerEventData(null)
                {
                    pointerCurrentRaycast = new UnityEngine.EventSystems.RaycastResult { worldPosition = new Vector3(x, y, 0f) }
                };
                var quarters = new[] { At(1f, 0f), At(0f, -1f), At(-1f, 0f), At(0f, 1f) };

                crank.OnPointerDown(quarters[0]);
                for (int i = 1; i <= 11; i++)
                {
                    crank.OnDrag(quarters[i % 4]);
                }
                crank.OnDrag(At(1f, -1f));
                crank.OnPointerUp(At(1f, -1f));
                Host.Program.RunFrames(90);

                Assert.Equal(1, finished);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(CharacterEffectProxy.NAME);
                Object.Destroy(step);
            }
        }
    }

    public class BridgeBoneRuleTests
    {
        /// <summary>A bridge prop that has a bone shows the bone, and hides the other forms, when
        /// it is turned into a bone.</summary>
        [Fact]
        public void ABridgeTurnedToBoneShowsItsBone()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("BridgePart").transform);
            var prop = new GameObject("桥2");
            var leaf = new GameObject("新汉字-新字教学-第14课道具-荷叶大");
            leaf.transform.SetParent(prop.transform);
            new GameObject("荷叶波纹").transform.SetParent(leaf.transform);
            new GameObject("新汉字-新字教学-第14课场景-汉字由甲申电-小桥").transform.SetParent(prop.transform);
            var bone = new GameObject("骨头");
            bone.transform.SetParent(prop.transform);
            bone.SetActive(false);
            try
            {
                owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535.BridgeController_026>(prop.transform)
                    .ChangeBridge(Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535.BridgeController_026.Type.ToBone);

                Assert.True(bone.activeSelf);
                Assert.False(leaf.activeSelf);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(prop);
            }
        }
    }

    public class LearnStepDisplayPinYinTests
    {
        /// <summary>Hiding a three-character card puts its three pinyin labels back at three
        /// different places over the term.</summary>
        [Fact]
        public void HidingAThreeCharacterCardSpreadsItsThreePinYinLabels()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("LearnStepDisplayPanel").transform);
            var card = Object.Instantiate(GameObject.CreatePlaceholderAsset("ThreeDisplayPanel"));
            var labels = new[] { card.transform.Find("PinYin/PinYin1"), card.transform.Find("PinYin/PinYin2"), card.transform.Find("PinYin/PinYin3") };
            var widget = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnStepDisplayWidget>(card.transform);
            try
            {
                widget.Init(null, false);
                widget.Hide();

                Assert.True(labels[0].localPosition.x < labels[1].localPosition.x && labels[1].localPosition.x < labels[2].localPosition.x);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(card);
            }
        }
    }

    public class WriteStepRuleTests
    {
        /// <summary>A gift box reset while its open sequence still plays shows its lid shut again.</summary>
        [Fact]
        public void AGiftBoxResetWhileOpeningShowsItsLidShut()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("W_PlayGift").transform);
            var box = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.WriteStep.GiftBoxManagerForWrite>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("Gift")).transform);
            box.OpenPoint.localPosition = new Vector3(0f, 0.5f, 0f);
            try
            {
                box.Init(1);
                box.ShowGiftBox();
                Host.Program.RunFrames(20);
                box.OpenBox(() => { });
                Host.Program.RunFrames(45);

                box.ResetGiftBox();

                Assert.Equal(Vector3.zero, box.Cover.localPosition);
                Assert.Equal(Vector3.zero, box.Cover.localEulerAngles);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(box.gameObject);
            }
        }

        /// <summary>Hiding the writing panel while it is on screen shrinks it where it stands.</summary>
        [Fact]
        public void HidingTheWritingPanelShrinksItOnScreen()
        {
            Domain.Start();
            var learning = new CharacterLearningProxy();
            AppCore.Facade.RegisterSceneProxy(learning);
            var panel = Hotfix.ChineseCharacter.CharacterLearning.UIs.WndWriteStepPanel;
            AppCore.UI.Show(panel);
            Host.Program.RunFrames(5);
            try
            {
                var rect = panel.uiObj.transform.Find("RightCenter").GetComponent<RectTransform>();
                var shown = rect.anchoredPosition3D;
                AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);
                Host.Program.RunFrames(30);
                AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", false);
                Host.Program.RunFrames(3);

                Assert.Equal(shown, rect.anchoredPosition3D);
            }
            finally
            {
                AppCore.UI.Close(panel);
                AppCore.Facade.RemoveProxy(CharacterLearningProxy.NAME);
            }
        }

        /// <summary>The fishing item as the fishing widget adds it, with a catch made as its
        /// paw's flight ends without a finish callback (a random fish).</summary>
        sealed class CatchingFish : Hotfix.ChineseCharacter.CharacterLearning.WriteStep.FishFishItemForWrite
        {
            CatchingFish(Transform transform) : base(transform)
            {
            }

            public void Catch() => SetClone(true);
        }

        /// <summary>Over many random catches, the big fish model with its textures comes up too.</summary>
        [Fact]
        public void RandomCatchesAlsoBringUpTheBigFish()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("W_Fishing").transform);
            // The prefab's two fish models come first, the carp after them.
            var fishObject = Object.Instantiate(GameObject.CreatePlaceholderAsset("Fish"));
            fishObject.transform.GetChild(1);
            var fish = owner.AddWidget<CatchingFish>(fishObject.transform);
            try
            {
                fish.Init();
                var bigCatches = 0;
                for (var i = 0; i < 40; i++)
                {
                    fish.Catch();
                    bigCatches += fish.ItemTrans == fish.otherFishes[1] ? 1 : 0;
                }

                Assert.NotEqual(0, bigCatches);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(fish.gameObject);
            }
        }
    }

    public class ScissorToolLockRuleTests
    {
        /// <summary>Dragging the scissors while they are locked leaves them where they rest.</summary>
        [Fact]
        public void ALockedScissorsToolStaysInPlaceWhenDragged()
        {
            Domain.Start();
            var house = new Hotfix.ChineseCharacter.Homeland.HlHouseProxy();
            AppCore.Facade.RegisterSceneProxy(house);
            house.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
            var owner = new BaseWidget(new GameObject("剪刀").transform);
            var normal = Object.Instantiate(GameObject.CreatePlaceholderAsset("正常"));
            try
            {
                var tool = owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlHouseScissorToolWidget>(normal.transform);
                tool.InitTool("剪刀", true);
                var scissors = normal.transform.Find("种植区_种植道具_剪刀");
                var rest = scissors.position;
                var at = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(900f, 500f) };

                normal.GetComponent<ILRuntime.Redstone.UGUIProxies.UGUIBeginDragProxy>().OnBeginDrag(at);
                normal.GetComponent<ILRuntime.Redstone.UGUIProxies.UGUIDragProxy>().OnDrag(at);

                Assert.Equal(rest, scissors.position);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.Homeland.HlHouseProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(normal);
                Object.Destroy(house.mainCamera.gameObject);
            }
        }
    }

    public class LandAttackFailRuleTests
    {
        /// <summary>Hears the notice that lets the next attack question come after a wrong answer.</summary>
        sealed class ContinueListener : BlockMediator
        {
            public int Heard;

            public ContinueListener() : base("ContinueListener")
            {
            }

            public override List<PureMVC.Interfaces.IProxy> RegisterProxies() => null;

            public override Dictionary<string, System.Type> RegisterCommandTypes() => null;

            public override List<string> ListenNotices() => new List<string> { HlLandBossAttackCmds.CONTINUE_ANSWER_AFTER_FAIL };

            public override void HandleNotices(string name, object[] args) => Heard++;
        }

        /// <summary>A wrong answer while the boss walks, short of the last allowed one, lets the
        /// next question come once.</summary>
        [Fact]
        public void AWrongAnswerWhileTheBossWalksContinuesOnce()
        {
            Domain.Start();
            var mainLand = new Hotfix.ChineseCharacter.Homeland.HlMainLandProxy();
            AppCore.Facade.RegisterSceneProxy(mainLand);
            mainLand.InitMaxCount(3, 10);
            var listener = new ContinueListener();
            AppCore.Facade.RegisterComBlock(listener);
            var owner = new BaseWidget(new GameObject("HlLandBossAttack").transform);
            var land = Object.Instantiate(GameObject.CreatePlaceholderAsset("主岛"));
            try
            {
                var attack = owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlLandAttackWidget>(land.transform);
                attack.InitAttack(3, 3, 1, 1);
                // The minions reach the wall on the first wrong answer, and the boss walks after it.
                attack.PlayFailCallback();
                listener.Heard = 0;

                attack.PlayFailCallback();

                Assert.Equal(1, listener.Heard);
            }
            finally
            {
                AppCore.Facade.RemoveMediator(listener.MediatorName);
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.Homeland.HlMainLandProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(land);
            }
        }
    }

    public class SceneSingletonRuleTests
    {
        /// <summary>A scene singleton whose first Awake fails.</summary>
        sealed class FirstAwakeFails : ILRuntime.Redstone.SSingleton<FirstAwakeFails>
        {
            static int _awakes;
            public bool Awoken { get; private set; }

            protected override void Awake()
            {
                if (++_awakes == 1)
                {
                    throw new System.InvalidOperationException("first awake");
                }
                Awoken = true;
            }

            protected override void OnDispose()
            {
            }
        }

        /// <summary>After a failed first Awake, the next access gives an awoken instance.</summary>
        [Fact]
        public void ASingletonWhoseAwakeFailedAwakesOnTheNextAccess()
        {
            Domain.Start();
            Assert.ThrowsAny<System.Exception>(() => FirstAwakeFails.Ins);

            Assert.True(FirstAwakeFails.Ins.Awoken);
        }
    }

    public class AudioPlayBlockRuleTests
    {
        /// <summary>A repeating map tip replaced by a workshop tip stops repeating.</summary>
        [Fact]
        public void AWorkshopTipReplacesTheRepeatingMapTip()
        {
            Domain.Start();
            var scene = ILRuntime.Redstone.SGlobal.CurrentScene;
            var areas = new[] { "MapArea", "DIYWorkShopArea" };
            var added = new List<string>();
            foreach (var area in areas)
            {
                if (scene.GetArea(area) == null)
                {
                    scene.AddArea(area);
                    added.Add(area);
                }
            }
            AppCore.Facade.RegisterBlockMediator(new AudioPlayBlock());
            try
            {
                AppCore.Facade.SendNotification("audioplaycmds_audio_tip_invoke", "vehicleworld/audio/voice/maptip.ogg", 0f, 1f, false);
                Host.Program.RunFrames(5);
                AppCore.Facade.SendNotification("audioplaycmds_audio_tip_invoke", "vehicleworld/audio/voice/workshoptip.ogg", 0f, 1f, true);

                var log = Domain.Logged(() => Host.Program.RunFrames(120));

                Assert.DoesNotContain("maptip.ogg", log);
                Assert.Contains("workshoptip.ogg", log);
            }
            finally
            {
                AppCore.Facade.RemoveBlockMediator(AudioPlayBlock.NAME);
                added.ForEach(area => scene.GetArea(area).Dispose());
            }
        }
    }

    public class ConnectingCourseSegmentRuleTests
    {
        /// <summary>A connecting course whose lesson has two learned words, each reusing another
        /// word's interaction, asks for both reused word packages.</summary>
        [Fact]
        public void EveryLearnedWordOfAConnectingCourseLessonGetsItsReusedWordPackage()
        {
            Domain.Start();
            // The shipped tables load first, so the rows below join them instead of standing alone.
            Finder.GetSheet<LessonConfig>();
            Finder.GetSheet<CheckpointGame>();
            Finder.GetSheet<ReuseInteractionConfig>();
            Finder.Append<LessonConfig>(TableReaderTests.SheetBytes(5, new[] { "9001", "", "甲|乙|丙", "", "" }));
            Finder.Append<CheckpointGame>(TableReaderTests.SheetBytes(10, new[] { "9001", "", "", "", "", "", "", "", "0", "" }));
            Finder.Append<ReuseInteractionConfig>(TableReaderTests.SheetBytes(2, new[] { "甲", "丁" }, new[] { "乙", "戊" }));
            var segments = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.SegmentProxy>(Hotfix.ChineseCharacter.SegmentProxy.NAME);

            var names = segments.GetConnectingCoursesSegment(new[] { 9001 }, 1, false, new[] { "甲", "乙" });

            Assert.Contains("z_0x4e01", names);
            Assert.Contains("z_0x620a", names);
        }
    }

    public class FishPoolPipeRuleTests
    {
        /// <summary>A placed right-angled pipe that the water reaches fills and reports it.</summary>
        [Fact]
        public void ARightAngledPipeFillsWhenTheWaterReachesIt()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("FishPoolMap").transform);
            var pipe = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34.PipeItemBase>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("水管")).transform);
            var filled = false;
            try
            {
                pipe.InitData(Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34.PipeType.RightAngled,
                    new Vector2(-0.5f, 0.5f), 0.4f, true, new Material((Shader)null), new Material((Shader)null));
                pipe.Init();
                pipe.InitPipe(() => filled = true);

                pipe.PlayFilling();
                Host.Program.RunFrames(60);

                Assert.True(filled);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
            }
        }
    }

    public class CreatCharacterTextureRuleTests
    {
        /// <summary>A character put on a renderer without a new render leaves the capture camera off.</summary>
        [Fact]
        public void ACharacterReusingTheLastRenderLeavesTheCameraOff()
        {
            Domain.Start();
            var owner = new BaseWidget(new GameObject("Interaction").transform);
            var widget = owner.AddWidget<CreatCharacterTextureWidget>(
                Object.Instantiate(GameObject.CreatePlaceholderAsset("CreatCharacterTexture")).transform);
            var target = new GameObject("Balloon").AddComponent<MeshRenderer>();
            try
            {
                widget.Create("人", target, true);

                widget.Create("大", target, false);

                Assert.False(widget.Camera_Camera.enabled);
            }
            finally
            {
                Object.Destroy(owner.gameObject);
                Object.Destroy(target.gameObject);
            }
        }
    }

    public class ClawMachineJoystickRuleTests
    {
        /// <summary>The lesson proxy with only the camera the claw machine looks through.</summary>
        sealed class CameraOnlyProxy : Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnStepProxy
        {
            protected override void OnRegistered()
            {
            }
        }

        /// <summary>A joystick press held while the confirm button starts the claw ends when the finger lifts, so the joystick can be pressed again.</summary>
        [Fact]
        public void TheJoystickCanBePressedAgainAfterAPressHeldThroughAGrab()
        {
            Domain.Start();
            var proxy = new CameraOnlyProxy();
            AppCore.Facade.RegisterSceneProxy(proxy);
            proxy.camera = new GameObject("Main Camera").AddComponent<Camera>();
            var owner = new BaseWidget(new GameObject("ClawMachine").transform);
            var machine = Object.Instantiate(GameObject.CreatePlaceholderAsset("Machine"));
            try
            {
                var claw = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnStepClawMachine>(machine.transform);
                claw.InitClawMachine(new List<Transform>(), "一", new List<Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnStepClawMachineToy>(), null, null);
                Host.Program.RunFrames(30);
                var joystick = machine.GetComponent<Babybus.Evo.Gestures.DragEvent3D>();
                var finger = new UnityEngine.EventSystems.PointerEventData(null);

                joystick.OnPointerDown(finger);
                EngineLoop.Click(machine.transform.Find("按钮").gameObject);
                Host.Program.RunFrames(2);
                joystick.OnPointerUp(finger);
                Host.Program.RunFrames(60);
                var log = Domain.Logged(() => joystick.OnPointerDown(finger));

                Assert.Contains("sfxxzxue042.ogg", log);
            }
            finally
            {
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnStepProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(machine);
                Object.Destroy(proxy.camera.gameObject);
            }
        }
    }

    public class JuicerCupStackRuleTests
    {
        /// <summary>A stacked cup whose drop failed stays below the spout cup, so the next run moves the spout cup onto the stack and keeps it saved.</summary>
        [Fact]
        public void TheSpoutCupStaysSavedAfterAStackedCupDropFails()
        {
            Domain.Start();
            var game = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>("GameProxy");
            var house = new Hotfix.ChineseCharacter.Homeland.HlHouseProxy();
            AppCore.Facade.RegisterSceneProxy(house);
            var camera = Object.Instantiate(GameObject.CreatePlaceholderAsset("Main Camera"));
            house.mainCamera = camera.GetComponent<Camera>();
            var owner = new BaseWidget(new GameObject("厨房").transform);
            house.SetCurrentCameraWidget(owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlHouseCameraWidget>(camera.transform));
            var machine = Object.Instantiate(GameObject.CreatePlaceholderAsset("榨汁机"));
            try
            {
                for (var i = 0; i < 5; i++)
                {
                    game.HlAddJuiceCup(new Hotfix.ChineseCharacter.HouseJuiceCupData("普通杯子", Hotfix.ChineseCharacter.JuiceType.红色果汁) { putTime = i });
                }
                var juicer = owner.AddWidget<Hotfix.ChineseCharacter.Homeland.HlHouseJuicerWidget>(machine.transform);
                _ = juicer.SetNormalState();
                Host.Program.RunFrames(2);
                juicer.StartJuice();
                var spoutCup = game.HlGetJuiceCupDatas()[5];
                var stacked = machine.transform.Find("正常/节点管理/榨汁机杯子存放点").GetChild(1).gameObject;
                var at = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(900f, 500f) };

                stacked.GetComponent<ILRuntime.Redstone.UGUIProxies.UGUIBeginDragProxy>().OnBeginDrag(at);
                stacked.GetComponent<ILRuntime.Redstone.UGUIProxies.UGUIEndDragProxy>().OnEndDrag(at);
                juicer.StartJuice();

                Assert.Contains(spoutCup, game.HlGetJuiceCupDatas());
            }
            finally
            {
                // The runs finish, so their looping blender sound stops.
                Host.Program.RunFrames(600);
                foreach (var data in game.HlGetJuiceCupDatas().ToArray())
                {
                    game.HlRemoveJuiceCup(data);
                }
                AppCore.Facade.RemoveProxy(Hotfix.ChineseCharacter.Homeland.HlHouseProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(machine);
                Object.Destroy(camera);
            }
        }
    }

    public class LessonReportEscapeRuleTests
    {
        /// <summary>Leaving the lesson report for the parent centre takes its back-key handler away.</summary>
        [Fact]
        public void TheLessonReportLeftForTheParentCentreNoLongerAnswersTheBackKey()
        {
            Domain.Start();
            var handlers = (List<System.Func<bool>>)typeof(App.Main.EscapeHandler)
                .GetField("_handlers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .GetValue(null);
            var lesson = new Hotfix.ChineseCharacter.StoryMap.LessonUIInfo();
            lesson.SetBaseInfo(1);
            var report = Hotfix.ChineseCharacter.Main.UIs.WndLessonReport;
            AppCore.UI.Show(report, lesson, false, true, false);
            Host.Program.RunFrames(5);
            try
            {
                Assert.Contains(handlers, h => h.Target is Hotfix.ChineseCharacter.StoryMap.UI_Wnd_LessonReportMediator);

                AppCore.Facade.SendNotification(Hotfix.ChineseCharacter.StoryMap.StoryMapCmds.LESSON_REPORT_ENTER_PARENT);

                Assert.DoesNotContain(handlers, h => h.Target is Hotfix.ChineseCharacter.StoryMap.UI_Wnd_LessonReportMediator);
            }
            finally
            {
                AppCore.UI.Close(report);
            }
        }
    }

    public class AutoLoginFinishFlagRuleTests
    {
        /// <summary>A second automatic login waits for its own three requests, so the data conversion is sent once and not on each reply.</summary>
        [Fact]
        public void ASecondAutomaticLoginSendsTheDataConversionOnce()
        {
            Domain.Start();
            var gameProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.GameProxy>(Hotfix.ChineseCharacter.GameProxy.NAME);
            var cache = AppCore.DataSave.TValue(typeof(Hotfix.ChineseCharacter.BabyInfoResult));
            var cached = cache["LastBabyInfo"];
            var current = gameProxy.BabyInfo;
            // These stores have no legacy PlayerPrefs time key; the stand-in PlayerPrefs refuses a
            // null key, so each gets a key that is absent, as the engine finds none.
            var oldKey = typeof(Hotfix.ChineseCharacter.StorageDataBase).GetField("oldChangeTimeKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var stores = new[] { "StorageNewHomelandDataProxy", "StorageCourseTaskDataProxy", "StorageLessonTaskDataProxy" };
            foreach (var store in stores)
            {
                oldKey.SetValue(AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.StorageDataBase>(store), "absent_" + store);
            }
            gameProxy.SetBabyInfo(new Hotfix.ChineseCharacter.BabyInfoResult { babyInfos = new[] { new Hotfix.ChineseCharacter.BabyInfo() } });
            try
            {
                AppCore.Facade.SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA);
                var log = Domain.Logged(() => AppCore.Facade.SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA));

                Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "用户自动登录更新数据"));
            }
            finally
            {
                gameProxy.SetBabyInfo(current);
                cache["LastBabyInfo"] = cached;
                foreach (var store in stores)
                {
                    oldKey.SetValue(AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.StorageDataBase>(store), null);
                }
            }
        }
    }

    public class RulerFragmentCharacterRuleTests
    {
        /// <summary>A pooled ruler piece spawned again gets its character effects rebuilt, not added to.</summary>
        [Fact]
        public void APieceSpawnedTwiceKeepsOneCharacterEffectPerSlot()
        {
            Domain.Start();
            AppCore.Facade.RegisterSceneProxy(new CharacterEffectProxy());
            var owner = new BaseWidget(new GameObject("RulerGame").transform);
            var piece = Object.Instantiate(GameObject.CreatePlaceholderAsset("片段"));
            var effect = GameObject.CreatePlaceholderAsset("charactereffect");
            try
            {
                var body = owner.AddWidget<Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a.RulerFragmentBody>(piece.transform);
                body.SetCharacter(effect, "大");

                body.SetCharacter(effect, "大");
                Host.Program.RunFrames(1);

                Assert.All(body.chineseParticles, slot => Assert.Equal(1, slot.transform.childCount));
            }
            finally
            {
                AppCore.Facade.RemoveProxy(CharacterEffectProxy.NAME);
                Object.Destroy(owner.gameObject);
                Object.Destroy(piece);
            }
        }
    }

    public class CharacterUsingCardGuideRuleTests
    {
        /// <summary>The first card guide shakes the card that the maze shows for the first round.</summary>
        [Fact]
        public void TheFirstCardGuideShakesTheCardOnTheMaze()
        {
            Domain.Start();
            // The maze is blank art here: it gets its four card points before the scene puts it out.
            const string maze = "characterusingmanager.seg/prefab/maze/map_1.prefab";
            var points = AppCore.Res.Load<GameObject>(maze, XPI.Res.ReleasePolicy.Manual).Result.transform.Find("字卡");
            for (var i = 0; i < 4; i++)
            {
                new GameObject("字卡点" + i).transform.SetParent(points, false);
            }
            try
            {
                Domain.Open("characterusingmanager.seg/characterusingmanager.unity");

                var log = Domain.Logged(() => AppCore.Facade.SendNotification(CharacterUsingManagerCmds.FIRST_CARD_GUIDE, true));

                Assert.Contains("sfxcgcjyy004.ogg", log);
            }
            finally
            {
                AppCore.Res.Unload(maze);
                Domain.Open("trainmodule.seg/trainmodule.unity");
            }
        }
    }
}
