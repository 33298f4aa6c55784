/*
 * Spawns a star-scatter particle effect as a SimpleFxObject, picked by type (0 big, 1 small). It
 * is parented under the given object when there is one, then given a local position, unit scale
 * and no rotation.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UnityEngine;
using GuiLib;

namespace StateMachineDataLib {
	public static class F3DHelper {
		public static IFxObject CreateStarScatter(int type, GameObject centerGameObject, Vector3 position) {
			SimpleFxObject obj = new SimpleFxObject(GetStarScatter(type));
			if (centerGameObject != null) {
				obj.GameObject.transform.SetParent(centerGameObject.transform);
			}
			// Set after parenting, so the position is relative to the center object. With no
			// parent, local and world position are the same.
			obj.GameObject.transform.localPosition = position;
			obj.GameObject.transform.localScale = RenderHelper.FloatToScale(1);
			obj.GameObject.transform.localRotation = Quaternion.identity;
			return obj;
		}

		static string GetStarScatter(int type) {
			switch (type) {
				case 0:
					return "Particle Ingredient Pack/StarScatterBig";
				case 1:
					return "Particle Ingredient Pack/StarScatterSmall";
				default:
					// Any type other than 0 or 1 throws.
					throw new System.Exception();
			}
		}
	}
}
