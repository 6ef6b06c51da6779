/*
 * Represents a portion's spline as a chain of points, each holding a local position and the
 * percent of the path where it sits. CreateItem walks the chain until it reaches the segment that
 * spans the requested percent, then spawns the item at the linearly interpolated position in the
 * parent's space. SplitPoint adds a second branch, so the chain becomes a tree, and spawns one
 * item on each side. ToJSON and the JSONClass constructors write and read the same nested shape.
 */
using UnityEngine;
using SimpleJSON;

public class Point
{
	public Vector3 position;
	public float percent;

	protected Point nextPoint;

	public Point(Vector3 pos, float per)
	{
		this.position = pos;
		this.percent = per;
	}

	public Point(JSONClass input)
	{
		this.position = new Vector3(input["positionX"].AsFloat,input["positionY"].AsFloat,input["positionZ"].AsFloat);
		this.percent = input["percent"].AsFloat;

		// Four base fields means no nextPoint is present. A child with more than five fields
		// (base, nextPoint and leftPoint) is read as a SplitPoint.
		if(input.Count > 4)
		{
			if(input["nextPoint"].AsObject.Count > 5)
			{
				this.nextPoint = new SplitPoint(input["nextPoint"].AsObject);
			}
			else
			{
				this.nextPoint = new Point(input["nextPoint"].AsObject);
			}
		}
	}
	
	public Point GetNextPoint()
	{
		return this.nextPoint;
	}

	/// <summary>
	/// Appends p at the tail by walking nextPoint recursively.
	/// </summary>
	public void AddPoint(Point p)
	{
		if(this.nextPoint != null)
		{
			this.nextPoint.AddPoint(p);
		}
		else
		{
			this.nextPoint = p;
		}
	}

	public virtual void CreateItem(float neededPercent, GameObject item, Transform parentTform)
	{
		if(nextPoint != null)
		{
			// Example: this point at percent 0.2, position (0,0,0) and the next at 0.6, position
			// (0,0,4); a neededPercent of 0.3 gives t = 0.1/0.4 = 0.25 and spawns the item at
			// local (0,0,1). A point with no nextPoint spawns nothing.
			if(this.nextPoint.percent < neededPercent)
			{
				this.nextPoint.CreateItem(neededPercent, item, parentTform);
			}
			else
			{
				GameObject newCoin = (GameObject) GameObject.Instantiate(item, parentTform.TransformPoint(this.position + (this.nextPoint.position - this.position) * (neededPercent - this.percent) / (this.nextPoint.percent - this.percent)), Quaternion.identity);
				newCoin.transform.parent = parentTform;
			}
		}
	}
	public virtual JSONNode ToJSON()
	{
		JSONNode node = new JSONClass();
		node["positionX"] = new JSONData(this.position.x);
		node["positionY"] = new JSONData(this.position.y);
		node["positionZ"] = new JSONData(this.position.z);
		node["percent"] = new JSONData(this.percent);
		if(nextPoint != null)
		{
			node["nextPoint"] = this.nextPoint.ToJSON();
		}
		return node;
	}
}


public class SplitPoint : Point
{
	protected Point leftPoint;

	public SplitPoint(Vector3 pos, float per) : base(pos, per)
	{

	}

	public SplitPoint(JSONClass input) : base(input)
	{
		if(input.Count > 4)
		{
			if(input["leftPoint"].AsObject.Count > 5)
			{
				this.leftPoint = new SplitPoint(input["leftPoint"].AsObject);
			}
			else
			{
				this.leftPoint = new Point(input["leftPoint"].AsObject);
			}
		}
	}

	public void SetLeftPoint(Point p)
	{
		this.leftPoint = p;
	}

	public Point GetLeftPoint()
	{
		return this.leftPoint;
	}

	public override void CreateItem(float neededPercent, GameObject item, Transform parentTform)
	{
		// Only the nextPoint percent decides between recursing down both branches and spawning
		// here. In that case one item goes on each branch, interpolated against that branch's own
		// endpoint.
		if(this.nextPoint.percent < neededPercent)
		{
			this.nextPoint.CreateItem(neededPercent, item, parentTform);
			this.leftPoint.CreateItem(neededPercent, item, parentTform);
		}
		else
		{
			GameObject newCoin = (GameObject) GameObject.Instantiate(item, parentTform.TransformPoint(this.position + (this.nextPoint.position - this.position) * (neededPercent - this.percent) / (this.nextPoint.percent - this.percent)), Quaternion.identity);
			newCoin.transform.parent = parentTform;
			GameObject newCoin1 = (GameObject) GameObject.Instantiate(item, parentTform.TransformPoint(this.position + (this.leftPoint.position - this.position) * (neededPercent - this.percent) / (this.leftPoint.percent - this.percent)), Quaternion.identity);
			newCoin1.transform.parent = parentTform;
		}
	}

	public override JSONNode ToJSON()
	{
		JSONNode node = base.ToJSON();
		// leftPoint is written after the base fields, matching the field count that the
		// constructor checks.
		node["leftPoint"] = this.leftPoint.ToJSON();
		return node;
	}
}
