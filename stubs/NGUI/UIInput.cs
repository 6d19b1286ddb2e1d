// Stand-in for NGUI's UIInput: takes typed characters while selected, Backspace deletes, Return submits.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool isSelected;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    private string _value = string.Empty;

    public string value
    {
        get { return _value; }
        set
        {
            // Unlike NGUI's UIInput, setting the value runs no validation, character limit or
            // onChange callbacks.
            _value = value ?? string.Empty;
            if (label != null)
            {
                label.text = _value;
            }
        }
    }

    protected void Update()
    {
        if (!isSelected)
        {
            return;
        }
        string typed = _value;
        foreach (char c in Input.inputString)
        {
            if (!char.IsControl(c))
            {
                typed += c;
            }
        }
        if (Input.GetKeyDown(KeyCode.Backspace) && typed.Length > 0)
        {
            typed = typed.Substring(0, typed.Length - 1);
        }
        if (typed != _value)
        {
            value = typed;
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            EventDelegate.Execute(onSubmit);
        }
    }
}
