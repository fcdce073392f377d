/*
 * Base for prefab-backed views. Init loads the prefab from an asset bundle, or falls back to a
 * resource path, instantiates it hidden and then calls InitChilds for subclasses. Show and Hide
 * toggle the instance and call OnShow or OnHide. Destruct hides the view if needed, lets
 * DestructChilds clean up and destroys the instance. Subclasses set their prefab source in
 * PreInit, which Init calls first.
 */
namespace App.View
{
	using App.Core;
	using App.Core.GameObjectManager;
	using AssetManager;
	using UnityEngine;
	
	public class VisualComponent: IVisualComponent
	{
		protected string _pathPrefab = string.Empty;
		
		protected GameObject _clip;
		protected GameObject _parent;
		protected bool _isInit;
		bool _isShow;
		
		protected int _zIndex;
		
		private UnityEngine.Object _prefab;


		protected bool _isLoadFromBundl;
		private string _bundl = string.Empty;
		private string _bundlPrefab = string.Empty;


		public VisualComponent()
		{
		}
		
		public VisualComponent(string pathPrefab)
		{
			_pathPrefab = pathPrefab;
		}

		protected void SetPathPrefab(string pathPrefab)
		{
			_pathPrefab = pathPrefab;
		}

		protected void SetBundlPrefab(string bundl, string prefab)
		{
			_isLoadFromBundl = true;
			_bundl = bundl;
			_bundlPrefab = prefab;

			// Only the "gui" bundle gets a fallback path made of the prefab path, "Gui/" and the
			// prefab name; other bundles keep any earlier path.
			if (bundl == "gui") _pathPrefab = GOManager.GetPrefabPath() + "Gui/" +  _bundlPrefab;
		}

		public virtual void PreInit()
		{
		}
		
		public virtual void Init(int zIndex = 0)
		{				
			PreInit();
			// PreInit runs even on repeated calls, and this return only skips loading once an
			// instance exists.
			if(_isInit)
			{
				return;
			}
			_prefab = AssetLoader.LoadComponent(_bundl, _bundlPrefab) as GameObject;
			if (_prefab == null)
			{
				_prefab = GOManager.Load(_pathPrefab);
			}

			if (_prefab != null)
			{
				_clip = GOManager.Instantiate(_prefab as GameObject);
			}
			
			if (_clip != null)
			{
				_isInit = true;
				if(zIndex != 0)
				{
					SetZIndex(zIndex);
				}
			
				// The instance starts inactive, so the component appears only after Show.
				_clip.SetActive(false);
			}

			// InitChilds is called even when no instance was created, which leaves _clip null for
			// the override.
			InitChilds();


			
		
		}
		
		public void SetZIndex(int zIndex)
		{
			if (!_isInit)
			{
				return;
			}
			
			_zIndex = zIndex;
			
			// Only z changes, and x and y keep their local values.
			_clip.transform.localPosition = new  Vector3(_clip.transform.localPosition.x,  _clip.transform.localPosition.y, _zIndex);		
		}
		
		public virtual void Show()
		{
			
			if (!_isInit || _isShow)
			{
				return;
			}
			_isShow = true;
			
			_clip.SetActive(true);

			OnShow();
		}

		
		
		public virtual void Hide()
		{
			if (!_isInit)
			{
				return;
			}
			if (!_isShow)
			{
				return;
			}
			
			// OnHide runs while the instance is still active and marked shown, before both are
			// cleared. The gesture block is hidden afterwards.
			OnHide();
			_isShow = false;
			_clip.SetActive(false);

			Gui.GestureBlock.Hide();
		}


		/// <summary>
		/// This shares Show's guards and activation but calls OnShowWithOutExit instead of OnShow.
		/// </summary>
		public void ShowWithOutExit()
		{
			if (!_isInit || _isShow)
				return;
			_isShow = true;

			_clip.SetActive(true);

			OnShowWithOutExit();
		}

		public void HideWithOutExit()
		{
			if (!_isInit || !_isShow)
				return;
			_isShow = false;
			_clip.SetActive(false);

			OnHideWithOutExit();
		}

		protected virtual void OnHideWithOutExit() {}
		protected virtual void OnShowWithOutExit() {}

		public virtual void Destruct()
		{
			if (!_isInit)
			{
				return;
			}
			
			if (_isShow)
			{
				Hide();
			}
				
			DestructChilds();
			
			GOManager.Destroy(_clip);

			_clip = null;
			_parent = null;

			_isInit = false;
			_prefab = null;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit)
			{
				return;
			}
			
			GOManager.SetActive(_clip, value);
		}
		
		public bool IsInit()
		{
			return _isInit;
		}
			
		public void SetParent(GameObject parent)
		{
			_parent = parent;
			GOManager.SetParent(parent, _clip);
		}
		
		protected virtual void InitChilds()
		{
			
		}
			
		protected virtual void DestructChilds()
		{
			
		}
		
		protected virtual void UpdateInfo()
		{
			
		}
		
		protected virtual void OnShow()
		{
			
		}
		
		protected virtual void OnHide()
		{
			
		}
		
		public bool IsShow()
		{
			return _isShow;
		}
		
		public GameObject GetContainer()
		{
			return _clip;
		}
	}
}
