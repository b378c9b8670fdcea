using System;
using System.Collections.Generic;

//Data we want to save
[Serializable]
public class EventData
{
    // EventIndex - EventID (unique ID)
    public List<KeyValuePair<int, byte>> activeEvents;
    // select event in event manager - index of activeEvents
    public List<KeyValuePair<int, bool>> eventFlags;

    public EventData()
    {
        activeEvents = new List<KeyValuePair<int, byte>>();
        eventFlags = new List<KeyValuePair<int, bool>>();
    }
}
