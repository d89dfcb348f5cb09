using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 机身替换工具
/// 机身显示器工具
/// </summary>
public sealed class AirframeReplacer : PoolObjectBehavior
{
    /// <summary>
    /// 机身渲染器基座
    /// </summary>
    public Transform container;

    /// <summary>
    /// 渲染器列表
    /// </summary>
    private readonly List<MeshRenderer> renderers = new List<MeshRenderer>(5);

    /// <summary>
    /// 渲染器,普通材质
    /// </summary>
    private Material normalMat;

    /// <summary>
    /// 渲染器,高亮材质
    /// </summary>
    private Material highlightMat;

    /// <summary>
    /// 最后替换的渲染器
    /// </summary>
    private GameObject lastUsedFrame;

    private AirframeManager airframeManager;

    private GameShaderManager gameShaderManager;

    /// <summary>
    /// service体系相关-初始化
    /// ServicePrototype不能写在这
    /// </summary>
    protected override void OnInitialize()
    {
        airframeManager = ServiceLocator.GetService<AirframeManager>();
        gameShaderManager = ServiceLocator.GetService<GameShaderManager>();
    }

    /// <summary>
    /// 释放回池里
    /// </summary>
    protected override void OnPooled()
    {
        // The highlight is reset before the body goes back to the pool, because SetHighlight swaps
        // sharedMaterial on that body's renderers and the next user would get it still
        // highlighted.
        if (lastUsedFrame != null)
        {
            SetHighlight(false);
            airframeManager.PoolAirframe(lastUsedFrame);
            lastUsedFrame = null;
        }
    }

    /// <summary>
    /// 替换当前机身显示
    /// </summary>
    /// <param name="frameName">下一个机贤的名字</param>
    public void ReplaceFrame(string frameName = "default")
    {
        // The body from an earlier call goes back to the pool, un-highlighted, then the container
        // is emptied so that only the new body sits under it.
        OnPooled();
        TransformUtils.RemoveAllChildren(container);
        GameObject newFrame = airframeManager.PickAirframe(frameName, transform.position);
        Transform t = newFrame.transform;
        // Pooled instances can keep an old transform, so they are parented without keeping world
        // position and the local transform is reset to line up with container.
        t.SetParent(container, false);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
        newFrame.SetActive(true);
        // The layer is applied to every child, so colliders nested anywhere in the body use
        // AirplaneLayer.
        newFrame.SetLayerRecursively(Layers.AirplaneLayer);

        lastUsedFrame = newFrame;
        renderers.Clear();
        newFrame.GetComponentsInChildren(true, renderers);
        // The first renderer's material counts as the normal material. Only renderers that share
        // it are swapped in SetHighlight.
        normalMat = renderers.Count > 0 ? renderers[0].sharedMaterial : null; //if has renderers, set first as defaults

        highlightMat = normalMat != null ? gameShaderManager.GetInvincibleMaterial(normalMat) : null;
    }

    /// <summary>
    /// 高亮去除
    /// </summary>
    /// <param name="highlight">true to highlight; false highlight off</param>
    public void SetHighlight(bool highlight)
    {
        if (normalMat == null || highlightMat == null)
        {
            return;
        }

        // Only renderers still on fromMat are switched. Renderers with other materials stay as
        // they are, and repeating the same call changes nothing.
        Material fromMat = highlight ? normalMat : highlightMat;
        Material targetMat = highlight ? highlightMat : normalMat;

        foreach (MeshRenderer r in renderers)
        {
            if (r.sharedMaterial == fromMat)
            {
                r.sharedMaterial = targetMat;
            }
        }
    }
}
