/*
 * Carries one queued message: Type picks the message class, Info holds its named arguments, and
 * the flags and callbacks control closing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using App.Controller.Laboratory;
using App.Localization;
using App.Controller.Staff;

namespace App.View.Messages
{
	public class MessageData
	{
		public int Id;
		public bool CanClose = true;
		public bool DisableHideOnShadowTap = false;
		public AppMessages.MessageType	Type;
		public Dictionary<string, object> Info = new Dictionary<string, object>();
		public Action OnClose;
		public Action OkAction;
		public Action CancelAction;
	}
}
