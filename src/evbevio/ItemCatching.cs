using UnityEngine;
using System.Collections.Generic;

namespace evbevio
{
	public class ItemCatching : MonoBehaviour
	{
        string thisName;//Just name of the game object (this.gameObject.name)


        /// <summary>
        /// Static and shared by every ItemCatching instance; nothing assigns it, so it
        /// stays null.
        /// </summary>
        static Dictionary<string, int> fi;


        void Start()
        {
            thisName = this.gameObject.name;
        }

      
        /// <summary>
        /// Every case only breaks, so calling this currently has no effect for any name, listed or
        /// not.
        /// </summary>
        void CheckName(string nameToCheck)
        {
            switch (nameToCheck)
            {
                case "Coin(Clone)":
                    break;
                case "Gem(Clone)":
                    break;
                case "CoinMagnet 1(Clone)":
                    break;
                case "Shield(Clone)":
                    break;
                case "x2_Bonus(Clone)":
                    break;

                default:
                    break;
            }

        }
       
    }
}
