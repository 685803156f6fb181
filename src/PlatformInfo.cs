/// <summary>
/// A notice from the platform server, kept in LCPlatform.noticeList.
/// </summary>
public class NOTICEINFO
{
}

/// <summary>
/// An event from the platform server, kept in LCPlatform.eventList.
/// </summary>
public class EVENTINFO
{
}

/// <summary>
/// An event's reward, kept in LCPlatform.eventReward.
/// </summary>
public class EVENTREWARDINFO
{
}
