/*
 * Invisible UI Graphic: it clears its mesh, so nothing is drawn but the component remains a
 * Graphic.
 */
using UnityEngine.UI;

public sealed class EmptyGraphic : Graphic
{
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
