/*
 * Moves the object toward a target each physics step, shortened along the line from
 * wallClipStartPos when geometry blocks it. It fades the cached renderer materials with a curve of
 * that relative distance. It also blends rotation between the start and target rotations.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmoothFollow : MonoBehaviour 
{
	[SerializeField]
	public Transform target;
   
	[SerializeField]
	public float positionDamping;
	
	[SerializeField]
	public float rotationDamping;


	[Header("WallClip")]

	public bool useWallClip;
	public LayerMask wallClipMask;
	public Transform wallClipStartPos;

	public Renderer[] transparentRenderers;
	public AnimationCurve transparencyByDistanceCurve;

	public List<Material> materials;

	/// <summary>
	/// When false, the object is snapped to the target through the transform.Set extension instead.
	/// </summary>
	public bool useDamping = true;		//-- use the dampening
	
	public float sphereCastRadius = 0.3f;

	void OnEnable()
	{
		UpdateMaterials();
	}

	void FixedUpdate()
	{
		if(!target){
			Debug.LogError("There is no target!");
			return;
		}

		//planning on where the camera is head to, may change due to wallCLip etc.
		Vector3 targetPos = target.position;

		if(useWallClip){
			targetPos = WallClipPosition();
		}

		if(useDamping){

			//setting the camera pos & rot.
			targetPos = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * positionDamping);
			
			transform.position = targetPos;

			//find the dist in % for the transparency and make a lerp between wallClipStartPos & target
			float dist = (transform.position - wallClipStartPos.position).magnitude / (wallClipStartPos.position - target.position).magnitude;

			SetTransparency(transparencyByDistanceCurve.Evaluate(dist));

			Quaternion rot = Quaternion.Lerp(wallClipStartPos.rotation, target.rotation, dist);
			
			transform.rotation = Quaternion.Lerp(transform.rotation, rot , Time.deltaTime * rotationDamping);

		}

		// с помощью дополнений transform.SetPositionAndRotation не работает
		else transform.Set(target, false, false); 
		
	}

	/// <summary>
	/// Reading Renderer.materials gives per-renderer instances, so fading affects only these
	/// renderers, and this must be rerun after transparentRenderers changes.
	/// </summary>
	public void UpdateMaterials()
	{
		materials.Clear();
		foreach(Renderer r in transparentRenderers)
			materials.AddRange(r.materials);
	}

	Vector3 WallClipPosition()
	{
		RaycastHit hit;
		Vector3 sourceDir = target.position - wallClipStartPos.position;
		
		// The ray starts one radius behind the start point, and the cast length adds that radius
		// back so it still reaches the target.
		Ray ray = new Ray(wallClipStartPos.position - sourceDir.normalized * sphereCastRadius, sourceDir);
		
		if(Physics.SphereCast(ray, sphereCastRadius, out hit, sourceDir.magnitude + sphereCastRadius, wallClipMask, QueryTriggerInteraction.Ignore)){
			
			// On a hit, the point is pulled back six radii from the hit distance. For example,
			// with radius 0.3 and a hit at 3, it lands 1.2 units from the start.
			return wallClipStartPos.position + (sourceDir.normalized * (hit.distance - (sphereCastRadius * 6)));
		}
		else
		{
			return target.position;
		}
	}

	void SetTransparency(float transparency)
	{
		foreach(Material m in materials)
		{
			Color c = m.color;
			c.a = transparency;
			m.color = c;
		}
	}
}
