/*
 * Wraps a tk2dTextMesh on a container. It sizes the mesh's character budget to each new string and
 * can snap the container to whole world coordinates. SetText is the main path: it turns null into
 * an empty string, computes the budget, assigns the text and commits the mesh.
 */
namespace App.View
{
	using App.Core.GameObjectManager;
	using UnityEngine;

	/// <summary>
	/// TK text.
	/// </summary>
	public class TKText
	{
		GameObject _container;
		bool _isInit;
		tk2dTextMesh _textMesh;
		
		bool _roundCoords = true;
		
		public TKText(GameObject container, bool roundCoords = false)
		{
			_container = container;
			if (_container == null)
			{
				 return;
			}
			
			_roundCoords = roundCoords;

			_textMesh = _container.GetComponent<tk2dTextMesh>();

			if ((_textMesh == null))
			{
				return;
			}
			
			_isInit = true;
			RoundCoords();
		}

		void RoundCoords()
		{
			if (!_roundCoords) return;

			var pos = _container.transform.position;
			// Floor rounds toward negative infinity, so -2.5 becomes -3 rather than -2, and z is
			// kept.
			_container.transform.position = new Vector3(Mathf.Floor(pos.x), Mathf.Floor(pos.y), pos.z);
		}
		
		public void SetText(string text, bool roundCoords = false)
		{
			if (!_isInit) return;

			if (text == null)
			{
				text = "";
			}

			int count = text.Length;
			if (_textMesh.inlineStyling)
			{

				int colorCount = TextUtils.CountSubString(text, "^C");
				int boldCount = TextUtils.CountSubString(text, "^c");
				

				int newLine = TextUtils.CountSubString(text, "\n");

				// With inline styling on, each "^C" takes 10 from the count, each "^c" takes 6 and
				// each newline takes 1. For example, 30 characters with one "^C" and two newlines
				// give a budget of 30 - 10 - 2 = 18.
				count -= colorCount * 10 + boldCount * 6 + newLine * 1;
			}
			_textMesh.maxChars = count;
			_textMesh.text = text;

			_textMesh.Commit();

			if (roundCoords) RoundCoords();
		}
		
		public string GetText()
		{
			if (!_isInit || _textMesh == null) return "";
			
			return _textMesh.text;
		}

		public void Destruct()
		{
			_container = null;
			_textMesh = null;
		}

		public int CountChars()
		{
			return _textMesh.maxChars;
		}

		public void SetColor(Color color)
		{
			if (_textMesh == null) return;

			_textMesh.color = color;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			GOManager.SetActive(_container, value);
		}

		public GameObject GetContainer ()
		{
			return _container;
		}
	}
}
