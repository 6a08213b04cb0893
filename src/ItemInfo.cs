/*
 * Holds inspector-set references to an item's sprite, background, image, price and locked image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
		public GameObject mainSprite;
		public Image bg;
		public GameObject itemImage;
		public GameObject price;
		public GameObject lockedItemImage;
}
