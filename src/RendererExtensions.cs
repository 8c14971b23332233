using UnityEngine;

/// <summary>
/// Renderer helpers.
/// </summary>
public static class RendererExtensions
{
	/// <summary>
	/// True when the renderer's object lies inside the camera's view: in front of it and within its
	/// vertical field of view and the horizontal one the screen's aspect gives.
	/// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (renderer.transform.position - camera.transform.position);
		if (local.z <= 0.0f)
			return false;

		float tanHalfV = (float)System.Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float tanHalfH = tanHalfV * ((float)Screen.width / Screen.height);

		return Mathf.Abs(local.y / local.z) <= tanHalfV && Mathf.Abs(local.x / local.z) <= tanHalfH;
	}
}
