/*
 * Holds the server-reported client version; its Unity callbacks do nothing.
 */
using UnityEngine;

public class PZGamePlatform : MonoBehaviour
{
  public static string CLIENT_VERSION_FROM_SERVER = null;

    void Start()
    {

    }

    void Update()
    {

    }
}
