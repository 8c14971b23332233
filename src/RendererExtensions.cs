using UnityEngine;

/// <summary>
/// Renderer helpers.
/// </summary>
public static class RendererExtensions
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		throw new System.NotImplementedException();
	}
}
