/*
 * Keeps a stack of canvases so that only the top one is visible. Awake indexes the listed canvases
 * by class name. Pushing hides the current top before showing the new canvas, and popping hides
 * the top and shows the one beneath it.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class CanvasStack : MonoBehaviour
{
    public CanvasBase[] canvases;

    readonly Dictionary<string, CanvasBase> canvasHash = new Dictionary<string, CanvasBase>();
    readonly Stack<CanvasBase> stack = new Stack<CanvasBase>();

    void Awake()
    {
        foreach (var c in canvases)
        {
            c.__SetCanvasStack(this);
            // The key is the short type name, so two listed canvases of the same class would make
            // Add throw.
            canvasHash.Add(c.GetType().Name, c);
        }
    }

    public void PushCanvas<T>()
    {
        string typeName = typeof(T).Name;
        // Throws if no registered canvas has T's class name.
        var canvas = canvasHash[typeName];

        if (stack.Count > 0)
            stack.Peek().SetVisible(false);
        stack.Push(canvas);
        canvas.SetVisible(true);
    }

    public void PopCanvas()
    {
        stack.Pop().SetVisible(false);
        if (stack.Count > 0)
            stack.Peek().SetVisible(true);
    }
}
