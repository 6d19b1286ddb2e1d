// Stand-in for NGUI's UIButton and UIKeyBinding: a key that clicks the button on its object.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    protected void Update()
    {
        if (Input.GetKeyDown(keyCode))
        {
            UIButton button = GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Execute(button.onClick);
            }
        }
    }

}
