using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of a button script: a click on the Button of the same object calls OnClicked.
/// </summary>
public class ButtonBase : MonoBehaviour
{
    protected virtual void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    public virtual void OnClicked()
    {
    }

    /// <summary>
    /// Writes the label, the first child Text of the button.
    /// </summary>
    public void SetText(string text)
    {
        foreach (Transform child in transform)
        {
            Text label = child.GetComponent<Text>();
            if (label != null)
            {
                label.text = text;
                return;
            }
        }
    }
}
