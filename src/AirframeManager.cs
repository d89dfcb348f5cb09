/*
 * Keeps the catalog of airframes and hands out their pooled instances. Awake indexes frameData by
 * frameName for direct lookups. RefreshRandomAirframeRatio rebuilds the weighted list that
 * PickRandomAirframeName draws from, so it must run first and again whenever difficulty changes.
 * Instances come from and return to the ObjectPool on the same GameObject, keyed by frame name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 机身管理
/// 其故名思意管理可使用的机身类型
/// 注意:挂载于ServicesPrototype的GameObject上
/// </summary>
[RequireComponent(typeof(ObjectPool))]
public sealed class AirframeManager : MonoBehaviour
{
    /// <summary>
    /// 运行时的各样可使用机身的数据,数组
    /// </summary>
    public AirframeData[] frameData;

    /// <summary>
    /// 运行时的各样可使用机身的数据,字典,键为机身名
    /// </summary>
    private readonly Dictionary<string, AirframeData> frameDataDict = new Dictionary<string, AirframeData>();

    /// <summary>
    /// 随机种类机身
    /// </summary>
    private readonly List<RandomItem> frameRandomItems = new List<RandomItem>(50);

    /// <summary>
    /// 对象池组件
    /// </summary>
    private ObjectPool objectPool;


    private void Awake()
    {
        objectPool = GetComponent<ObjectPool>();
        CreateFrameDataDict();
    }

    /// <summary>
    /// 创建机身数据字典
    /// </summary>
    private void CreateFrameDataDict()
    {
        frameDataDict.Clear();
        foreach (AirframeData d in frameData)
        {
            // Dictionary.Add throws on a duplicate or null frameName, so each entry in frameData
            // needs a distinct name.
            frameDataDict.Add(d.frameName, d);
        }
    }

    /// <summary>
    /// 通过机身名,获取机身数据
    /// </summary>
    public AirframeData GetAirframeData(string name)
    {
        // The indexer throws KeyNotFoundException for a name that is not in frameData.
        return frameDataDict[name];
    }

    /// <summary>
    /// 刷新随机机身比例
    /// 机身越贵,随机比例越小
    /// </summary>
    /// <param name="difficulty">0-1,难度越大,刷出机身价格越高</param>
    public void RefreshRandomAirframeRatio(float difficulty)
    {
        frameRandomItems.Clear();
        // Difficulty 0 gives factor 1, and difficulty 1 gives 0.5, halving every price.
        float priceFactor = 1 - (difficulty * 0.5f);//机身价格的惩罚机制,难度越大,机身价格下降越多
        foreach (AirframeData d in frameData)
        {
            // The floor of 1000 keeps the divisor positive. Example: price 5000 at difficulty 1
            // gives 1500 and ratio 0.33, while any cheap frame clamps to 1000 and gets the top
            // ratio of 0.5.
            float price = Mathf.Max(d.price * priceFactor - 1000, 1000);//真正机身价格
            var item = new RandomItem
            {
                item = d.frameName,
                ratio = 500 / price
            };
            frameRandomItems.Add(item);
        }
    }

    /// <summary>
    /// 根据刷新后的各个机身随机比重,随机取一个机身名
    /// 机身越贵,随机比例越小
    /// </summary>
    /// <returns></returns>
    public string PickRandomAirframeName()
    {
        // Weights come from the last refresh, and the cast holds because each item was stored as a
        // frame name.
        return (string) RandomUtils.Pick(frameRandomItems).item;
    }

    /// <summary>
    /// 从对象池获取一个机身Prefab的实例
    /// </summary>
    /// <param name="frameName"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public GameObject PickAirframe(string frameName, Vector3 position)
    {
        return objectPool.Pick(frameName, false, position, Quaternion.identity);
    }

    /// <summary>
    /// 返回一个机身实例
    /// </summary>
    public void PoolAirframe(GameObject frameGo)
    {
        objectPool.Pool(frameGo);
    }
}
