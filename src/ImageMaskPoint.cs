/*
 * A changeable pair of double coordinates, set by the constructor and updated in place through its
 * setters.
 */
using System;


[Serializable]
public class ImageMaskPoint {

	private double x;
	
	private double y;

	public ImageMaskPoint(double x,double y)
	{
		this.x = x;
		this.y = y;
	}

	

	public virtual  double getX() {
		return x;
	}

	

	public virtual  void setX(double x) {
		this.x = x;
	}

	

	public virtual  double getY() {
		return y;
	}

	

	public virtual  void setY(double y) {
		this.y = y;
	}

	
}
