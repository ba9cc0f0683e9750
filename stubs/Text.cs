// Stand-in for Unity's UI Text: it holds the text that the screen would show.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text;
}
