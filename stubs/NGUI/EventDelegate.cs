// Stand-in for NGUI's EventDelegate: a method of a behaviour, called by name, or a plain callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    private readonly MonoBehaviour _target;
    private readonly string _methodName;
    private readonly Action _callback;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    public EventDelegate(Action callback)
    {
        _callback = callback;
    }

    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
            return;
        }
        if (_target == null)
        {
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = _target.GetType(); type != null; type = type.BaseType)
        {
            // Only parameterless methods are found here, while NGUI's EventDelegate also binds
            // methods that take parameters.
            MethodInfo method = type.GetMethod(_methodName, flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(_target, null);
                return;
            }
        }
        // A missing method throws here, where NGUI logs an error instead.
        throw new MissingMethodException(_target.GetType().Name, _methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}
