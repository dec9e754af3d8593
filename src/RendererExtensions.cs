using UnityEngine;

public static class RendererExtensions {
	// True when the renderer's bounds lie at least partly in the camera's view.
	public static bool IsVisibleFrom (this Renderer renderer, Camera camera) {
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (camera);
		return GeometryUtility.TestPlanesAABB (planes, renderer.bounds);
	}
}
