using UnityEngine;

namespace App.Controller.Combat
{
	public class CombatRequestData
	{
		public int Id;
		// id записи бой с боссом
		public int Number;
		// Порядковый номер для сортировки
		public int CombatId;
		// id миссии
		public int MissionId;
		// Требуемый уровень
		public int RequiredLevel;
		public int BossCharacterTid;
		// Время окончания
		public int EndTime;

		// Время текущее на сервере для отсчета интервалов (таймера на стороне клиента)
		public int ServerTime = 0;
		public int AddServerTime;
		public string StarterUid = string.Empty;
		public string StarterName = string.Empty;
		public string StarterPhoto = string.Empty;
		public string BossCharacterName = string.Empty;
		public bool IsEnable = true;

		public bool IsActive()
		{
			// Remaining seconds are end time minus the server time plus seconds elapsed locally
			// since it was received; zero or less counts as expired.
			return IsEnable && ((EndTime - (ServerTime + GetAddTime())) > 0);
		}

		private int GetAddTime()
		{
			// Elapsed local seconds since AddServerTime, rounded down, e.g. time 130.7 and
			// AddServerTime 100 give 30.
			return Mathf.FloorToInt(UnityEngine.Time.time - AddServerTime);
		}
	}
}
