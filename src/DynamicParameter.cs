/*
 * Keeps one serialized value for each kind (bool, int, string, GameObject) plus a type tag, each
 * behind a plain get/set property with no checks. Nothing here links the tag to the value that is
 * read, so callers must check type themselves.
 */
using ParameterType = EZButtonParameters.ParameterType;
using UnityEngine;

public class DynamicParameter : MonoBehaviour {

    [SerializeField]
    ParameterType m_type;
    [SerializeField]
    bool m_bool;
    [SerializeField]
    int m_int;
    [SerializeField]
    string m_string = string.Empty;
    [SerializeField]
    GameObject m_go;

    public ParameterType type
    {
        get { return m_type; }
        set { m_type = value; }
    }
    public bool boolParameter
    {
        get { return m_bool; }
        set { m_bool = value; }
    }
    public int intParameter
    {
        get { return m_int; }
        set { m_int = value; }
    }
    public string stringParameter
    {
        get { return m_string; }
        set { m_string = value; }
    }
    public GameObject goParameter
    {
        get { return m_go; }
        set { m_go = value; }
    }
}
