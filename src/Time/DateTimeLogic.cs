using System;
using Melmera;

/// <summary>
/// The trusted clock: server time once DateTimeServerU has synced, the device clock before.
/// </summary>
public class DateTimeLogic : Melmera.Game.IDateTimeFeeder
{
    private static DateTimeLogic m_instance;

    public static DateTimeLogic instance
    {
        get { return m_instance ?? (m_instance = new DateTimeLogic()); }
    }

    public bool synced
    {
        get { return DateTimeServerU.synced; }
    }

    public DateTime UtcNow
    {
        get { return synced ? DateTimeServerU.UtcNow : DateTime.UtcNow; }
    }

    public DateTime Now
    {
        get { return UtcNow.ToLocalTime(); }
    }
}
