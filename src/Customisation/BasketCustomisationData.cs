/*
 * Serializable record for one basket look, holding its top and front sprites for the box
 * customisation components.
 */
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Customisation
{
	[System.Serializable]
	public class BasketCustomisationData
	{
		[SerializeField] private Sprite topSprite;
		[SerializeField] private Sprite frontSprite;

		public Sprite FrontSprite { get { return frontSprite; } }
		public Sprite TopSprite { get { return topSprite; } }
	}
}
