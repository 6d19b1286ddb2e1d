/*
 * Copies GameManager.multiplier into the UILabel on the same object every frame; the label is
 * fetched once in Start.
 */
using UnityEngine;

public class MultiplierDisplay : MonoBehaviour
{   
    UILabel     multiplierLabel;
    
    void Start()
    { 
        multiplierLabel = GetComponent<UILabel>();
    }

    void Update()
    {
        multiplierLabel.text = GameManager.multiplier.ToString();
    }
}
