// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenColor): a factor moved over the duration.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;
    private bool _forward = true;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Back to the start of the current direction.</summary>
    public void ResetToBeginning()
    {
        _factor = _forward ? 0f : 1f;
        Sample(_factor);
    }

    private void Play(bool forward)
    {
        _forward = forward;
        // Resuming from the value the target holds now differs from NGUI, which carries on from
        // the tween's own factor.
        float current = CurrentFactor();
        if (current >= 0f)
        {
            _factor = current;
        }
        enabled = true;
    }

    protected void Update()
    {
        // Unlike NGUI's UITweener, this steps linearly on scaled Time.deltaTime, with no delay,
        // animation curve, loop or ping-pong style.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        _factor = Mathf.Clamp01(_factor + (_forward ? step : -step));
        Sample(_factor);
        if (_factor == (_forward ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Sets the tweened value for a factor; 0 and 1 give exactly "from" and "to".</summary>
    protected abstract void Sample(float factor);

    /// <summary>The factor the tweened value is at now, or -1 when it cannot be told.</summary>
    protected virtual float CurrentFactor()
    {
        return -1f;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    private UIPanel _panel;
    private UIWidget _widget;

    private float value
    {
        get
        {
            Find();
            return _panel != null ? _panel.alpha : _widget != null ? _widget.alpha : from;
        }
        set
        {
            Find();
            if (_panel != null)
            {
                _panel.alpha = value;
            }
            else if (_widget != null)
            {
                _widget.alpha = value;
            }
        }
    }

    private void Find()
    {
        if (_panel == null && _widget == null)
        {
            _panel = GetComponent<UIPanel>();
            if (_panel == null)
            {
                _widget = GetComponent<UIWidget>();
            }
        }
    }

    protected override void Sample(float factor)
    {
        value = factor >= 1f ? to : factor <= 0f ? from : from + (to - from) * factor;
    }

    protected override float CurrentFactor()
    {
        if (from == to)
        {
            return -1f;
        }
        return Mathf.Clamp01((value - from) / (to - from));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = factor >= 1f ? to : factor <= 0f ? from : from + (to - from) * factor;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float factor)
    {
        // Only widgets are coloured here; NGUI's TweenColor also handles renderers and lights.
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = factor >= 1f ? to : factor <= 0f ? from : Color.Lerp(from, to, factor);
        }
    }
}
