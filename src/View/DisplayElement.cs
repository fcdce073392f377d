/*
 * A base for view pieces whose Init and Destruct only forward to overridable hooks, so subclasses
 * put setup in InitChilds and teardown in RemoveChilds.
 */
namespace App.View
{
	using App.Core;
	using App.Core.GameObjectManager;
	using App.Core.InputManager;
    using UnityEngine;
    using App.Core.ScrollManager;

    public class DisplayElement
	{
		public DisplayElement()
		{
			
		}
		
		public virtual void Init()
		{
			InitChilds();
		}
		
		public virtual void Destruct()
		{
			RemoveChilds();
		}
		
		protected virtual void InitChilds()
		{
			
		}
			
		protected virtual void RemoveChilds()
		{
			
		}
	}
	
}
