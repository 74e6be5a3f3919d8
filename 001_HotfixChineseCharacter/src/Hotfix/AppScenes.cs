/*
 * Builds two static lookup tables that map a scene asset path, written as folder/file.unity, to
 * the System.Type of the scene class for that path. The static constructor fills All with 115
 * entries and Manual with 5, the character-learning and history scenes. The constructor runs once,
 * on the first access to either field. Callers look up a path string and get back a Type. No scene
 * object is created here, only type references are stored.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.ArCard;
using Hotfix.ChineseCharacter.ConnectingCourses;
using Hotfix.ChineseCharacter.FinalFight;
using Hotfix.ChineseCharacter.Homeland;
using Hotfix.ChineseCharacter.OldWordReview;
using Hotfix.ChineseCharacter.OpenGift;
using Hotfix.ChineseCharacter.RecoverSprite;
using Hotfix.ChineseCharacter.SpriteTrain;
using Hotfix.ChineseCharacter.StoryCombat;
using Hotfix.ChineseCharacter.StoryMap;
using Hotfix.ChineseCharacter.UnitExam;
using Hotfix.ChineseCharacter.UnitTesting;
using Hotfix.ChineseCharacter.WordTable;
using Hotfix.ChineseCharacter.TrainModule;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.History;
using System.Collections.Generic;

namespace Hotfix
{
	/// <summary>
	/// Because the class is static it has no instances. Both tables are shared process-wide, so a
	/// change made through either public field is seen by every caller.
	/// </summary>
	public static class AppScenes
    {
        /// <summary>
        /// A repeated key makes Dictionary.Add throw ArgumentException here. That surfaces as a
        /// TypeInitializationException on the first touch of AppScenes, and the class stays
        /// unusable for the rest of the run. Every new line therefore needs a key that is not
        /// already in the same dictionary. The same key in both All and Manual would be accepted,
        /// because each dictionary only checks its own keys.
        /// </summary>
        static AppScenes()
        {
            // Keys are matched exactly by the default ordinal comparer. For example,
            // All["storymap05.seg/storymap05.unity"] yields typeof(StoryMap05Scene), but
            // "StoryMap05.seg/storymap05.unity" finds nothing: the indexer throws
            // KeyNotFoundException and TryGetValue returns false. Most keys use one lowercase name
            // twice, as a folder with a .seg suffix and as the .unity file, as in
            // agereading.seg/agereading.unity.
            All.Add("agereading.seg/agereading.unity", typeof(Hotfix.ChineseCharacter.AgeReadingScene));
            // The entries follow alphabetical key order. Lookup does not depend on that order, so
            // a new line could go anywhere. Keeping the order puts a repeated key right next to
            // its twin, where it is easy to see.
            All.Add("arcard.seg/arcard.unity", typeof(Hotfix.ChineseCharacter.ArCard.ArCardScene));
            // These three ConnectingCourses keys differ only by their suffix: none, poetry and
            // write. Each maps to a separate type, so another variant needs both a new key and a
            // new scene class.
            All.Add("connectingcourses.seg/connectingcourses.unity", typeof(Hotfix.ChineseCharacter.ConnectingCourses.ConnectingCoursesScene));
            All.Add("connectingcoursespoetry.seg/connectingcoursespoetry.unity", typeof(Hotfix.ChineseCharacter.ConnectingCourses.ConnectingCoursesPoetryScene));
            All.Add("connectingcourseswrite.seg/connectingcourseswrite.unity", typeof(Hotfix.ChineseCharacter.ConnectingCourses.ConnectingCoursesWriteScene));
            All.Add("finalfight.seg/finalfight.unity", typeof(Hotfix.ChineseCharacter.FinalFight.FinalFightScene));
            // The next ten entries all map into Hotfix.ChineseCharacter.Homeland. Their keys share
            // the homeland prefix, but lookup never matches on prefixes, so each full path must be
            // listed on its own line.
            All.Add("homelandcakesprite.seg/homelandcakesprite.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandCakeSpriteScene));
            All.Add("homelandcandysprite.seg/homelandcandysprite.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandCandySpriteScene));
            All.Add("homelandchallengetower.seg/homelandchallengetower.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandChallengeTowerScene));
            All.Add("homelanddragonboat.seg/homelanddragonboat.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandDragonBoatScene));
            // The key is all lowercase (homelandmainland) even though the type name capitalises
            // Land. Keys are lowercase throughout, so callers must pass the lowercase form to get
            // a match.
            All.Add("homelandmainland.seg/homelandmainland.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandMainLandScene));
            All.Add("homelandpark.seg/homelandpark.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandParkScene));
            All.Add("homelandspritehouse.seg/homelandspritehouse.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandSpriteHouseScene));
            All.Add("homelandsupermarket.seg/homelandsupermarket.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandSuperMarketScene));
            All.Add("homelandswimminggame.seg/homelandswimminggame.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandSwimmingGameScene));
            All.Add("homelandwardrobe.seg/homelandwardrobe.unity", typeof(Hotfix.ChineseCharacter.Homeland.HomelandWardrobeScene));
            // These are the four OldWordReview scenes. As with every entry, only the Type object
            // is stored, so no instance of these scenes exists because of this table.
            All.Add("oldwordreviewavoidbears.seg/oldwordreviewavoidbears.unity", typeof(Hotfix.ChineseCharacter.OldWordReview.OldWordReviewAvoidBearsScene));
            All.Add("oldwordreviewjumpsandpit.seg/oldwordreviewjumpsandpit.unity", typeof(Hotfix.ChineseCharacter.OldWordReview.OldWordReviewJumpSandpitScene));
            All.Add("oldwordreviewrescue.seg/oldwordreviewrescue.unity", typeof(Hotfix.ChineseCharacter.OldWordReview.OldWordReviewRescueScene));
            All.Add("oldwordreviewtreadmonster.seg/oldwordreviewtreadmonster.unity", typeof(Hotfix.ChineseCharacter.OldWordReview.OldWordReviewTreadMonsterScene));
            // Seven OpenGift entries follow, opengiftmap among them. All of them resolve to types
            // in Hotfix.ChineseCharacter.OpenGift.
            All.Add("opengiftbuildbridge.seg/opengiftbuildbridge.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftBuildBridgeScene));
            All.Add("opengiftmap.seg/opengiftmap.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftMapScene));
            All.Add("opengiftmoveblocks.seg/opengiftmoveblocks.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftMoveBlocksScene));
            All.Add("opengiftremembercard.seg/opengiftremembercard.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftRememberCardScene));
            All.Add("opengiftshootingpolo.seg/opengiftshootingpolo.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftShootingPoloScene));
            All.Add("opengiftsplicecard.seg/opengiftsplicecard.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftSpliceCardScene));
            All.Add("opengiftsquarejump.seg/opengiftsquarejump.unity", typeof(Hotfix.ChineseCharacter.OpenGift.OpenGiftSquareJumpScene));
            All.Add("recoversprite.seg/recoversprite.unity", typeof(Hotfix.ChineseCharacter.RecoverSprite.RecoverSpriteScene));
            // Twenty-two SpriteTrain entries follow, the largest group in All. Each key is
            // spritetrain plus a lowercase activity name. For example,
            // spritetrainarchery.seg/spritetrainarchery.unity maps to SpriteTrainArcheryScene.
            All.Add("spritetrainarchery.seg/spritetrainarchery.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainArcheryScene));
            All.Add("spritetrainballoonhit.seg/spritetrainballoonhit.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainBalloonHitScene));
            All.Add("spritetrainbridgecrossing.seg/spritetrainbridgecrossing.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainBridgeCrossingScene));
            All.Add("spritetraincatchfish.seg/spritetraincatchfish.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainCatchFishScene));
            All.Add("spritetrainclimbtree.seg/spritetrainclimbtree.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainClimbTreeScene));
            All.Add("spritetraindigtreasures.seg/spritetraindigtreasures.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainDigTreasuresScene));
            All.Add("spritetrainfruitstring.seg/spritetrainfruitstring.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainFruitStringScene));
            All.Add("spritetraingeneratething.seg/spritetraingeneratething.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainGenerateThingScene));
            All.Add("spritetrainhideseek.seg/spritetrainhideseek.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainHideSeekScene));
            All.Add("spritetrainjumpcloud.seg/spritetrainjumpcloud.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainJumpCloudScene));
            All.Add("spritetrainkicktheball.seg/spritetrainkicktheball.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainKickTheBallScene));
            All.Add("spritetrainlightlantern.seg/spritetrainlightlantern.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainLightLanternScene));
            All.Add("spritetrainopendoor.seg/spritetrainopendoor.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainOpenDoorScene));
            All.Add("spritetrainopengit.seg/spritetrainopengit.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainOpenGitScene));
            All.Add("spritetrainpickfruit.seg/spritetrainpickfruit.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainPickFruitScene));
            All.Add("spritetrainplaydrum.seg/spritetrainplaydrum.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainPlayDrumScene));
            All.Add("spritetrainrepairwall.seg/spritetrainrepairwall.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainRepairWallScene));
            All.Add("spritetrainrivercrossing.seg/spritetrainrivercrossing.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainRiverCrossingScene));
            All.Add("spritetrainroastchicken.seg/spritetrainroastchicken.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainRoastChickenScene));
            All.Add("spritetrainscarecrowhit.seg/spritetrainscarecrowhit.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainScarecrowHitScene));
            All.Add("spritetrainunlocking.seg/spritetrainunlocking.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainUnlockingScene));
            All.Add("spritetrainzither.seg/spritetrainzither.unity", typeof(Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainZitherScene));
            // StartVideoScene is declared in Hotfix.ChineseCharacter itself, like AgeReading,
            // Transit, Welcome and ZTest. It sits between spritetrain and storycombat only because
            // of the alphabetical order.
            All.Add("startvideo.seg/startvideo.unity", typeof(Hotfix.ChineseCharacter.StartVideoScene));
            // The three StoryCombat keys differ by terrain name: desert, grassland and snowfield.
            // Each has its own type.
            All.Add("storycombatdesert.seg/storycombatdesert.unity", typeof(Hotfix.ChineseCharacter.StoryCombat.StoryCombatDesertScene));
            All.Add("storycombatgrassland.seg/storycombatgrassland.unity", typeof(Hotfix.ChineseCharacter.StoryCombat.StoryCombatGrasslandScene));
            All.Add("storycombatsnowfield.seg/storycombatsnowfield.unity", typeof(Hotfix.ChineseCharacter.StoryCombat.StoryCombatSnowfieldScene));
            // storymap01 is the only story map whose folder has no .seg suffix; its key is
            // storymap01/storymap01.unity. Code that builds a key as name + ".seg/" + name +
            // ".unity" would therefore miss this entry. Every key here is literal and must be
            // copied exactly.
            All.Add("storymap01/storymap01.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap01Scene));
            // storymap02 through storymap41 keep a two-digit, zero-padded number in both the
            // folder and the file name. Each maps to the StoryMapNNScene with the same number. A
            // storymap42 would need its own line and its own class.
            All.Add("storymap02.seg/storymap02.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap02Scene));
            All.Add("storymap03.seg/storymap03.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap03Scene));
            All.Add("storymap04.seg/storymap04.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap04Scene));
            All.Add("storymap05.seg/storymap05.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap05Scene));
            All.Add("storymap06.seg/storymap06.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap06Scene));
            All.Add("storymap07.seg/storymap07.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap07Scene));
            All.Add("storymap08.seg/storymap08.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap08Scene));
            All.Add("storymap09.seg/storymap09.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap09Scene));
            All.Add("storymap10.seg/storymap10.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap10Scene));
            All.Add("storymap11.seg/storymap11.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap11Scene));
            All.Add("storymap12.seg/storymap12.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap12Scene));
            All.Add("storymap13.seg/storymap13.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap13Scene));
            All.Add("storymap14.seg/storymap14.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap14Scene));
            All.Add("storymap15.seg/storymap15.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap15Scene));
            All.Add("storymap16.seg/storymap16.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap16Scene));
            All.Add("storymap17.seg/storymap17.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap17Scene));
            All.Add("storymap18.seg/storymap18.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap18Scene));
            All.Add("storymap19.seg/storymap19.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap19Scene));
            All.Add("storymap20.seg/storymap20.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap20Scene));
            All.Add("storymap21.seg/storymap21.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap21Scene));
            All.Add("storymap22.seg/storymap22.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap22Scene));
            All.Add("storymap23.seg/storymap23.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap23Scene));
            All.Add("storymap24.seg/storymap24.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap24Scene));
            All.Add("storymap25.seg/storymap25.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap25Scene));
            All.Add("storymap26.seg/storymap26.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap26Scene));
            All.Add("storymap27.seg/storymap27.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap27Scene));
            All.Add("storymap28.seg/storymap28.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap28Scene));
            All.Add("storymap29.seg/storymap29.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap29Scene));
            All.Add("storymap30.seg/storymap30.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap30Scene));
            All.Add("storymap31.seg/storymap31.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap31Scene));
            All.Add("storymap32.seg/storymap32.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap32Scene));
            All.Add("storymap33.seg/storymap33.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap33Scene));
            All.Add("storymap34.seg/storymap34.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap34Scene));
            All.Add("storymap35.seg/storymap35.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap35Scene));
            All.Add("storymap36.seg/storymap36.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap36Scene));
            All.Add("storymap37.seg/storymap37.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap37Scene));
            All.Add("storymap38.seg/storymap38.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap38Scene));
            All.Add("storymap39.seg/storymap39.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap39Scene));
            All.Add("storymap40.seg/storymap40.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap40Scene));
            All.Add("storymap41.seg/storymap41.unity", typeof(Hotfix.ChineseCharacter.StoryMap.StoryMap41Scene));
            All.Add("trainmodule.seg/trainmodule.unity", typeof(Hotfix.ChineseCharacter.TrainModule.TrainModuleScene));
            All.Add("transit.seg/transit.unity", typeof(Hotfix.ChineseCharacter.TransitScene));
            All.Add("unitexam.seg/unitexam.unity", typeof(Hotfix.ChineseCharacter.UnitExam.UnitExamScene));
            // Fourteen UnitTesting entries follow, all resolving into
            // Hotfix.ChineseCharacter.UnitTesting.
            All.Add("unittestingcatchfish.seg/unittestingcatchfish.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingCatchFishScene));
            All.Add("unittestingcatchgoblin.seg/unittestingcatchgoblin.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingCatchGoblinScene));
            // The three driving keys use a #variant suffix (desert, firework, small) and no .seg
            // folder suffix. Here the # is an ordinary character that appears in both the folder
            // and the file name. Each variant has its own scene type.
            All.Add("unittestingdriving#desert/unittestingdriving#desert.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingDrivingDesertScene));
            All.Add("unittestingdriving#firework/unittestingdriving#firework.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingDrivingFireworkScene));
            All.Add("unittestingdriving#small/unittestingdriving#small.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingDrivingSmallScene));
            All.Add("unittestingfindrabbitdessertworld.seg/unittestingfindrabbitdessertworld.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingFindRabbitDessertWorldScene));
            All.Add("unittestingfindrabbitmagicpark.seg/unittestingfindrabbitmagicpark.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingFindRabbitMagicParkScene));
            All.Add("unittestingfindrabbittoycity.seg/unittestingfindrabbittoycity.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingFindRabbitToyCityScene));
            All.Add("unittestingicecreammechine.seg/unittestingicecreammechine.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineScene));
            All.Add("unittestingmagicpotiondessert.seg/unittestingmagicpotiondessert.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingMagicPotionDessertScene));
            All.Add("unittestingmagicpotiongrass.seg/unittestingmagicpotiongrass.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingMagicPotionGrassScene));
            All.Add("unittestingmagicpotionocean.seg/unittestingmagicpotionocean.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingMagicPotionOceanScene));
            All.Add("unittestingskewer.seg/unittestingskewer.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingSkewerScene));
            All.Add("unittestingunderseafishing.seg/unittestingunderseafishing.unity", typeof(Hotfix.ChineseCharacter.UnitTesting.UnitTestingUnderSeaFishingScene));
            // welcome/welcome.unity is another key without .seg, like storymap01 and the driving
            // variants.
            All.Add("welcome/welcome.unity", typeof(Hotfix.ChineseCharacter.WelcomeScene));
            All.Add("wordtable.seg/wordtable.unity", typeof(Hotfix.ChineseCharacter.WordTable.WordTableScene));
            All.Add("ztest.seg/ztest.unity", typeof(Hotfix.ChineseCharacter.ZTestScene));
            // Manual is filled after All and holds five scenes from CharacterLearning and History.
            // None of these keys appears in All, so a lookup in All alone will not find them. Code
            // that needs both sets must check each dictionary.
            Manual.Add("characterlearningmanager.seg/characterlearningmanager.unity", typeof(Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManagerScene));
            Manual.Add("characterlearningpremiummanager.seg/characterlearningpremiummanager.unity", typeof(Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningPremiumManagerScene));
            Manual.Add("characterusingmanager.seg/characterusingmanager.unity", typeof(Hotfix.ChineseCharacter.CharacterLearning.CharacterUsingManagerScene));
            Manual.Add("historystory.seg/historystory.unity", typeof(Hotfix.ChineseCharacter.History.HistoryStoryScene));
            Manual.Add("historystoryvideo.seg/historystoryvideo.unity", typeof(Hotfix.ChineseCharacter.History.HistoryStoryVideoScene));
        }
        
        /// <summary>
        /// Static field initializers run before the static constructor body no matter where they
        /// are written, so declaring the dictionaries below the constructor still gives Add a live
        /// instance. The field is public and not readonly, so other code can add entries or replace
        /// the whole dictionary. A replacement drops all 115 entries added above.
        /// </summary>
        public static Dictionary<string, System.Type> All = new Dictionary<string, System.Type>();
        /// <summary>
        /// This field is created the same way as All and stays empty until the constructor's last
        /// five Add calls fill it.
        /// </summary>
        public static Dictionary<string, System.Type> Manual = new Dictionary<string, System.Type>();
    }
}
