/*
 * A chat message whose GetText puts fixed prefix strings in front of the name and the text.
 */
namespace App.Controller.Combat
{
	public class ChatMessageData
	{
		private string _defaultText = "^CFFFFFFFF";
		private string _nameText = "^C3BFF00FF";
		private string _damageText = "^CFF0000FF";
		
		/// <summary>
		/// User is 0; GetText treats types 0 and 1 the same way.
		/// </summary>
		public static class MessageType
		{
			public const int User = 0;
		}

		public int Id;
		public int Type;
		public int Date;
		public string Name = string.Empty;
		public string Text = string.Empty;
		
		public ChatMessageData()
		{}
		
		/// <summary>
		/// Types 0 and 1 give name prefix, Name, ": ", default prefix, then Text; type 2 puts a
		/// space and the damage prefix before Text; any other type gives an empty string.
		/// </summary>
		public string GetText()
		{	  	
			string text = string.Empty;
			if (Type == 1 || Type == 0)
            {
                text = _nameText + Name + ": " + _defaultText + Text;
            }
			else if (Type == 2)
				text = _nameText + Name + " " + _damageText + Text;
			
			return text;
		}
	}
}
