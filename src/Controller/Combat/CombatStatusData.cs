/*
 * Holds a combat's id, teams and timing, and derives the remaining seconds from server time plus
 * time elapsed locally.
 */
using App.View;
using System.Collections.Generic;
using App.Controller;
using App.Data;
using App.View.Messages;
using App.Server;

namespace App.Controller.Combat
{
	public class CombatStatusData
	{
		public int Id;
		public int MissionId;
		public int StartTime = 0;
		public int EndTime = 0;

		// Время текущее на сервере для отсчета интервалов (таймера на стороне клиента)
		public int ServerTime = 0;
		public int AddServerTime;
		
		public List<CombatCharacterData> UserCharacters = new List<CombatCharacterData>();
		public List<CombatCharacterData> EnemyCharacters = new List<CombatCharacterData>();


		// FOR CLIENT

		public bool IsActive()
		{
			return Id != 0;
		}

		private int GetAddTime()
		{
			return UnityEngine.Mathf.FloorToInt(UnityEngine.Time.time - AddServerTime);
		}


		/// <summary>
		/// Returns EndTime − (ServerTime + floor(Time.time − AddServerTime)), clamped at 0. EndTime
		/// 500, ServerTime 400, Time.time 130 and AddServerTime 100 give 70.
		/// </summary>
		public int GetTimeLeft()
		{
			var left = EndTime - (ServerTime + GetAddTime());
			if (left < 0)
			{
				left = 0;
			}

			return left;
		}

	}
}
