using UnityEngine;

/// <summary>
/// Swaps this model for a ragdoll copy posed the same way.
/// </summary>
public class RagdollLoader : MonoBehaviour
{
    //Префаб рэгдолла.
    public GameObject ragdoll;
    //Новая модель рэгдолла.
    public GameObject newModel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Update()
    {
    }

    /// <summary>
    /// Загрузка рэгдолла.
    /// </summary>
    public Transform Load()
    {
        //Инстанс рэгдолла.
        newModel = Instantiate(ragdoll, transform.position, transform.rotation);
        newModel.transform.parent = transform.parent;
        //Перечислить всe компоненты.
        Transform[] srcTransforms = GetComponentsInChildren<Transform>();
        Transform[] destTransforms = newModel.GetComponentsInChildren<Transform>();

        //Изменить позиции объектов рэгдолла.
        Transform rootPoint = null;
        // Transforms are matched by index, so both hierarchies must list their bones in the same
        // order. The ragdoll must have at least as many transforms as this model.
        for (int i = 0; i < srcTransforms.Length; i++)
        {
            destTransforms[i].position = srcTransforms[i].position;
            destTransforms[i].rotation = srcTransforms[i].rotation;
            destTransforms[i].localScale = srcTransforms[i].localScale;
            // The last transform whose name holds "Hips" or "hips" is used. If none matches, null
            // is returned.
            if (destTransforms[i].name.Contains("Hips") || destTransforms[i].name.Contains("hips"))
                rootPoint = destTransforms[i];
        }

        //Выключить скин модели.
        gameObject.SetActive(false);

        return rootPoint;
    }

    //Загрузка по типу Load(), однако при этом происходит взрыв.
    public void ExplosionLoad(Vector3 explosionPosition, float explosionForce)
    {
        Load();

        Rigidbody[] rbs = newModel.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in rbs)
            rb.AddExplosionForce(explosionForce, explosionPosition, 100);
    }
    public void PunchLoad(Vector3 explosionPosition, float explosionForce)
    {
        Transform r = Load();
        if (r != null)
        {
            Rigidbody rb = r.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Only the hips body is pushed: away from the point, with a speed equal to
                // explosionForce. If the point is at the hips, the velocity becomes zero.
                rb.velocity = (r.position - explosionPosition).normalized * explosionForce;
            }
        }
    }
}
