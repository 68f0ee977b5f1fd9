using UnityEngine;

//格子物品
internal static class InitialData
{
    //格子数量4个
    public static readonly int[] inventory = new int[4];//创建1长度为4的int
}
