using UnityEngine;
using System.IO;

public class ShopScreenShotUtil : MonoBehaviour {

	const float SCREEN_SHOT_WIDTH = 512.0f;
    public const string CAPTURE_FILE_NAME = "ShopLotteryShare.png";
	
    /// <summary>
    /// Set in Awake; Shot and the Camera property read it, so they need an instance to have woken
    /// first.
    /// </summary>
    private static ShopScreenShotUtil mInstance;

	private static string mPicturePath;


	public Camera captureCamera;
	
	void Awake(){

		mInstance = this;

	}


    public static void Shot(){
        mInstance.TackCapture();
    }

    //只屏幕截截相机拍摄的内容 不包括UI相机的。
    void TackCapture()
    {

		// Scales the screen size so the width becomes 512 while the aspect is kept, e.g. a
		// 1024x768 screen gives ratio 0.5 and a 512x384 capture.
		float ratio = SCREEN_SHOT_WIDTH / Screen.width;
		CaptureCamera(captureCamera, new Rect(0, 0, Screen.width * ratio, Screen.height*ratio), GetPicturePath());
		                   
    }

	//将调用相机的内容拍摄下来并保存为文件。
    void CaptureCamera(Camera camera,Rect rect,string imgPath)
    {
        
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        Texture2D t = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24 ,false);

		camera.targetTexture = rt;
        camera.Render();

        // ReadPixels copies from the active render texture, so it must be set before reading.
        RenderTexture.active = rt;
		t.ReadPixels(rect, 0, 0);
		t.Apply();

		// Detaching the texture lets the camera draw to the screen again before rt is destroyed.
		camera.targetTexture = null;
		RenderTexture.active = null;
		Object.Destroy(rt);

		byte[] bytes = t.EncodeToPNG();
		Object.Destroy(t);
        File.WriteAllBytes(imgPath, bytes);
    }


	public static string GetPicturePath(){

		// Built once and cached, so later calls return the same file path.
		if(string.IsNullOrEmpty(mPicturePath)){

			mPicturePath = Application.persistentDataPath+"/"+ShopScreenShotUtil.CAPTURE_FILE_NAME;
		}

		return mPicturePath;
	}


	//第一次运行时把自带的分享图片拷贝到分享图片路径
	public static void CopyPictureToPicturePath(){
		Texture2D picture = Resources.Load<Texture2D>("cloud_ball");
		// Overwrites any capture already saved at the shared path.
		File.WriteAllBytes(GetPicturePath(), picture.EncodeToPNG());
	}

	// 获取或设置 拍摄的相机
	public static Camera Camera {
        get {
            return ShopScreenShotUtil.mInstance.captureCamera;
        }
        set {
            ShopScreenShotUtil.mInstance.captureCamera = value; 
        }
	}
}
