// Stand-in for NGUI's UIInput: keeps the typed value and shows it on its label (as '*'s for a
// password); Submit runs the onSubmit delegates (not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        Password
    }

    public enum OnReturnKey
    {
        Default,
        Submit
    }

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public bool hideInput;
    // 0 means no limit.
    public int characterLimit;
    public Color activeTextColor = Color.white;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    private string _value = string.Empty;

    public string value
    {
        get { return _value; }
        set
        {
            var v = value ?? string.Empty;
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            _value = v;
            if (label != null)
            {
                label.text = inputType == InputType.Password ? new string('*', v.Length) : v;
            }
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    // There is no keyboard focus to give up.
    public void RemoveFocus()
    {
    }

    // The Return key: runs every onSubmit delegate.
    public void Submit()
    {
        foreach (var d in new List<EventDelegate>(onSubmit))
        {
            if (d != null)
            {
                d.Execute();
            }
        }
    }
}
