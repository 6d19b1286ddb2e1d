/*
 * Scene-found, cached instance that fades a cover panel by playing its NGUI TweenAlpha forward to
 * tween in and in reverse to tween out.
 */
using UnityEngine;

public class MainTitleCoverPanelManager : MonoBehaviour
{
    public TweenAlpha tweenAlpha;

    static MainTitleCoverPanelManager _instance;
    
    public static MainTitleCoverPanelManager Instance
    {
        get
        {
            if( _instance == null ) 
            {
                _instance = FindObjectOfType(typeof(MainTitleCoverPanelManager)) as MainTitleCoverPanelManager;
            }
            return _instance;
        }
    }

    public void TweenIn()
    {
        tweenAlpha.PlayForward();
    }
    
    public void TweenOut()
    {
        tweenAlpha.PlayReverse();
    }
}
