/*
 * Shows one location as a tappable ring of segments. The constructor arranges the Circle's "Part"
 * children evenly on a circle of the given radius. UpdateInfo binds a LocationData and lights a
 * share of segments equal to the share of won missions. A tap opens the space screen for the bound
 * location, but only after SetActive(true) has registered the tap gesture.
 */
using App.Controller.Locations;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.View.Screens;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace App.View.Interface
{
	public class PlanetSystemButton
	{
		private GameObject _container;
		private GameObject _circle;
		private GameObject _attack;
		private List<GameObject> _circleEnableParts;
		private List<GameObject> _circleDisableParts;
		private int _countParts;
		private TapGesture _tapGesture;
		private LocationData _data;
		private bool _isInit;
		/// <summary>
		/// The parts start at the top and run clockwise, each rotated to face outward. Example with
		/// 8 parts and radius 100: part 2 sits at angle π/2, position (100, 0), rotated -90
		/// degrees. The part's original z is kept.
		/// </summary>
		public PlanetSystemButton(GameObject container, int radius)
		{
			this._container = container;
			this._isInit = true;
			this._tapGesture = new TapGesture();
			this._tapGesture.Target = this._container;
			this._tapGesture.OnFinish = new Action<GestureEvent>(this.OnClick);
			this._circle = GOManager.GetChildByName(this._container, "Circle");
			this._attack = GOManager.GetChildByName(this._container, "Attack");
			this._circleEnableParts = new List<GameObject>();
			this._circleDisableParts = new List<GameObject>();
			this._countParts = GOManager.GetCountChilds(this._circle);
			float stepRadians = (float)(2 * System.Math.PI / this._countParts);
			float stepDegrees = 360f / (float)this._countParts;
			GameObject part = null;
			Vector3 partPosition = default(Vector3);
			for (int i = 0; i < this._countParts; i++)
			{
				part = GOManager.GetChildByName(this._circle, "Part" + i);
				partPosition = part.transform.localPosition;
				part.transform.localPosition = new Vector3((float)radius * Mathf.Sin((float)i * stepRadians), (float)radius * Mathf.Cos((float)i * stepRadians), partPosition.z);
				part.transform.eulerAngles = new Vector3(0f, 0f, (float)(-i) * stepDegrees);
				this._circleEnableParts.Add(GOManager.GetChildByName(part, "Enable"));
				this._circleDisableParts.Add(GOManager.GetChildByName(part, "Disable"));
			}
		}
		public void SetActive(bool value)
		{
			if (value)
			{
				Gestures.Add(this._tapGesture);
			}
			else
			{
				Gestures.Remove(this._tapGesture);
			}
		}
		private void OnClick(GestureEvent e)
		{
			Gui.ShowScreen(Gui.ScreenType.NewSpace, this._data, true, false, false);
		}
		/// <summary>
		/// The _isInit flag makes a second call return at once.
		/// </summary>
		public void Destruct()
		{
			if (!this._isInit)
			{
				return;
			}
			this._isInit = false;
			this._container = null;
			this._circle = null;
			this._attack = null;
			this._tapGesture.Destruct();
			this._tapGesture = null;
			this._circleEnableParts.Clear();
			this._circleEnableParts = null;
			this._circleDisableParts.Clear();
			this._circleDisableParts = null;
		}
		/// <summary>
		/// With null data the whole button is hidden. A locked location hides the ring and the
		/// attack marker. An open location shows the attack marker while some missions remain
		/// unwon.
		/// </summary>
		public void UpdateInfo(LocationData location)
		{
			this._data = location;
			if (this._data == null)
			{
				GOManager.SetActive(this._container, false);
				return;
			}
			bool open = this._data.Open;
			GOManager.SetActive(this._container, true);
			GOManager.SetActive(this._circle, open);
			if (open)
			{
				int missionCount = this._data.GetMissionCount(false);
				int winMissionCount = this._data.GetWinMissionCount(false);
				GOManager.SetActive(this._attack, winMissionCount < missionCount);
				// Example: 3 of 7 missions won gives ceil(42.86), so 43 percent.
				this.SetPercent(Mathf.CeilToInt(100f * (float)winMissionCount / (float)missionCount));
			}
			else
			{
				GOManager.SetActive(this._attack, false);
			}
		}
		/// <summary>
		/// Segment i is lit when its integer threshold i*100/count is below the percent. With 8
		/// parts at 43 percent, the thresholds 0, 12, 25 and 37 light parts 0 to 3. At 0 percent
		/// none are lit, and any positive percent lights part 0.
		/// </summary>
		private void SetPercent(int percent)
		{
			for (int i = 0; i < this._countParts; i++)
			{
				bool isLit = i * 100 / this._countParts < percent;
				this._circleEnableParts[i].SetActive(isLit);
				this._circleDisableParts[i].SetActive(!isLit);
			}
		}
	}
}
