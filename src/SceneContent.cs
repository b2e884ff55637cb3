/*
 * Holds inspector-set text fields and a suggestion flag.
 */
using UnityEngine;

public class SceneContent : MonoBehaviour
{
    public string Headline;
    public string Description;
    public string InteractionTip;
    public bool HasSuggestion;
}
