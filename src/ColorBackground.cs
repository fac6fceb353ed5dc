/*
 * Property attribute that carries a ColorType chosen in the constructor, plus settings for drawing
 * a line and spacing, with a line color and a palette color picked from MaterialColor.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute
{
    public ColorType type;
    public ColorBackground(ColorType _type)
    {
        type = _type;
    }
    /// <summary>
    /// These settings can only be given as named arguments on the attribute; unset ones stay at
    /// red, zero or None.
    /// </summary>
    public Color lineColor = Color.red;
    public float spaceHeight;
    public float lineHeight;
    public float lineWidth;
    public MaterialColor materialColor;

    //colors names, which is available on Google Materials https://material.google.com/style/color.html#color-color-palette
    public enum MaterialColor
    {
        None,
        RED,
        PINK,
        PURPLE,
        DEEP_PURPLE,
        INDIGO,
        BLUE,
        LIGHT_BLUE,
        CYAN,
        TEAL,
        GREEN,
        LIGHT_GREEN,
        LIME,
        YELLOW,
        AMBER,
        ORANGE,
        DEEP_ORANGE,
        BROWN,
        GREY,
        BLUE_GREY,
    }

    public enum ColorType
    {
        None,
        DebugOnly,
        ModelDependent,
        GUI,
        Pridelor,
    }
}
