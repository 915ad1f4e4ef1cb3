/*
 * Fits an orthographic camera to a canvas: Awake measures the canvas and screen into static fields
 * and then sets the maximum zoom on the CameraZoomClass of the same object. The static helpers
 * read those fields, so they give meaningful results only after an Awake has run. Tutorial steps
 * move the camera to preset positions, and when the tutorial completes the camera tweens back to
 * full view at the origin.
 */
using UnityEngine;

public class CustomCameraZoom : MonoBehaviour
{
    public RectTransform canvasRT;
    static float canvasPhysicalWidth;
    static float canvasPhysicalHeight;
    static float canvasRatio;
    static float screenRatio;

    static Camera cam;
    static CameraZoomClass cameraZoomClass;

    /// <summary>
    /// stepNumber indexes this array directly, so only steps 0 to 8 are valid; any other step
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static Vector3[] tutorialCameraPositions = { 
        new Vector3(-1, -1, -10), 
        new Vector3(1, 3, -10), 
        new Vector3(3, 3, -10), 
        new Vector3(1, 3, -10), 
        new Vector3(-3, 2, -10),
        new Vector3(1, 3, -10),
        new Vector3(1, 3, -10),
        new Vector3(-1, -1, -10),
        new Vector3(-1, -1, -10)
    };

    void Awake()
    {
        // Must come before GetZoomSizeMax, which reads the ratios and sizes this fills in.
        CountParameters();
        cameraZoomClass = gameObject.GetComponent<CameraZoomClass>();

        cameraZoomClass.MaxZoom_ORTOGRAPHIC = GetZoomSizeMax();

        cam = GetComponent<Camera>();
    }

    private void Start()
    {
        if (!GameSceneManager.isTutorialCompleted)
        {
            // Subscribes only when the tutorial is unfinished; the handler goes with this camera.
            TutorialStep.tutorialCompleted += OnTutorialCompleted;
        }
    }

    void OnDestroy()
    {
        TutorialStep.tutorialCompleted -= OnTutorialCompleted;
    }

    void OnTutorialCompleted()
    {
        Debug.Log("tutorial completed in CCZ");
        CamToMinZoomAndCenter();
    }

    void CountParameters()
    {
        canvasPhysicalWidth = canvasRT.rect.width * canvasRT.localScale.x;
        canvasPhysicalHeight = canvasRT.rect.height * canvasRT.localScale.y;
        canvasRatio = canvasPhysicalWidth / canvasPhysicalHeight;
        screenRatio = (float)Screen.width / (float)Screen.height;
    }

    public static float GetZoomSizeMax()
    {
        // With a 20x10 canvas (ratio 2) and a 16:9 screen (ratio 1.78), the result is the height
        // limit 10/2 = 5. On a 2.5 screen it is 20/2.5/2 = 4, so the visible width 2*4*2.5 = 20
        // exactly fills the canvas.
        if (screenRatio > canvasRatio) {
            return (canvasPhysicalWidth / screenRatio / 2f);
        }

        return (canvasPhysicalHeight / 2f);
    }

    public static Vector2 GetMovingBounds(float currCamSize) {
        // Gives how far the camera may move from centre before its view leaves the canvas. With a
        // 20x10 canvas, size 4 and ratio 1.78: y = (10-8)/2 = 1 and x = (20-14.24)/2 = 2.88. The
        // result goes negative once the view is larger than the canvas.
        return new Vector2() {
            y = (canvasPhysicalHeight - (currCamSize * 2f)) / 2,
            x = (canvasPhysicalWidth - (currCamSize * screenRatio * 2f)) / 2,
        };
    }

    public static void SetCamPosForTutor(int stepNumber) {
        LeanTween.moveLocal(cam.gameObject, tutorialCameraPositions[stepNumber], 1f).setEaseInOutSine();
    }

    void CamToMinZoomAndCenter() {
        // Both tweens run together for 3 seconds: the size eases from its current value to
        // GetZoomSizeMax while the position returns to (0,0,-10).
        LeanTween.value(cam.gameObject, (float value) => {
            cam.orthographicSize = value;
        }, cam.orthographicSize, GetZoomSizeMax(), 3f).setEaseInOutSine();

        LeanTween.moveLocal(cam.gameObject, new Vector3(0, 0, -10), 3f).setEaseInOutSine();
    }
}
