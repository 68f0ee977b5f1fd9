/*
 * Holds game-wide tables as public static fields that any script reads directly, with no setup
 * call needed because C# fills static field initialisers before the class is first used. ItemData
 * pairs an item index with a count in each of its four rows. stageGoalPosition has 2 rows of 6
 * points while stageGoalRotation has 5 rows of 6, so rows 2 to 4 of the rotation table have no
 * matching position row, and using such a row index on stageGoalPosition throws
 * IndexOutOfRangeException. readonly only stops an array from being replaced: its elements can
 * still be overwritten by any caller, and optionSwitch and the three goal arrays below can be
 * swapped for new arrays outright.
 */
using UnityEngine;

//数据
internal static class GameData
{
    //游戏动静开关
    public static bool[] optionSwitch = { false, true };

    //道具和数量
    public static readonly int[,] ItemData = { { 0, 2260 }, { 1, 730 }, { 2, 240 }, { 3, 130 } };

    //一口井里,物品抛物线的终点
    public static readonly Vector3[,] stageGoalPosition ={
                                                {
                                                    new Vector3(0.0f,2.0f,4.5f),  //结束
                                                    new Vector3(0.0f,3.1f,4.5f),//拿锤子的终点
                                                    new Vector3(1.0f,4.0f,4.45f),//石头
                                                    new Vector3(1.2f, 6.4f, 3.1f),//木头
                                                    new Vector3(-1.5f,5.85f,3.35f),//铁球
                                                    new Vector3(-2f,8.2f,2.85f)//金球
                                                },
                                                {
                                                    new Vector3(0.5f, 4.1f, 4.4f),//选中工坊
                                                    new Vector3(2.8f, 5.2f, 4f),//制作物品的终点
                                                    new Vector3(-2f, 8.5f, 2.646f),  //结束
                                                    new Vector3(-2f,8.5f,2.646f),//拿锤子的终点
                                                    new Vector3(-2f,8.5f,2.646f),//石头
                                                    new Vector3(0,0,0),//木头
                                                }
                                    };


    //物品船上的终点
    public static Vector3[] watchmanGoal = { new Vector3(-0.95f, 4.69f, 4.14f), new Vector3(-90f, 0f, 0f) };
    /// <summary>
    /// Like watchmanGoal and towerGoal, this is a two-element array: element 0 is the end point,
    /// and element 1 is a second vector whose values follow the same -90 pattern as the
    /// stageGoalRotation entries.
    /// </summary>
    public static Vector3[] woodGoal = { new Vector3(0.1f,11.85f,3.65f), new Vector3(-90f, -45f, 0f) };
    /// <summary>
    /// Not readonly, so assigning a new array here changes the goal for every script that reads
    /// GameData.towerGoal afterwards, and writing one element in place changes it the same way
    /// without making a new array.
    /// </summary>
    public static Vector3[] towerGoal = { new Vector3(0.16f, 10.39f, 3.13f), new Vector3(-90f, 0f, 0f) };

    //水滴和三个物品滚动抛物线的终旋转
    public static readonly Vector3[,] stageGoalRotation =  {
                                                    {
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),   
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-110,0,0)
                                                    },
                                                    {
                                                        new Vector3(-110,0,0),   
                                                        new Vector3(-110,0,0),
                                                        new Vector3(-110,0,0),
                                                        new Vector3(-110,0,0),
                                                        new Vector3(-110,0,0),
                                                        new Vector3(-90,0,0)
                                                    },
                                                    {
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),   
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),
                                                        new Vector3(-90,0,0),
                                                        new Vector3(0,0,0)
                                                    },{
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),   
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0)
                                                    },{
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),   
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0),
                                                        new Vector3(0,0,0)
                                                    }
                                
                                };


    /// <summary>
    /// Holds five offsets at indexes 0 to 4, so an index of 5 or more throws. From index 1 on, the
    /// entries come in pairs whose x values mirror each other (22 and -22, then 20 and -20) while y
    /// stays the same within each pair.
    /// </summary>
    public static readonly Vector3[] touchOffset = { 
                                        new Vector3(-28.0f, -0.78f, 0.0f),
                                        new Vector3(22.0f, 18.0f, 0.0f),
                                        new Vector3(-22.0f, 18.0f, 0.0f),
                                        new Vector3(20.0f, 20.0f, 0.0f),
                                        new Vector3(-20.0f, 20.0f, 0.0f)
                                        };

}
