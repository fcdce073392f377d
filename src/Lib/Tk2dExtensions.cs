using UnityEngine;

namespace App.Lib
{
	/// <summary>
	/// Alpha of a single tk2d sprite or text mesh, keeping its colour.
	/// </summary>
	public static class Tk2dExtensions
	{
		public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		}

		public static void SetAlpha(this tk2dTextMesh textMesh, float alpha)
		{
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
			// Commit makes the text mesh rebuild with the new colour.
			textMesh.Commit();
		}
	}
}
