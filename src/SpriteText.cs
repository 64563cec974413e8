/*
 * Places a sign's text over a product picture as a TextMesh, and looks up named sprites from
 * resources. buildSpriteText scales a position given in 520-pixel picture units to the real
 * picture size. It then moves that position from the text box's corner to its rotated center,
 * turns it into a world point with pixToWorldPos and styles the mesh from the ProductPic. Each
 * build first calls destroyTextModel, so the sign list keeps only the newest text object.
 */
using System.Collections;

[System.Serializable]
public class SpriteText
{
    [System.NonSerialized]
    static int textWidth = 200;

    [System.NonSerialized]
    static int textHeight = 40;

    public static UnityEngine.Sprite findSpriteOut(string name)
    {
        // Loads all sprites under the spriteText resources folder on every call and returns the
        // first with exactly this name, or null.
        UnityEngine.Object[] _sprites = UnityEngine.Resources.LoadAll("spriteText", typeof(UnityEngine.Sprite));
        for (int index = 0; index < _sprites.Length; index++)
        {
            UnityEngine.Sprite _sprite = _sprites[index] as UnityEngine.Sprite;
            if (_sprite.name.Equals(name))
            {
                return _sprite;
            }
        }
        return null;
    }

    public static UnityEngine.Vector3 pixToWorldPos(double texWidth, double texHeight, double x, double y)
    {
        // Input pixels start at the picture's top-left with y downward; this recenters them on the
        // screen and flips y, so (260, 260) on a 520x520 picture maps to the screen center.
        UnityEngine.Vector3 basisPos = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector3((float)(x - texWidth / 2f + UnityEngine.Screen.width / 2f), (float)(texHeight - y - texHeight / 2f + UnityEngine.Screen.height / 2f), 0f));
        return basisPos;
    }

    public static UnityEngine.GameObject buildSpriteText(double texPosX, double texPosY, double texScale, ProductPic signProductPic, UnityEngine.Vector2 vect)
    {
        float fontSize = 30f;
        // At screen width 1440 and CameraMove.scale 1 the rate is 2.
        double texpixrate = 1f * CameraMove.scale;
        if (UnityEngine.Screen.width > 720f)
            texpixrate = UnityEngine.Screen.width / 720f * CameraMove.scale;

        double texWidth = 0;
        double texHeight = 0;

        // Any other size leaves both at 0, which zeroes position and scale and skips the offset
        // since r is then 0.
        if (Model2DAssets.sizeStr.Equals("S1"))
        {
            texWidth = 520f * texpixrate;
            texHeight = 520f * texpixrate;
        }
        else if (Model2DAssets.sizeStr.Equals("S2"))
        {
            texWidth = 800f * texpixrate;
            texHeight = 800f * texpixrate;
        }

        texPosX = texPosX * (texWidth / 520f);
        texPosY = texPosY * (texHeight / 520f);
        texScale = texScale * (texHeight / 520f);
        double width = textWidth * texScale;
        double height = textHeight * texScale;
        // r is half the box diagonal and rot2 its angle under the sign's rotation. With rotation
        // 0, width 200 and height 40, r≈101.98 and rot2≈101.31°, so x gains 100 and y gains 20,
        // moving the corner to the box center for the MiddleCenter anchor.
        double r = UnityEngine.Mathf.Sqrt((float)(width / 2f * (width / 2f) + height / 2f * (height / 2f)));

        double rot2 = signProductPic.getRotationZ() + 90f + 90f - UnityEngine.Mathf.Asin((float)(width / 2f / r)) / UnityEngine.Mathf.PI * 180f;

        if (r > 0)
        {
            texPosX += r * UnityEngine.Mathf.Sin((float)(rot2 * UnityEngine.Mathf.PI / 180f));
            texPosY += 0 - r * UnityEngine.Mathf.Cos((float)(rot2 * UnityEngine.Mathf.PI / 180f));
        }

        destroyTextModel(signProductPic);
        // Dividing by texpixrate removes the screen factor before this becomes the TextMesh scale.
        texScale = texScale * 0.075f / texpixrate;

        var _gameObject = new UnityEngine.GameObject("textMeshTest");
        if (signProductPic.signFontStyle == null || signProductPic.signFontStyle.Equals(string.Empty))
            signProductPic.signFontStyle = "OCRAEXT";

        UnityEngine.Font font = UnityEngine.Resources.Load(signProductPic.signFontStyle) as UnityEngine.Font;
        _gameObject.AddComponent("MeshRenderer");
        UnityEngine.MeshRenderer mr = _gameObject.GetComponent("MeshRenderer") as UnityEngine.MeshRenderer;
        mr.sortingOrder = 100;
        mr.sharedMaterial = font.material;
        _gameObject.AddComponent("TextMesh");
        UnityEngine.TextMesh textmesh = _gameObject.GetComponent("TextMesh") as UnityEngine.TextMesh;
        textmesh.text = signProductPic.getSign();
        textmesh.font = font;
        textmesh.fontSize = (int)fontSize;
        textmesh.color = signProductPic.signColor;
        textmesh.anchor = UnityEngine.TextAnchor.MiddleCenter;

        var newVector3 = pixToWorldPos(texWidth, texHeight, texPosX, texPosY);
        UnityEngine.Vector3 position = _gameObject.transform.position;
        position.x = newVector3.x - CameraMove.model2dpos.x;
        position.y = newVector3.y - CameraMove.model2dpos.y + vect.y;
        _gameObject.transform.position = position;

        UnityEngine.Vector3 eulerAngles = _gameObject.transform.localEulerAngles;
        eulerAngles.z = (float)(signProductPic.getRotationZ() * -1f);
        _gameObject.transform.localEulerAngles = eulerAngles;

        UnityEngine.Vector3 scale = _gameObject.transform.localScale;
        scale.x = (float)texScale;
        scale.y = (float)texScale;
        scale.z = (float)texScale;
        _gameObject.transform.localScale = scale;

        signProductPic.getSignList().Add(_gameObject);
        return _gameObject;

    }

    public static void destroyTextModel(ProductPic @object)
    {
        ArrayList _signlist = @object.getSignList();
        // Null entries are skipped; clearing afterwards keeps destroyed objects from being visited
        // again.
        for (int index = 0; index < _signlist.Count; index++)
        {
            UnityEngine.GameObject _gameobject = _signlist[index] as UnityEngine.GameObject;
            if (_gameobject != null)
                UnityEngine.Object.DestroyImmediate(_gameobject, true);
        }
        UnityEngine.Resources.UnloadUnusedAssets();
        _signlist.Clear();
    }
}
