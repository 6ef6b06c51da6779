/*
 * Marks each GameObject in collidedItems with a sphere gizmo of gizmosRadius in gizmosColor, wired
 * or solid by wireSphere, each time the editor draws gizmos; callers fill the list through
 * AddCollidingItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEditorGizmos : MonoBehaviour
{
    // Variables 

    public bool wireSphere;

    public List<GameObject> collidedItems = new List<GameObject>();

    public float gizmosRadius = 10f;
    public Color gizmosColor = new Color(1f, 0f, 0f, 1f);

    void OnDrawGizmos()
    {
        Gizmos.color = gizmosColor;

        // PatternGenerationTool clears this list before it destroys items.
        foreach (var _item in collidedItems)
        {
            if (wireSphere)
            {
                Gizmos.DrawWireSphere(_item.transform.position, gizmosRadius);
            }
            else
            {
                Gizmos.DrawSphere(_item.transform.position, gizmosRadius);
            }
        }

    }

    public void AddCollidingItem(GameObject item)
    {
        collidedItems.Add(item);
    }
}
