/*
 * Walks through every coin pattern under Resources/Items/CoinPatterns one at a time. Each Update
 * step generates the next pattern, waits a frame, then raises needCollectInfo and idles until
 * other code calls InfoCollected; after the last pattern allPatternGenerated is set.
 * GeneratePattern clears the ItemEditorGizmos list, removes every item-tagged object and asks the
 * ItemGeneration component on this object for the new pattern.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatternGenerationTool : MonoBehaviour
{
	private ItemEditorGizmos itemGizmos;
	
	public bool needCollectInfo;
	
	private bool waitOneFrame;
	
	public bool allPatternGenerated;
	int maxScaleFactor = 3;
	int scaleFactorIndex;
	Vector3 baseScale;
	public int patternIndex;
	int patternCount;
	public List<GameObject> collindingItems = new List<GameObject>();
	
	void Start()
	{
		itemGizmos = GameObject.Find("ItemController").GetComponent<ItemEditorGizmos>();
		
		Object[] _coinPatterns = Resources.LoadAll("Items/CoinPatterns/");
		patternCount = _coinPatterns.Length;
	}

	void Update ()
	{
		if (needCollectInfo)
		{
			return;
		}

		if (waitOneFrame)
		{
			waitOneFrame = false;
			needCollectInfo = true;
			return;
		}
		
		if (patternIndex < patternCount)
		{
			// The index is raised before use, so with three patterns CreatePatterns receives 1, 2
			// and 3.
			patternIndex++;
			GeneratePattern(patternIndex);
			waitOneFrame = true;
			return;
		}

		allPatternGenerated = true;
	}

	void ScaleObstacles(int index)
	{
		Transform _container = transform.GetChild(0).FindChild("Obstacle_Container");

		foreach (Transform _child in _container)
		{
			if (_child.tag == "obstacles")
			{
				_child.localScale *= 0.5f;
			}
		}
	}

	void ResetObstaclesScale(int index)
	{
		Transform _container = transform.GetChild(0).FindChild("Obstacle_Container");

		if (_container)
		{
			for (int i = scaleFactorIndex - 1; i > 0; i--)
			{
				foreach (Transform _child in _container)
				{
					if (_child.tag == "obstacles")
					{
						_child.localScale *= 2f;
					}
				}
			}
		}

		scaleFactorIndex = 0;
	}

	public void GeneratePattern(int index)
	{
		itemGizmos.collidedItems.Clear();

		foreach (GameObject _itemToDestroy in GameObject.FindGameObjectsWithTag("item"))
		{
			// DestroyImmediate removes the old items at once, so they are gone before
			// CreatePatterns adds the new ones in the same frame.
			DestroyImmediate(_itemToDestroy);
		}

		GetComponent<ItemGeneration>().CreatePatterns(index);
	}

	public void AddCollidingItem(GameObject item)
	{
		collindingItems.Add(item);
	}

	public void EmptyCollidingItemList()
	{
		collindingItems.Clear();
	}

	public void InfoCollected()
	{
		needCollectInfo = false;
	}
}
