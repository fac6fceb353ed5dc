/*
 * Draws a segmented bar. Initialize clones startBarTile into total background tiles, and the first
 * child Image of each tile serves as its fill segment. Fill either activates the first fill
 * segments (LayoutGroup) or scales the width of onTiles (Tiled), while MaxValue swaps background
 * sprites to mark which tiles are available. The setters index arrays that Initialize builds, so
 * it must run first. Awake calls it, and the initialized flag turns any later call into a no-op.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    public Type type;
    public enum Type { LayoutGroup, Tiled };
    [SerializeField]
    private int fill;
    /// <summary>
    /// Nothing clamps the value: in LayoutGroup mode segment i shows only when i &lt; fill, so
    /// values above total show every segment and values of 0 or below show none.
    /// </summary>
    public int Fill
    {
        get { return fill; }
        set
        {
            fill = value;
            switch (type)
            {
                case Type.LayoutGroup:
                    for (int i = 0; i < childsBgs.Length; i++)
                    {
                        childsBgs[i].gameObject.SetActive(i < fill);
                    }
                    break;
                case Type.Tiled:
                    Vector2 newSize = originSize;
                    // Width scales from the saved original: width 200, fill 3, total 10 gives 200
                    // * 3 / 10 = 60.
                    newSize.x = originSize.x * fill / total;
                    onTiles.rectTransform.sizeDelta = newSize;
                    break;
                default:
                    break;
            }
        }
    }

    [SerializeField]
    private int maxValue;
    /// <summary>
    /// Tiles below maxValue get availableSprite and the rest get unavailableSprite; the whole swap
    /// is skipped when unavailableSprite is null.
    /// </summary>
    public int MaxValue
    {
        get { return maxValue; }
        set
        {
            maxValue = value;
            if (unavailableSprite != null)
            {
                for (int i = 0; i < maxValue; i++)
                {
                    backgrounds[i].sprite = availableSprite;
                }
                for (int i = maxValue; i < backgrounds.Length; i++)
                {
                    backgrounds[i].sprite = unavailableSprite;
                }
            }
        }
    }

    public Image startBarTile;
    public Image onTiles;
    public Sprite availableSprite;
    public Sprite unavailableSprite;

    public int total = 10;

    Image[] backgrounds;
    Image[] childsBgs;

    Vector2 originSize;
    Rect originRect;

    bool initialized;

    void Awake()
    {
        Initialize();
    }
    public void Initialize()
    {
        if (!initialized)
        {
            if (type == Type.Tiled)
            {
                // The full width is captured once, so every Fill scales from the original size and
                // not from a bar that has already been shrunk.
                originSize = onTiles.rectTransform.sizeDelta;
            }
            // Tile 0 is the scene's startBarTile, and the clones are created as its siblings under
            // the same parent.
            backgrounds = new Image[total];
            backgrounds[0] = startBarTile;
            for (int i = 1; i < total; i++)
            {
                backgrounds[i] = Instantiate(backgrounds[0], backgrounds[0].transform.parent);
            }
            childsBgs = new Image[total];
            for (int i = 0; i < childsBgs.Length; i++)
            {
                childsBgs[i] = backgrounds[i].transform.GetChild(0).GetComponent<Image>();
            }

            // The bar starts empty, with every tile marked available.
            Fill = 0; MaxValue = childsBgs.Length;

            initialized = true;
        }
    }
}
