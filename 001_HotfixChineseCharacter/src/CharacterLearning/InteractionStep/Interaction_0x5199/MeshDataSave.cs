/*
 * Holds two parallel sets of literal 2D geometry for five strokes and returns one stroke's set by
 * its position. Init must run first: it creates both lists and fills each with exactly five
 * entries, in the same order, so slot n of one list matches slot n of the other. The first set is
 * a short polyline of Vector3 points per stroke, all with z of 0. The second set is a list of
 * WordPointData samples per stroke, each pairing an OriginalPosition with a ProjectPosition and a
 * Progress value. The two getters only index into these lists, so valid stroke numbers after Init
 * are 0 to 4.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    /// <summary>
    /// Keeps no state besides its two public lists, and computes nothing: every value it hands out
    /// is a literal written in Init. Because both fields are public, outside code can replace or
    /// edit them, and the getters then return whatever the lists hold at that moment.
    /// </summary>
    public class MeshDataSave
    {
        /// <summary>
        /// One inner list per stroke, in the same stroke order as point, so pointData[n] and
        /// point[n] describe the same stroke. Stays null until Init runs. After Init the inner
        /// lists hold 50, 58, 28, 147 and 43 samples for strokes 0 to 4.
        /// </summary>
        public List<List<ChineseCharacters.WordPointData>> pointData;
        /// <summary>
        /// One Vector3 array per stroke, holding that stroke's polyline in drawing order. Stays
        /// null until Init runs. After Init the arrays hold 3, 5, 3, 9 and 3 points for strokes 0
        /// to 4, and every point has z equal to 0.
        /// </summary>
        public List<Vector3[]> point;

        /// <summary>
        /// Returns the sample list for stroke num, the counterpart of GetPointData(num). For
        /// example, after Init, GetPathPointData(3) returns the 147-entry list whose Index runs
        /// from 0 to 146.
        /// </summary>
        public List<ChineseCharacters.WordPointData> GetPathPointData(int num)
        {
            // Returns the stored List instance itself, not a copy, so a caller that adds, removes
            // or changes entries alters what later calls see. Before Init, pointData is null and
            // this line throws a NullReferenceException. After Init, any num outside 0 to 4, such
            // as 5 or -1, makes the List indexer throw an ArgumentOutOfRangeException.
            return pointData[num];
        }
        
        /// <summary>
        /// Returns the polyline points for stroke num, the counterpart of GetPathPointData(num).
        /// For example, after Init, GetPointData(1) returns an array of five points, starting at
        /// (0.167, 0.292) and ending at (-0.241, 0.256).
        /// </summary>
        public Vector3[] GetPointData(int num)
        {
            // Returns the stored array reference, so writing into the returned array changes the
            // stored stroke for every later caller. Before Init this throws a
            // NullReferenceException, and after Init any num outside 0 to 4 throws an
            // ArgumentOutOfRangeException.
            return point[num];
        }
        /// <summary>
        /// Builds both lists from scratch and fills them in stroke order: first all five point
        /// arrays, then all five sample lists. The getters rely on this order, because position in
        /// each list is the only link between a stroke's polyline and its samples. Calling Init
        /// again replaces the lists rather than adding to them, so the counts stay at five. Lists
        /// or arrays handed out before that second call keep pointing at the old data.
        /// </summary>
        public void Init()
        {
            // Assigns a new empty list rather than clearing the old one, so a list returned by an
            // earlier GetPathPointData call is left as it was and is no longer reachable through
            // this field.
            pointData = new List<List<ChineseCharacters.WordPointData>>();
            // Also a fresh list, so the five Add calls that follow always produce exactly five
            // arrays, even when Init has already run once.
            point = new List<Vector3[]>();
            // Stroke 0 polyline, three points. It runs down and to the right, from (0.206, 0.313)
            // to (0.271, 0.174). Its samples are the first pointData list below.
            point.Add(new Vector3[]
            {
                new Vector3(0.2063997f, 0.3132144f, 0),
                new Vector3(0.2272508f, 0.251981f, 0),
                new Vector3(0.2710308f, 0.1738223f, 0)
            });
            // Stroke 1 polyline, five points. It runs leftward from x 0.167 to x -0.293 near y
            // 0.29 to 0.35, then turns back down to (-0.241, 0.256).
            point.Add(new Vector3[]
            {
                new Vector3(0.1670732f, 0.2921072f, 0),
                new Vector3(-0.03341961f, 0.3154584f, 0),
                new Vector3(-0.2450495f, 0.3463557f, 0),
                new Vector3(-0.2933212f, 0.3052711f, 0),
                new Vector3(-0.2413442f, 0.2562728f, 0)
            });
            // Stroke 2 polyline, three points. It runs leftward from (-0.009, 0.122) to (-0.199,
            // 0.155), rising slightly as it goes.
            point.Add(new Vector3[]
            {
                new Vector3(-0.009301675f, 0.1222726f, 0),
                new Vector3(-0.1023044f, 0.139576f, 0),
                new Vector3(-0.199029f, 0.1550095f, 0)
            });
            // Stroke 3 polyline, nine points and the longest of the five. It runs down from
            // (0.069, 0.208) to about (0.111, -0.027), then left to (-0.264, -0.031), then down to
            // (-0.185, -0.330), and finally back up and right to (-0.121, -0.288).
            point.Add(new Vector3[]
            {
                new Vector3(0.06862137f, 0.2078617f, 0),
                new Vector3(0.1002916f, 0.06366809f, 0),
                new Vector3(0.110856f, -0.02715882f, 0),
                new Vector3(-0.05277286f, -0.01053611f, 0),
                new Vector3(-0.2216912f, 0.01142216f, 0),
                new Vector3(-0.2639281f, -0.03108388f, 0),
                new Vector3(-0.2480933f, -0.2072907f, 0),
                new Vector3(-0.1847432f, -0.3303204f, 0),
                new Vector3(-0.1213918f, -0.2879043f, 0)
            });
            // Stroke 4 polyline, three points. It runs leftward and slightly up, from (0.315,
            // -0.189) to (-0.105, -0.143). This is the last point array, so point holds five
            // entries from here on.
            point.Add(new Vector3[]
            {
                new Vector3(0.3145786f, -0.1893771f, 0),
                new Vector3(0.121772f, -0.1646161f, 0),
                new Vector3(-0.1048542f, -0.1432102f, 0)
            });

            // Samples for stroke 0, with Index and LineIndex 0 to 49, and both fields equal to the
            // entry's position in the list. OriginalPosition has a tiny non-zero z, while
            // ProjectPosition always has z 0. Progress here falls from 1 to about 0.12, though not
            // steadily: entry 16 has 0.796 and entry 17 has 0.854. Entries with Progress 1 have
            // ProjectPosition near y 0.15, close to the polyline's last point at y 0.174. Entries
            // near 0.15 sit around y 0.31 to 0.35, close to its first point at y 0.313.
            pointData.Add(new List<ChineseCharacters.WordPointData>()
            {
             new ChineseCharacters.WordPointData 
             {Index = 0, LineIndex = 0, OriginalPosition = new Vector3(0.2889099f, 0.1545292f, 8.892442e-08f), Progress = 1, ProjectPosition = new Vector3(0.2835267f, 0.1515139f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 1, LineIndex = 1, OriginalPosition = new Vector3(0.2818825f, 0.1465522f, 8.731762e-08f), Progress = 1, ProjectPosition = new Vector3(0.2852495f, 0.1484382f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 2, LineIndex = 2, OriginalPosition = new Vector3(0.2862734f, 0.1488229f, 8.787951e-08f), Progress = 1, ProjectPosition = new Vector3(0.28533f, 0.1482944f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 3, LineIndex = 3, OriginalPosition = new Vector3(0.2769061f, 0.1458918f, 8.69925e-08f), Progress = 1, ProjectPosition = new Vector3(0.2843426f, 0.1500573f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 4, LineIndex = 4, OriginalPosition = new Vector3(0.2713442f, 0.1468417f, 8.690415e-08f), Progress = 1, ProjectPosition = new Vector3(0.2826092f, 0.1531518f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 5, LineIndex = 5, OriginalPosition = new Vector3(0.2906676f, 0.1614072f, 9.012182e-08f), Progress = 1, ProjectPosition = new Vector3(0.2810139f, 0.1559998f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 6, LineIndex = 6, OriginalPosition = new Vector3(0.2651969f, 0.149402f, 8.705256e-08f), Progress = 1, ProjectPosition = new Vector3(0.2800495f, 0.1577215f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 7, LineIndex = 7, OriginalPosition = new Vector3(0.2915464f, 0.1694565f, 9.147163e-08f), Progress = 1, ProjectPosition = new Vector3(0.2777919f, 0.161752f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 8, LineIndex = 8, OriginalPosition = new Vector3(0.2584642f, 0.1535726f, 8.743775e-08f), Progress = 1, ProjectPosition = new Vector3(0.2766633f, 0.1637667f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 9, LineIndex = 9, OriginalPosition = new Vector3(0.2915464f, 0.1786775f, 9.297393e-08f), Progress = 1, ProjectPosition = new Vector3(0.2738603f, 0.1687708f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 10, LineIndex = 10, OriginalPosition = new Vector3(0.2511459f, 0.1593535f, 8.805969e-08f), Progress = 1, ProjectPosition = new Vector3(0.2724507f, 0.1712873f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 11, LineIndex = 11, OriginalPosition = new Vector3(0.2906676f, 0.18907f, 9.462867e-08f), Progress = 0.9983341f, ProjectPosition = new Vector3(0.2692194f, 0.177056f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 12, LineIndex = 12, OriginalPosition = new Vector3(0.2432422f, 0.1667448f, 8.891839e-08f), Progress = 0.9814508f, ProjectPosition = new Vector3(0.2674118f, 0.1802832f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 13, LineIndex = 13, OriginalPosition = new Vector3(0.2889099f, 0.2006341f, 9.643587e-08f), Progress = 0.9394211f, ProjectPosition = new Vector3(0.2638691f, 0.1866077f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 14, LineIndex = 14, OriginalPosition = new Vector3(0.2297767f, 0.1803586f, 9.054777e-08f), Progress = 0.8838534f, ProjectPosition = new Vector3(0.2583914f, 0.196387f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 15, LineIndex = 15, OriginalPosition = new Vector3(0.2862734f, 0.2133698f, 9.839552e-08f), Progress = 0.8764852f, ProjectPosition = new Vector3(0.2578094f, 0.1974259f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 16, LineIndex = 16, OriginalPosition = new Vector3(0.2180674f, 0.1945572f, 9.234919e-08f), Progress = 0.796258f, ProjectPosition = new Vector3(0.2495411f, 0.212187f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 17, LineIndex = 17, OriginalPosition = new Vector3(0.284885f, 0.2178338f, 9.906211e-08f), Progress = 0.8535416f, ProjectPosition = new Vector3(0.2555745f, 0.2014157f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 18, LineIndex = 18, OriginalPosition = new Vector3(0.2827645f, 0.2230293f, 9.981588e-08f), Progress = 0.825144f, ProjectPosition = new Vector3(0.2528529f, 0.2062745f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 19, LineIndex = 19, OriginalPosition = new Vector3(0.2799118f, 0.2289562f, 1.006568e-07f), Progress = 0.7918577f, ProjectPosition = new Vector3(0.2496446f, 0.2120022f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 20, LineIndex = 20, OriginalPosition = new Vector3(0.276327f, 0.2356147f, 1.015849e-07f), Progress = 0.6771086f, ProjectPosition = new Vector3(0.2373439f, 0.2223403f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 21, LineIndex = 21, OriginalPosition = new Vector3(0.2081146f, 0.2093407f, 9.432269e-08f), Progress = 0.673411f, ProjectPosition = new Vector3(0.2382735f, 0.2196104f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 22, LineIndex = 22, OriginalPosition = new Vector3(0.27201f, 0.2430047f, 1.026002e-07f), Progress = 0.6228927f, ProjectPosition = new Vector3(0.2346404f, 0.2302797f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 23, LineIndex = 23, OriginalPosition = new Vector3(0.2669609f, 0.2511262f, 1.037026e-07f), Progress = 0.5622112f, ProjectPosition = new Vector3(0.2316376f, 0.239098f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 24, LineIndex = 24, OriginalPosition = new Vector3(0.1999182f, 0.224709f, 9.646822e-08f), Progress = 0.5752367f, ProjectPosition = new Vector3(0.2327324f, 0.2358829f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 25, LineIndex = 25, OriginalPosition = new Vector3(0.2611797f, 0.2599792f, 1.048923e-07f), Progress = 0.4951419f, ProjectPosition = new Vector3(0.2283356f, 0.2487952f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 26, LineIndex = 26, OriginalPosition = new Vector3(0.1934782f, 0.2406622f, 9.878581e-08f), Progress = 0.477691f, ProjectPosition = new Vector3(0.2271954f, 0.2521435f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 27, LineIndex = 27, OriginalPosition = new Vector3(0.2525422f, 0.2737375f, 1.067562e-07f), Progress = 0.3936271f, ProjectPosition = new Vector3(0.22324f, 0.2637596f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 28, LineIndex = 28, OriginalPosition = new Vector3(0.1887944f, 0.2572001f, 1.012755e-07f), Progress = 0.3806016f, ProjectPosition = new Vector3(0.2216624f, 0.2683922f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 29, LineIndex = 29, OriginalPosition = new Vector3(0.2450764f, 0.2863248f, 1.084806e-07f), Progress = 0.3053426f, ProjectPosition = new Vector3(0.2186234f, 0.2773171f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 30, LineIndex = 30, OriginalPosition = new Vector3(0.1858672f, 0.2743229f, 1.039372e-07f), Progress = 0.2850749f, ProjectPosition = new Vector3(0.2161335f, 0.2846291f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 31, LineIndex = 31, OriginalPosition = new Vector3(0.238782f, 0.2977412f, 1.100655e-07f), Progress = 0.2326372f, ProjectPosition = new Vector3(0.2144858f, 0.2894679f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 32, LineIndex = 32, OriginalPosition = new Vector3(0.2336592f, 0.3079868f, 1.115108e-07f), Progress = 0.1799186f, ProjectPosition = new Vector3(0.2108272f, 0.3002121f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 33, LineIndex = 33, OriginalPosition = new Vector3(0.229708f, 0.3170614f, 1.128165e-07f), Progress = 0.1531306f, ProjectPosition = new Vector3(0.2076477f, 0.3095495f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 34, LineIndex = 34, OriginalPosition = new Vector3(0.2269284f, 0.3249651f, 1.139827e-07f), Progress = 0.1533265f, ProjectPosition = new Vector3(0.2049472f, 0.3174801f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 35, LineIndex = 35, OriginalPosition = new Vector3(0.2253203f, 0.3316979f, 1.150093e-07f), Progress = 0.1714543f, ProjectPosition = new Vector3(0.2027257f, 0.324004f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 36, LineIndex = 36, OriginalPosition = new Vector3(0.2231979f, 0.3382131f, 1.15978e-07f), Progress = 0.1952299f, ProjectPosition = new Vector3(0.2005171f, 0.33049f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 37, LineIndex = 37, OriginalPosition = new Vector3(0.2209287f, 0.343411f, 1.167256e-07f), Progress = 0.2172154f, ProjectPosition = new Vector3(0.1986953f, 0.3358401f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 38, LineIndex = 38, OriginalPosition = new Vector3(0.2185129f, 0.347291f, 1.172522e-07f), Progress = 0.2344281f, ProjectPosition = new Vector3(0.1972603f, 0.3400541f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 39, LineIndex = 39, OriginalPosition = new Vector3(0.2159504f, 0.3498535f, 1.175576e-07f), Progress = 0.2454345f, ProjectPosition = new Vector3(0.1962122f, 0.3431323f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 40, LineIndex = 40, OriginalPosition = new Vector3(0.2132412f, 0.3510984f, 1.17642e-07f), Progress = 0.2495395f, ProjectPosition = new Vector3(0.1955508f, 0.3450745f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 41, LineIndex = 41, OriginalPosition = new Vector3(0.2103853f, 0.3510257f, 1.175054e-07f), Progress = 0.2464544f, ProjectPosition = new Vector3(0.1952763f, 0.3458808f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 42, LineIndex = 42, OriginalPosition = new Vector3(0.2073828f, 0.3496354f, 1.171476e-07f), Progress = 0.2361704f, ProjectPosition = new Vector3(0.1953885f, 0.3455512f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 43, LineIndex = 43, OriginalPosition = new Vector3(0.2034309f, 0.3470739f, 1.165575e-07f), Progress = 0.2203227f, ProjectPosition = new Vector3(0.1957595f, 0.3444617f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 44, LineIndex = 44, OriginalPosition = new Vector3(0.1997718f, 0.3434875f, 1.158133e-07f), Progress = 0.200881f, ProjectPosition = new Vector3(0.1964737f, 0.3423644f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 45, LineIndex = 45, OriginalPosition = new Vector3(0.1964054f, 0.3388762f, 1.149149e-07f), Progress = 0.1785121f, ProjectPosition = new Vector3(0.197531f, 0.3392594f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 46, LineIndex = 46, OriginalPosition = new Vector3(0.1933318f, 0.33324f, 1.138623e-07f), Progress = 0.1550014f, ProjectPosition = new Vector3(0.1989314f, 0.3351468f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 47, LineIndex = 47, OriginalPosition = new Vector3(0.1905508f, 0.3265789f, 1.126555e-07f), Progress = 0.134384f, ProjectPosition = new Vector3(0.200675f, 0.3300264f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 48, LineIndex = 48, OriginalPosition = new Vector3(0.1880626f, 0.3188931f, 1.112945e-07f), Progress = 0.1244319f, ProjectPosition = new Vector3(0.2027617f, 0.3238983f, 0) }  , 
             new ChineseCharacters.WordPointData 
             {Index = 49, LineIndex = 49, OriginalPosition = new Vector3(0.1858672f, 0.3101823f, 1.097794e-07f), Progress = 0.1345374f, ProjectPosition = new Vector3(0.2051915f, 0.3167625f, 0) }  , 
            });

            // Samples for stroke 1, Index 0 to 57. Entries 0 to 40 lie left of x -0.21, with
            // Progress between 0.75 and 1. Entries 41 to 57 run from x 0.186 back to x -0.248,
            // with Progress rising from about 0.05 to 0.76, which matches the polyline starting
            // near x 0.167. Entry 41's OriginalPosition holds the same values as stroke 0's entry
            // 49, and entry 43's matches stroke 0's entry 30. These are separate Vector3 values,
            // so editing one copy leaves the other unchanged.
            pointData.Add(new List<ChineseCharacters.WordPointData>()
            {
            new ChineseCharacters.WordPointData{Index = 0,LineIndex = 0,OriginalPosition = new Vector3(-0.2107011f, 0.2359792f, 8.035562e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2149903f, 0.2314292f, 0)},
            new ChineseCharacters.WordPointData{Index = 1,LineIndex = 1,OriginalPosition = new Vector3(-0.2121641f, 0.2312917f, 7.952797e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2134253f, 0.2299538f, 0)},
            new ChineseCharacters.WordPointData{Index = 2,LineIndex = 2,OriginalPosition = new Vector3(-0.2107738f, 0.232977f, 7.986332e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2135304f, 0.2300529f, 0)},
            new ChineseCharacters.WordPointData{Index = 3,LineIndex = 3,OriginalPosition = new Vector3(-0.2139957f, 0.2307081f, 7.935284e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2141038f, 0.2305935f, 0)},
            new ChineseCharacters.WordPointData{Index = 4,LineIndex = 4,OriginalPosition = new Vector3(-0.2174371f, 0.2310021f, 7.925031e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2160727f, 0.2324495f, 0)},
            new ChineseCharacters.WordPointData{Index = 5,LineIndex = 5,OriginalPosition = new Vector3(-0.211946f, 0.2402983f, 8.100487e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2178053f, 0.2340828f, 0)},
            new ChineseCharacters.WordPointData{Index = 6,LineIndex = 6,OriginalPosition = new Vector3(-0.2224881f, 0.2321737f, 7.92204e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2193318f, 0.2355218f, 0)},
            new ChineseCharacters.WordPointData{Index = 7,LineIndex = 7,OriginalPosition = new Vector3(-0.2145085f, 0.2459346f, 8.181113e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2219753f, 0.2380138f, 0)},
            new ChineseCharacters.WordPointData{Index = 8,LineIndex = 8,OriginalPosition = new Vector3(-0.2291488f, 0.2342228f, 7.926309e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2238813f, 0.2398106f, 0)},
            new ChineseCharacters.WordPointData{Index = 9,LineIndex = 9,OriginalPosition = new Vector3(-0.2183886f, 0.2528877f, 8.277433e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2275002f, 0.2432221f, 0)},
            new ChineseCharacters.WordPointData{Index = 10,LineIndex = 10,OriginalPosition = new Vector3(-0.2374192f, 0.2371494f, 7.93784e-08f),Progress = 1,ProjectPosition = new Vector3(-0.229721f, 0.2453157f, 0)},
            new ChineseCharacters.WordPointData{Index = 11,LineIndex = 11,OriginalPosition = new Vector3(-0.2235863f, 0.2611577f, 8.38945e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2343801f, 0.2497078f, 0)},
            new ChineseCharacters.WordPointData{Index = 12,LineIndex = 12,OriginalPosition = new Vector3(-0.2472993f, 0.2409536f, 7.95663e-08f),Progress = 1,ProjectPosition = new Vector3(-0.236851f, 0.2520371f, 0)},
            new ChineseCharacters.WordPointData{Index = 13,LineIndex = 13,OriginalPosition = new Vector3(-0.2301016f, 0.2707448f, 8.517162e-08f),Progress = 1,ProjectPosition = new Vector3(-0.242615f, 0.2574707f, 0)},
            new ChineseCharacters.WordPointData{Index = 14,LineIndex = 14,OriginalPosition = new Vector3(-0.2587891f, 0.2456353f, 7.982681e-08f),Progress = 0.995424f,ProjectPosition = new Vector3(-0.2452714f, 0.2599749f, 0)},
            new ChineseCharacters.WordPointData{Index = 15,LineIndex = 15,OriginalPosition = new Vector3(-0.2374198f, 0.2823076f, 8.673556e-08f),Progress = 0.9800246f,ProjectPosition = new Vector3(-0.2522611f, 0.2665641f, 0)},
            new ChineseCharacters.WordPointData{Index = 16,LineIndex = 16,OriginalPosition = new Vector3(-0.2689613f, 0.2495872f, 8.002602e-08f),Progress = 0.9806512f,ProjectPosition = new Vector3(-0.2526298f, 0.2669116f, 0)},
            new ChineseCharacters.WordPointData{Index = 17,LineIndex = 17,OriginalPosition = new Vector3(-0.2429817f, 0.2924068f, 8.813781e-08f),Progress = 0.9646271f,ProjectPosition = new Vector3(-0.2602468f, 0.2740921f, 0)},
            new ChineseCharacters.WordPointData{Index = 18,LineIndex = 18,OriginalPosition = new Vector3(-0.2467872f, 0.3010423f, 8.937838e-08f),Progress = 0.9551248f,ProjectPosition = new Vector3(-0.2665719f, 0.2800548f, 0)},
            new ChineseCharacters.WordPointData{Index = 19,LineIndex = 19,OriginalPosition = new Vector3(-0.2488363f, 0.3082142f, 9.045725e-08f),Progress = 0.7581383f,ProjectPosition = new Vector3(-0.2433049f, 0.346101f, 0)},
            new ChineseCharacters.WordPointData{Index = 20,LineIndex = 20,OriginalPosition = new Vector3(-0.249129f, 0.3139223f, 9.137443e-08f),Progress = 0.7584587f,ProjectPosition = new Vector3(-0.2444075f, 0.346262f, 0)},
            new ChineseCharacters.WordPointData{Index = 21,LineIndex = 21,OriginalPosition = new Vector3(-0.2372735f, 0.371151f, 1.012164e-07f),Progress = 0.8023148f,ProjectPosition = new Vector3(-0.2283018f, 0.3606099f, 0)},
            new ChineseCharacters.WordPointData{Index = 22,LineIndex = 22,OriginalPosition = new Vector3(-0.2651539f, 0.3656622f, 9.910345e-08f),Progress = 0.797321f,ProjectPosition = new Vector3(-0.2674942f, 0.3496326f, 0)},
            new ChineseCharacters.WordPointData{Index = 23,LineIndex = 23,OriginalPosition = new Vector3(-0.2789868f, 0.2532463f, 8.018392e-08f),Progress = 0.9682713f,ProjectPosition = new Vector3(-0.2597643f, 0.2736373f, 0)},
            new ChineseCharacters.WordPointData{Index = 24,LineIndex = 24,OriginalPosition = new Vector3(-0.2888657f, 0.2566127f, 8.030057e-08f),Progress = 0.9590049f,ProjectPosition = new Vector3(-0.2666752f, 0.2801522f, 0)},
            new ChineseCharacters.WordPointData{Index = 25,LineIndex = 25,OriginalPosition = new Vector3(-0.2893755f, 0.3573922f, 9.669735e-08f),Progress = 0.8377505f,ProjectPosition = new Vector3(-0.2900281f, 0.3529225f, 0)},
            new ChineseCharacters.WordPointData{Index = 26,LineIndex = 26,OriginalPosition = new Vector3(-0.2985978f, 0.2596864f, 8.037594e-08f),Progress = 0.9401633f,ProjectPosition = new Vector3(-0.3188805f, 0.2835173f, 0)},
            new ChineseCharacters.WordPointData{Index = 27,LineIndex = 27,OriginalPosition = new Vector3(-0.3099383f, 0.3463408f, 9.399801e-08f),Progress = 0.8729777f,ProjectPosition = new Vector3(-0.2826868f, 0.3143221f, 0)},
            new ChineseCharacters.WordPointData{Index = 28,LineIndex = 28,OriginalPosition = new Vector3(-0.3081833f, 0.2624674f, 8.041e-08f),Progress = 0.9458192f,ProjectPosition = new Vector3(-0.3230667f, 0.2799543f, 0)},
            new ChineseCharacters.WordPointData{Index = 29,LineIndex = 29,OriginalPosition = new Vector3(-0.3268423f, 0.3325081f, 9.100548e-08f),Progress = 0.9057962f,ProjectPosition = new Vector3(-0.2993172f, 0.3001679f, 0)},
            new ChineseCharacters.WordPointData{Index = 30,LineIndex = 30,OriginalPosition = new Vector3(-0.317622f, 0.2649556f, 8.040281e-08f),Progress = 0.9531989f,ProjectPosition = new Vector3(-0.3273122f, 0.2763409f, 0)},
            new ChineseCharacters.WordPointData{Index = 31,LineIndex = 31,OriginalPosition = new Vector3(-0.3400875f, 0.3158943f, 8.771979e-08f),Progress = 0.9363908f,ProjectPosition = new Vector3(-0.3151983f, 0.2866512f, 0)},
            new ChineseCharacters.WordPointData{Index = 32,LineIndex = 32,OriginalPosition = new Vector3(-0.3269141f, 0.267151f, 8.035432e-08f),Progress = 0.9620172f,ProjectPosition = new Vector3(-0.3316172f, 0.2726769f, 0)},
            new ChineseCharacters.WordPointData{Index = 33,LineIndex = 33,OriginalPosition = new Vector3(-0.3327687f, 0.2681775f, 8.026564e-08f),Progress = 0.9685422f,ProjectPosition = new Vector3(-0.3345057f, 0.2702184f, 0)},
            new ChineseCharacters.WordPointData{Index = 34,LineIndex = 34,OriginalPosition = new Vector3(-0.349674f, 0.2964992f, 8.414088e-08f),Progress = 0.9656273f,ProjectPosition = new Vector3(-0.3303305f, 0.273772f, 0)},
            new ChineseCharacters.WordPointData{Index = 35,LineIndex = 35,OriginalPosition = new Vector3(-0.3380378f, 0.2692033f, 8.020244e-08f),Progress = 0.9745846f,ProjectPosition = new Vector3(-0.3370551f, 0.2680486f, 0)},
            new ChineseCharacters.WordPointData{Index = 36,LineIndex = 36,OriginalPosition = new Vector3(-0.3427215f, 0.2702285f, 8.016475e-08f),Progress = 0.9800476f,ProjectPosition = new Vector3(-0.3392652f, 0.2661676f, 0)},
            new ChineseCharacters.WordPointData{Index = 37,LineIndex = 37,OriginalPosition = new Vector3(-0.3468197f, 0.2712531f, 8.015253e-08f),Progress = 0.9848543f,ProjectPosition = new Vector3(-0.3411361f, 0.2645752f, 0)},
            new ChineseCharacters.WordPointData{Index = 38,LineIndex = 38,OriginalPosition = new Vector3(-0.3503324f, 0.272277f, 8.01658e-08f),Progress = 0.9889436f,ProjectPosition = new Vector3(-0.3426678f, 0.2632716f, 0)},
            new ChineseCharacters.WordPointData{Index = 39,LineIndex = 39,OriginalPosition = new Vector3(-0.3532597f, 0.2733003f, 8.020456e-08f),Progress = 0.9922668f,ProjectPosition = new Vector3(-0.3438603f, 0.2622566f, 0)},
            new ChineseCharacters.WordPointData{Index = 40,LineIndex = 40,OriginalPosition = new Vector3(-0.3556015f, 0.2743229f, 8.02688e-08f),Progress = 0.994785f,ProjectPosition = new Vector3(-0.3447136f, 0.2615303f, 0)},
            new ChineseCharacters.WordPointData{Index = 41,LineIndex = 41,OriginalPosition = new Vector3(0.1858672f, 0.3101823f, 1.097794e-07f),Progress = 0.04736297f,ProjectPosition = new Vector3(0.1835386f, 0.2901895f, 0)},
            new ChineseCharacters.WordPointData{Index = 42,LineIndex = 42,OriginalPosition = new Vector3(0.04242968f, 0.2922604f, 1.005897e-07f),Progress = 0.226402f,ProjectPosition = new Vector3(0.04408026f, 0.3064321f, 0)},
            new ChineseCharacters.WordPointData{Index = 43,LineIndex = 43,OriginalPosition = new Vector3(0.1858672f, 0.2743229f, 1.039372e-07f),Progress = 0.04699839f,ProjectPosition = new Vector3(0.1876592f, 0.2897096f, 0)},
            new ChineseCharacters.WordPointData{Index = 44,LineIndex = 44,OriginalPosition = new Vector3(0.1342023f, 0.313183f, 1.080099e-07f),Progress = 0.07092513f,ProjectPosition = new Vector3(0.1322204f, 0.2961665f, 0)},
            new ChineseCharacters.WordPointData{Index = 45,LineIndex = 45,OriginalPosition = new Vector3(0.07960951f, 0.3180867f, 1.064225e-07f),Progress = 0.1657287f,ProjectPosition = new Vector3(0.07779478f, 0.3025054f, 0)},
            new ChineseCharacters.WordPointData{Index = 46,LineIndex = 46,OriginalPosition = new Vector3(0.02208876f, 0.3248933f, 1.050171e-07f),Progress = 0.2699984f,ProjectPosition = new Vector3(0.0202617f, 0.3092062f, 0)},
            new ChineseCharacters.WordPointData{Index = 47,LineIndex = 47,OriginalPosition = new Vector3(-0.03104352f, 0.3016278f, 9.890421e-08f),Progress = 0.3602733f,ProjectPosition = new Vector3(-0.02948602f, 0.3150003f, 0)},
            new ChineseCharacters.WordPointData{Index = 48,LineIndex = 48,OriginalPosition = new Vector3(-0.03835989f, 0.3336032f, 1.037939e-07f),Progress = 0.3806837f,ProjectPosition = new Vector3(-0.04037878f, 0.316269f, 0)},
            new ChineseCharacters.WordPointData{Index = 49,LineIndex = 49,OriginalPosition = new Vector3(-0.09368638f, 0.3092387f, 9.740598e-08f),Progress = 0.4746632f,ProjectPosition = new Vector3(-0.09216508f, 0.3223005f, 0)},
            new ChineseCharacters.WordPointData{Index = 50,LineIndex = 50,OriginalPosition = new Vector3(-0.1017365f, 0.344216f, 1.027526e-07f),Progress = 0.4973537f,ProjectPosition = new Vector3(-0.1041267f, 0.3236937f, 0)},
            new ChineseCharacters.WordPointData{Index = 51,LineIndex = 51,OriginalPosition = new Vector3(-0.1454989f, 0.3150933f, 9.609501e-08f),Progress = 0.5702168f,ProjectPosition = new Vector3(-0.1431076f, 0.3314725f, 0)},
            new ChineseCharacters.WordPointData{Index = 52,LineIndex = 52,OriginalPosition = new Vector3(-0.168041f, 0.356732f, 1.018935e-07f),Progress = 0.6223955f,ProjectPosition = new Vector3(-0.1711315f, 0.335564f, 0)},
            new ChineseCharacters.WordPointData{Index = 53,LineIndex = 53,OriginalPosition = new Vector3(-0.1864811f, 0.3191915f, 9.497131e-08f),Progress = 0.6447382f,ProjectPosition = new Vector3(-0.1838203f, 0.3374165f, 0)},
            new ChineseCharacters.WordPointData{Index = 54,LineIndex = 54,OriginalPosition = new Vector3(-0.2166329f, 0.3215334f, 9.403487e-08f),Progress = 0.823649f,ProjectPosition = new Vector3(-0.2408219f, 0.3499539f, 0)},
            new ChineseCharacters.WordPointData{Index = 55,LineIndex = 55,OriginalPosition = new Vector3(-0.2359543f, 0.3221188f, 9.328568e-08f),Progress = 0.7347171f,ProjectPosition = new Vector3(-0.2326794f, 0.3445497f, 0)},
            new ChineseCharacters.WordPointData{Index = 56,LineIndex = 56,OriginalPosition = new Vector3(-0.2444453f, 0.3209479f, 9.272377e-08f),Progress = 0.7500711f,ProjectPosition = new Vector3(-0.2408259f, 0.3457391f, 0)},
            new ChineseCharacters.WordPointData{Index = 57,LineIndex = 57,OriginalPosition = new Vector3(-0.2476653f, 0.318167f, 9.212994e-08f),Progress = 0.7558213f,ProjectPosition = new Vector3(-0.2435812f, 0.3461414f, 0)}
            });

            // Samples for stroke 2, Index 0 to 27. Entries 0 to 7 sit near x -0.19 to -0.23 and
            // have Progress at or near 1. Progress then mostly drops, down to about 0.09 at entry
            // 21, as ProjectPosition moves right toward x 0.03. The line runs from the polyline's
            // start at x -0.009 to its end at x -0.199, so Progress 1 is at the left end here, the
            // end the polyline finishes at.
            pointData.Add(new List<ChineseCharacters.WordPointData>()
            {
            new ChineseCharacters.WordPointData{Index = 0,LineIndex = 0,OriginalPosition = new Vector3(-0.2153111f, 0.1373255f, 6.408138e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2121552f, 0.1571039f, 0)},
            new ChineseCharacters.WordPointData{Index = 1,LineIndex = 1,OriginalPosition = new Vector3(-0.2320697f, 0.1564262f, 6.646075e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2314698f, 0.1601858f, 0)},
            new ChineseCharacters.WordPointData{Index = 2,LineIndex = 2,OriginalPosition = new Vector3(-0.2336797f, 0.1452291f, 6.456613e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2312976f, 0.1601583f, 0)},
            new ChineseCharacters.WordPointData{Index = 3,LineIndex = 3,OriginalPosition = new Vector3(-0.2272396f, 0.1654281f, 6.813846e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2281604f, 0.1596577f, 0)},
            new ChineseCharacters.WordPointData{Index = 4,LineIndex = 4,OriginalPosition = new Vector3(-0.2191896f, 0.1722349f, 6.959932e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2213693f, 0.1585741f, 0)},
            new ChineseCharacters.WordPointData{Index = 5,LineIndex = 5,OriginalPosition = new Vector3(-0.2079195f, 0.1768465f, 7.084326e-08f),Progress = 1,ProjectPosition = new Vector3(-0.2110966f, 0.156935f, 0)},
            new ChineseCharacters.WordPointData{Index = 6,LineIndex = 6,OriginalPosition = new Vector3(-0.1929909f, 0.1300072f, 6.386472e-08f),Progress = 0.9649011f,ProjectPosition = new Vector3(-0.1892505f, 0.1534492f, 0)},
            new ChineseCharacters.WordPointData{Index = 7,LineIndex = 7,OriginalPosition = new Vector3(-0.1934294f, 0.179263f, 7.187034e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1973422f, 0.1547403f, 0)},
            new ChineseCharacters.WordPointData{Index = 8,LineIndex = 8,OriginalPosition = new Vector3(-0.1757192f, 0.1794843f, 7.268054e-08f),Progress = 0.9252789f,ProjectPosition = new Vector3(-0.1801062f, 0.1519901f, 0)},
            new ChineseCharacters.WordPointData{Index = 9,LineIndex = 9,OriginalPosition = new Vector3(-0.1667192f, 0.1232744f, 6.391618e-08f),Progress = 0.83639f,ProjectPosition = new Vector3(-0.1625834f, 0.1491942f, 0)},
            new ChineseCharacters.WordPointData{Index = 10,LineIndex = 10,OriginalPosition = new Vector3(-0.1547891f, 0.1775104f, 7.327382e-08f),Progress = 0.827628f,ProjectPosition = new Vector3(-0.1593886f, 0.1486844f, 0)},
            new ChineseCharacters.WordPointData{Index = 11,LineIndex = 11,OriginalPosition = new Vector3(-0.1308605f, 0.170483f, 7.317487e-08f),Progress = 0.6791594f,ProjectPosition = new Vector3(-0.135463f, 0.1457452f, 0)},
            new ChineseCharacters.WordPointData{Index = 12,LineIndex = 12,OriginalPosition = new Vector3(-0.136496f, 0.1171271f, 6.423576e-08f),Progress = 0.6611294f,ProjectPosition = new Vector3(-0.1313151f, 0.1449735f, 0)},
            new ChineseCharacters.WordPointData{Index = 13,LineIndex = 13,OriginalPosition = new Vector3(-0.1061998f, 0.1637489f, 7.31557e-08f),Progress = 0.5474083f,ProjectPosition = new Vector3(-0.1104164f, 0.1410852f, 0)},
            new ChineseCharacters.WordPointData{Index = 14,LineIndex = 14,OriginalPosition = new Vector3(-0.1023213f, 0.1115652f, 6.482344e-08f),Progress = 0.4862911f,ProjectPosition = new Vector3(-0.09728359f, 0.1386418f, 0)},
            new ChineseCharacters.WordPointData{Index = 15,LineIndex = 15,OriginalPosition = new Vector3(-0.08080694f, 0.1573082f, 7.321635e-08f),Progress = 0.4135474f,ProjectPosition = new Vector3(-0.08471493f, 0.1363034f, 0)},
            new ChineseCharacters.WordPointData{Index = 16,LineIndex = 16,OriginalPosition = new Vector3(-0.06419498f, 0.1065889f, 6.567925e-08f),Progress = 0.2964987f,ProjectPosition = new Vector3(-0.05953803f, 0.1316192f, 0)},
            new ChineseCharacters.WordPointData{Index = 17,LineIndex = 17,OriginalPosition = new Vector3(-0.05468194f, 0.1511609f, 7.335677e-08f),Progress = 0.2793865f,ProjectPosition = new Vector3(-0.05835854f, 0.1313998f, 0)},
            new ChineseCharacters.WordPointData{Index = 18,LineIndex = 18,OriginalPosition = new Vector3(-0.0221172f, 0.1021979f, 6.680313e-08f),Progress = 0.1236928f,ProjectPosition = new Vector3(-0.01807844f, 0.1239055f, 0)},
            new ChineseCharacters.WordPointData{Index = 19,LineIndex = 19,OriginalPosition = new Vector3(-0.02782479f, 0.145307f, 7.357703e-08f),Progress = 0.1535119f,ProjectPosition = new Vector3(-0.03134727f, 0.1263742f, 0)},
            new ChineseCharacters.WordPointData{Index = 20,LineIndex = 20,OriginalPosition = new Vector3(-0.0002354971f, 0.1397464f, 7.387705e-08f),Progress = 0.1022388f,ProjectPosition = new Vector3(-0.003681092f, 0.1212269f, 0)},
            new ChineseCharacters.WordPointData{Index = 21,LineIndex = 21,OriginalPosition = new Vector3(-0.001772488f, 0.1063695f, 6.837207e-08f),Progress = 0.09138249f,ProjectPosition = new Vector3(0.0008354243f, 0.1203866f, 0)},
            new ChineseCharacters.WordPointData{Index = 22,LineIndex = 22,OriginalPosition = new Vector3(0.01418128f, 0.1106877f, 6.977297e-08f),Progress = 0.1359933f,ProjectPosition = new Vector3(0.01547888f, 0.1176621f, 0)},
            new ChineseCharacters.WordPointData{Index = 23,LineIndex = 23,OriginalPosition = new Vector3(0.02808593f, 0.1344791f, 7.425687e-08f),Progress = 0.2042609f,ProjectPosition = new Vector3(0.02463998f, 0.1159577f, 0)},
            new ChineseCharacters.WordPointData{Index = 24,LineIndex = 24,OriginalPosition = new Vector3(0.02574409f, 0.1151526f, 7.100581e-08f),Progress = 0.1857299f,ProjectPosition = new Vector3(0.02585193f, 0.1157322f, 0)},
            new ChineseCharacters.WordPointData{Index = 25,LineIndex = 25,OriginalPosition = new Vector3(0.03291597f, 0.1197642f, 7.207064e-08f),Progress = 0.2196457f,ProjectPosition = new Vector3(0.03195455f, 0.1145968f, 0)},
            new ChineseCharacters.WordPointData{Index = 26,LineIndex = 26,OriginalPosition = new Vector3(0.03408688f, 0.1294275f, 7.369617e-08f),Progress = 0.2283836f,ProjectPosition = new Vector3(0.03134857f, 0.1147095f, 0)},
            new ChineseCharacters.WordPointData{Index = 27,LineIndex = 27,OriginalPosition = new Vector3(0.03569689f, 0.1245225f, 7.296742e-08f),Progress = 0.2339939f,ProjectPosition = new Vector3(0.03378677f, 0.1142559f, 0)},
            });
            
            // Samples for stroke 3, Index 0 to 146, the largest list. In entries 0 to 103,
            // Progress climbs from about 0.22 to 1. Entries 88 to 103 have Progress 1 with
            // ProjectPosition near (-0.09 to -0.12, -0.27 to -0.29), close to the polyline's last
            // point (-0.121, -0.288). Entries 104 to 146 start again near the top, y 0.25 down to
            // about -0.04, with Progress from about 0.03 to 0.26, close to the polyline's first
            // points. Some OriginalPosition z values here are slightly negative.
            pointData.Add(new List<ChineseCharacters.WordPointData>()
            {
            new ChineseCharacters.WordPointData{Index = 0,LineIndex = 0,OriginalPosition = new Vector3(0.1334743f, -0.07863374f, 4.414305e-08f),Progress = 0.2879966f,ProjectPosition = new Vector3(0.1384191f, -0.02995889f, 0)},
            new ChineseCharacters.WordPointData{Index = 1,LineIndex = 1,OriginalPosition = new Vector3(0.1123997f, -0.06524341f, 4.540341e-08f),Progress = 0.270335f,ProjectPosition = new Vector3(0.1162134f, -0.02770306f, 0)},
            new ChineseCharacters.WordPointData{Index = 2,LineIndex = 2,OriginalPosition = new Vector3(0.1249141f, -0.07709897f, 4.401891e-08f),Progress = 0.2833543f,ProjectPosition = new Vector3(0.1167748f, -0.07804568f, 0)},
            new ChineseCharacters.WordPointData{Index = 3,LineIndex = 3,OriginalPosition = new Vector3(0.1407176f, -0.07709514f, 4.471033e-08f),Progress = 0.2899069f,ProjectPosition = new Vector3(0.1454337f, -0.03067149f, 0)},
            new ChineseCharacters.WordPointData{Index = 4,LineIndex = 4,OriginalPosition = new Vector3(0.146644f, -0.07248321f, 4.572076e-08f),Progress = 0.289484f,ProjectPosition = new Vector3(0.1508358f, -0.03122028f, 0)},
            new ChineseCharacters.WordPointData{Index = 5,LineIndex = 5,OriginalPosition = new Vector3(0.1512534f, -0.06479797f, 4.717433e-08f),Progress = 0.2787711f,ProjectPosition = new Vector3(0.1157148f, -0.06893159f, 0)},
            new ChineseCharacters.WordPointData{Index = 6,LineIndex = 6,OriginalPosition = new Vector3(0.1545458f, -0.05403938f, 4.907104e-08f),Progress = 0.2831901f,ProjectPosition = new Vector3(0.1568023f, -0.0318264f, 0)},
            new ChineseCharacters.WordPointData{Index = 7,LineIndex = 7,OriginalPosition = new Vector3(0.07828907f, -0.0125521f, 5.249689e-08f),Progress = 0.2213535f,ProjectPosition = new Vector3(0.108745f, -0.009009652f, 0)},
            new ChineseCharacters.WordPointData{Index = 8,LineIndex = 8,OriginalPosition = new Vector3(0.09124952f, -0.0542661f, 4.626733e-08f),Progress = 0.2593389f,ProjectPosition = new Vector3(0.1137052f, -0.05165419f, 0)},
            new ChineseCharacters.WordPointData{Index = 9,LineIndex = 9,OriginalPosition = new Vector3(0.07477821f, -0.01247873f, 5.235538e-08f),Progress = 0.2223044f,ProjectPosition = new Vector3(0.1086897f, -0.008534342f, 0)},
            new ChineseCharacters.WordPointData{Index = 10,LineIndex = 10,OriginalPosition = new Vector3(0.07038855f, -0.01225868f, 5.219935e-08f),Progress = 0.2235681f,ProjectPosition = new Vector3(0.1086059f, -0.007813469f, 0)},
            new ChineseCharacters.WordPointData{Index = 11,LineIndex = 11,OriginalPosition = new Vector3(0.06146349f, -0.0441669f, 4.661072e-08f),Progress = 0.2557616f,ProjectPosition = new Vector3(0.1121486f, -0.03827152f, 0)},
            new ChineseCharacters.WordPointData{Index = 12,LineIndex = 12,OriginalPosition = new Vector3(0.06512004f, -0.01189203f, 5.20288e-08f),Progress = 0.2252669f,ProjectPosition = new Vector3(0.1084935f, -0.006847084f, 0)},
            new ChineseCharacters.WordPointData{Index = 13,LineIndex = 13,OriginalPosition = new Vector3(0.05897272f, -0.01137865f, 5.184372e-08f),Progress = 0.227534f,ProjectPosition = new Vector3(0.1083525f, -0.005635083f, 0)},
            new ChineseCharacters.WordPointData{Index = 14,LineIndex = 14,OriginalPosition = new Vector3(0.05194657f, -0.01071855f, 5.164415e-08f),Progress = 0.2305057f,ProjectPosition = new Vector3(0.1081829f, -0.004177473f, 0)},
            new ChineseCharacters.WordPointData{Index = 15,LineIndex = 15,OriginalPosition = new Vector3(0.04404159f, -0.009911764f, 5.143005e-08f),Progress = 0.2343106f,ProjectPosition = new Vector3(0.1079848f, -0.002474263f, 0)},
            new ChineseCharacters.WordPointData{Index = 16,LineIndex = 16,OriginalPosition = new Vector3(0.0352578f, -0.008958356f, 5.120143e-08f),Progress = 0.2390608f,ProjectPosition = new Vector3(0.1077582f, -0.0005255416f, 0)},
            new ChineseCharacters.WordPointData{Index = 17,LineIndex = 17,OriginalPosition = new Vector3(0.02304162f, -0.03494593f, 4.643353e-08f),Progress = 0.4712459f,ProjectPosition = new Vector3(0.02490216f, -0.02063334f, 0)},
            new ChineseCharacters.WordPointData{Index = 18,LineIndex = 18,OriginalPosition = new Vector3(-0.02401612f, -0.02660315f, 4.573578e-08f),Progress = 0.425694f,ProjectPosition = new Vector3(-0.02244008f, -0.01447917f, 0)},
            new ChineseCharacters.WordPointData{Index = 19,LineIndex = 19,OriginalPosition = new Vector3(-0.02694534f, -0.0009816182f, 4.978202e-08f),Progress = 0.4204248f,ProjectPosition = new Vector3(-0.0285959f, -0.01367895f, 0)},
            new ChineseCharacters.WordPointData{Index = 20,LineIndex = 20,OriginalPosition = new Vector3(-0.07970968f, -0.01913851f, 4.451748e-08f),Progress = 0.4191815f,ProjectPosition = new Vector3(-0.07856955f, -0.007915478f, 0)},
            new ChineseCharacters.WordPointData{Index = 21,LineIndex = 21,OriginalPosition = new Vector3(-0.08036721f, 0.006555668f, 4.867486e-08f),Progress = 0.4225347f,ProjectPosition = new Vector3(-0.08180392f, -0.007586906f, 0)},
            new ChineseCharacters.WordPointData{Index = 22,LineIndex = 22,OriginalPosition = new Vector3(-0.1250078f, 0.01365356f, 4.787994e-08f),Progress = 0.4666139f,ProjectPosition = new Vector3(-0.1267022f, -0.003025783f, 0)},
            new ChineseCharacters.WordPointData{Index = 23,LineIndex = 23,OriginalPosition = new Vector3(-0.1440391f, -0.01255211f, 4.277861e-08f),Progress = 0.4825995f,ProjectPosition = new Vector3(-0.1422648f, 0.001097244f, 0)},
            new ChineseCharacters.WordPointData{Index = 24,LineIndex = 24,OriginalPosition = new Vector3(-0.1608672f, 0.02031204f, 4.739728e-08f),Progress = 0.5031989f,ProjectPosition = new Vector3(-0.1630144f, 0.003794555f, 0)},
            new ChineseCharacters.WordPointData{Index = 25,LineIndex = 25,OriginalPosition = new Vector3(-0.1722875f, -0.008453911f, 4.221152e-08f),Progress = 0.5101457f,ProjectPosition = new Vector3(-0.1705676f, 0.004776428f, 0)},
            new ChineseCharacters.WordPointData{Index = 26,LineIndex = 26,OriginalPosition = new Vector3(-0.1879453f, 0.0265311f, 4.722688e-08f),Progress = 0.5302657f,ProjectPosition = new Vector3(-0.1904375f, 0.007359381f, 0)},
            new ChineseCharacters.WordPointData{Index = 27,LineIndex = 27,OriginalPosition = new Vector3(-0.1955594f, -0.008453911f, 4.119427e-08f),Progress = 0.5328397f,ProjectPosition = new Vector3(-0.1934529f, 0.007751358f, 0)},
            new ChineseCharacters.WordPointData{Index = 28,LineIndex = 28,OriginalPosition = new Vector3(-0.2062422f, 0.03231082f, 4.736873e-08f),Progress = 0.5489675f,ProjectPosition = new Vector3(-0.2091692f, 0.009794374f, 0)},
            new ChineseCharacters.WordPointData{Index = 29,LineIndex = 29,OriginalPosition = new Vector3(-0.2138551f, -0.01255214f, 3.972686e-08f),Progress = 0.5506806f,ProjectPosition = new Vector3(-0.2109206f, 0.01002205f, 0)},
            new ChineseCharacters.WordPointData{Index = 30,LineIndex = 30,OriginalPosition = new Vector3(-0.2157578f, 0.03765101f, 4.782282e-08f),Progress = 0.5593258f,ProjectPosition = new Vector3(-0.2192093f, 0.01109953f, 0)},
            new ChineseCharacters.WordPointData{Index = 31,LineIndex = 31,OriginalPosition = new Vector3(-0.2433455f, 0.0345774f, 4.611616e-08f),Progress = 0.5906162f,ProjectPosition = new Vector3(-0.2208722f, 0.01224641f, 0)},
            new ChineseCharacters.WordPointData{Index = 32,LineIndex = 32,OriginalPosition = new Vector3(-0.2271743f, -0.02074855f, 3.780929e-08f),Progress = 0.5639497f,ProjectPosition = new Vector3(-0.2229707f, 0.01158848f, 0)},
            new ChineseCharacters.WordPointData{Index = 33,LineIndex = 33,OriginalPosition = new Vector3(-0.2666889f, 0.02945464f, 4.426118e-08f),Progress = 0.6058107f,ProjectPosition = new Vector3(-0.2682464f, 0.01747401f, 0)},
            new ChineseCharacters.WordPointData{Index = 34,LineIndex = 34,OriginalPosition = new Vector3(-0.2355171f, -0.03304318f, 3.544156e-08f),Progress = 0.6051112f,ProjectPosition = new Vector3(-0.2507925f, -0.01786457f, 0)},
            new ChineseCharacters.WordPointData{Index = 35,LineIndex = 35,OriginalPosition = new Vector3(-0.2857881f, 0.02228274f, 4.225789e-08f),Progress = 0.6231006f,ProjectPosition = new Vector3(-0.2481059f, -0.01516085f, 0)},
            new ChineseCharacters.WordPointData{Index = 36,LineIndex = 36,OriginalPosition = new Vector3(-0.300643f, 0.0130617f, 4.010626e-08f),Progress = 0.636714f,ProjectPosition = new Vector3(-0.2600966f, -0.02722797f, 0)},
            new ChineseCharacters.WordPointData{Index = 37,LineIndex = 37,OriginalPosition = new Vector3(-0.3112536f, 0.001791597f, 3.780632e-08f),Progress = 0.6475492f,ProjectPosition = new Vector3(-0.2710031f, -0.038204f, 0)},
            new ChineseCharacters.WordPointData{Index = 38,LineIndex = 38,OriginalPosition = new Vector3(-0.31762f, -0.01152757f, 3.535807e-08f),Progress = 0.6558949f,ProjectPosition = new Vector3(-0.2808255f, -0.04808905f, 0)},
            new ChineseCharacters.WordPointData{Index = 39,LineIndex = 39,OriginalPosition = new Vector3(-0.3197421f, -0.02689588f, 3.27615e-08f),Progress = 0.6623673f,ProjectPosition = new Vector3(-0.2895638f, -0.05688306f, 0)},
            new ChineseCharacters.WordPointData{Index = 40,LineIndex = 40,OriginalPosition = new Vector3(-0.3129383f, -0.03911525f, 3.106812e-08f),Progress = 0.6614264f,ProjectPosition = new Vector3(-0.2922931f, -0.05962969f, 0)},
            new ChineseCharacters.WordPointData{Index = 41,LineIndex = 41,OriginalPosition = new Vector3(-0.3068659f, -0.05323768f, 2.903271e-08f),Progress = 0.6639913f,ProjectPosition = new Vector3(-0.2963373f, -0.06369966f, 0)},
            new ChineseCharacters.WordPointData{Index = 42,LineIndex = 42,OriginalPosition = new Vector3(-0.2388835f, -0.04943606f, 3.262367e-08f),Progress = 0.6213739f,ProjectPosition = new Vector3(-0.2606612f, -0.02779624f, 0)},
            new ChineseCharacters.WordPointData{Index = 43,LineIndex = 43,OriginalPosition = new Vector3(-0.301525f, -0.06926322f, 2.665527e-08f),Progress = 0.6703973f,ProjectPosition = new Vector3(-0.3016964f, -0.06909294f, 0)},
            new ChineseCharacters.WordPointData{Index = 44,LineIndex = 44,OriginalPosition = new Vector3(-0.2372734f, -0.06992713f, 2.935564e-08f),Progress = 0.640478f,ProjectPosition = new Vector3(-0.2701066f, -0.03730185f, 0)},
            new ChineseCharacters.WordPointData{Index = 45,LineIndex = 45,OriginalPosition = new Vector3(-0.2969157f, -0.08719178f, 2.393582e-08f),Progress = 0.6806614f,ProjectPosition = new Vector3(-0.3083704f, -0.07580952f, 0)},
            new ChineseCharacters.WordPointData{Index = 46,LineIndex = 46,OriginalPosition = new Vector3(-0.2930378f, -0.1070234f, 2.087434e-08f),Progress = 0.6945534f,ProjectPosition = new Vector3(-0.3163595f, -0.08384945f, 0)},
            new ChineseCharacters.WordPointData{Index = 47,LineIndex = 47,OriginalPosition = new Vector3(-0.2316363f, -0.117201f, 2.190015e-08f),Progress = 0.7078377f,ProjectPosition = new Vector3(-0.2559925f, -0.1193898f, 0)},
            new ChineseCharacters.WordPointData{Index = 48,LineIndex = 48,OriginalPosition = new Vector3(-0.2898914f, -0.1287581f, 1.747085e-08f),Progress = 0.7167066f,ProjectPosition = new Vector3(-0.2554289f, -0.1256611f, 0)},
            new ChineseCharacters.WordPointData{Index = 49,LineIndex = 49,OriginalPosition = new Vector3(-0.2874765f, -0.1523959f, 1.372533e-08f),Progress = 0.7386606f,ProjectPosition = new Vector3(-0.2533024f, -0.1493248f, 0)},
            new ChineseCharacters.WordPointData{Index = 50,LineIndex = 50,OriginalPosition = new Vector3(-0.2865231f, -0.1593503f, 1.263398e-08f),Progress = 0.7451608f,ProjectPosition = new Vector3(-0.2526748f, -0.1563085f, 0)},
            new ChineseCharacters.WordPointData{Index = 51,LineIndex = 51,OriginalPosition = new Vector3(-0.2857164f, -0.1658653f, 1.160782e-08f),Progress = 0.7512952f,ProjectPosition = new Vector3(-0.2520875f, -0.1628432f, 0)},
            new ChineseCharacters.WordPointData{Index = 52,LineIndex = 52,OriginalPosition = new Vector3(-0.224975f, -0.158621f, 1.544315e-08f),Progress = 0.7481957f,ProjectPosition = new Vector3(-0.2522467f, -0.1610717f, 0)},
            new ChineseCharacters.WordPointData{Index = 53,LineIndex = 53,OriginalPosition = new Vector3(-0.2850563f, -0.1719408f, 1.064684e-08f),Progress = 0.7570509f,ProjectPosition = new Vector3(-0.2515407f, -0.168929f, 0)},
            new ChineseCharacters.WordPointData{Index = 54,LineIndex = 54,OriginalPosition = new Vector3(-0.2845429f, -0.177577f, 9.751032e-09f),Progress = 0.7624186f,ProjectPosition = new Vector3(-0.2510341f, -0.1745657f, 0)},
            new ChineseCharacters.WordPointData{Index = 55,LineIndex = 55,OriginalPosition = new Vector3(-0.2841761f, -0.1827738f, 8.920405e-09f),Progress = 0.7673914f,ProjectPosition = new Vector3(-0.2505679f, -0.1797536f, 0)},
            new ChineseCharacters.WordPointData{Index = 56,LineIndex = 56,OriginalPosition = new Vector3(-0.2839561f, -0.1875311f, 8.154955e-09f),Progress = 0.7719643f,ProjectPosition = new Vector3(-0.250142f, -0.1844924f, 0)},
            new ChineseCharacters.WordPointData{Index = 57,LineIndex = 57,OriginalPosition = new Vector3(-0.2838828f, -0.191849f, 7.454683e-09f),Progress = 0.7761334f,ProjectPosition = new Vector3(-0.2497565f, -0.1887822f, 0)},
            new ChineseCharacters.WordPointData{Index = 58,LineIndex = 58,OriginalPosition = new Vector3(-0.2172894f, -0.194187f, 9.984664e-09f),Progress = 0.7835859f,ProjectPosition = new Vector3(-0.2490146f, -0.197038f, 0)},
            new ChineseCharacters.WordPointData{Index = 59,LineIndex = 59,OriginalPosition = new Vector3(-0.2738589f, -0.2370776f, 5.241603e-10f),Progress = 0.8192744f,ProjectPosition = new Vector3(-0.2456443f, -0.2345421f, 0)},
            new ChineseCharacters.WordPointData{Index = 60,LineIndex = 60,OriginalPosition = new Vector3(-0.2085796f, -0.223899f, 5.524673e-09f),Progress = 0.8137825f,ProjectPosition = new Vector3(-0.2462962f, -0.2272884f, 0)},
            new ChineseCharacters.WordPointData{Index = 61,LineIndex = 61,OriginalPosition = new Vector3(-0.1988455f, -0.2477571f, 2.063185e-09f),Progress = 0.8387836f,ProjectPosition = new Vector3(-0.2440914f, -0.2518231f, 0)},
            new ChineseCharacters.WordPointData{Index = 62,LineIndex = 62,OriginalPosition = new Vector3(-0.2622246f, -0.2764511f, -5.382033e-09f),Progress = 0.8574471f,ProjectPosition = new Vector3(-0.2420412f, -0.2746373f, 0)},
            new ChineseCharacters.WordPointData{Index = 63,LineIndex = 63,OriginalPosition = new Vector3(-0.1880872f, -0.2657613f, -3.998034e-10f),Progress = 0.8723948f,ProjectPosition = new Vector3(-0.2117198f, -0.2779301f, 0)},
            new ChineseCharacters.WordPointData{Index = 64,LineIndex = 64,OriginalPosition = new Vector3(-0.2489801f, -0.3099692f, -1.02639e-08f),Progress = 0.8908274f,ProjectPosition = new Vector3(-0.2064885f, -0.2880896f, 0)},
            new ChineseCharacters.WordPointData{Index = 65,LineIndex = 65,OriginalPosition = new Vector3(-0.1763047f, -0.2779115f, -1.86429e-09f),Progress = 0.888896f,ProjectPosition = new Vector3(-0.2043054f, -0.2923295f, 0)},
            new ChineseCharacters.WordPointData{Index = 66,LineIndex = 66,OriginalPosition = new Vector3(-0.2341252f, -0.3376321f, -1.412144e-08f),Progress = 0.9185307f,ProjectPosition = new Vector3(-0.1921164f, -0.3160011f, 0)},
            new ChineseCharacters.WordPointData{Index = 67,LineIndex = 67,OriginalPosition = new Vector3(-0.2176599f, -0.3594398f, -1.695464e-08f),Progress = 0.9420109f,ProjectPosition = new Vector3(-0.1797899f, -0.33994f, 0)},
            new ChineseCharacters.WordPointData{Index = 68,LineIndex = 68,OriginalPosition = new Vector3(-0.1995843f, -0.3753924f, -1.876353e-08f),Progress = 0.9613194f,ProjectPosition = new Vector3(-0.169509f, -0.3599061f, 0)},
            new ChineseCharacters.WordPointData{Index = 69,LineIndex = 69,OriginalPosition = new Vector3(-0.1798984f, -0.3854896f, -1.954808e-08f),Progress = 0.9767691f,ProjectPosition = new Vector3(-0.1612737f, -0.3758994f, 0)},
            new ChineseCharacters.WordPointData{Index = 70,LineIndex = 70,OriginalPosition = new Vector3(-0.1776296f, -0.3849775f, -1.936547e-08f),Progress = 0.977107f,ProjectPosition = new Vector3(-0.1610067f, -0.3764181f, 0)},
            new ChineseCharacters.WordPointData{Index = 71,LineIndex = 71,OriginalPosition = new Vector3(-0.1749214f, -0.3834412f, -1.899679e-08f),Progress = 0.9767121f,ProjectPosition = new Vector3(-0.1610644f, -0.3763059f, 0)},
            new ChineseCharacters.WordPointData{Index = 72,LineIndex = 72,OriginalPosition = new Vector3(-0.1717738f, -0.3808805f, -1.844203e-08f),Progress = 0.9756224f,ProjectPosition = new Vector3(-0.161447f, -0.3755631f, 0)},
            new ChineseCharacters.WordPointData{Index = 73,LineIndex = 73,OriginalPosition = new Vector3(-0.1681867f, -0.3772957f, -1.770119e-08f),Progress = 0.9738879f,ProjectPosition = new Vector3(-0.1621542f, -0.3741895f, 0)},
            new ChineseCharacters.WordPointData{Index = 74,LineIndex = 74,OriginalPosition = new Vector3(-0.1641602f, -0.3726867f, -1.677428e-08f),Progress = 0.9715728f,ProjectPosition = new Vector3(-0.1631863f, -0.3721852f, 0)},
            new ChineseCharacters.WordPointData{Index = 75,LineIndex = 75,OriginalPosition = new Vector3(-0.1596943f, -0.3670534f, -1.566129e-08f),Progress = 0.9687584f,ProjectPosition = new Vector3(-0.1645431f, -0.3695501f, 0)},
            new ChineseCharacters.WordPointData{Index = 76,LineIndex = 76,OriginalPosition = new Vector3(-0.154789f, -0.3603958f, -1.436222e-08f),Progress = 0.965547f,ProjectPosition = new Vector3(-0.1662247f, -0.3662843f, 0)},
            new ChineseCharacters.WordPointData{Index = 77,LineIndex = 77,OriginalPosition = new Vector3(-0.1485687f, -0.3494896f, -1.231347e-08f),Progress = 0.9599606f,ProjectPosition = new Vector3(-0.16936f, -0.3601954f, 0)},
            new ChineseCharacters.WordPointData{Index = 78,LineIndex = 78,OriginalPosition = new Vector3(-0.171548f, -0.2795945f, -1.930569e-09f),Progress = 0.9767631f,ProjectPosition = new Vector3(-0.1521818f, -0.3085193f, 0)},
            new ChineseCharacters.WordPointData{Index = 79,LineIndex = 79,OriginalPosition = new Vector3(-0.1422023f, -0.3393155f, -1.037761e-08f),Progress = 0.9557437f,ProjectPosition = new Vector3(-0.1721667f, -0.3547447f, 0)},
            new ChineseCharacters.WordPointData{Index = 80,LineIndex = 80,OriginalPosition = new Vector3(-0.1654743f, -0.2805454f, -1.820001e-09f),Progress = 0.9776998f,ProjectPosition = new Vector3(-0.1484277f, -0.3060058f, 0)},
            new ChineseCharacters.WordPointData{Index = 81,LineIndex = 81,OriginalPosition = new Vector3(-0.1356899f, -0.3298735f, -8.554654e-09f),Progress = 0.9734874f,ProjectPosition = new Vector3(-0.1506666f, -0.3075048f, 0)},
            new ChineseCharacters.WordPointData{Index = 82,LineIndex = 82,OriginalPosition = new Vector3(-0.1580837f, -0.2807642f, -1.532586e-09f),Progress = 0.9805258f,ProjectPosition = new Vector3(-0.1434258f, -0.3026568f, 0)},
            new ChineseCharacters.WordPointData{Index = 83,LineIndex = 83,OriginalPosition = new Vector3(-0.1290314f, -0.3211637f, -6.844592e-09f),Progress = 0.9807084f,ProjectPosition = new Vector3(-0.1420425f, -0.3017307f, 0)},
            new ChineseCharacters.WordPointData{Index = 84,LineIndex = 84,OriginalPosition = new Vector3(-0.1493761f, -0.2802508f, -1.068322e-09f),Progress = 0.9854303f,ProjectPosition = new Vector3(-0.137176f, -0.2984724f, 0)},
            new ChineseCharacters.WordPointData{Index = 85,LineIndex = 85,OriginalPosition = new Vector3(-0.1222269f, -0.313186f, -5.247428e-09f),Progress = 0.9888643f,ProjectPosition = new Vector3(-0.1336561f, -0.2961157f, 0)},
            new ChineseCharacters.WordPointData{Index = 86,LineIndex = 86,OriginalPosition = new Vector3(-0.1393516f, -0.2790052f, -4.272113e-10f),Progress = 0.9924614f,ProjectPosition = new Vector3(-0.1296785f, -0.2934526f, 0)},
            new ChineseCharacters.WordPointData{Index = 87,LineIndex = 87,OriginalPosition = new Vector3(-0.1152763f, -0.3059405f, -3.763161e-09f),Progress = 0.9974458f,ProjectPosition = new Vector3(-0.1255073f, -0.2906598f, 0)},
            new ChineseCharacters.WordPointData{Index = 88,LineIndex = 88,OriginalPosition = new Vector3(-0.12801f, -0.2770276f, 3.907459e-10f),Progress = 1,ProjectPosition = new Vector3(-0.1209332f, -0.2875972f, 0)},
            new ChineseCharacters.WordPointData{Index = 89,LineIndex = 89,OriginalPosition = new Vector3(-0.1081797f, -0.2994271f, -2.391792e-09f),Progress = 1,ProjectPosition = new Vector3(-0.1175962f, -0.285363f, 0)},
            new ChineseCharacters.WordPointData{Index = 90,LineIndex = 90,OriginalPosition = new Vector3(-0.1153516f, -0.2743177f, 1.385552e-09f),Progress = 1,ProjectPosition = new Vector3(-0.1109401f, -0.2809065f, 0)},
            new ChineseCharacters.WordPointData{Index = 91,LineIndex = 91,OriginalPosition = new Vector3(-0.1015914f, -0.2935725f, -1.149973e-09f),Progress = 1,ProjectPosition = new Vector3(-0.1103405f, -0.280505f, 0)},
            new ChineseCharacters.WordPointData{Index = 92,LineIndex = 92,OriginalPosition = new Vector3(-0.1077406f, -0.2724883f, 2.016284e-09f),Progress = 1,ProjectPosition = new Vector3(-0.1048392f, -0.2768217f, 0)},
            new ChineseCharacters.WordPointData{Index = 93,LineIndex = 93,OriginalPosition = new Vector3(-0.09617462f, -0.2883034f, -5.474836e-11f),Progress = 1,ProjectPosition = new Vector3(-0.1041645f, -0.27637f, 0)},
            new ChineseCharacters.WordPointData{Index = 94,LineIndex = 94,OriginalPosition = new Vector3(-0.1013005f, -0.2710983f, 2.524246e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09974995f, -0.2734143f, 0)},
            new ChineseCharacters.WordPointData{Index = 95,LineIndex = 95,OriginalPosition = new Vector3(-0.09192938f, -0.2836197f, 8.938839e-10f),Progress = 1,ProjectPosition = new Vector3(-0.099068f, -0.2729577f, 0)},
            new ChineseCharacters.WordPointData{Index = 96,LineIndex = 96,OriginalPosition = new Vector3(-0.0960314f, -0.2701478f, 2.909436e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09567229f, -0.2706841f, 0)},
            new ChineseCharacters.WordPointData{Index = 97,LineIndex = 97,OriginalPosition = new Vector3(-0.08885571f, -0.2795215f, 1.695922e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09505112f, -0.2702682f, 0)},
            new ChineseCharacters.WordPointData{Index = 98,LineIndex = 98,OriginalPosition = new Vector3(-0.09193318f, -0.2696366f, 3.171854e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09260628f, -0.2686313f, 0)},
            new ChineseCharacters.WordPointData{Index = 99,LineIndex = 99,OriginalPosition = new Vector3(-0.08695361f, -0.2760088f, 2.351366e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09211383f, -0.2683016f, 0)},
            new ChineseCharacters.WordPointData{Index = 100,LineIndex = 100,OriginalPosition = new Vector3(-0.08622305f, -0.2730815f, 2.860217e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09025611f, -0.2670578f, 0)},
            new ChineseCharacters.WordPointData{Index = 101,LineIndex = 101,OriginalPosition = new Vector3(-0.08900589f, -0.2695648f, 3.3115e-09f),Progress = 1,ProjectPosition = new Vector3(-0.09055187f, -0.2672558f, 0)},
            new ChineseCharacters.WordPointData{Index = 102,LineIndex = 102,OriginalPosition = new Vector3(-0.08666404f, -0.2707396f, 3.222474e-09f),Progress = 1,ProjectPosition = new Vector3(-0.08947798f, -0.2665368f, 0)},
            new ChineseCharacters.WordPointData{Index = 103,LineIndex = 103,OriginalPosition = new Vector3(-0.08724952f, -0.2699325f, 3.328372e-09f),Progress = 1,ProjectPosition = new Vector3(-0.08950913f, -0.2665577f, 0)},
            new ChineseCharacters.WordPointData{Index = 104,LineIndex = 104,OriginalPosition = new Vector3(0.1047811f, 0.2501054f, 9.644722e-08f),Progress = 0.05423193f,ProjectPosition = new Vector3(0.06143417f, 0.2405848f, 0)},
            new ChineseCharacters.WordPointData{Index = 105,LineIndex = 105,OriginalPosition = new Vector3(0.1088063f, 0.2470337f, 9.612274e-08f),Progress = 0.05473139f,ProjectPosition = new Vector3(0.06226302f, 0.2368111f, 0)},
            new ChineseCharacters.WordPointData{Index = 106,LineIndex = 106,OriginalPosition = new Vector3(0.1069765f, 0.2492291f, 9.640043e-08f),Progress = 0.05501838f,ProjectPosition = new Vector3(0.06171881f, 0.2392889f, 0)},
            new ChineseCharacters.WordPointData{Index = 107,LineIndex = 107,OriginalPosition = new Vector3(0.1022929f, 0.2506896f, 9.643366e-08f),Progress = 0.05313293f,ProjectPosition = new Vector3(0.06119724f, 0.2416635f, 0)},
            new ChineseCharacters.WordPointData{Index = 108,LineIndex = 108,OriginalPosition = new Vector3(0.1101972f, 0.2445454f, 9.577814e-08f),Progress = 0.05407552f,ProjectPosition = new Vector3(0.0628484f, 0.2341459f, 0)},
            new ChineseCharacters.WordPointData{Index = 109,LineIndex = 109,OriginalPosition = new Vector3(0.1111494f, 0.2417646f, 9.53667e-08f),Progress = 0.05304363f,ProjectPosition = new Vector3(0.06347488f, 0.2312935f, 0)},
            new ChineseCharacters.WordPointData{Index = 110,LineIndex = 110,OriginalPosition = new Vector3(0.09951194f, 0.2509817f, 9.635968e-08f),Progress = 0.05173208f,ProjectPosition = new Vector3(0.06100806f, 0.2425249f, 0)},
            new ChineseCharacters.WordPointData{Index = 111,LineIndex = 111,OriginalPosition = new Vector3(0.1116628f, 0.2386909f, 9.488839e-08f),Progress = 0.05163489f,ProjectPosition = new Vector3(0.06414253f, 0.2282537f, 0)},
            new ChineseCharacters.WordPointData{Index = 112,LineIndex = 112,OriginalPosition = new Vector3(0.09643828f, 0.2509817f, 9.622533e-08f),Progress = 0.05004569f,ProjectPosition = new Vector3(0.06086661f, 0.2431689f, 0)},
            new ChineseCharacters.WordPointData{Index = 113,LineIndex = 113,OriginalPosition = new Vector3(0.1117374f, 0.2353245f, 9.434319e-08f),Progress = 0.04985603f,ProjectPosition = new Vector3(0.06485131f, 0.2250266f, 0)},
            new ChineseCharacters.WordPointData{Index = 114,LineIndex = 114,OriginalPosition = new Vector3(0.09307188f, 0.2506896f, 9.603059e-08f),Progress = 0.04809702f,ProjectPosition = new Vector3(0.0607729f, 0.2435955f, 0)},
            new ChineseCharacters.WordPointData{Index = 115,LineIndex = 115,OriginalPosition = new Vector3(0.1113732f, 0.2316654f, 9.373112e-08f),Progress = 0.0477226f,ProjectPosition = new Vector3(0.06560125f, 0.2216122f, 0)},
            new ChineseCharacters.WordPointData{Index = 116,LineIndex = 116,OriginalPosition = new Vector3(0.08941276f, 0.2501054f, 9.577546e-08f),Progress = 0.04591943f,ProjectPosition = new Vector3(0.0607269f, 0.243805f, 0)},
            new ChineseCharacters.WordPointData{Index = 117,LineIndex = 117,OriginalPosition = new Vector3(0.1105703f, 0.2277135f, 9.305219e-08f),Progress = 0.04526211f,ProjectPosition = new Vector3(0.06639233f, 0.2180104f, 0)},
            new ChineseCharacters.WordPointData{Index = 118,LineIndex = 118,OriginalPosition = new Vector3(0.08546092f, 0.2492291f, 9.545995e-08f),Progress = 0.04355971f,ProjectPosition = new Vector3(0.06072865f, 0.243797f, 0)},
            new ChineseCharacters.WordPointData{Index = 119,LineIndex = 119,OriginalPosition = new Vector3(0.1071306f, 0.2130751f, 9.051693e-08f),Progress = 0.03790006f,ProjectPosition = new Vector3(0.0693012f, 0.2047664f, 0)},
            new ChineseCharacters.WordPointData{Index = 120,LineIndex = 120,OriginalPosition = new Vector3(0.06767966f, 0.2430085f, 9.366925e-08f),Progress = 0.03429046f,ProjectPosition = new Vector3(0.06121375f, 0.2415884f, 0)},
            new ChineseCharacters.WordPointData{Index = 121,LineIndex = 121,OriginalPosition = new Vector3(0.05326449f, 0.2366412f, 9.200178e-08f),Progress = 0.03181424f,ProjectPosition = new Vector3(0.0618845f, 0.2385345f, 0)},
            new ChineseCharacters.WordPointData{Index = 122,LineIndex = 122,OriginalPosition = new Vector3(0.04221538f, 0.2301271f, 9.045753e-08f),Progress = 0.03368652f,ProjectPosition = new Vector3(0.06274091f, 0.2346353f, 0)},
            new ChineseCharacters.WordPointData{Index = 123,LineIndex = 123,OriginalPosition = new Vector3(0.03453235f, 0.2234664f, 8.903653e-08f),Progress = 0.03656432f,ProjectPosition = new Vector3(0.06378294f, 0.2298909f, 0)},
            new ChineseCharacters.WordPointData{Index = 124,LineIndex = 124,OriginalPosition = new Vector3(0.03021539f, 0.216659f, 8.773875e-08f),Progress = 0.03842686f,ProjectPosition = new Vector3(0.06501063f, 0.2243013f, 0)},
            new ChineseCharacters.WordPointData{Index = 125,LineIndex = 125,OriginalPosition = new Vector3(0.0292645f, 0.2097049f, 8.656423e-08f),Progress = 0.03842623f,ProjectPosition = new Vector3(0.06642394f, 0.2178665f, 0)},
            new ChineseCharacters.WordPointData{Index = 126,LineIndex = 126,OriginalPosition = new Vector3(0.03167968f, 0.2026041f, 8.551293e-08f),Progress = 0.03639172f,ProjectPosition = new Vector3(0.06802291f, 0.2105864f, 0)},
            new ChineseCharacters.WordPointData{Index = 127,LineIndex = 127,OriginalPosition = new Vector3(0.0387763f, 0.1894313f, 8.367702e-08f),Progress = 0.03421019f,ProjectPosition = new Vector3(0.07110958f, 0.1965329f, 0)},
            new ChineseCharacters.WordPointData{Index = 128,LineIndex = 128,OriginalPosition = new Vector3(0.1050078f, 0.1958028f, 8.761013e-08f),Progress = 0.03738521f,ProjectPosition = new Vector3(0.07282256f, 0.1887337f, 0)},
            new ChineseCharacters.WordPointData{Index = 129,LineIndex = 129,OriginalPosition = new Vector3(0.04572688f, 0.170404f, 8.088088e-08f),Progress = 0.04281531f,ProjectPosition = new Vector3(0.07541623f, 0.1769248f, 0)},
            new ChineseCharacters.WordPointData{Index = 130,LineIndex = 130,OriginalPosition = new Vector3(0.104202f, 0.1758966f, 8.433177e-08f),Progress = 0.04664828f,ProjectPosition = new Vector3(0.07695641f, 0.1699124f, 0)},
            new ChineseCharacters.WordPointData{Index = 131,LineIndex = 131,OriginalPosition = new Vector3(0.1047131f, 0.1533564f, 8.068184e-08f),Progress = 0.06375593f,ProjectPosition = new Vector3(0.08170276f, 0.1483024f, 0)},
            new ChineseCharacters.WordPointData{Index = 132,LineIndex = 132,OriginalPosition = new Vector3(0.05253141f, 0.1455218f, 7.71245e-08f),Progress = 0.06279153f,ProjectPosition = new Vector3(0.0809429f, 0.151762f, 0)},
            new ChineseCharacters.WordPointData{Index = 133,LineIndex = 133,OriginalPosition = new Vector3(0.1065413f, 0.1281823f, 7.666038e-08f),Progress = 0.0860615f,ProjectPosition = new Vector3(0.08706158f, 0.1239038f, 0)},
            new ChineseCharacters.WordPointData{Index = 134,LineIndex = 134,OriginalPosition = new Vector3(0.05918989f, 0.1147853f, 7.240793e-08f),Progress = 0.09124085f,ProjectPosition = new Vector3(0.08768953f, 0.1210448f, 0)},
            new ChineseCharacters.WordPointData{Index = 135,LineIndex = 135,OriginalPosition = new Vector3(0.1096864f, 0.1003743f, 7.226735e-08f),Progress = 0.1122208f,ProjectPosition = new Vector3(0.0930329f, 0.09671655f, 0)},
            new ChineseCharacters.WordPointData{Index = 136,LineIndex = 136,OriginalPosition = new Vector3(0.06570232f, 0.07819405f, 6.673113e-08f),Progress = 0.1264949f,ProjectPosition = new Vector3(0.09565615f, 0.08477299f, 0)},
            new ChineseCharacters.WordPointData{Index = 137,LineIndex = 137,OriginalPosition = new Vector3(0.1141484f, 0.06993225f, 6.750276e-08f),Progress = 0.141659f,ProjectPosition = new Vector3(0.09961674f, 0.06674054f, 0)},
            new ChineseCharacters.WordPointData{Index = 138,LineIndex = 138,OriginalPosition = new Vector3(0.1194195f, 0.04782929f, 6.413214e-08f),Progress = 0.1637515f,ProjectPosition = new Vector3(0.1044905f, 0.04455033f, 0)},
            new ChineseCharacters.WordPointData{Index = 139,LineIndex = 139,OriginalPosition = new Vector3(0.07206873f, 0.03574825f, 6.009412e-08f),Progress = 0.1678933f,ProjectPosition = new Vector3(0.1048428f, 0.04294662f, 0)},
            new ChineseCharacters.WordPointData{Index = 140,LineIndex = 140,OriginalPosition = new Vector3(0.1249826f, 0.02865422f, 6.125129e-08f),Progress = 0.1832184f,ProjectPosition = new Vector3(0.1087643f, 0.02509205f, 0)},
            new ChineseCharacters.WordPointData{Index = 141,LineIndex = 141,OriginalPosition = new Vector3(0.1308378f, 0.01240708f, 5.886023e-08f),Progress = 0.2021792f,ProjectPosition = new Vector3(0.1065821f, 0.009585802f, 0)},
            new ChineseCharacters.WordPointData{Index = 142,LineIndex = 142,OriginalPosition = new Vector3(0.1369852f, -0.0009121072f, 5.695897e-08f),Progress = 0.2164228f,ProjectPosition = new Vector3(0.1081927f, -0.004261076f, 0)},
            new ChineseCharacters.WordPointData{Index = 143,LineIndex = 143,OriginalPosition = new Vector3(0.1434246f, -0.01130334f, 5.55475e-08f),Progress = 0.2283379f,ProjectPosition = new Vector3(0.1094711f, -0.0152526f, 0)},
            new ChineseCharacters.WordPointData{Index = 144,LineIndex = 144,OriginalPosition = new Vector3(0.1501561f, -0.01876668f, 5.462581e-08f),Progress = 0.2379437f,ProjectPosition = new Vector3(0.1104175f, -0.02338883f, 0)},
            new ChineseCharacters.WordPointData{Index = 145,LineIndex = 145,OriginalPosition = new Vector3(0.1565212f, -0.04020738f, 5.141091e-08f),Progress = 0.2591807f,ProjectPosition = new Vector3(0.112963f, -0.0452738f, 0)},
            new ChineseCharacters.WordPointData{Index = 146,LineIndex = 146,OriginalPosition = new Vector3(0.1571797f, -0.02330211f, 5.419392e-08f),Progress = 0.2453368f,ProjectPosition = new Vector3(0.1110317f, -0.02866974f, 0)},
            });
            
            // Samples for stroke 4, Index 0 to 42, and the last list, so pointData ends with five
            // entries, matching point. Progress runs from about 0.04 to 0.11, with ProjectPosition
            // near x 0.30 to 0.35 at the polyline's start at x 0.315, up to exactly 1 for entries
            // 33 to 42 near x -0.11 to -0.146. Every Progress value in the five lists lies between
            // 0 and 1.
            pointData.Add(new List<ChineseCharacters.WordPointData>()
            {
            new ChineseCharacters.WordPointData{Index = 0,LineIndex = 0,OriginalPosition = new Vector3(0.3040589f, -0.1614032f, 3.811468e-08f),Progress = 0.07081702f,ProjectPosition = new Vector3(0.3006953f, -0.1875942f, 0)},
            new ChineseCharacters.WordPointData{Index = 1,LineIndex = 1,OriginalPosition = new Vector3(0.3514058f, -0.1721608f, 3.843164e-08f),Progress = 0.09632763f,ProjectPosition = new Vector3(0.3486331f, -0.1937505f, 0)},
            new ChineseCharacters.WordPointData{Index = 2,LineIndex = 2,OriginalPosition = new Vector3(0.3508203f, -0.1631615f, 3.987223e-08f),Progress = 0.1059876f,ProjectPosition = new Vector3(0.3469202f, -0.1935305f, 0)},
            new ChineseCharacters.WordPointData{Index = 3,LineIndex = 3,OriginalPosition = new Vector3(0.3490639f, -0.1807214f, 3.693457e-08f),Progress = 0.08424849f,ProjectPosition = new Vector3(0.3474108f, -0.1935936f, 0)},
            new ChineseCharacters.WordPointData{Index = 4,LineIndex = 4,OriginalPosition = new Vector3(0.3437948f, -0.1888432f, 3.538104e-08f),Progress = 0.06924002f,ProjectPosition = new Vector3(0.3432533f, -0.1930596f, 0)},
            new ChineseCharacters.WordPointData{Index = 5,LineIndex = 5,OriginalPosition = new Vector3(0.3355984f, -0.1965263f, 3.377104e-08f),Progress = 0.05260889f,ProjectPosition = new Vector3(0.3361606f, -0.1921488f, 0)},
            new ChineseCharacters.WordPointData{Index = 6,LineIndex = 6,OriginalPosition = new Vector3(0.3244747f, -0.2037705f, 3.210457e-08f),Progress = 0.04138892f,ProjectPosition = new Vector3(0.3261326f, -0.1908609f, 0)},
            new ChineseCharacters.WordPointData{Index = 7,LineIndex = 7,OriginalPosition = new Vector3(0.3104236f, -0.210576f, 3.038162e-08f),Progress = 0.05118714f,ProjectPosition = new Vector3(0.3131693f, -0.1891961f, 0)},
            new ChineseCharacters.WordPointData{Index = 8,LineIndex = 8,OriginalPosition = new Vector3(0.2559797f, -0.1581819f, 3.65379e-08f),Progress = 0.1573012f,ProjectPosition = new Vector3(0.2529893f, -0.1814676f, 0)},
            new ChineseCharacters.WordPointData{Index = 9,LineIndex = 9,OriginalPosition = new Vector3(0.2934453f, -0.2169427f, 2.860221e-08f),Progress = 0.08230417f,ProjectPosition = new Vector3(0.2972709f, -0.1871544f, 0)},
            new ChineseCharacters.WordPointData{Index = 10,LineIndex = 10,OriginalPosition = new Vector3(0.2726634f, -0.2118219f, 2.85281e-08f),Progress = 0.1126622f,ProjectPosition = new Vector3(0.2761792f, -0.1844457f, 0)},
            new ChineseCharacters.WordPointData{Index = 11,LineIndex = 11,OriginalPosition = new Vector3(0.2492463f, -0.2067004f, 2.83389e-08f),Progress = 0.1601564f,ProjectPosition = new Vector3(0.252495f, -0.1814041f, 0)},
            new ChineseCharacters.WordPointData{Index = 12,LineIndex = 12,OriginalPosition = new Vector3(0.223194f, -0.2015782f, 2.803462e-08f),Progress = 0.2184599f,ProjectPosition = new Vector3(0.2262183f, -0.1780295f, 0)},
            new ChineseCharacters.WordPointData{Index = 13,LineIndex = 13,OriginalPosition = new Vector3(0.206583f, -0.1534976f, 3.514187e-08f),Progress = 0.2696517f,ProjectPosition = new Vector3(0.2038022f, -0.1751508f, 0)},
            new ChineseCharacters.WordPointData{Index = 14,LineIndex = 14,OriginalPosition = new Vector3(0.1945065f, -0.1964555f, 2.761525e-08f),Progress = 0.2850081f,ProjectPosition = new Vector3(0.197349f, -0.174322f, 0)},
            new ChineseCharacters.WordPointData{Index = 15,LineIndex = 15,OriginalPosition = new Vector3(0.1558688f, -0.1473502f, 3.39266e-08f),Progress = 0.3890291f,ProjectPosition = new Vector3(0.1531342f, -0.1686437f, 0)},
            new ChineseCharacters.WordPointData{Index = 16,LineIndex = 16,OriginalPosition = new Vector3(0.1631839f, -0.1913321f, 2.708081e-08f),Progress = 0.358764f,ProjectPosition = new Vector3(0.1658873f, -0.1702816f, 0)},
            new ChineseCharacters.WordPointData{Index = 17,LineIndex = 17,OriginalPosition = new Vector3(0.1292259f, -0.186208f, 2.643127e-08f),Progress = 0.4392625f,ProjectPosition = new Vector3(0.1318329f, -0.1659082f, 0)},
            new ChineseCharacters.WordPointData{Index = 18,LineIndex = 18,OriginalPosition = new Vector3(0.1038369f, -0.1397399f, 3.289209e-08f),Progress = 0.5130229f,ProjectPosition = new Vector3(0.100985f, -0.1619465f, 0)},
            new ChineseCharacters.WordPointData{Index = 19,LineIndex = 19,OriginalPosition = new Vector3(0.09263284f, -0.1810834f, 2.566665e-08f),Progress = 0.5262738f,ProjectPosition = new Vector3(0.0951861f, -0.1612018f, 0)},
            new ChineseCharacters.WordPointData{Index = 20,LineIndex = 20,OriginalPosition = new Vector3(0.05048738f, -0.1306666f, 3.203835e-08f),Progress = 0.6410487f,ProjectPosition = new Vector3(0.04735479f, -0.1550591f, 0)},
            new ChineseCharacters.WordPointData{Index = 21,LineIndex = 21,OriginalPosition = new Vector3(-0.06155467f, -0.1667396f, 2.126379e-08f),Progress = 0.8950395f,ProjectPosition = new Vector3(-0.05973476f, -0.1474719f, 0)},
            new ChineseCharacters.WordPointData{Index = 22,LineIndex = 22,OriginalPosition = new Vector3(-0.004179682f, -0.1201302f, 3.136537e-08f),Progress = 0.7771271f,ProjectPosition = new Vector3(-0.007230654f, -0.1524312f, 0)},
            new ChineseCharacters.WordPointData{Index = 23,LineIndex = 23,OriginalPosition = new Vector3(-0.01764524f, -0.117274f, 3.12421e-08f),Progress = 0.8094925f,ProjectPosition = new Vector3(-0.02084455f, -0.1511453f, 0)},
            new ChineseCharacters.WordPointData{Index = 24,LineIndex = 24,OriginalPosition = new Vector3(-0.02935443f, -0.1148573f, 3.112401e-08f),Progress = 0.8376219f,ProjectPosition = new Vector3(-0.03267646f, -0.1500277f, 0)},
            new ChineseCharacters.WordPointData{Index = 25,LineIndex = 25,OriginalPosition = new Vector3(-0.03930723f, -0.1128799f, 3.101112e-08f),Progress = 0.8614984f,ProjectPosition = new Vector3(-0.04272637f, -0.1490785f, 0)},
            new ChineseCharacters.WordPointData{Index = 26,LineIndex = 26,OriginalPosition = new Vector3(-0.04750367f, -0.111342f, 3.09034e-08f),Progress = 0.8811113f,ProjectPosition = new Vector3(-0.05099429f, -0.1482975f, 0)},
            new ChineseCharacters.WordPointData{Index = 27,LineIndex = 27,OriginalPosition = new Vector3(-0.05394371f, -0.1102435f, 3.080087e-08f),Progress = 0.8964538f,ProjectPosition = new Vector3(-0.05748023f, -0.1476849f, 0)},
            new ChineseCharacters.WordPointData{Index = 28,LineIndex = 28,OriginalPosition = new Vector3(-0.05862739f, -0.1095843f, 3.070353e-08f),Progress = 0.9075212f,ProjectPosition = new Vector3(-0.0621842f, -0.1472406f, 0)},
            new ChineseCharacters.WordPointData{Index = 29,LineIndex = 29,OriginalPosition = new Vector3(-0.0808018f, -0.165644f, 2.060098e-08f),Progress = 0.9406232f,ProjectPosition = new Vector3(-0.07891427f, -0.1456604f, 0)},
            new ChineseCharacters.WordPointData{Index = 30,LineIndex = 30,OriginalPosition = new Vector3(-0.06155467f, -0.1093646f, 3.061137e-08f),Progress = 0.9143102f,ProjectPosition = new Vector3(-0.06510615f, -0.1469646f, 0)},
            new ChineseCharacters.WordPointData{Index = 31,LineIndex = 31,OriginalPosition = new Vector3(-0.08782732f, -0.1129526f, 2.887839e-08f),Progress = 0.9721289f,ProjectPosition = new Vector3(-0.09081061f, -0.1445367f, 0)},
            new ChineseCharacters.WordPointData{Index = 32,LineIndex = 32,OriginalPosition = new Vector3(-0.09756104f, -0.1644016f, 2.007081e-08f),Progress = 0.9803287f,ProjectPosition = new Vector3(-0.09564163f, -0.1440804f, 0)},
            new ChineseCharacters.WordPointData{Index = 33,LineIndex = 33,OriginalPosition = new Vector3(-0.1092703f, -0.1175648f, 2.718966e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1116321f, -0.14257f, 0)},
            new ChineseCharacters.WordPointData{Index = 34,LineIndex = 34,OriginalPosition = new Vector3(-0.1118324f, -0.1630126f, 1.967329e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1099169f, -0.142732f, 0)},
            new ChineseCharacters.WordPointData{Index = 35,LineIndex = 35,OriginalPosition = new Vector3(-0.1258835f, -0.1232014f, 2.554517e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1275707f, -0.1410645f, 0)},
            new ChineseCharacters.WordPointData{Index = 36,LineIndex = 36,OriginalPosition = new Vector3(-0.1236159f, -0.1614769f, 1.940842e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1217399f, -0.1416153f, 0)},
            new ChineseCharacters.WordPointData{Index = 37,LineIndex = 37,OriginalPosition = new Vector3(-0.1376669f, -0.1298621f, 2.394493e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1386265f, -0.1400203f, 0)},
            new ChineseCharacters.WordPointData{Index = 38,LineIndex = 38,OriginalPosition = new Vector3(-0.1329115f, -0.1597945f, 1.927619e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1311108f, -0.1407302f, 0)},
            new ChineseCharacters.WordPointData{Index = 39,LineIndex = 39,OriginalPosition = new Vector3(-0.1446207f, -0.137547f, 2.238894e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1447992f, -0.1394372f, 0)},
            new ChineseCharacters.WordPointData{Index = 40,LineIndex = 40,OriginalPosition = new Vector3(-0.1467448f, -0.1462562f, 2.087719e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1460892f, -0.1393154f, 0)},
            new ChineseCharacters.WordPointData{Index = 41,LineIndex = 41,OriginalPosition = new Vector3(-0.1397192f, -0.1579654f, 1.927662e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1380296f, -0.1400767f, 0)},
            new ChineseCharacters.WordPointData{Index = 42,LineIndex = 42,OriginalPosition = new Vector3(-0.1440391f, -0.1559896f, 1.940968e-08f),Progress = 1,ProjectPosition = new Vector3(-0.1424962f, -0.1396548f, 0)},
            });

            
        }
    }
}
