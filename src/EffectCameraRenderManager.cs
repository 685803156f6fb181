/*
 * Captures one frame from the effect camera into a readable texture, then reports success through
 * the given callback.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

public class EffectCameraRenderManager : MonoBehaviour
{
    [SerializeField]
    private Camera effectCamera;

    public Texture2D effectTex = null;

    void Start()
    {
    }

    public IEnumerator Co_EffectTexture()
	{
		yield return new WaitForEndOfFrame();
	}

	public IEnumerator MakeEffectTexture(LCCallbackOnFinish callback)
	{
		effectCamera.gameObject.SetActive(true);

		int cameraWidth = effectCamera.pixelWidth;
		int cameraHeight = effectCamera.pixelHeight;

		// The end-of-frame wait must come before ReadPixels, which copies from the render target
		// made active next.
		yield return new WaitForEndOfFrame();
		
		RenderTexture.active = effectCamera.targetTexture;
		effectCamera.Render();

		// RGB24 has no alpha channel. The texture uses the camera's pixel size, which was read
		// before the wait.
		effectTex = new Texture2D(cameraWidth, cameraHeight, TextureFormat.RGB24, false);
		effectTex.ReadPixels(new Rect(0, 0, cameraWidth, cameraHeight), 0, 0);
		RenderTexture.active = null;

		effectTex.Apply();
		
		effectCamera.gameObject.SetActive(false);
		
		SaveImage(callback); 
		yield return null;
	}

	void SaveImage(LCCallbackOnFinish successCallback)
	{
       LCCallback.JoinRequest(successCallback, new LCCallbackVoidFromFinish(Save));
	}

	void Save(LCCallbackOnFinish callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
}
