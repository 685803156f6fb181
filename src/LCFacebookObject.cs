/*
 * Keeps one host MonoBehaviour alive across scenes. The instance getter builds a GameObject with
 * this component when none is registered. Awake registers the first copy and marks it
 * DontDestroyOnLoad, and destroys any later duplicate. Each scene load clears
 * LCFacebook.onHideUnityCallbackInThis.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;


public class LCFacebookObject : MonoBehaviour
{

  #region Instance Handler

  private static LCFacebookObject lcFacebookObjectInstance = null;

  public static LCFacebookObject instance
  {
    get {
      // AddComponent runs Awake at once on the new active GameObject, so the new component is
      // registered before the getter returns it.
      CheckInstance();
      return lcFacebookObjectInstance;
    }
  }

  private void Awake()
  {
    CheckInstance(this);
  }

  void OnLevelWasLoaded(int level)
  {
    WELROFEN.LCFacebook.onHideUnityCallbackInThis = null;
  }

  private static void CheckInstance()
  {
    CheckInstance(null);
  }

  private static void CheckInstance(LCFacebookObject newLCFacebookObject)
  {
    if(newLCFacebookObject != null)
    {
      if(lcFacebookObjectInstance != null)
      {
        DestroyObject(newLCFacebookObject.gameObject);
      }
      else
      {
        lcFacebookObjectInstance = newLCFacebookObject;
        DontDestroyOnLoad(newLCFacebookObject.gameObject);
      }
    }
    else
    {
      if(lcFacebookObjectInstance == null)
      {
        GameObject MainLCObj = new GameObject("LCFacebook(AutoCreated)");
        MainLCObj.AddComponent<LCFacebookObject>();
      }
    }
  }

  #endregion


  #region Etc

  new public Coroutine StartCoroutine(IEnumerator Iteration)
  {
    return base.StartCoroutine(Iteration);
  }

  #endregion
}
