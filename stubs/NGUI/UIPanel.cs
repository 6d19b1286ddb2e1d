// Stand-in for NGUI's UIPanel: an alpha and a switch; printed when it is shown or hidden.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    private float _alpha = 1f;
    private bool _shown;

    public float alpha
    {
        get { return _alpha; }
        set
        {
            _alpha = Mathf.Clamp01(value);
            ShowVisibility(enabled && gameObject.activeInHierarchy && _alpha > 0f);
        }
    }

    protected void OnEnable()
    {
        ShowVisibility(_alpha > 0f);
    }

    protected void OnDisable()
    {
        ShowVisibility(false);
    }

    private void ShowVisibility(bool visible)
    {
        if (visible != _shown)
        {
            _shown = visible;
            Engine.Print(gameObject.name + (visible ? " shown" : " hidden"));
            if (visible)
            {
                PrintLabels(transform);
            }
        }
    }

    /// <summary>A panel that appears shows the texts of its labels again.</summary>
    private static void PrintLabels(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            child.GetComponent<UILabel>()?.Reprint();
            if (child.GetComponent<UIPanel>() == null)
            {
                PrintLabels(child);
            }
        }
    }
}
