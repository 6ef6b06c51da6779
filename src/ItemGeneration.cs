/*
 * Builds nine parallel item lanes for a level piece, each a chain of Point objects read from the
 * vertices of child meshes whose names contain "item", then places coins, bonuses and gems along
 * them. Generate computes the lanes once per prefab name and stores them, with the piece length,
 * in ItemController's static dictionaries. Later copies reuse the same arrays and only add their
 * length to ItemController.distance. BuildLine turns each vertex pair of a mesh into a rung of
 * nine points; when a second mesh exists, its lanes are built first and the main lanes branch into
 * them through SplitPoint. Items come from an ItemController pattern, spawned over frames by the
 * coroutine Generate starts or all at once by CreatePatterns; both index itemLines, so Generate
 * must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemGeneration : MonoBehaviour
{
    Transform itemHandler;

    int coinsLeft;
    /// <summary>
    /// Heads of the nine lanes, indexed 0 to 8 in the layout BuildLine gives; copies of the same
    /// prefab share one array taken from the cache.
    /// </summary>
    Point[] itemLines;

    public bool ShowLines;

    /// <summary>
    /// Piece length: the sum of distances between consecutive rung midpoints, set by BuildLine or
    /// read back from the cache.
    /// </summary>
    float distance;
    bool isInited = false;

    /// <summary>
    /// GameObject name without the clone suffix, used both as the cache key and to look up
    /// patterns.
    /// </summary>
    string portionName;

    /// <summary>
    /// Returns the cached array itself, so changing its entries changes the lanes of every copy of
    /// this prefab.
    /// </summary>
    public Point[] GetItemLines()
    {
        return itemLines;
    }


    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Draws the chain starting at p in world space, passing each position through this transform,
    /// following next points and, for a SplitPoint, also the branch from GetLeftPoint.
    /// </summary>
    void DrawItemLines(Point p)
    {
        if (p != null)
        {
            Gizmos.DrawSphere(transform.TransformPoint(p.position), 1);
            if (p.GetNextPoint() != null)
            {
                Gizmos.DrawLine(transform.TransformPoint(p.position), transform.TransformPoint(p.GetNextPoint().position));
                DrawItemLines(p.GetNextPoint());
            }
            if (p is SplitPoint)
            {
                Gizmos.DrawLine(transform.TransformPoint(p.position), transform.TransformPoint(p.GetNextPoint().position));
                DrawItemLines(p.GetNextPoint());
                Gizmos.DrawLine(transform.TransformPoint(p.position), transform.TransformPoint((p as SplitPoint).GetLeftPoint().position));
                DrawItemLines((p as SplitPoint).GetLeftPoint());
            }
        }
    }
    void PrintItemLine(Point p)
    {
        if (p != null)
        {
            PrintItemLine(p.GetNextPoint());
        }

    }

    public void Generate(bool generateItems = true)
    {
        itemLines = new Point[9];

        // The cache key is the name without Unity's "(Clone)" suffix, so every copy of the same
        // prefab maps to the same key.
        portionName = gameObject.name.Replace("(Clone)", "");

        // Only the first piece with a given name reads meshes; the else branch copies the cached
        // lanes and length.
        if (!ItemController.prefabItemPoints.ContainsKey(portionName))
        {
            Point[] leftLines = new Point[9];

            GameObject middle = gameObject;
            GameObject left = gameObject;
            // Among children named with "item", the loop keeps two. With exactly two matches,
            // middle ends as the one with fewer vertices (the later one on a tie) and left as the
            // other. Each match needs a MeshFilter with a shared mesh.
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
            {
                if (t.name.ToLower().Contains("item"))
                {
                    if (middle == gameObject)
                    {
                        middle = t.gameObject;
                    }
                    else
                    {
                        if (middle.GetComponent<MeshFilter>().sharedMesh.vertexCount < t.GetComponent<MeshFilter>().sharedMesh.vertexCount)
                        {
                            left = t.gameObject;
                        }
                        else
                        {
                            left = middle;
                            middle = t.gameObject;
                        }

                    }
                }
            }

            // With no matching child, itemLines stays nine nulls, and that is what gets cached.
            if (middle != gameObject)
            {
                if (left != gameObject)
                {
                    // The mesh with fewer vertices goes into leftLines first, so the other mesh's
                    // lanes can branch into it as they are built.
                    BuildLine(leftLines, middle.GetComponent<MeshFilter>().sharedMesh);
                    BuildLine(itemLines, left.GetComponent<MeshFilter>().sharedMesh, leftLines);
                }
                else
                {
                    BuildLine(itemLines, middle.GetComponent<MeshFilter>().sharedMesh);
                }
            }

            ItemController.prefabLength.Add(portionName, distance);
            ItemController.prefabItemPoints.Add(portionName, itemLines);
        }
        else
        {
            itemLines = ItemController.prefabItemPoints[portionName];
            distance = ItemController.prefabLength[portionName];
        }

        // Runs for every piece, cached or not, so the total grows by this piece's length on each
        // call.
        ItemController.distance += distance;

        isInited = true;

        // Spawning indexes itemLines, so it starts only after the lanes are filled above.
        if(generateItems) StartCoroutine(RandomPatternsCreate());

    }

    /// <summary>
    /// Vertices are taken in pairs, each pair one rung across the strip, so the vertex count must
    /// be even and at least 2.
    /// </summary>
    void BuildLine(Point[] mainLines, Mesh m, Point[] secondLine = null)
    {
        List<Vector3> points = new List<Vector3>(m.vertices);
        // The piece length is the one of the last line built, the main line.
        distance = 0;


        // sort points:
        float distMin = (points[0] - points[1]).sqrMagnitude;
        // distMin ends as the smallest squared distance from vertex 0 to any other vertex; it
        // stands for a rung's width, so vertices of the same rung can be told from vertices of
        // different rungs.
        for (int i = 2; i < points.Count; i++)
        {
            if ((points[0] - points[i]).sqrMagnitude < distMin)
            {
                distMin = (points[0] - points[i]).sqrMagnitude;
            }
        }

        // Vertices closer than 1.5 × distMin are ordered by the sign of their x difference, which
        // puts the vertex with greater x first; all others are ordered by distance from the local
        // origin. This lists rungs from the origin outward, each as an adjacent pair.
        points.Sort((first, second) =>
        {
            if ((first - second).sqrMagnitude < 1.5f * distMin) return Mathf.RoundToInt(100 * Vector3.Dot((second - first).normalized, Vector3.right));
            return first.magnitude.CompareTo(second.magnitude);
        });

        // find mean point:
        Vector3 mean = (points[points.Count - 1] + points[points.Count - 2]) / 2;


        // mean, the midpoint of the last pair, marks the far end of the strip; midPoints holds the
        // centre of each rung in sorted order.
        Vector3[] midPoints = new Vector3[points.Count / 2];

        for (int i = 0; i < points.Count; i += 2)
        {
            midPoints[i / 2] = (points[i] + points[i + 1]) / 2;
        }

        Vector3 hor;
        // vert is 10 times the first rung's width along local forward. hor below is 10 times the
        // current rung's pair vector, so the side lanes spread with each rung's width.
        Vector3 vert = 10 * (points[0] - points[1]).magnitude * Vector3.forward;
        // Reused across rungs: at the top of each iteration it still holds the previous rung,
        // which the split test reads.
        Point[] newPoints = new Point[9];

        float ratio;
        for (int i = 0; i < points.Count; i += 2)
        {
            hor = 10 * (points[i] - points[i + 1]);

            int midIndex = i / 2;
            // ratio is the rung's share of the way from origin to end: a midpoint 3 units from the
            // origin and 7 from mean gives 3 / (3 + 7) = 0.3.
            ratio = midPoints[midIndex].magnitude / ((mean - midPoints[midIndex]).magnitude + midPoints[midIndex].magnitude);
            
            

            // Fires on a rung that reaches the second line's starting ratio when the previous rung
            // had not passed it, e.g. previous 0.28, start 0.3, current 0.32. The first rung
            // cannot qualify because newPoints[0] is still null.
            if (secondLine != null && newPoints[0] != null && newPoints[0].percent <= secondLine[0].percent && ratio >= secondLine[0].percent)
            {
                // Lane layout: 0 and 8 sit above and below the centre 4 along forward, 3 and 5 sit
                // to either side along the rung, and 1, 2, 6 and 7 lie halfway between those.
                newPoints[0] = new SplitPoint(midPoints[midIndex] + vert, ratio);
                newPoints[3] = new SplitPoint(midPoints[midIndex] + hor, ratio);
                newPoints[4] = new SplitPoint(midPoints[midIndex], ratio);
                newPoints[5] = new SplitPoint(midPoints[midIndex] - hor, ratio);
                newPoints[8] = new SplitPoint(midPoints[midIndex] - vert, ratio);



                newPoints[1] = new SplitPoint((newPoints[3].position + newPoints[0].position) / 2, ratio);
                newPoints[2] = new SplitPoint((newPoints[5].position + newPoints[0].position) / 2, ratio);
                newPoints[6] = new SplitPoint((newPoints[3].position + newPoints[8].position) / 2, ratio);
                newPoints[7] = new SplitPoint((newPoints[5].position + newPoints[8].position) / 2, ratio);

                // Each lane branches to the point two steps past the head of the matching lane of
                // the second line, so that line needs at least three rungs.
                for (int j = 0; j < 9; j++)
                {
                    (newPoints[j] as SplitPoint).SetLeftPoint(secondLine[j].GetNextPoint().GetNextPoint());
                }

                
            }
            else
            {
                newPoints[0] = new Point(midPoints[midIndex] + vert, ratio);
                newPoints[3] = new Point(midPoints[midIndex] + hor, ratio);
                newPoints[4] = new Point(midPoints[midIndex], ratio);
                newPoints[5] = new Point(midPoints[midIndex] - hor, ratio);
                newPoints[8] = new Point(midPoints[midIndex] - vert, ratio);



                newPoints[1] = new Point((newPoints[3].position + newPoints[0].position) / 2, ratio);
                newPoints[2] = new Point((newPoints[5].position + newPoints[0].position) / 2, ratio);
                newPoints[6] = new Point((newPoints[3].position + newPoints[8].position) / 2, ratio);
                newPoints[7] = new Point((newPoints[5].position + newPoints[8].position) / 2, ratio);

                // Length grows only on ordinary rungs; the step from a split rung back to its
                // predecessor is not counted.
                if (i > 0)
                {
                    distance += (midPoints[midIndex] - midPoints[midIndex - 1]).magnitude;
                }
            }

            // The first rung becomes the head of each lane; later rungs are chained on through
            // AddPoint.
            for (int j = 0; j < 9; j++)
            {
                if (mainLines[j] != null)
                {
                    mainLines[j].AddPoint(newPoints[j]);
                }
                else
                {
                    mainLines[j] = newPoints[j];
                }
            }
        }
    }

    /// <summary>
    /// Splits pattern.positions into runs. A run ends where the lane (x) changes by more than 0.5
    /// or the gap along the piece (y times pattern.length) exceeds 1.5. A run holding a wanted item
    /// (a gem, z above 1.5, when needGem; a bonus, z between 0.5 and 1.5, when needBonus) is cut
    /// down to its last wanted item alone. Example: a run of coin, coin, gem, coin with needGem
    /// keeps only the gem.
    /// </summary>
    public void DeleteBonusLines(ItemPattern pattern)
    {
        int first = 0;
        int i = 1;
        int lastBonus = 0;
        // bonusOut tracks whether the current run holds a wanted item; lastBonus is that item's
        // index and first is the run's start.
        bool bonusOut = (ItemController.needGem && pattern.positions[0].z > 1.5f) ||
            (ItemController.needBonus && pattern.positions[0].z > 0.5f && pattern.positions[0].z < 1.5f);
        while ( i < pattern.positions.Count)
        {
            if (Mathf.Abs(pattern.positions[i - 1].x - pattern.positions[i].x) > 0.5f ||
                Mathf.Abs(pattern.positions[i - 1].y * pattern.length - pattern.positions[i].y * pattern.length) > 1.5f)
            {
                if (bonusOut)
                {
                    // After the lastBonus − first items before it are removed, the kept item sits
                    // at first. i is shifted back by the same amount before the rest of the run
                    // after it is cleared.
                    pattern.positions.RemoveRange(first, lastBonus - first); //remove before lastbonus
                    i -= lastBonus - first;
                    lastBonus = first;
                    pattern.positions.RemoveRange(lastBonus + 1, i - lastBonus - 1); // remove after lastbonus
                    // i now points at the item after the kept one, the start of the next run.
                    i = lastBonus + 1;
                    bonusOut = false;
                }
                first = i;
            }

            if ( ( ItemController.needGem && pattern.positions[i].z > 1.5f ) ||
                (ItemController.needBonus && pattern.positions[i].z > 0.5f && pattern.positions[i].z < 1.5f) )
            {
                bonusOut = true;
                lastBonus = i;
            }
            i++;
        }
        // The last run has no break after it, so it is trimmed here.
        if (bonusOut)
        {
            pattern.positions.RemoveRange(lastBonus + 1, pattern.positions.Count - lastBonus - 1); // remove after lastbonus
            pattern.positions.RemoveRange(first, lastBonus - first); //remove before lastbonus
        }
    }



    /// <summary>
    /// Coroutine that waits a frame before and after each spawn, so n items take 2n frames. pos.x
    /// picks the lane, pos.y the place along it and pos.z the kind. The bonus is placed only once,
    /// since needBonus is cleared afterwards; later bonus slots, and any slot whose special item is
    /// not needed, get a coin.
    /// </summary>
    IEnumerator RandomPatternsCreate()
    {
        ItemPattern pattern = ItemController.GetRandomPattern(portionName);

        if (ItemController.needBonus || ItemController.needGem)
        {
            DeleteBonusLines(pattern);
        }


        foreach (Vector3 pos in pattern.positions)
        {
            int itemNum = Mathf.RoundToInt(pos.z);
            yield return null;
            switch (itemNum)
            {
                case 1: //bonus
                    if (ItemController.needBonus)
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetBonusPrefab(), transform);
                        ItemController.needBonus = false;
                    }
                    else
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    }
                    break;
                case 2: //gem
                    if (ItemController.needGem)
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetGemPrefab(), transform);
                    }
                    else
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    }
                break;
                default:
                    itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Walks pointIndex steps from the head of a lane, following next points rather than split
    /// branches, and returns the position in the piece's local space. An index past the end fails
    /// on a null point.
    /// </summary>
    public Vector3 GetItemLinePoint(int splineIndex, int pointIndex)
    {
        Point temp = itemLines[splineIndex];
        for (int i = 0; i < pointIndex; i++)
        {
            temp = temp.GetNextPoint();
        }
        return temp.position;
    }

    /// <summary>
    /// Same placement as the coroutine, but all in one frame, for the pattern picked by number,
    /// with no trimming and without clearing needBonus.
    /// </summary>
    public void CreatePatterns(int num)
    {
        ItemPattern pattern = ItemController.GetPatterns(num);

        foreach (Vector3 pos in pattern.positions)
        {
            int itemNum = Mathf.RoundToInt(pos.z);
            switch (itemNum)
            {
                case 1: //bonus
                    if (ItemController.needBonus)
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetBonusPrefab(), transform);
                    }
                    else
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    }
                    break;
                case 2: //gem
                    if (ItemController.needGem)
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetGemPrefab(), transform);
                    }
                    else
                    {
                        itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    }
                    break;
                default:
                    itemLines[Mathf.RoundToInt(pos.x)].CreateItem(pos.y, ItemController.GetCoinPrefab(), transform);
                    break;
            }
        }
    }
}
