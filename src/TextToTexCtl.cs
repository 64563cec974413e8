/// <summary>
/// Toggles the text-to-texture view. Any open drawing view is closed first, calling
/// setUVTextureToPart when it was 3D and then setPartTextureToUV, before isShowView flips and the
/// model is hidden or shown.
/// </summary>
[System.Serializable]
public class TextToTexCtl
{
    [System.NonSerialized]
    public static bool isShowView;

    [System.NonSerialized]
    public static bool isSetTextToTex;

    [System.NonSerialized]
    public static bool isSetTextToTex2;

    [System.NonSerialized]
    public static UnityEngine.Rect oldRect;

    public static void showView()
    {
        if (DrawTexCtl.isShowView)
        {
            if (DrawTexCtl.isShow3DView)
            {
                DrawTexCtl.setUVTextureToPart();
            }
            DrawTexCtl.isShowView = false;
            DrawTexCtl.isShow3DView = false;
            DrawTexCtl.isDrawing = false;
            DrawTexCtl.isShowView = false;
            DrawTexCtl.setPartTextureToUV();
        }
        // Closing the view sets isSetTextToTex and shows the model again; opening it hides the
        // model.
        if (isShowView)
        {
            TextToTexCtl.isSetTextToTex = true;
            TextToTexCtl.isShowView = false;
            ModelAssets.showModel();
        }
        else
        {
            TextToTexCtl.isShowView = true;
            ModelAssets.hideModel();
        }
    }
}
