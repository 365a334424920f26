using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Auto Camera Config")]
public class RCC_CameraConfig : MonoBehaviour {
	public bool automatic = true;
	Bounds combinedBounds;
	public float distance = 10f;
	public float height = 5f;
	void Awake() {
		if (automatic){
			// Rotation is cleared so the world-space bounds are measured unrotated, then restored.
			Quaternion angle = transform.rotation;
			transform.rotation = Quaternion.identity;
			// Example: a largest extent of 2 gives distance 5 and height 1.
			distance = MaxBoundsExtent(transform) * 2.5f;
			height = MaxBoundsExtent(transform) * .5f;
			transform.rotation = angle;
		}
	}
	public void SetCameraSettings(){
		RCC_Camera RCCCameraScript = FindObjectOfType<RCC_Camera>();
		if (!RCCCameraScript)
			return;
		RCCCameraScript.distance = distance;
		RCCCameraScript.height = height;
	}
	public static float MaxBoundsExtent(Transform obj){
		
		////	Renderers
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		// A default Bounds sits at the origin with zero size, which is why the first renderer
		// replaces it.
		Bounds bounds = new Bounds();	////	AABB
		bool initialized = false;
		
		////	Iterating through renderers to get max points ( x, y, z )
		foreach (Renderer render in renderers){
			
			////	If current renderer is T.R, P.R, or PS.R, do not count it on AABB
			if (render is TrailRenderer || render is ParticleRenderer || render is ParticleSystemRenderer)
				continue;
			
			if (!initialized){
				initialized = true;
				bounds = render.bounds;
			} else bounds.Encapsulate(render.bounds);
			
		}
		
		////	AABB is calculated, get max bounds extent ( x, y, and z )
		float max = Mathf.Max(bounds.extents.x, bounds.extents.y, bounds.extents.z);
		// With no counted renderers, this returns 0.
		return max;
	}
}
