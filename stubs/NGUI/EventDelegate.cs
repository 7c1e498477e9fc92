// Stand-in for NGUI's EventDelegate: runs a callback, or a method of a MonoBehaviour found by name
// whatever its access, with the values put in its parameters (not NGUI's code).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;

        public Parameter(object val)
        {
            value = val;
        }
    }

    private readonly Callback _callback;
    private readonly MonoBehaviour _target;
    private readonly MethodInfo _method;
    private readonly Parameter[] _parameters;

    public EventDelegate()
    {
        _parameters = new Parameter[0];
    }

    public EventDelegate(Callback call)
    {
        _callback = call;
        _parameters = new Parameter[0];
    }

    // One parameter slot per argument of the named method.
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        for (var type = target.GetType(); type != null && _method == null; type = type.BaseType)
        {
            foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == methodName)
                {
                    _method = m;
                    break;
                }
            }
        }
        _parameters = new Parameter[_method != null ? _method.GetParameters().Length : 0];
    }

    public Parameter[] parameters
    {
        get { return _parameters; }
    }

    // False when there is nothing to run (an empty delegate, or a destroyed or missing target).
    public bool Execute()
    {
        if (_callback != null)
        {
            _callback();
            return true;
        }
        if (_method == null || _target == null)
        {
            return false;
        }
        var args = new object[_parameters.Length];
        for (var i = 0; i < args.Length; i++)
        {
            args[i] = _parameters[i] != null ? _parameters[i].value : null;
        }
        try
        {
            _method.Invoke(_target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }
}
