/*
 * Holds a static handle to the last-awakened instance and its panel references. Inst is null until
 * Awake has run.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    private static UIController _Inst;

    public static UIController Inst
    {
        get
        {
            return _Inst;
        }
    }

    public StartUI m_StartUI;
    public PlayingUI m_PlayingUI;
    public EndUI m_EndUI;
    public PauseUI m_PauseUI;
    public SetUI m_SetUI;

    public GameObject m_StartPlane;

    private void Awake()
    {
        _Inst = this;
    }
}
