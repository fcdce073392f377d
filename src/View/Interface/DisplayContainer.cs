/*
 * Panel for one galaxy: up to ten location buttons, a background image for that galaxy and a
 * button that opens the NewSpace screen with it. SetData stores the galaxy, and CheckSelect shows
 * or hides the panel by comparing galaxy ids. UpdateView pushes the galaxy's locations into the
 * buttons by index. The space button and the background are rebuilt on every show and torn down on
 * every hide.
 */
using System;
using App.Controller.Locations;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using System.Collections.Generic;
using App.View.Screens;
using UnityEngine;

namespace App.View.Interface
{
	public class DisplayContainer : ScreenPanel
	{
		private GameObject _spaceButtonObject;
		private GestureButton _spaceButton;

		private List<GameObject>	 _systemListObj;
		private List<LocationData>	 _listData;
		private List<PlanetSystemButton> _systemList;

		private GameObject _backgroundImage;

		private GalaxyData _data;
		private int _maxCountButtons = 10;

		/// <summary>
		/// Base radius for each button, indexed like System0 to System9. It must hold at least
		/// _maxCountButtons entries.
		/// </summary>
		private int[] _radius = {38, 35, 38, 38, 75, 32, 32, 30, 29, 55};

		/// <summary>
		/// Layout 1 swaps in its own table; any other number keeps the default, which matches
		/// layout 0's.
		/// </summary>
		public DisplayContainer(int number)
		{
			if (number == 0) {
				_radius = new[] {38, 35, 38, 38, 75, 32, 32, 30, 29, 55};
			}

			if (number == 1) {
				_radius = new int[]{38, 38, 38, 43, 43, 38, 43, 43, 43, 40};
			}
		}
		
		protected override void OnInit ()
		{
			base.OnInit ();

			_spaceButtonObject = GOManager.GetChildByName(_clip, "SpaceButton");
			_backgroundImage   = GOManager.GetChildByName(_clip, "BackContainer");
			_systemListObj     = new List<GameObject>();
			
			// Expects children System0 to System9. Each radius is scaled by DisplayController.Mult
			// before the button receives it.
			for (int i = 0; i < _maxCountButtons; i++) {
				_systemListObj.Add(GOManager.GetChildByName(_clip, "System" + i));
			}
			
			_systemList  = new List<PlanetSystemButton>();
			for (int i = 0; i < _systemListObj.Count; i++) {
				_systemList.Add(new PlanetSystemButton(_systemListObj[i], DisplayController.Mult(_radius[i])));
			}
		}

		private void UpdateBackground ()
		{
			GOManager.DestroyAllGhilds(_backgroundImage);

			if (_data == null) {
				return;
			}

			// The path comes from the galaxy id, e.g. Id 3 loads
			// Images/SpaceInterfaceSystems/System3. Caching is off, and the image cache is cleaned
			// on hide and destruct.
			ImageResourcesLoaderData imgData = new ImageResourcesLoaderData();
			imgData.Parent = _backgroundImage;
			imgData.Path = "Images/SpaceInterfaceSystems/System" + _data.Id;
			imgData.Cashe = false;
			imgData.ClearParentOnLoad = true;
			imgData.AutoScale = true;
			imgData.Anchor = ImageResourcesLoader.AnchorType.Center;

			ImageResourcesLoader.Load(imgData);
		}
		
		protected override void OnDestruct ()
		{
			base.OnDestruct ();

			_spaceButtonObject = null;
			_systemListObj.Clear();
			_systemListObj = null;
			
			_systemList.ForEach(e=>e.Destruct());
			_systemList.Clear();

			GOManager.DestroyAllGhilds(_backgroundImage);
			ImageLoader.CleanCashe();

			_backgroundImage = null;
			_systemList = null;
		}
		
		protected override void OnShow ()
		{
			// A new GestureButton is made on each show and destructed in OnHide, so the two must
			// stay paired.
			_spaceButton = new GestureButton(_spaceButtonObject, OnClickSpace, null, null);
			
			_systemList.ForEach(e=>{
				e.SetActive(true);
			});

			UpdateBackground();

			base.OnShow ();
		}
		
		public override void UpdateView ()
		{
			if (!CanUpdateView() || _data == null) {
				return;
			}

			// Buttons past the end of the location list get null. For example, 7 locations fill
			// buttons 0 to 6 and clear 7 to 9, and locations beyond ten are not shown.
			_listData = _data.LocationsList;

			for (int i = 0; i < _systemList.Count; i++) {
				if(i < _listData.Count) {
					_systemList[i].UpdateInfo(_listData[i]);
				} else {
					_systemList[i].UpdateInfo(null);
				}
			}
		}
		
		protected override void OnHide ()
		{
			base.OnHide ();
			
			_spaceButton.Destruct();
			_spaceButton = null;
			
			_listData = null;

			GOManager.DestroyAllGhilds(_backgroundImage);
			ImageLoader.CleanCashe();

			_systemList.ForEach(e=>{
				e.SetActive(false);
			});
		}
		
		private void OnClickSpace()
		{
			Gui.ShowScreen (Gui.ScreenType.NewSpace, _data, true, false, false);
		}
		
		public void SetData(GalaxyData data) {
			_data = data;
		}

		public void CheckSelect(GalaxyData galaxy)
		{
			// The panel shows only when it holds the same galaxy id as the argument; with no data
			// it hides.
			bool isSelected = _data != null && _data.Id == galaxy.Id;

			if (isSelected) {
				Show();
			}
			else {
				Hide();
			}
		}
		
	}
}
