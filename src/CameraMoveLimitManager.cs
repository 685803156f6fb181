/*
 * Holds four public per-direction limit flags and a static instance that is set in Awake and
 * cleared on destroy.
 */
using UnityEngine;

public class CameraMoveLimitManager : MonoBehaviour {

    public static CameraMoveLimitManager instance;

    public bool isLimitRight;
    public bool isLimitLeft;
    public bool isLimitUp;
    public bool isLimitDown;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

}
