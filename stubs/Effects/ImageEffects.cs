// Stand-in for the camera image effects (CC_Pixelate, CC_AnalogTV, Fisheye, NoiseAndGrain): switching is printed.
using UnityEngine;

/// <summary>
/// Only prints when switched on or off; unlike the real image effect, nothing is rendered and scale
/// is ignored.
/// </summary>
public class CC_Pixelate : MonoBehaviour
{
    public float scale;

    void OnEnable()
    {
        Engine.Print("CC_Pixelate on");
    }

    void OnDisable()
    {
        Engine.Print("CC_Pixelate off");
    }
}

public class CC_AnalogTV : MonoBehaviour
{
    void OnEnable()
    {
        Engine.Print("CC_AnalogTV on");
    }

    void OnDisable()
    {
        Engine.Print("CC_AnalogTV off");
    }
}

public class Fisheye : MonoBehaviour
{
    public float strengthX;

    void OnEnable()
    {
        Engine.Print("Fisheye on");
    }

    void OnDisable()
    {
        Engine.Print("Fisheye off");
    }
}

public class NoiseAndGrain : MonoBehaviour
{
    void OnEnable()
    {
        Engine.Print("NoiseAndGrain on");
    }

    void OnDisable()
    {
        Engine.Print("NoiseAndGrain off");
    }
}
