using System;
using System.Globalization;

/// <summary>
/// Converts the placement SendData writes as transformData_n back and forth, and puts a saved one
/// back on the picture of a layer.
/// </summary>
[System.Serializable]
public class TransformDataUtil
{
	/// <summary>
	/// The six numbers of the matrix "a,b,c,d,tx,ty" (b and c are 0), e.g. "0.5,0,0,0.5,130,65".
	/// </summary>
	public static string valueToString(TransformData data)
	{
		return String.Format(CultureInfo.InvariantCulture, "{0},0,0,{1},{2},{3}", data.a, data.d, data.tx, data.ty);
	}

	/// <summary>
	/// Null for an empty text (a work saved without a placement).
	/// </summary>
	public static TransformData stringToValue(string str)
	{
		if (str == null || str.Equals(string.Empty))
			return null;
		string[] v = str.Split(new char[]{','});
		return new TransformData(parse(v[0]), parse(v[3]), parse(v[4]), parse(v[5]));
	}

	private static double parse(string str)
	{
		return Double.Parse(str, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Puts a placement back on the type-3 object of the layer, or on its picture entry (entry 0 for
	/// shoes with several pictures, the entry at its layerIndex for jeans), by inverting SendData's
	/// a = scale*limitScale/(imageSizeLimit/shorterSide*1.5384616), tx = uvX*800*0.65 and
	/// ty = (800-height*limitScale*scale-uvY*800)*0.65. Nothing changes without a placement or picture.
	/// </summary>
	public static void flashToU3d(TransformData data, string layerId)
	{
		ProductPic obj = Model2DAssets.getType3ObjectByLayer(layerId);
		if (data == null || obj == null)
			return;
		bool morePic = Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic;
		if (morePic || Model2DAssets.product.Category.Equals(CategoryType.JEANS))
		{
			int index = morePic ? 0 : obj.layerIndex;
			PicInfo picInfo = index < obj.chartletTexArr.Count ? obj.chartletTexArr[index] as PicInfo : null;
			if (picInfo == null || picInfo.pic == null)
				return;
			double[] p = place(data, picInfo.pic.width, picInfo.pic.height, picInfo.limitScale, picInfo.scale);
			picInfo.setPosition((float)p[0], (float)p[1], (float)p[2]);
		}
		else if (obj.picWidth != 0)
		{
			double[] p = place(data, obj.picWidth, obj.picHeight, obj.limitScale, obj.scale);
			obj.uvX = p[0];
			obj.uvY = p[1];
			obj.scale = p[2];
		}
	}

	/// <summary>
	/// uvX, uvY and scale; a limitScale of 0 wrote a as 0, so the scale is kept then.
	/// </summary>
	private static double[] place(TransformData data, double width, double height, double limitScale, double scale)
	{
		if (limitScale != 0)
			scale = data.a * (Model2DAssets.imageSizeLimit / Math.Min(width, height) * 1.5384616f) / limitScale;
		double uvY = (800 - height * limitScale * scale - data.ty / 0.65f) / 800;
		return new double[]{data.tx / (800 * 0.65f), uvY, scale};
	}
}
