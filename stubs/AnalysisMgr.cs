// Stand-in for the analytics service: AnalysisMgr.Inst.OnUIEvent(name) prints the event.
using UnityEngine;

public class AnalysisMgr
{
    static AnalysisMgr s_Inst = new AnalysisMgr();

    public static AnalysisMgr Inst { get { return s_Inst; } }

    public void OnUIEvent(string eventName) { Debug.Log("AnalysisMgr.OnUIEvent(" + eventName + ")"); }
}
