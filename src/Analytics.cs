using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Event builder on the "Analytics" GameObject: AddData collects parameters, SendData reports the
/// event with them (to the log; nothing leaves the machine) and clears them.
/// </summary>
public class Analytics : MonoBehaviour
{
    private Dictionary<string, string> m_data = new Dictionary<string, string>();

    public void AddData(string key, string value)
    {
        m_data[key] = value;
    }

    public void SendData(string eventKey)
    {
        StringBuilder sb = new StringBuilder("[Analytics] " + eventKey);
        foreach (KeyValuePair<string, string> pair in m_data)
        {
            sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
        }
        Debug.Log(sb.ToString());
        ClearData();
    }

    public void ClearData()
    {
        m_data.Clear();
    }
}
