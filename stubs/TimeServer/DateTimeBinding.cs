// Stand-in for the native Android date/time binding (not the real plug-in): it reports that the
// device uses automatic network time, so the "wrong date/time" dialog is never needed.
using UnityEngine;

public class DateTimeBinding
{
    private static DateTimeBinding m_instance;

    public static DateTimeBinding instance
    {
        get { return m_instance ?? (m_instance = new DateTimeBinding()); }
    }

    /// <summary>
    /// True when automatic time is off and the warning should be shown; automatic time is on here.
    /// </summary>
    public bool showMessage = false;

    private string[] m_message = new string[4];

    public void SetMessage(string title, string message, string yes, string no)
    {
        m_message = new string[] { title, message, yes, no };
    }

    public void ShowMessage()
    {
        Debug.Log("[DateTimeBinding] " + string.Join(" | ", m_message));
    }
}
