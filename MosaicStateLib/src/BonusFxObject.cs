/*
 * Wraps a bonus effect prefab chosen by bonus type and exposes its "Main" and "Trail" children and
 * the main sprite renderer.
 */
using System;
using UnityEngine;
using GuiLib;
using DataBaseLib;
using StateMachineDataLib;

namespace MosaicStateLib {
	public class BonusFxObject : SimpleFxObject {

		public readonly GameObject MainGameObject;
		public readonly GameObject TrailGameObject;
		public readonly SpriteRenderer MainSpriteRenderer;

		/// <summary>
		/// The base constructor loads the prefab first, so the body can look up both children on
		/// the base's GameObject.
		/// </summary>
		public BonusFxObject(BonusType bonusType) : base(GetPrefabName(bonusType)) {
			MainGameObject = RenderHelper.GetChild(GameObject, "Main");
			TrailGameObject = RenderHelper.GetChild(GameObject, "Trail");
			MainSpriteRenderer = MainGameObject.GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// Star maps to the money prefab; any other unlisted value throws
		/// InvalidOperationException.
		/// </summary>
		public static string GetPrefabName(BonusType bonusType) {
			switch (bonusType) {
				case BonusType.Area:   return "Gameplay/BonusAreaPref";
				case BonusType.Eye:    return "Gameplay/BonusEyePref";
				case BonusType.Life:   return "Gameplay/BonusLifePref";
				case BonusType.Star:   return "Gameplay/BonusMoneyPref";
				default:               throw new InvalidOperationException();
			}
		}

	}

}
