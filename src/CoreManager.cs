/*
 * Holds the list of core packs and keeps each pack's count and price in PlayerPrefs, keyed by the
 * pack's list index. The save methods write a whole array and then reload. The load methods read
 * each key, fall back to the pack's current value when the key is absent, and copy the result into
 * that pack's labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoreManager : MonoBehaviour {

	[Serializable]
	public struct CorePacks {
		public int id;
		public int count;
		public int price;
		public Color color;
		public CoreItem item;
		}
	
	public List<CorePacks> coreShop;

	public static CoreManager instance;

	void Awake(){
		instance = this;
	}

	public void SaveCoreCount(int[] countArray){
		// countArray needs at least coreShop.Count entries, or the indexing throws; with 3 packs
		// the keys written are coreCount0 to coreCount2.
		for (int it = 0; it < coreShop.Count; it++){PlayerPrefs.SetInt ("coreCount" + it, countArray[it]);}
		LoadCoreCount ();
	}

	public void LoadCoreCount(){
        for (int it = 0; it < coreShop.Count; it++)
        {
            EditCoreCount(it, PlayerPrefs.GetInt("coreCount" + it, coreShop[it].count));
            coreShop[it].item.countLabel.text = coreShop[it].count.ToString();
            // CorePacks is a struct, so a list element must be copied, changed and stored back;
            // setting a field through the list indexer does not compile.
            CorePacks val = coreShop[it];
            val.color = coreShop[it].item.countLabel.color;
            coreShop[it] = val;
        }
	}

	public void EditCoreCount(int index, int value){
		CorePacks pack = coreShop[index];
		pack.count = value;
		coreShop[index] = pack;
	}

	public void SaveCorePrice(int[] priceArray){
		for (int it = 0; it < coreShop.Count;it++){PlayerPrefs.SetInt ("corePrice"+it, priceArray[it]);}
		LoadCorePrice ();
	}

	public void LoadCorePrice(){
        for (int it = 0; it < coreShop.Count; it++)
        {
            EditCorePrice(it, PlayerPrefs.GetInt("corePrice" + it, coreShop[it].price));
            coreShop[it].item.priceLabel.text = coreShop[it].price.ToString();
        }
	}

	public void EditCorePrice(int index, int value){
		CorePacks pack = coreShop[index];
		pack.price = value;
		coreShop[index] = pack;
	}

}
