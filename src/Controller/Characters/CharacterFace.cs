/*
 * Loads a character's portrait into the given container through ImageResourcesLoader, centered,
 * auto-scaled by scale and with caching off; a null character loads nothing.
 */
#region

using App.Core.ImageManager;
using UnityEngine;

#endregion

namespace App.Controller.Characters
{
    public class CharacterFace                                                                 
    {
        public static void LoadFace(GameObject container, CharacterData character, float scale = 1)
        {
			if (character == null)
            {
				return;
			}

            var faceResourcesLoaderData = new ImageResourcesLoaderData();
            faceResourcesLoaderData.Parent = container;
            // The file name ends in the CardFace number, so 7 gives Images/CharacterFace/ava-7.
            faceResourcesLoaderData.Path = "Images/CharacterFace/ava-" + character.CardFace;
            faceResourcesLoaderData.Cashe = false;
            faceResourcesLoaderData.AutoScale = true;
            faceResourcesLoaderData.Scale = scale;
            faceResourcesLoaderData.Anchor = ImageResourcesLoader.AnchorType.Center;

            ImageResourcesLoader.Load(faceResourcesLoaderData, false);
        }
    }
}
