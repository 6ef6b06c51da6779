using UnityEngine;

/// <summary>
/// On the Items/Gem prefab. isGift marks the gift gem (ItemController.GetGemPrefab).
/// </summary>
public class Gem : MonoBehaviour
{
	public bool isGift;
}
