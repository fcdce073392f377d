// Stands in for 2D Toolkit's text mesh: it keeps the text and settings the game gives it (the Player prints the
// text); nothing is drawn, so Commit has nothing to build.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public int maxChars = 16;
    public bool inlineStyling;

    public void Commit()
    {
    }
}
