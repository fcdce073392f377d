/*
 * Panel of galaxy markers. OnInit collects the Point children once, and OnShow fills them by index
 * from LocationController's galaxy list, hiding markers that have no galaxy.
 */
using System.Collections.Generic;
using App.Controller.Locations;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.View.Screens;
using UnityEngine;

namespace App.View.Interface
{
	public class GalaxyPointsContainer: ScreenPanel 
	{
		private GameObject _pointContainer;
		private List<GalaxyPoint> _galaxyPointsList = new List<GalaxyPoint>();

		public GalaxyPointsContainer ()
		{
		}

		protected override void OnInit ()
		{
			_pointContainer = GOManager.GetChildByName (_clip, "PointsContainer");
	
			// Probes Point0 through PointN, where N is the child count, and skips names not found.
			// For example, with 4 children it tries Point0 to Point4 and keeps those that exist.
			for (int i = 0; i <= _pointContainer.transform.childCount; i++) {
				GameObject obj = GOManager.GetChildByName (_pointContainer, "Point" + i);

				if (obj != null) {
					_galaxyPointsList.Add(new GalaxyPoint(obj));
				}
			}
		}

		protected override void OnDestruct ()
		{
			base.OnDestruct ();

			foreach(GalaxyPoint point in _galaxyPointsList) {
				point.Destruct();
			}

			_galaxyPointsList = null;
			_pointContainer = null;
		}

		protected override void OnShow ()
		{
			base.OnShow ();

			List<GalaxyData> list = LocationController.GetGalaxyList ();
			
			for (int i = 0; i < _galaxyPointsList.Count; i++) {
				if(i < list.Count) {
					_galaxyPointsList[i].UpdateInfo(list[i]);
				} else {
					_galaxyPointsList[i].UpdateInfo(null);
				}
			}
		}
	}
}
