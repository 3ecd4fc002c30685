using UnityEngine;

[AddComponentMenu("EZ GUI/Maya/Button Parameters")]
public class EZButtonParameters : MonoBehaviour
{
    /// <summary>
    /// A null Target is filled from GameObject.Find the first time parameters are sent, and that
    /// object is kept for later calls.
    /// </summary>
    public string gameObjectName; // an optional game object name used only if the target is not specified
    public string methodToInvoke; // required name of the method to invoke on the target

    // These are supplied as as example for people that wish to parameterize their
    // button methods. Feel free to modify or add your own types.

    public string paramString;

    public int paramInt;

    public float paramFloat;

    public GameObject paramGameObject;

    public Object paramObject;

    public enum ParameterType
    {
        _None,
        _string,
        _int,
        _float,
        _gameObject,
        _object,
    }

    public ParameterType parameterType;

    public GameObject Target;

    private void SendParameters()
    {
        // The _None case leaves this null, which sends the message with no argument.
        object paramObjectToSend = null;

        switch (parameterType)
        {
            case ParameterType._None:
                break;
            case ParameterType._int:
                paramObjectToSend = paramInt;
                break;
            case ParameterType._float:
                paramObjectToSend = paramFloat;
                break;
            case ParameterType._string:
                paramObjectToSend = paramString;
                break;
            case ParameterType._gameObject:
                paramObjectToSend = paramGameObject;
                break;
            case ParameterType._object:
                paramObjectToSend = this.paramObject;
                break;
            default:
                break;
        }

        if (Target == null)
        {
            Target = GameObject.Find(gameObjectName);
        }

        if (Target != null)
        {
            // A null string or object parameter also goes to the no-argument overload.
            if (paramObjectToSend != null)
            {
                // DontRequireReceiver lets a missing method pass silently, so a mistyped
                // methodToInvoke shows no error.
                Target.SendMessage(methodToInvoke, paramObjectToSend, SendMessageOptions.DontRequireReceiver);
            }
            else 
            {
                Target.SendMessage(methodToInvoke, SendMessageOptions.DontRequireReceiver);
            }
        }
        else 
        {
            Debug.LogWarning("SendParameters called with no target to receive the message.");
        }
    }
}
