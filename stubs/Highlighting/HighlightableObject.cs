// Stand-in for the highlighting asset's HighlightableObject, which can't be had here. Highlighting
// is rendering, so this only remembers the colour that it was asked to glow in.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public Color constantColor;

    public void ConstantOn(Color color)
    {
        constantColor = color;
    }
}
