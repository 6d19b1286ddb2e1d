// Stand-in for the NGUI widgets (UIWidget, UILabel, UISprite, UI2DSprite): colour, alpha, text, fill.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    protected void OnEnable()
    {
        Show(true);
    }

    protected void OnDisable()
    {
        Show(false);
    }

    /// <summary>Switched on or off after the scene has loaded, it is printed.</summary>
    protected virtual void Show(bool shown)
    {
        if (Engine.loaded)
        {
            Engine.Print(gameObject.name + (shown ? " shown" : " hidden"));
        }
    }
}

public class UILabel : UIWidget
{
    private string _text = string.Empty;
    private string _printed;

    /// <summary>Printed as "name: text" at the end of a frame in which it changed or appeared, while its panel shows.</summary>
    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }

    protected void LateUpdate()
    {
        if (Engine.loaded && _printed != _text && (_printed != null || _text.Length > 0) && Visible())
        {
            _printed = _text;
            Engine.Print(gameObject.name + ": " + _text);
        }
    }

    private bool Visible()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel.enabled && panel.alpha > 0f;
            }
        }
        return true;
    }

    /// <summary>A label that appears shows its text again.</summary>
    protected override void Show(bool shown)
    {
        _printed = null;
    }

    internal void Reprint()
    {
        _printed = null;
    }
}

public class UISprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
}
