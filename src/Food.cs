/*
 * Makes objects edible. Check finds or attaches a Food, and Awake sizes it from its renderers and
 * gathers its solid colliders. Eat raises progress by bite over size and shrinks the first child;
 * on completion it tells the eater, then destroys or resets the food.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Food : MonoBehaviour
{
    public bool infinite;
    public float size;
    public float progress;
    public float healthRestore = 15;
    public float satietyRestore = 15;
    public bool isSpecial;
    public bool needToDestroyParent;
    public List<Collider> colliders;
    private Transform objectToScale;

    /// <summary>
    /// Looks on the object, then up its parents, and only then adds a Food. On an active object
    /// Awake runs inside AddComponent, so an Animal's size then replaces the renderer estimate.
    /// </summary>
    public static Food Check(GameObject target)
    {
        if (target == null) return null;
        var food = target.GetComponent<Food>();
        if (food == null)
        {
            food = target.GetComponentInParent<Food>();
        }
        if (food == null)
        {
            food = target.AddComponent<Food>();
            Animal animal = target.GetComponent<Animal>();
            if (animal != null)
            {
                food.size = animal.size;
                if (animal.GetAbility<BossAbility>() != null)
                {
                    food.isSpecial = true;
                }
            }
        }
        return food;
    }

    void Awake()
    {
        // A size of zero is replaced by the summed bounds diagonals of all child renderers: two
        // renderers with bounds 1 by 2 by 2 give 3 + 3 = 6.
        if (size == 0)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                size += renderer.bounds.size.magnitude;
            }
        }
        colliders = new List<Collider>(GetComponentsInChildren<Collider>());
        for (int i = 0; i < colliders.Count; i++)
        {
            if (colliders[i].isTrigger)
            {
                colliders.RemoveAt(i);
                // Steps back so the element shifted into the removed slot is checked too.
                i--;
            }
        }

        // Needs at least one child, since that child is what SetScale shrinks; for example,
        // progress 0.25 gives scale 0.75.
        objectToScale = transform.GetChild(0);
    }

    private void SetScale()
    {
        objectToScale.localScale = Vector3.one * (1 - progress);
    }

    /// <summary>
    /// Eats a piece of the food and returns the eaten share of it
    /// </summary>
    /// <param name="target">Object eating a piece</param>
    /// <param name="damage">Volume of a piece</param>
    public float Eat(EatAbility target, float damage)
    {
        // Both ends are capped at 1, so the return is the share eaten by this bite: size 10,
        // progress 0.8 and damage 4 end at 1.2 and return 1 - 0.8 = 0.2.
        float lastProgress = progress < 1 ? progress : 1;
        if (progress < 1)
        {
            progress += damage / size;
            if (progress >= 1)
            {
                target.Ate(size);
                if (!infinite)
                {
                    transform.position = Vector3.down * -999999;
                    Destroy(gameObject, 1);
                    if (this.needToDestroyParent && (transform.parent.childCount == 1))
                    {
                        Destroy(transform.parent.gameObject, 1.1f);
                    }
                }
                else
                {
                    // Infinite food resets and regrows to full size; the share is taken against the
                    // reset, so the finishing bite still counts what was left.
                    lastProgress -= 1;
                    progress = 0;
                }
            }
        }
        float output = progress < 1 ? progress : 1;
        SetScale();
        return output - lastProgress;
    }

    /// <summary>
    /// Переключает все коллайдеры
    /// </summary>
    public void SetTrigger(bool isTrigger)
    {
        foreach (var item in colliders)
        {
            item.isTrigger = isTrigger;
        }
    }
}
