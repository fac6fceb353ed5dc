using UnityEngine;

// Помогает клонированным объектам (как Дерево) поставить их на поверхность
public class PseudoPhysicsHelper : MonoBehaviour {


	public LayerMask ground;			// то, на что ставить

	static PseudoPhysicsHelper instance;

	public static PseudoPhysicsHelper Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType<PseudoPhysicsHelper>();
			}
			return instance;
		}
	}

	// Чтобы поставить на объект что-либо 
	public void PutOnTheGround(GameObject objectToPut)
	{
		Transform sourcePutTransform = objectToPut.transform;

		RaycastHit hit;

		if (Physics.Raycast(sourcePutTransform.position + Vector3.up * 5, Vector3.down, out hit, 50, ground)){
			sourcePutTransform.position = hit.point;

			// на случай, если каким то образом у объекта активен collider и/или rigidbody
			Collider[] colliders = objectToPut.GetComponentsInChildren<Collider>();
			// Colliders become triggers and the rigidbody kinematic so the placed object stays
			// where it was put.
			foreach (Collider col in colliders) 
			{
				col.isTrigger = true;
			}

			Rigidbody planRigid = objectToPut.GetComponent<Rigidbody>();
			if (planRigid) 
			{
				planRigid.isKinematic = true;
			}
		}


	}
}
