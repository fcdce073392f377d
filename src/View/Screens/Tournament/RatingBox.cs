/*
 * Scroll-list row for the tournament rating. It shows a 1-based place number, name, rating, win
 * count and photo. The name is highlighted in gold when the row's place matches the stored
 * tournament position. The row hides itself when given no TournamentUserData.
 */
using App.Controller.Tournament;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.ScrollManager;
using App.Localization;

namespace App.View.Screens.Tournament
{
	public class RatingBox : BaseScrollItem
	{
		private TournamentUserData _data;
		
		private TKText _numberText;
		private TKText _nameText;
		private TKText _ratingText;
		private TKText _levelText;
		
		private UnityEngine.GameObject _pict;
		
		public RatingBox(UnityEngine.GameObject clip) : base(clip)
		{
			// _clip is set up by BaseScrollItem; all child lookups start from it.
			var hexagon = GOManager.GetChildByName(_clip, "Hexagon");
			_numberText = new TKText(GOManager.GetChildByName(hexagon, "Label"));
			_nameText = new TKText(GOManager.GetChildByName(_clip, "NameText"));
			_levelText = new TKText(GOManager.GetChildByName(_clip, "LevelText"));
			_ratingText = new TKText(GOManager.GetChildByName(_clip, "RatingText"));
			
 			var userPict = GOManager.GetChildByName(_clip, "UserPict");
 			_pict = GOManager.GetChildByName(userPict, "Pict");
		}
		
		public override void UpdateInfo(object data)
		{
			_data = data as TournamentUserData;
			// _isInit comes from the base scroll item and records whether this row has data.
			_isInit = _data != null;
			
			GOManager.SetActive(_clip, _isInit);
			
			if (!_isInit)
			{
				return;
			}
			
			// Position is zero-based, so 0 is shown as "1".
			int pos = _data.Position + 1;
			
			_numberText.SetText(pos.ToString());
			// The comparison uses the 1-based pos, so it matches AppData.Tournament.Position only
			// if that value is also 1-based.
			_nameText.SetColor(App.Data.AppData.Tournament.Position == pos ? Css.GOLD_COLOR : Css.WHITE_COLOR);
			_nameText.SetText(_data.Name);
			
			_ratingText.SetText(TextUtils.CurrencyFormat(_data.PvpRating));
			_levelText.SetText(Css.GOLD_TEXT + Lang.Transl("Wins:") + " " + Css.WHITE_TEXT + TextUtils.CurrencyFormat(_data.WinCount));
			
			// The previous photo is cleared first, because reused rows would otherwise stack
			// pictures.
			GOManager.DestroyAllGhilds(_pict);
			WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
		}
		
		/// <summary>
		/// Base teardown runs first, then the texts are destroyed and the portrait children
		/// cleared.
		/// </summary>
		public override void Destruct()
		{
			base.Destruct();
			
			_data = null;
			
			_numberText.Destruct();
			_numberText = null;
			
			_nameText.Destruct();
			_nameText = null;
			
			_levelText.Destruct();
			_levelText = null;
			
			_ratingText.Destruct();
			_ratingText = null;
			
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
		}
	}
}
