/*
 * Slides a panel between its starting local position and a point shifted by openShift along
 * openDirection. ShowHide ignores calls while a move is running; otherwise it starts a coroutine
 * that moves at speed units per second. On arrival the coroutine flips the open flag and swaps the
 * open and close buttons.
 */
using System.Collections;
using UnityEngine;

public class ShowHidePanel : MonoBehaviour
{
    public Vector2 openDirection;
    public float openShift = 50;
    public float speed = 50;
    public GameObject openButton;
    public GameObject closeButton;
    
    private bool open = true;
    private Coroutine showCoroutine;
    private Vector2 originPosition;
    private Transform tr;

    public void Start()
    {
        tr = transform;
        originPosition = tr.localPosition;
    }

    public void ShowHide()
    {
        if (showCoroutine != null) return;

        // open starts true, so the first call moves out; for example, origin (0,0), direction
        // (1,0) and shift 50 give (50,0).
        Vector3 targetPos = open ? originPosition + openShift * openDirection : originPosition;
        if (open)
        {
            openButton.SetActive(false);
            closeButton.SetActive(true);
        }
        showCoroutine = StartCoroutine(MoveCoroutine(targetPos));
    }

    private IEnumerator MoveCoroutine(Vector3 targetPos)
    {
        while (tr.localPosition != targetPos)
        {
            tr.localPosition = Vector3.MoveTowards(tr.localPosition, targetPos, Time.deltaTime * speed);
            yield return null;
        }
        tr.localPosition = targetPos;
        // The buttons swap back only after the return trip, because for the outward trip ShowHide
        // swapped them before moving.
        if (!open)
        {
            closeButton.SetActive(false);
            openButton.SetActive(true);
        }
        open = !open;
        showCoroutine = null;
    }
}
